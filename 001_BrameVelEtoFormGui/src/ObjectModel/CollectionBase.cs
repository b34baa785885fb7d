/*
 * Adds cancellable before-and-after notifications to insert, replace, remove and clear through
 * these overrides on an Eto filter collection. Every raising method shares one synchronization
 * context, taken at construction, and passes each handler with it to SafeEtoGui.SafeSend. Each
 * change runs in this order: the general ItemChanging event, the specific -ing event, the list
 * mutation, then ItemChanged followed by the specific -ed event. Setting Cancel on the -ing
 * arguments stops the chain before the list is touched, and then no after-events are raised.
 */
using System;
using BrameVel.WinFormGui.ObjectModel;
using System.Threading;
using BrameVel.EtoFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.ObjectModel
{
    //Due to bugs in the Eto, Mono and Gtk, you should NEVER add to a collection within an event
    //that has been raised for changes within the collection
    public abstract class CollectionBase<T> : MyFilterCollection<T>
    {
        SynchronizationContext synchronizationContext;
        public CollectionBase()
            : base()
        {
            // Taken from the constructing thread. When that thread has none, a plain
            // SynchronizationContext is used, whose Send runs the callback directly on the calling
            // thread.
            synchronizationContext = SynchronizationContext.Current;
            if (synchronizationContext == null)
            {
                synchronizationContext = new SynchronizationContext();
            }
        }

        #region Event Members

        public event EventHandler<ItemChangingEventArgs<T>> ItemChanging;

        protected virtual void OnItemChanging(ItemChangingEventArgs<T> e)
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            var handler = ItemChanging;
            if (handler != null)
                SafeEtoGui.SafeSend(synchronizationContext, (obj) => handler(this, e), null);
        }

        public event EventHandler<ItemChangedEventArgs<T>> ItemChanged;

        protected virtual void OnItemChanged(ItemChangedEventArgs<T> e)
        {
            var handler = ItemChanged;
            if (handler != null)
                SafeEtoGui.SafeSend(synchronizationContext, (obj) => handler(this, e), null);
        }

        public event EventHandler<ItemChangingEventArgs<T>> ItemAdding;

        protected virtual void OnItemAdding(ItemChangingEventArgs<T> e)
        {
            // If an ItemChanging handler sets Cancel, this returns before ItemAdding is raised.
            // The check reads e after SafeSend returns, so it sees the flag only if the handler
            // has already run by then.
            OnItemChanging(e);
            if (e.Cancel) return;
            var handler = ItemAdding;
            if (handler != null)
                SafeEtoGui.SafeSend(synchronizationContext, (obj) => handler(this, e), null);
        }

        public event EventHandler<ItemChangedEventArgs<T>> ItemAdded;

        protected virtual void OnItemAdded(ItemChangedEventArgs<T> e)
        {
            // ItemChanged reaches general subscribers before ItemAdded reaches the specific ones.
            OnItemChanged(e);
            var handler = ItemAdded;
            if (handler != null)
                SafeEtoGui.SafeSend(synchronizationContext, (obj) => handler(this, e), null);
        }

        public event EventHandler<ItemChangingEventArgs<T>> ItemRemoving;

        protected virtual void OnItemRemoving(ItemChangingEventArgs<T> e)
        {
            OnItemChanging(e);
            if (e.Cancel) return;
            var handler = ItemRemoving;
            if (handler != null)
                SafeEtoGui.SafeSend(synchronizationContext, (obj) => handler(this, e), null);
        }

        public event EventHandler<ItemChangedEventArgs<T>> ItemRemoved;

        protected virtual void OnItemRemoved(ItemChangedEventArgs<T> e)
        {
            OnItemChanged(e);
            var handler = ItemRemoved;
            if (handler != null)
                SafeEtoGui.SafeSend(synchronizationContext, (obj) => handler(this, e), null);
        }

        public event EventHandler<ItemChangingEventArgs<T>> ItemReplacing;

        protected virtual void OnItemReplacing(ItemChangingEventArgs<T> e)
        {
            OnItemChanging(e);
            if (e.Cancel) return;
            var handler = ItemReplacing;
            if (handler != null)
                SafeEtoGui.SafeSend(synchronizationContext, (obj) => handler(this, e), null);
        }

        public event EventHandler<ItemChangedEventArgs<T>> ItemReplaced;

        protected virtual void OnItemReplaced(ItemChangedEventArgs<T> e)
        {
            OnItemChanged(e);
            var handler = ItemReplaced;
            if (handler != null)
                SafeEtoGui.SafeSend(synchronizationContext, (obj) => handler(this, e), null);
        }

        public event EventHandler<ItemChangingEventArgs<T>> ItemsClearing;

        protected virtual void OnItemsClearing(ItemChangingEventArgs<T> e)
        {
            OnItemChanging(e);
            if (e.Cancel) return;
            var handler = ItemsClearing;
            if (handler != null)
                SafeEtoGui.SafeSend(synchronizationContext, (obj) => handler(this, e), null);
        }

        public event EventHandler<ItemChangedEventArgs<T>> ItemsCleared;

        protected virtual void OnItemsCleared(ItemChangedEventArgs<T> e)
        {
            OnItemChanged(e);
            var handler = ItemsCleared;
            if (handler != null)
                SafeEtoGui.SafeSend(synchronizationContext, (obj) => handler(this, e), null);
        }
        #endregion

        protected override void InsertItem(int index, T item)
        {
            // The old-item slot is default(T) for an insert, since there is no previous value.
            ItemChangingEventArgs<T> added = new ItemChangingEventArgs<T>(ChangeType.Added, item, default(T));
            OnItemAdding(added);
            if (added.Cancel) return;
            // The inner list changes only after both pre-events pass without Cancel. ItemAdded
            // gets new arguments, so a Cancel flag from before cannot carry over.
            SafeEtoGui.SuperSafeSend(() => base.InsertItem(index, item));
            OnItemAdded(new ItemChangedEventArgs<T>(ChangeType.Added, item, default(T)));
        }

        protected override void SetItem(int index, T item)
        {
            ///////Changed an existing item
            T oldItem = this.Items[index];
            // The pre-event reports default(T) as the old item; the value read just above is
            // passed only to ItemReplaced.
            ItemChangingEventArgs<T> replacing = new ItemChangingEventArgs<T>(ChangeType.Replaced, item, default(T));
            OnItemReplacing(replacing);
            if (replacing.Cancel) return;
            SafeEtoGui.SafeSend(synchronizationContext, (obj) => base.SetItem(index, item), null);
            OnItemReplaced(new ItemChangedEventArgs<T>(ChangeType.Replaced, item, oldItem));
        }

        protected override void RemoveItem(int index)
        {
            // Read before removal so the item can still be reported in both events after its slot
            // is gone.
            T item = this.Items[index];
            ItemChangingEventArgs<T> removing = new ItemChangingEventArgs<T>(ChangeType.Removed, item, default(T));
            OnItemRemoving(removing);
            if (removing.Cancel) return;
            SafeEtoGui.SafeSend(synchronizationContext, (obj) => base.RemoveItem(index), null);
            OnItemRemoved(new ItemChangedEventArgs<T>(ChangeType.Removed, item, default(T)));
        }

        protected override void ClearItems()
        {
            // Clear events carry default(T) in both item slots, since no single item is involved.
            ItemChangingEventArgs<T> clearing = new ItemChangingEventArgs<T>(ChangeType.Cleared, default(T), default(T));
            OnItemsClearing(clearing);
            if (clearing.Cancel) return;
            SafeEtoGui.SuperSafeSend(() => base.ClearItems());
            OnItemsCleared(new ItemChangedEventArgs<T>(ChangeType.Cleared, default(T), default(T)));
        }
    }
}
