using System;
using BrameVel.Spider;
using BrameVel.Spider.DB.DBBuilder;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// The session manager: lists the project's sessions, renames and deletes them, crawls one
    /// again or opens a view or analysis of it through the command bus. The session chosen is
    /// shown by the session tool window beside it.
    /// </summary>
    public class ManageSessionsFormController : TabFormController, ICloseController, ICrawlSessionViewer
    {
        private readonly IManageSessionsFormView view;

        public ManageSessionsFormController(IManageSessionsFormView view)
            : base(view)
        {
            this.view = view;
            TheApp.Instance.EditionChanged += view.instance_editionChanged;
            TheApp.Instance.SessionDeletionHelper.DeletionStarted += view.sessionDeletionHelper_DeletionStarted;
            TheApp.Instance.Sessions.ItemAdded += view.Sessions_ItemAdded;
            TheApp.Instance.Sessions.ItemRemoved += view.Sessions_ItemRemoved;
            TheApp.Instance.Sessions.ItemsCleared += view.Sessions_ItemsCleared;
        }

        public event EventHandler<CrawlCountsEventArgs> CountsComputed;
        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;

        public CrawlingSession CrawlSession
        {
            get { return view.CrawlSession; }
        }

        /// <summary>
        /// No crawl runs here.
        /// </summary>
        public ISiteCrawler Crawler
        {
            get { return null; }
        }

        /// <summary>
        /// A session given selects its row.
        /// </summary>
        public override void SetStartingData(object data)
        {
            var session = data as CrawlingSession;
            if (session != null)
                view.CrawlSession = session;
        }

        public void OnSessionChanged(ItemEventArgs<CrawlingSession> e)
        {
            var handler = SessionChanged;
            if (handler != null) handler(this, e);
        }

        public void NewCrawl()
        {
            TheApp.Instance.Commands.Invoke(CommandType.NewCrawl);
        }

        public void CrawlAgain()
        {
            LaunchCommand(CommandType.SettingsCrawlRefresh);
        }

        /// <summary>
        /// Opens the command's view or analysis on the session chosen.
        /// </summary>
        public void LaunchCommand(CommandType command)
        {
            var session = view.GetRowCrawlSession();
            if (session != null)
                TheApp.Instance.Commands.Invoke(command, session);
        }

        public void RenameSession()
        {
            if (view.GetRowCrawlSession() != null)
                view.DoRenameSession();
        }

        /// <summary>
        /// Stores the session renamed in the grid.
        /// </summary>
        public void UpdateItem(CrawlingSession session)
        {
            TheApp.Instance.TheDbBuilder.StoreItem(new StorableItem(session, StorableItem.StoreOp.UPDATE));
        }

        /// <summary>
        /// Deletes the session chosen once the user agrees; a session still crawling can't be.
        /// </summary>
        public void RemoveSession()
        {
            var session = view.GetRowCrawlSession();
            if (session == null)
                return;
            if (session.StillRunning)
                view.ShowStopMessageBox(Strings.MessageTitleWarning, Strings.MessageCannotDeleteRunningSession);
            else if (view.ShowYesNoMessageBox(Strings.MessageTitleWarning, string.Format(Strings.ConfirmSessionDeletion, session.SessionName)))
                TheApp.Instance.SessionDeletionHelper.DeleteSession(session);
        }

        public void OnFormClosed()
        {
            TheApp.Instance.EditionChanged -= view.instance_editionChanged;
            TheApp.Instance.SessionDeletionHelper.DeletionStarted -= view.sessionDeletionHelper_DeletionStarted;
            TheApp.Instance.Sessions.ItemAdded -= view.Sessions_ItemAdded;
            TheApp.Instance.Sessions.ItemRemoved -= view.Sessions_ItemRemoved;
            TheApp.Instance.Sessions.ItemsCleared -= view.Sessions_ItemsCleared;
        }

        public void CloseForm()
        {
            Dispose(true);
        }
    }
}
