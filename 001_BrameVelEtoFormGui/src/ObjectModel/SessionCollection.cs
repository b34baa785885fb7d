/*
 * Keeps a collection of crawling sessions in step with the database builder held by the
 * application singleton. Init reloads every stored session, InsertItem stores a session before
 * adding it, and Remove deletes from the database before removing from the list.
 */
using System;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.DB.DBBuilder;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.ObjectModel
{
    public class SessionCollection : CollectionBase<CrawlingSession>, ISessionCollection<CrawlingSession>
    {
        DBBuilder db = BrameVel.WinFormGui.ObjectModel.TheApp.Instance.TheDbBuilder;
        public void Init()
        {
            ClearItems();
            var sess = db.GetAllCrawlingSessions();
            CrawlingSession temp = null;
            for (int i = 0; i < sess.Count; i++)
            {
                temp = sess[i];
                // Goes through CollectionBase.InsertItem rather than this class's InsertItem, so
                // loaded sessions raise add events but are not stored again. Index i keeps the
                // database order.
                base.InsertItem(i, temp);
            }
        }

        public void Insert(int index, CrawlingSession crawlSession)
        {
            InsertItem(index, crawlSession);
        }

        /// <summary>
        /// Re-declared with new, forwarding add and remove to the inherited events, so subscribers
        /// join the same handler lists that CollectionBase raises.
        /// </summary>
        public new event EventHandler<ItemChangedEventArgs<CrawlingSession>> ItemRemoved
        {
            add { base.ItemRemoved += value; }
            remove { base.ItemRemoved -= value; }
        }

        public new event EventHandler<ItemChangedEventArgs<CrawlingSession>> ItemAdded
        {
            add { base.ItemAdded += value; }
            remove { base.ItemAdded -= value; }
        }

        public new event EventHandler<ItemChangingEventArgs<CrawlingSession>> ItemRemoving
        {
            add { base.ItemRemoving += value; }
            remove { base.ItemRemoving -= value; }
        }

        public new event EventHandler<ItemChangedEventArgs<CrawlingSession>> ItemsCleared
        {
            add { base.ItemsCleared += value; }
            remove { base.ItemsCleared -= value; }
        }

        public new void InsertItem(int index, CrawlingSession crawlSession)
        {
            StorableItem it = new StorableItem(crawlSession, StorableItem.StoreOp.INSERT);
            // If StoreItem throws, the exception leaves the list unchanged and no add events fire.
            db.StoreItem(it);
            base.InsertItem(index, crawlSession);
        }

        public bool Remove(CrawlingSession crawlSession)
        {
            db.RemoveSession(crawlSession);
            int index = IndexOf(crawlSession);
            base.RemoveItem(index);
            return true;
        }
    }
}
