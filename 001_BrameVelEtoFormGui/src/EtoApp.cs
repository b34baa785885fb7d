/*
 * Holds one shared application object that keeps the main form, a main menu manager created on
 * first use, and the events views use to announce maximize, minimize and crawling session rename
 * or delete. Code raises each event through its On method. That method copies the handler to a
 * local before invoking it, so an unsubscribe between the null check and the call cannot throw.
 * The grid column picker opens a modal dialog over the grid passed in.
 */
namespace BrameVel.EtoFormGui
{
    using Eto.Forms;
    using System;
    using BrameVel.EtoFormGui.Controls;
    using BrameVel.EtoFormGui.Controls.DataGridViewEx;
    using BrameVel.EtoFormGui.Forms;
    using BrameVel.EtoFormGui.ObjectModel;
    using BrameVel.Spider.DB.Entities;
    using BrameVel.WinFormGui.Forms;

    public class EtoApp
    {
        /// <summary>
        /// Created when the class is first used; the private constructor below means no other
        /// instance can exist.
        /// </summary>
        private static readonly EtoApp instance = new EtoApp();
        private MainForm mainform = null;

        /// <summary>
        /// Public flag that this class never sets or reads; callers toggle it themselves.
        /// </summary>
        public bool IsThereMaximizedView = false;
        public MainForm MainForm
        {
            get {return mainform;}
            set {mainform = value;}
        }

        private EtoApp()
        {
        }
        public static EtoApp Instance
        {
            get {return instance;}
        }

        private delegate void ShowMessageBoxSafelyDelegate(Func<DialogResult> msgMethod);

        /// <summary>
        /// Calls the delegate on the caller's own thread and returns its result unchanged.
        /// </summary>
        public DialogResult ShowMessageBox(Func<DialogResult> msgMethod)
        {
            return msgMethod();
        }

        public void ShowGridColumnsPicker(DataGridViewExView grid)
        {
            // ShowModal blocks until the dialog closes, and the using block then disposes it.
            using (var d = new GridColumsChoserDialog(grid))
            {
                var clc = new GridColumsChoserDialogController(d, grid);
                d.ShowModal(grid);
            }
        }

        private MainMenuManager mainMenuModel;
        /// <summary>
        /// The manager is built on the first read and the same instance is returned from then on.
        /// </summary>
        public MainMenuManager MainMenuModel
        {
            get
            {
                if (mainMenuModel == null)
                {
                    mainMenuModel = new MainMenuManager();
                }
                return mainMenuModel;
            }
        }

        public class MaximizeViewEventArgs
        {
            private CustomTabPage tabPage;
            public MaximizeViewEventArgs(CustomTabPage tabPage)
            {
                this.tabPage = tabPage;
            }
            public CustomTabPage TabPage => tabPage;
        }
        public event EventHandler<MaximizeViewEventArgs> MaximizeView;
        public event EventHandler<EventArgs> MinimizeView;
        public void OnMaximizeView(object sender, CustomTabPage tabPage)
        {
            var maximizeView = MaximizeView;
            maximizeView?.Invoke(sender, new MaximizeViewEventArgs(tabPage));
        }
        public void OnMinimizeView(object sender)
        {
            var minimizeView = MinimizeView;
            minimizeView?.Invoke(sender, EventArgs.Empty);
        }

        public class SessionEventArgs
        {
            private CrawlingSession crawlSession;
            public SessionEventArgs(CrawlingSession crawlSession)
            {
                this.crawlSession = crawlSession;
            }
            public CrawlingSession CrawlSession => crawlSession;
        }
        public event EventHandler<SessionEventArgs> SessionRenamed;
        /// <summary>
        /// The session arrives as object and is cast with as, so a null or non-CrawlingSession
        /// value reaches handlers as a null CrawlSession.
        /// </summary>
        public void OnSessionRenamed(object sender, object crawlSession)
        {
            var sessionRenamed = SessionRenamed;
            sessionRenamed?.Invoke(sender, new SessionEventArgs(crawlSession as CrawlingSession));
        }
        public event EventHandler<SessionEventArgs> SessionDeleted;
        public void OnSessionDeleted(object sender, object crawlSession)
        {
            var sessionDeleted = SessionDeleted;
            sessionDeleted?.Invoke(sender, new SessionEventArgs(crawlSession as CrawlingSession));
        }
    }
}
