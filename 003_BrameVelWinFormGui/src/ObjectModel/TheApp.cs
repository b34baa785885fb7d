using System;
using System.Globalization;
using System.Threading;
using BrameVel.BL.Sites;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// The application object: the user's state, the command bus, the open project's storage and
    /// collections, the current language and the application-wide events.
    /// </summary>
    public partial class TheApp
    {
        private static readonly TheApp instance = new TheApp();

        private AppState appState;
        private ISessionCollection<CrawlingSession> sessions;
        private ICustomFilterCollection<CustomFilter> customFilters;
        private IAdministeredSiteCollection<AdministeredSite> administeredSites;

        private TheApp()
        {
            Commands = new Commands();
            TheDbBuilder = new DBBuilder();
        }

        public static TheApp Instance { get { return instance; } }

        public event EventHandler LanguageChanged;
        public event EventHandler<ItemEventArgs<IEditionMediator>> EditionChanged;
        public event EventHandler<ItemEventArgs<ApplicationException>> AppExceptionRaised;
        public event EventHandler<AppEventArgs> AppEvent;
        public event EventHandler<CrawledPageNumberHasChangedEventArgs> CrawledPageNumberHasChanged;

        /// <summary>
        /// Read from the settings file on first use; a missing or unreadable file gives defaults.
        /// </summary>
        public AppState AppState { get { return appState ?? (appState = AppState.Load()); } }

        public Commands Commands { get; private set; }

        public DBBuilder TheDbBuilder { get; private set; }

        public ICommonUIHelper CommonUIHelper { get; set; }

        /// <summary>
        /// The main window when it is a Windows Forms one, as the common UI helper holds it.
        /// </summary>
        public System.Windows.Forms.Control MainForm { get { return CommonUIHelper == null ? null : CommonUIHelper.MainForm as System.Windows.Forms.Control; } }

        /// <summary>
        /// True when the running GUI is the Eto one.
        /// </summary>
        public bool Eto { get { return global::Eto.Forms.Application.Instance != null; } }

        /// <summary>
        /// The sessions of the open project, read from the storage when first asked for.
        /// </summary>
        public ISessionCollection<CrawlingSession> Sessions
        {
            get
            {
                if (sessions == null)
                {
                    sessions = CommonUIHelper.SessionCollectionFactory();
                    sessions.Init();
                }
                return sessions;
            }
        }

        /// <summary>
        /// Null while the saved filters can't be read; they are read again on the next call.
        /// </summary>
        public ICustomFilterCollection<CustomFilter> CustomFilters { get { return customFilters ?? (customFilters = CommonUIHelper.CustomFilterCollectionFactory()); } }

        public IAdministeredSiteCollection<AdministeredSite> AdministeredSites { get { return administeredSites ?? (administeredSites = CommonUIHelper.AdministeredSiteCollectionFactory()); } }

        /// <summary>
        /// The projects in the projects folder, listed afresh on each call.
        /// </summary>
        public ProjectCollection Projects { get { return IocContainer.GetProjectCollection(); } }

        /// <summary>
        /// The interface language. Reading gives the calling thread's UI culture; setting changes
        /// it, keeps the language for the other threads of the Eto GUI (CurrentLanguageEto) and
        /// raises LanguageChanged.
        /// </summary>
        public CultureInfo CurrentLanguage
        {
            get { return Thread.CurrentThread.CurrentUICulture; }
            set
            {
                CurrentLanguageEto = value;
                Thread.CurrentThread.CurrentUICulture = value;
                var handler = LanguageChanged;
                if (handler != null) handler(this, EventArgs.Empty);
            }
        }

        public CultureInfo CurrentLanguageEto { get; private set; }

        /// <summary>
        /// The latest release the update check found.
        /// </summary>
        public ProductReleaseDownloadable LastUpdate { get; set; }

        /// <summary>
        /// Tells the user that the release in LastUpdate must be installed, then closes the program.
        /// </summary>
        public void LastUpdateWarningMessageBox()
        {
            string message = Strings.CheckForUpdatesNewVersionAvailable + Environment.NewLine + Environment.NewLine
                + Strings.CheckForUpdatesProgramWillClose + Environment.NewLine + Environment.NewLine
                + Strings.CheckForUpdatesPleaseDownloadAndInstall + Environment.NewLine + LastUpdate.DownloadPage;
            CommonUIHelper.ShowMessageBoxInfo(CommonUIHelper.MainForm, Strings.MessageTitleWarning, message);
            Commands.Invoke(CommandType.Exit);
        }

        /// <summary>
        /// Reads the open project's sessions again after another project was loaded.
        /// </summary>
        public void ReInitAll()
        {
            if (sessions != null) sessions.Init();
        }

        /// <summary>
        /// Runs a Windows Forms message box on the main window's thread and waits for it.
        /// </summary>
        public void ShowMessageBox(Func<System.Windows.Forms.DialogResult> msgMethod)
        {
            var form = MainForm;
            if (form != null && form.InvokeRequired) form.Invoke(msgMethod);
            else msgMethod();
        }

        public void FireOnEditionChangedEvent()
        {
            var handler = EditionChanged;
            if (handler != null) handler(this, new ItemEventArgs<IEditionMediator>(IocContainer.GetEditionMediator()));
        }

        public void FireAppExceptionEvent(ApplicationException exception)
        {
            var handler = AppExceptionRaised;
            if (handler != null) handler(this, new ItemEventArgs<ApplicationException>(exception));
        }

        public void RaiseAppEvent(AppEventArgs args)
        {
            var handler = AppEvent;
            if (handler != null) handler(this, args);
        }

        public void OnCrawledPageNumberHasChanged(object sender, CrawlingSession crawlSession)
        {
            var handler = CrawledPageNumberHasChanged;
            if (handler != null) handler(sender, new CrawledPageNumberHasChangedEventArgs { CrawlSession = crawlSession });
        }

        public class CrawledPageNumberHasChangedEventArgs : EventArgs
        {
            public CrawlingSession CrawlSession { get; set; }
        }
    }
}
