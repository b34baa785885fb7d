/*
 * Runs one crawl tab: it starts the spider on a background thread, turns the spider's batched
 * fetch events into a page list, status counters and depth and download-time histograms, and
 * re-raises progress and output as events for the tab's panels. The flow is SetStartingData, then
 * SiteFetcherDialog_Load, which subscribes to the crawler and calls CrawlSite; the worker thread
 * copies the crawl parameters into the session and runs the crawl, while a 500 ms timer and each
 * fetched batch refresh progress. The stop, pause and resume handlers toggle the buttons. The
 * completion handler waits for batches still being processed, then stores the collected data in
 * the session data pool and lets the tab close.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Text;
using BrameVel.BL.Histogram;
using BrameVel.BL.SearchStuff;
using BrameVel.Spider;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Exceptions;
using BrameVel.Spider.Helper;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;
using BrameVel.Spider.Exceptions.NonCrawlable;
using Strings = BrameVel.WinFormGui.Resources.Strings;
using System.Threading;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Most of the listed interfaces are met by forwarding to the embedded site tree or by raising
    /// this controller's own events; the crawl state lives in the fields below.
    /// </summary>
    public class SiteFetcherDialogController : TabFormController, IController, ICloseController,
        IPageNodeSelector, IOutputWriter, INonCrawlableOwner, IIssueOwner, IPageNodesFinder, IRobotsTxtFetcher, IPageLinksFeeder, IPageImgsFeeder, IPageAssetsFeeder, IHeadingsFeeder, IPageSingleSerpPreviewFeeder, IValidationOwner, IViewStateOwner, ICrawlSessionViewer, IPagePropertiesFeeder, IPageDomFeeder, IPageHtmlFeeder, IPageShotViewer, IRunnable, IReferrerLinkFinder, ICrawlProgressViewer, ICrawlProgressEmitter
    {
        private ISiteFetcherDialogView view;
        private ISiteCrawler crawler;
        /// <summary>
        /// Shared with the site tree through SetPagesList, and grown one batch at a time by
        /// crawler_FetchedList; it is handed to the session data pool on completion.
        /// </summary>
        private readonly List<CrawledPage> pagesList = new List<CrawledPage>();
        /// <summary>
        /// Filled from the site tree's IssuesFound event and stored as the session's issue list on
        /// completion.
        /// </summary>
        private readonly List<CrawledPage> issues = new List<CrawledPage>();
        private readonly List<CrawledPage> nonCrawlable = new List<CrawledPage>();
        /// <summary>
        /// Collects pages reported through the tree's BotPageFound event; on completion they become
        /// the session's Bots list.
        /// </summary>
        private readonly List<CrawledPage> botPages = new List<CrawledPage>();
        /// <summary>
        /// Set by SetStartingData; ShouldIBeActivated, the tab title and the worker thread all read
        /// it, so it must be set before the tab loads.
        /// </summary>
        private CrawlingSessionParameters crawlParams;
        private CrawlingSession crawlSession;
        private CultureInfo uiCulture;
        private System.Timers.Timer timer;
        private PageStatusCounters pageStatusCounters;
        private HistoBucketCollection<CrawledPage> bkCollDepth;
        private HistoBucketCollection<CrawledPage> bkCollTime;
        private SessionHeadDescriptorController sessionHeadDescriptor;
        private SiteTreeController siteTree;
        private TextProgressBarController progressBar;
        private OverlayRecStatusController overlayRecStatus;
        private ViewSwitcherController viewSwitcher;
        /// <summary>
        /// Number of crawler_FetchedList calls currently running, guarded by lockSeq;
        /// crawler_Completed waits for it to reach zero.
        /// </summary>
        private int activeThreads = 0;
        /// <summary>
        /// Time of the last progress refresh that went through, guarded by lastUiUpdateLocker;
        /// UpdateProgressFields uses it to throttle refreshes while the crawl is running.
        /// </summary>
        private DateTime lastUiUpdate;
        private object lockSeq = new object();
        /// <summary>
        /// Guards pageStatusCounters and both histogram collections while a batch is added to them.
        /// </summary>
        private object lockCounters = new object();
        private object lastUiUpdateLocker = new object();

        public SiteFetcherDialogController(ISiteFetcherDialogView view)
            : base(view)
        {
            this.view = view;
            timer = new System.Timers.Timer();
            // The timer gets a 500 ms interval here but does not start until CrawlSite runs.
            timer.Interval = 500;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Tick);

            DontUseLoadProgress = true;

            sessionHeadDescriptor = view.GetSessionHeadDescriptorView().Controller;

            siteTree = new SiteTreeController(view.GetSiteTreeView());

            progressBar = this.view.GetCrawlTextProgressBarView().Controller;
            overlayRecStatus = view.GetOverlayRecStatusView().Controller;
            viewSwitcher = view.GetViewSwitcherView().Controller;

            siteTree.OverlayRecStatusVisible = true;

            crawler = BrameVel.Spider.IocContainer.GetSiteCrawler();
            crawlSession = new CrawlingSession();
            // The tree receives the same list instance and session that this controller later
            // fills, so appended pages and session settings are visible to it.
            siteTree.SetPagesList(pagesList, crawlSession);

            uiCulture = CultureInfo.CurrentUICulture;

            pageStatusCounters = new PageStatusCounters();
            // Both histograms are created empty here; crawler_FetchedList feeds them and
            // crawler_Completed stores them with the session.
            bkCollDepth = SessionDataPool.CreateHistoBucketCollectionLinkDepth();
            bkCollTime = SessionDataPool.CreateHistoBucketCollectionDownloadTime();

            // These subscriptions keep the local bot, issue and non-crawlable lists in step with
            // what the tree reports, including each time FireIssueLists is called.
            siteTree.BotPageFound += siteTree_BotPageFound;
            siteTree.IssuesFound += siteTree_IssuesFound;
            siteTree.NonCrawlablesFound += siteTree_NonCrawlablesFound;
        }

        private void siteTree_BotPageFound(object sender, CrawledPageListEventArgs e)
        {
            botPages.AddRange(e.Pages);
        }

        private void siteTree_IssuesFound(object sender, CrawledPageListEventArgs e)
        {
            issues.AddRange(e.Pages);
        }

        private void siteTree_NonCrawlablesFound(object sender, CrawledPageListEventArgs e)
        {
            nonCrawlable.AddRange(e.Pages);
        }

        #region ICrawlSessionViewer Members

        public CrawlingSession CrawlSession
        {
            get { return crawlSession; }
        }

        public ISiteCrawler Crawler
        {
            get { return crawler; }
        }

        CrawlingSession ICrawlSessionViewer.CrawlSession
        {
            get { return CrawlSession; }
        }

        ISiteCrawler ICrawlSessionViewer.Crawler
        {
            get { return Crawler; }
        }

        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;

        #endregion

        public event EventHandler<CrawlCountsEventArgs> CountsComputed;

        /// <summary>
        /// The parameter is typed object, so == compares references: only the exact parameters
        /// instance passed to SetStartingData matches.
        /// </summary>
        public bool ShouldIBeActivated(object parameter)
        {
            return parameter == crawlParams;
        }

        public override void SetStartingData(object data)
        {
            // crawlParams has to be assigned first because SetSpecializedLocalText reads it to
            // build the title.
            crawlParams = (CrawlingSessionParameters)data;
            SetSpecializedLocalText();
            // Starts the bar at the configured URL limit; ShowProgress later replaces this maximum
            // with an estimate based on fetched and queued counts.
            progressBar.SetMaximum(crawlParams.MaximumNumberOfUrls);
            base.SetStartingData(data);
            viewSwitcher.CrawlSession = crawlSession;
            // The view switcher stays disabled during the crawl; the stopped and completed
            // handlers enable it again.
            view.ViewSwitcherEnabled = false;
        }

        public override void SetSpecializedLocalText()
        {
            string title = GetSpecializedLocalText(crawlParams);
            ((ITabFormView)view).TabTitle = title;
            base.SetSpecializedLocalText();
        }

        /// <summary>
        /// Gets the specialized local text that will be displayed as the tab title
        /// </summary>
        /// <param name="crawlParams">The crawl params.</param>
        /// <returns></returns>
        public static string GetSpecializedLocalText(CrawlingSessionParameters crawlParams)
        {
            string sesName = ViewSessionFormController.GetSessionNameForUI(crawlParams.SessionName);
            // A crawl started from a list has no base URI, so the crawl-by-list label in
            // parentheses stands in for the host; otherwise Authority supplies the host, plus the
            // port when it is not the default.
            string baseHost = crawlParams.BaseUri != null ? crawlParams.BaseUri.Authority : "(" + Strings.EnumCrawlTypeByList + ")";
            string title = Strings.TitleCrawASiteMask;
            return String.Format(CultureInfo.CurrentCulture, title, baseHost, sesName);
        }

        /// <summary>
        /// Becomes true only at the end of crawl_Completed; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool CanClose
        {
            get;
            private set;
        }

        /// <summary>
        /// Always refuses: it shows the cannot-close message and returns false, whatever the crawl
        /// state.
        /// </summary>
        public bool AfterUserInteractionCanIBeClosed()
        {
            view.ShowHandMessageBox(Strings.MessageTitleSorry, Strings.MessageCannotCloseActiveCrawlSessionsInCurrentTab);
            return false;
        }

        /// <summary>
        /// Stop disables all three buttons, unlike pause, which keeps Stop and Resume available.
        /// </summary>
        private void crawler_Stopped(object sender, EventArgs e)
        {
            using (new CultureUIIsland(uiCulture))
            {
                OnMessage(Strings.OutputCrawlStopped);
                view.SetEnableButtonStop(false);
                view.SetEnableButtonPause(false);
                view.SetEnableButtonResume(false);
                UpdateProgressFields(CrawlerStatusEnum.Stopped);
                view.ViewSwitcherEnabled = true;
                // Republishes the issue lists so the panels reflect what was crawled up to the
                // stop.
                siteTree.FireIssueLists();
            }
        }

        private void crawler_Paused(object sender, EventArgs e)
        {
            using (new CultureUIIsland(uiCulture))
            {
                OnMessage(Strings.OutputCrawlPaused);
                view.SetEnableButtonStop(true);
                view.SetEnableButtonPause(false);
                view.SetEnableButtonResume(true);
                UpdateProgressFields(CrawlerStatusEnum.Paused);
                // The issue lists are also republished on pause, so partial results can be
                // inspected while the crawl waits.
                siteTree.FireIssueLists();
            }
        }

        private void crawler_Resumed(object sender, EventArgs e)
        {
            using (new CultureUIIsland(uiCulture))
            {
                OnMessage(Strings.OutputCrawlResumed);
                view.SetEnableButtonStop(true);
                view.SetEnableButtonPause(true);
                view.SetEnableButtonResume(false);
            }
        }

        private void crawler_Completed(object sender, ItemEventArgs<CrawlSessionSummary> e)
        {
            // The timer is stopped first so no timed refresh runs while the final state is being
            // gathered.
            timer.Stop();

            // necessito che il thread arrivi al termine prima di continuare
            bool continue_;
            // Polls every 100 ms until no crawler_FetchedList call is still adding pages, so the
            // lists and counters stored below are complete. It always sleeps at least once, even
            // when the count is already zero.
            do {
                lock (lockSeq) {
                    continue_ = activeThreads == 0;
                }
                Thread.Sleep(100);
            } while (!continue_);

            using (new CultureUIIsland(uiCulture))
            {
                OnMessage(Environment.NewLine);
                CrawlSessionSummary summary = e.Item;
                if (summary != null)
                {
                    // The completed line is left out when the user stopped the crawl or the chain
                    // killer ended it or only warned; the summary below is printed in every case
                    // where a summary exists.
                    if (summary.CompletionReason != CompletionReason.CrawlStoppedByUser &&
                        summary.CompletionReason != CompletionReason.CrawChainKillerKilledTheProcess &&
                        summary.CompletionReason != CompletionReason.CrawlChainKillerWarningOnly)
                    {
                        OnMessage(Strings.OutputCrawlCompleted);
                    }

                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(String.Format(CultureInfo.CurrentCulture, Strings.OutputPagesFetched, summary.CrawledPages));
                    sb.AppendLine(String.Format(CultureInfo.CurrentCulture, Strings.OutputRequestsPerSecond, summary.RequestsPerSecond));
                    sb.AppendLine(String.Format(CultureInfo.CurrentCulture, Strings.OutputSecondsPerRequest, summary.SecondsPerRequest));
                    sb.AppendLine(String.Format(CultureInfo.CurrentCulture, Strings.OutputTotalCrawlTime, Helpers.FormatHelper.FormatTimeSpan(summary.TotElapsed)));
                    sb.Append(String.Format(CultureInfo.CurrentCulture, Strings.OutputCompletionReason, SessionHeadDescriptorController.GetTextualCompletionReason(summary.CompletionReason)));
                    OnMessage(sb.ToString());
                }
                else
                {
                    OnMessage(Strings.OutputCrawlCompleted);
                }
                view.SetEnableButtonStop(false);
                view.SetEnableButtonPause(false);
                view.SetEnableButtonResume(false);

                // Re-enabled here as well as in the worker thread, before the final progress
                // refresh.
                siteTree.EnableProcessEvents();
                ShowProgress();
                // A non-Running status is never throttled, so this final refresh always goes
                // through.
                UpdateProgressFields(CrawlerStatusEnum.Completed);
                view.ViewSwitcherEnabled = true;

                // Registers the pages under this session in the pool; the collected counters,
                // histograms and lists are then attached to the returned entry by reference, not
                // copied.
                SessionData sessionData = TheApp.Instance.SessionDataPool.AddNewSessionPages(crawlSession, pagesList, view);
                sessionData.CrawlSession = crawlSession;
                sessionData.StatusCounters = pageStatusCounters;
                sessionData.HistoBucketCollDepth = bkCollDepth;
                sessionData.HistoBucketCollTime = bkCollTime;
                sessionData.Bots = botPages;
                sessionData.Issues = issues;
                sessionData.NonCrawlable = nonCrawlable;
                sessionData.TotHttpRequests = crawler.TotalHttpRequests;

                TheApp.Instance.OnCrawledPageNumberHasChanged(this, crawlSession);
                CanClose = true;

                // When memory ran out, a warning box is shown instead of republishing the issue
                // lists.
                if (summary != null && summary.CompletionReason == CompletionReason.OutOfMemory)
                    view.ShowWarningMessageBox(Strings.MessageTitleSorry, Strings.MessageBodyInsufficientMemory);
                else
                    siteTree.FireIssueLists();

                if (summary != null && summary.CompletionReason == CompletionReason.MaximumNumberOfUrlsAchieved)
                {
                    IEditionMediator editionMediator = IocContainer.GetEditionMediator();
                    // The upgrade prompt appears only in the free edition, and only when crawled
                    // pages plus images reached the edition's URL limit; for example, with a limit
                    // of 500, 480 pages plus 20 images trigger it.
                    if (editionMediator.EditionEnum == EditionEnum.Free &&
                        summary.CrawledPages + summary.CrawledImages >= editionMediator.MaxUrlNumber)
                    {
                        if (view.ShowCrawlLimitReachedForm())
                        {
                            // I have to show invite form
                            view.GiveMeMorePower(delegate() {
                                TheApp app = TheApp.Instance;
                                var commands = app.Commands;
                                if (app.AppState.CanAdvertiseProTrial)
                                    commands.Invoke(CommandType.RegisterForProTrial);
                                else
                                    commands.Invoke(CommandType.PurchaseOnFennodexCom);
                            });
                        }
                    }
                }
            }
        }

        private void crawler_Messaged(object sender, MessageEventArgs e)
        {
            using (new CultureUIIsland(uiCulture))
            {
                OnMessage(e.Message);
            }
        }

        /// <summary>
        /// Handles one batch of fetch results. The activeThreads count is raised for the duration
        /// so crawler_Completed can wait for it; the decrement sits in finally so an exception
        /// cannot leave the count stuck above zero.
        /// </summary>
        private void crawler_FetchedList(object sender, ItemEventArgs<List<FetchEventArgs>> e)
        {
            List<FetchEventArgs> list = e.Item;
            // A null or empty batch returns before the counter is touched, so it needs no matching
            // decrement.
            if (list == null || list.Count == 0) {
                return;
            }
            try {
                lock (lockSeq) {
                    activeThreads++;
                }
                using (new CultureUIIsland(uiCulture))
                {
                    List<CrawledPage> deltaPages = new List<CrawledPage>(list.Count);
                    List<string> outputList = new List<string>(list.Count);
                    lock (lockCounters)
                    {
                        foreach (FetchEventArgs fe in list)
                        {
                            CrawledPage cp = fe.CrawledPage;
                            deltaPages.Add(cp);
                            // Only pages with no non-exploration reason get a fetched line in the
                            // output; every page in the batch still counts toward the statistics.
                            if (cp.EunumCrawlStatus == NonExploredReason.Nothing)
                            {
                                string message = String.Format(CultureInfo.InvariantCulture, BrameVel.WinFormGui.Resources.Strings.OutputFetchedUrlMask, fe.Uri.ToString());
                                outputList.Add(message);
                            }
                            pageStatusCounters.AddToPageStatusCounter(cp);
                            bkCollDepth.AddItem(cp, cp.CrawlingDepth);
                            // The fetch time is cast to int, so the time histogram uses whole
                            // milliseconds.
                            bkCollTime.AddItem(cp, (int)cp.FetchTimeMS);
                        }
                        // The histogram values are recomputed once per batch rather than once per
                        // page.
                        bkCollDepth.ComputeValues();
                        bkCollTime.ComputeValues();
                    }
                    // The list and the tree are updated outside lockCounters, after the whole
                    // batch has been counted.
                    pagesList.AddRange(deltaPages);
                    siteTree.AppendCrawledPage(deltaPages);

                    // The batch's output lines go out as one message list event, which may be
                    // empty if nothing in the batch was explored.
                    OnMessage(new MessageListEventArgs(outputList));

                    ShowProgress();
                    // Running status is subject to the 500 ms throttle, so busy batches do not
                    // refresh the panels every time.
                    UpdateProgressFields(crawler.CrawlerStatus);
                }
            } finally {
                lock (lockSeq) {
                    activeThreads--;
                }
            }
        }

        /// <summary>
        /// Estimates the final total as fetched plus queued, capped by the request limit, and shows
        /// fetched as a fraction of it. For example, 40 fetched and 100 queued with a limit of 120
        /// give a maximum of 120 and 40 / 120 ≈ 0.33; when the estimate is 0 the percentage is 0,
        /// which avoids dividing by zero.
        /// </summary>
        private void ShowProgress()
        {
            int fetched = crawler.FetchedItemsConsumingLimit;
            int queued = crawler.QueuedUrls;
            int max = crawler.MaxRequests;
            int hypoPossiblyFetchedPages = Math.Min(fetched + queued, max);
            int nowMax = progressBar.GetMaximum();
            // The bar's maximum is set only when it changed, so it can shrink as well as grow
            // while the queue changes size.
            if (hypoPossiblyFetchedPages != nowMax)
            {
                progressBar.SetMaximum(hypoPossiblyFetchedPages);
            }
            double percentage = hypoPossiblyFetchedPages != 0 ? ((double)fetched) / hypoPossiblyFetchedPages : 0;
            progressBar.Percentage = percentage;
        }

        /// <summary>
        /// Runs once when the tab loads: it fills the session header, subscribes to all six crawler
        /// events before the crawl starts so none is missed, sets the buttons to the running state
        /// and starts the crawl.
        /// </summary>
        public void SiteFetcherDialog_Load()
        {
            string sartUrl = crawlParams.BaseUri != null ? crawlParams.BaseUri.ToString() : "(" + Strings.EnumCrawlTypeByList + ")";
            sessionHeadDescriptor.SetSessionName(crawlParams.SessionName);
            sessionHeadDescriptor.SetStartURL(sartUrl);

            crawler.Messaged += crawler_Messaged;
            crawler.FetchedList += crawler_FetchedList;
            crawler.Stopped += crawler_Stopped;
            crawler.Paused += crawler_Paused;
            crawler.Resumed += crawler_Resumed;
            crawler.Completed += crawler_Completed;
            view.SetEnableButtonStop(true);
            view.SetEnableButtonPause(true);
            view.SetEnableButtonResume(false);

            CrawlSite();
        }

        #region CrawlSite - Thread based


        /// <summary>
        /// Starts the worker thread and the refresh timer together; StopCrawler and PauseCrawler
        /// stop the timer, and ResumeCrawler starts it again.
        /// </summary>
        private void CrawlSite()
        {
            // creo un thread separato per il processo di crawling
            Thread thread = new Thread(DoWorkAsynchronouslyInNewThread);
            // mi assicuro che mantenga le stesse impostazioni di localizzazione
            thread.CurrentCulture = CultureInfo.CurrentCulture;
            // A new thread does not take the caller's culture by itself, so without these two
            // assignments messages and number formats on the worker could differ from the UI's.
            thread.CurrentUICulture = CultureInfo.CurrentUICulture;
            // mi assicuro che si muoia se il processo di crawling viene ucciso
            thread.IsBackground = true;

            thread.Start();
            timer.Start();
        }

        /// <summary>
        /// Runs on the worker thread. It copies every crawl parameter into the session, configures
        /// the crawler, publishes the session, then calls CrawlSite; a CrawlingException is shown
        /// in an exception box instead of escaping the thread.
        /// </summary>
        private void DoWorkAsynchronouslyInNewThread()
        {
            // GUI initializations
            Uri crawlerStartAddress = crawlParams.BaseUri;

            // Crawler initializations
            crawlSession.StartDate = DateTime.Now;
            // A crawl by list has no base URI, so BaseUri and Domain are stored as empty strings,
            // while the robots.txt bag below receives a null domain.
            crawlSession.BaseUri = crawlerStartAddress != null ? crawlerStartAddress.ToString() : String.Empty;
            crawlSession.CompletionReason = CompletionReason.Queued;
            crawlSession.StillRunning = true;
            string domain = crawlerStartAddress != null ? LinkHelper.GetDomainFromUri(crawlerStartAddress) : null;
            crawlSession.Domain = domain != null ? domain : String.Empty;
            AppState appState = TheApp.Instance.AppState;
            // Session IDs, URL tags and user parameters are merged into one skip list, used both
            // by the robots.txt bag and by the crawler.
            string[] paramsToSkip = GetMergedParams(
                                        appState.SessionIDs,
                                        appState.UrlTags,
                                        appState.UserParameters);
            crawler.ItsRobotsTxtBag = new RobotsTxtBag(domain, crawlParams, paramsToSkip);
            crawler.ItsRobotsTxtBag.RobotsTxtFetched += ItsRobotsTxtBag_RobotsTxtFetched;

            crawler.CrawlingSession = crawlSession;
            crawlSession.SessionName = crawlParams.SessionName;

            crawlSession.OverrideCrawlDelay = crawlParams.OverrideCrawlDelay;
            crawlSession.ForcedCrawlDelay = crawlParams.ForcedCrawlDelay;
            crawlSession.MaximumCrawlDepth = crawlParams.MaximumCrawlDepth;
            crawlSession.MaximumNumberOfUrls = crawlParams.MaximumNumberOfUrls;
            crawlSession.MaximumDownloadSizePerUrl = crawlParams.MaximumDownloadSizePerUrl;
            crawlSession.MaximumNumberOfRedirectsToFollow = crawlParams.MaximumNumberOfRedirectsToFollow;
            crawlSession.UseCompression = crawlParams.UseCompression;
            crawlSession.UseCookies = crawlParams.UseCookies;
            crawlSession.AddReferrer = crawlParams.AddReferrer;
            crawlSession.DownloadNonOKContent = crawlParams.DownloadNonOKContent;
            crawlSession.CaseSensitive = crawlParams.CaseSensitive;
            crawlSession.SkipSubDomains = crawlParams.SkipSubDomains;
            crawlSession.NavigateWithinStartFolder = crawlParams.NavigateWithinStartFolder;
            crawlSession.UserAgent = crawlParams.UserAgent;
            crawlSession.IgnoreDisallow = crawlParams.IgnoreDisallow;

            crawlSession.SpiderTrapPath = CrawlingSessionParameters.GetAdditionalDisallowPathsMultiLine(crawlParams.AdditionalDisallowPaths);

            crawlSession.CrawlType = crawlParams.CrawlType;

            crawlSession.AcceptLanguage = crawlParams.AcceptLanguage;

            crawlSession.AuthenticationUsage = crawlParams.AuthenticationUsage;
            crawlSession.UseBasicAuth = crawlParams.UseBasicAuth;
            crawlSession.UseDigestAuth = crawlParams.UseDigestAuth;
            crawlSession.UseNegotiate = crawlParams.UseNegotiate;

            crawlSession.IgnoreMetaNoFollow = crawlParams.IgnoreMetaNoFollow;
            crawlSession.IgnoreRelNoFollow =  crawlParams.IgnoreRelNoFollow;
            crawlSession.CrossProtocol = crawlParams.CrossProtocol;
            crawlSession.TreatRobotsTxt4xxAs404 = crawlParams.TreatRobotsTxt4xxAs404;
            crawlSession.TreatRobotsTxtRed2RootAs404 = crawlParams.TreatRobotsTxtRed2RootAs404;
            crawlSession.TreatRobotsTxtRedCrossAs404 = crawlParams.TreatRobotsTxtRedCrossAs404;

            crawlSession.DomainLinkedTo = crawlParams.DomainLinkedTo != null ? crawlParams.DomainLinkedTo.ToString() : null;

            crawlSession.MaxThreads = crawlParams.MaxThreads;

            crawlSession.CrawlImages = crawlParams.CrawlImages;
            crawlSession.StoreImages = crawlParams.StoreImages;

            // Inserted at index 0, so the newest session is first in the app's session list.
            TheApp.Instance.Sessions.Insert(0, crawlSession);

            // Listeners get the session only after all its options have been copied.
            OnSessionOptionsReady(new ItemEventArgs<CrawlingSession>(crawlSession));

            siteTree.EnableProcessEvents();
            crawler.ParamsToSkip = paramsToSkip;
            // Without user extensions the crawler gets an empty array rather than null.
            crawler.ExtensionsToSkip = appState.UserExtensions != null ? appState.UserExtensions.ToArray() : new string[0];
            ((SiteCrawler)crawler).AdmHosts = BrameVel.WinFormGui.Helpers.AdmSiteHelper.GetDoubleCheckedAdmHosts();

            ((SiteCrawler)crawler).DBBuilder = TheApp.Instance.TheDbBuilder;
            try
            {
                // CrawlSite receives the parameters object while the session settings above are
                // already in place; the casts above require the crawler to be a SiteCrawler,
                // otherwise an InvalidCastException is thrown before this call.
                crawler.CrawlSite(crawlParams);
            }
            catch (CrawlingException ex)
            {
                TheApp.Instance.CommonUIHelper.ShowExceptionBox(this, ex);
            }
        }

        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionOptionsReady;

        protected void OnSessionOptionsReady(ItemEventArgs<CrawlingSession> e)
        {
            EventHandler<ItemEventArgs<CrawlingSession>> h = SessionOptionsReady;
            if (h != null)
                h(this, e);
        }

        #endregion

        /// <summary>
        /// Concatenates the given lists in order and skips null or empty ones; duplicates are kept.
        /// For example, ["sid"], null and ["a","b"] give ["sid","a","b"], and no usable lists give
        /// an empty array.
        /// </summary>
        internal static string[] GetMergedParams(params IEnumerable<string>[] paramsToSkipList)
        {
            List<string> totParams = new List<string>();
            foreach (IEnumerable<string> e in paramsToSkipList)
            {
                // Count() walks the sequence when it is not a collection; the sequence is then
                // walked again by AddRange.
                if (e != null && e.Count() > 0)
                    totParams.AddRange(e);
            }
            return totParams.ToArray();
        }

        #region Crawler Management

        /// <summary>
        /// The timer follows the crawler's state: Stop and Pause halt timed refreshes, and Resume
        /// starts them again.
        /// </summary>
        public void StopCrawler()
        {
            crawler.Stop();
            timer.Stop();
        }

        public void PauseCrawler()
        {
            crawler.Pause();
            timer.Stop();
        }

        public void ResumeCrawler()
        {
            crawler.Resume();
            timer.Start();
        }

        #endregion

        #region Construction - Destruction Code
        /// <summary>
        /// After this the controller holds no view, so View returns null.
        /// </summary>
        public void CloseForm()
        {
            view.CloseForm();
            view.DisposeForm();
            view = null;
            Dispose(true);
        }

        /// <summary>
        /// All handlers are removed before Stop is called, so no Stopped or Completed event raised
        /// by that stop reaches this controller after the form has closed.
        /// </summary>
        public void OnFormClosed()
        {
            if (crawler != null)
            {
                crawler.Messaged -= crawler_Messaged;
                crawler.FetchedList -= crawler_FetchedList;
                crawler.Stopped -= crawler_Stopped;
                crawler.Paused -= crawler_Paused;
                crawler.Resumed -= crawler_Resumed;
                crawler.Completed -= crawler_Completed;
                timer.Stop();
                crawler.Stop();
            }
        }
        #endregion

        #region IPageNodeSelector Members

        public void SelectNode(CrawledPage page)
        {
            siteTree.SelectNode(page);
        }

        public void SelectNode(Uri uri)
        {
            siteTree.SelectNode(uri);
        }

        public CrawledPage GetPage(Uri uri)
        {
            return siteTree.GetPage(uri);
        }

        /// <summary>
        /// Subscriptions are stored on the site tree itself, so handlers receive whatever sender
        /// the tree passes; the other forwarded events below work the same way.
        /// </summary>
        public event EventHandler<CrawledPageEventArgs> PageNodeSelected
        {
            add { siteTree.PageNodeSelected += value; }
            remove { siteTree.PageNodeSelected -= value; }
        }

        #endregion

        #region IPageNodesFinder Members

        public event EventHandler<CrawledPagesFoundEventArgs> PageNodesFound
        {
            add { siteTree.PageNodesFound += value; }
            remove { siteTree.PageNodesFound -= value; }
        }

        #endregion

        #region IIssueOwner Members

        public event EventHandler<CrawledPageListEventArgs> IssuesFound
        {
            add { siteTree.IssuesFound += value; }
            remove { siteTree.IssuesFound -= value; }
        }

        #endregion

        #region INonCrawlableOwner Members

        public event EventHandler<CrawledPageListEventArgs> NonCrawlablesFound
        {
            add { siteTree.NonCrawlablesFound += value; }
            remove { siteTree.NonCrawlablesFound -= value; }
        }

        #endregion

        #region IReferrerLinkFinder Members

        public event EventHandler<ItemEventArgs<CrawledPage>> FindReferrerLink
        {
            add { siteTree.FindReferrerLink += value; }
            remove { siteTree.FindReferrerLink -= value; }
        }

        #endregion

        #region IRobotsTxtFetcher Members

        public event EventHandler<ItemEventArgs<IRobotsTxt>> RobotsTxtFetched;

        /// <summary>
        /// Re-raises the robots.txt event with this controller as sender, so listeners need not
        /// reach the crawler's bag.
        /// </summary>
        private void ItsRobotsTxtBag_RobotsTxtFetched(object sender, ItemEventArgs<IRobotsTxt> e)
        {
            EventHandler<ItemEventArgs<IRobotsTxt>> h = RobotsTxtFetched;
            if (h != null)
                h(this, e);
        }

        #endregion

        #region OutputWriter Members

        public event EventHandler<MessageListEventArgs> Messages;

        protected void OnMessage(MessageListEventArgs e)
        {
            EventHandler<MessageListEventArgs> h = Messages;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// Wraps a single message in a one-item list so that all output goes through the list-based
        /// Messages event.
        /// </summary>
        protected void OnMessage(string message)
        {
            MessageListEventArgs e = new MessageListEventArgs(new List<string>() { message });
            OnMessage(e);
        }

        #endregion

        #region View States

        /// <summary>
        /// Runs on a thread-pool thread, as System.Timers.Timer raises Elapsed there. Until the
        /// crawler reports its queue size the tick returns without stopping the timer, so ticks
        /// continue.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            // I avoid to refresh the progres bar if queued urls is not defined, in order to avoid a pie glicth
            if (!crawler.QueuedUrlsDefined)
                return;
            // Stopping the timer during the refresh and starting it after means the next 500 ms is
            // counted from the end of this update.
            timer.Stop();
            using (new CultureUIIsland(uiCulture))
            {
                UpdateProgressFields(crawler.CrawlerStatus);
            }
            timer.Start();
        }

        /// <summary>
        /// Throttled only while Running: a Running call less than 500 ms after the last accepted
        /// one returns at once, e.g. last at 0 ms, skipped at 300 ms, accepted at 600 ms. Any other
        /// status always refreshes and resets the timestamp.
        /// </summary>
        public void UpdateProgressFields(CrawlerStatusEnum recStatus)
        {
            // first of all I determine if I have to refresh UI
            lock (lastUiUpdateLocker)
            {
                DateTime lastUpd = lastUiUpdate;
                DateTime now = DateTime.Now;
                if (recStatus == CrawlerStatusEnum.Running)
                {
                    TimeSpan ts = now.Subtract(lastUpd);
                    if (ts.TotalMilliseconds < 500)
                        return;
                }
                lastUiUpdate = now;
            }
            // The simulated crawl delay comes from the app state in milliseconds and travels with
            // the crawler's real timings in the same descriptor.
            TimeSpan simulated = TimeSpan.FromMilliseconds(TheApp.Instance.AppState.SimulatedGCrawlDelayInMS);
            TimeDescriptor timeDescr = new TimeDescriptor()
            {
                RealTime = crawler.ElapsedTime,
                CrawlDelay = crawler.AppliedCrawlDelay,
                SimulatedCrawlDelay = simulated,
                FetchedPages = crawler.FetchedPages,
                TotalHttpRequests = crawler.TotalHttpRequests,                
                QueuedUrls = crawler.QueuedUrls,
                MaxRequests = crawler.MaxRequests
            };

            // The event carries the same counter and histogram instances that batches update under
            // lockCounters, not snapshots of them.
            OnCrawlProgressChanged(new CrawlProgressChangedEventArgs()
            {
                TimeDescriptor = timeDescr,
                PageStatusCounters = pageStatusCounters,
                HistoBucketCollectionDepth = bkCollDepth,
                HistoBucketCollectionTime = bkCollTime
            });

            // The recording overlay is updated last, after listeners have received the new
            // figures.
            overlayRecStatus.UpdateStatus(recStatus);
        }
        #endregion

        #region ICrawlProgressEmitter Members

        public event EventHandler<CrawlProgressChangedEventArgs> CrawlProgressChanged;

        private void OnCrawlProgressChanged(CrawlProgressChangedEventArgs e)
        {
            EventHandler<CrawlProgressChangedEventArgs> h = CrawlProgressChanged;
            if (h != null)
                h(this, e);
        }

        #endregion

        #region IRunnable Members

        public IView View
        {
            get { return view; }
        }

        #endregion
    }
}
