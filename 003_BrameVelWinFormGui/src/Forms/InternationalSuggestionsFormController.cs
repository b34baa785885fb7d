/*
 * Runs the international (hreflang) analysis over one stored crawl session and shows the results
 * in a tabbed form. The constructor sets up the view's 21 suggestion grids and wires the stop
 * command. SetStartingData stores the session; PrepareData then loads its pages from the database,
 * runs IntSuggestions.Compute with progress reporting, and raises the robots-page and hreflang-map
 * events. LoadUIOnDataReady reads that computed state to build the report list, the summary, the
 * counts and the breakdown. The fields crawlSession, intSugg, totItems, totHttpRequests and
 * reports carry data between these steps, so the steps must run in that order.
 */
namespace BrameVel.WinFormGui.Forms
{
    #region Using directives
    using System.Collections.Generic;
    using System.Collections;
    using System.Xml.Serialization;
    using System;
    using BrameVel.Spider;
    using BrameVel.Spider.Events;
    using BrameVel.Spider.Exceptions;
    using BrameVel.Spider.DB;
    using BrameVel.WinFormGui.GuiInterfaces;
    using BrameVel.Spider.DB.Entities;
    using BrameVel.WinFormGui.Controls;
    using BrameVel.WinFormGui.Helpers;
    using BrameVel.WinFormGui.ObjectModel;
    using BrameVel.BL.Histogram;
    using System.Windows.Forms;
    using BrameVel.BL;
    using BrameVel.WinFormGui.FrameworkForms;
    using IocContainer = BrameVel.WinFormGui.IocContainer;
    #endregion

    public class InternationalSuggestionsFormController : TabFormController,
            ICloseController, IRobotsTxtFounder, IPageNodeSelector,
            ICrawlSessionViewer, IPagePropertiesFeeder, IPlainTextViewer,
            IPageDomFeeder, IPageHtmlFeeder, IHrefLangFeeder, ILangDirectivesFeeder,
            IHeadingsFeeder, IPageSingleSerpPreviewFeeder, IExportable
    {
        #region Fields

        /// <summary>
        /// Set to null by CloseForm, which is why LoadUIOnDataReady checks it before touching the
        /// view.
        /// </summary>
        IInternationalSuggestionsFormView view;

        // input member
        CrawlingSession crawlSession;

        // output members
        IntSuggestions intSugg;

        /// <summary>
        /// Count of edition-filtered pages loaded in PrepareData. It stays 0 when no session was
        /// given, and is used as the denominator in the summary and the counts text.
        /// </summary>
        int totItems = 0;
        /// <summary>
        /// Copied from the session data in PrepareData and reported only through the CountsComputed
        /// event.
        /// </summary>
        int totHttpRequests = 0;

        /// <summary>
        /// Filled by BuildReportList with one descriptor per suggestion category. It stays empty
        /// until LoadUIOnDataReady has run with computed data.
        /// </summary>
        public List<RepDescr<InterSuggEnum>> Reports
        {
            get { return this.reports; }
        }
        List<RepDescr<InterSuggEnum>> reports = new List<RepDescr<InterSuggEnum>>();

        #endregion

        #region constructor
        /// <summary>
        /// Only the display flags are set here, so that every grid is configured before any data is
        /// bound to it. Titles are shown and descriptions hidden on all 21 grids, one per report
        /// category added in BuildReportList.
        /// </summary>
        public InternationalSuggestionsFormController(IInternationalSuggestionsFormView view)
            : base(view)
        {
            this.view = view;

            var colSugg = this.view.GetSuggGridWithHRefLang();
            var colSugg1 = this.view.GetSuggGridWithoutHRefLang();
            var colSugg2 = this.view.GetSuggGridNotSelfReferringHRefLang();
            var colSugg3 = this.view.GetSuggGridOnlyOneHRefLang();
            var colSugg4 = this.view.GetSuggGridInconsistentHRefLang();
            var colSugg5 = this.view.GetSuggGridNoIndexWithHRefLang();
            var colSugg6 = this.view.GetSuggGridNonCanonicalWithHRefLang();
            var colSugg7 = this.view.GetSuggGridMissingGenericHRefLang();
            var colSugg8 = this.view.GetSuggGridMissingXDefaultHRefLang();
            var colSugg9 = this.view.GetSuggGridWithUnknownLanguageCodes();
            var colSugg10 = this.view.GetSuggGridWithUnknownCountryCodes();
            var colSugg11 = this.view.GetSuggGridWithUnusualLanguageCountryPairs();
            var colSugg12 = this.view.GetSuggGridHRefLangToOutOfSessionUrls();
            var colSugg13 = this.view.GetSuggGridHRefLangToNonCrawledUrls();
            var colSugg14 = this.view.GetSuggGridHRefLangToNonHtmlPages();
            var colSugg15 = this.view.GetSuggGridHRefLangToNoIndexPages();
            var colSugg16 = this.view.GetSuggGridHRefLangToNonCanonicalPages();
            var colSugg17 = this.view.GetSuggGridHRefLangToHttpIssueUrls();
            var colSugg18 = this.view.GetSuggGridHRefLangToNoReturnTag();
            var colSugg19 = this.view.GetSuggGridXDefaultToCachableRedirect();
            var colSugg20 = this.view.GetSuggGridNonMatchingLanguageDirectives();

            colSugg.ShowDescription = false;
            colSugg1.ShowDescription = false;
            colSugg2.ShowDescription = false;
            colSugg3.ShowDescription = false;
            colSugg4.ShowDescription = false;
            colSugg5.ShowDescription = false;
            colSugg6.ShowDescription = false;
            colSugg7.ShowDescription = false;
            colSugg8.ShowDescription = false;
            colSugg9.ShowDescription = false;
            colSugg10.ShowDescription = false;
            colSugg11.ShowDescription = false;
            colSugg12.ShowDescription = false;
            colSugg13.ShowDescription = false;
            colSugg14.ShowDescription = false;
            colSugg15.ShowDescription = false;
            colSugg16.ShowDescription = false;
            colSugg17.ShowDescription = false;
            colSugg18.ShowDescription = false;
            colSugg19.ShowDescription = false;
            colSugg20.ShowDescription = false;

            colSugg.ShowTitle = true;
            colSugg1.ShowTitle = true;
            colSugg2.ShowTitle = true;
            colSugg3.ShowTitle = true;
            colSugg4.ShowTitle = true;
            colSugg5.ShowTitle = true;
            colSugg6.ShowTitle = true;
            colSugg7.ShowTitle = true;
            colSugg8.ShowTitle = true;
            colSugg9.ShowTitle = true;
            colSugg10.ShowTitle = true;
            colSugg11.ShowTitle = true;
            colSugg12.ShowTitle = true;
            colSugg13.ShowTitle = true;
            colSugg14.ShowTitle = true;
            colSugg15.ShowTitle = true;
            colSugg16.ShowTitle = true;
            colSugg17.ShowTitle = true;
            colSugg18.ShowTitle = true;
            colSugg19.ShowTitle = true;
            colSugg20.ShowTitle = true;

            // Lets the user stop processing. The handler checks intSugg for null because a stop
            // can arrive before PrepareData has created the analyzer.
            CanStopProcessing = true;
            ProcessingStopped += delegate(object s, EventArgs e)
            {
                if (this.intSugg != null)
                {
                    this.intSugg.StopProcessing();
                }
            };
        }
        #endregion

        #region Properties

        /// <summary>
        /// Null until SetStartingData has stored a session.
        /// </summary>
        public CrawlingSession CrawlSession
        {
            get { return this.crawlSession; }
        }

        /// <summary>
        /// Always returns null, so ICrawlSessionViewer consumers get no crawler from this
        /// controller, only the stored session.
        /// </summary>
        public ISiteCrawler Crawler
        {
            get { return null; }
        }

        #endregion

        #region ICrawlSessionViewer Implementation

        /// <summary>
        /// The explicit interface members just forward to the public properties above.
        /// </summary>
        CrawlingSession ICrawlSessionViewer.CrawlSession
        {
            get { return this.CrawlSession; }
        }

        ISiteCrawler ICrawlSessionViewer.Crawler
        {
            get { return this.Crawler; }
        }

        #endregion

        #region Events
        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;
        protected void OnSessionChanged(ItemEventArgs<CrawlingSession> e)
        {
            // Copying the delegate to a local before the null check keeps a handler that
            // unsubscribes between the check and the call from causing a null invocation. The
            // other raisers in this class use the same pattern.
            EventHandler<ItemEventArgs<CrawlingSession>> evt = this.SessionChanged;
            if (evt != null)
            {
                // Subscribers are invoked synchronously on the calling thread.
                evt(this, e);
            }
        }

        // Counting events
        public event EventHandler<CrawlCountsEventArgs> CountsComputed;
        protected void OnCountsComputed(CrawlCountsEventArgs e)
        {
            EventHandler<CrawlCountsEventArgs> evt = this.CountsComputed;
            if (evt != null)
            {
                // As with SessionChanged, the counts are delivered synchronously.
                evt(this, e);
            }
        }
        #endregion

        public bool ShouldIBeActivated(object parameter)
        {
            // Compares by reference through the object cast. It returns true only for the very
            // same session instance this controller holds, not for an equal but separate object,
            // and it returns true for a null parameter while no session is stored.
            return (object)this.crawlSession == parameter;
        }

        public bool UserCanSeeDetailTabs
        {
            get
            {
                // Asks the edition mediator at each read, so the answer follows the current
                // edition rather than one cached in the controller.
                return IocContainer.GetEditionMediator().CanUseIntSugg;
            }
        }

        /// <summary>
        /// Builds a ShowTeaser command for the international suggestions feature with the
        /// not-available warning turned on. It is dispatched through the view's InvokeAsync instead
        /// of being run inline.
        /// </summary>
        public void InvokePromo()
        {
            TeaserCommandOption opt = new TeaserCommandOption()
            {
                Command = CommandType.InternationalSuggestions,
                ShowNotAvailableWarning = true
            };

            // Most constructor arguments are null, with -1 as the numeric argument and LoadProject
            // as the start mode. Only TeaserOptions carries the request-specific data.
            CommandEventArgs comArgs = new CommandEventArgs(CommandType.ShowTeaser, null, null, StartProjectFormController.StartMode.LoadProject, null, null, null, -1, null)
            {
                TeaserOptions = opt
            };

            this.view.InvokeAsync(delegate
            {
                TheApp.Instance.Commands.Invoke(comArgs);
            });
        }

        /// <summary>
        /// Passes the starting data to the underlying form.
        /// </summary>
        public override void SetStartingData(object data)
        {
            // The cast throws InvalidCastException for anything other than a CrawlingSession. Null
            // passes the cast, and PrepareData then skips the analysis. The field is set before
            // the base call so that any processing the base starts can already see it.
            this.crawlSession = (CrawlingSession)data;
            base.SetStartingData(data);
        }


        protected override void PrepareData()
        {
            // With no session, intSugg is never created and the method goes straight to the base
            // call. LoadUIOnDataReady then binds nothing.
            if (this.crawlSession != null)
            {
                SessionData sessData = LoadSessionPagesFromDB(this.crawlSession);
                ICollection<CrawledPage> pages = sessData.EditionFilteredPagesList;
                // Only the edition-filtered list is analyzed and counted. Example: if 150 pages
                // pass the filter, totItems becomes 150 no matter how many pages the session
                // stored.
                this.totItems = pages.Count;
                this.totHttpRequests = sessData.TotHttpRequests;

                this.intSugg = new IntSuggestions();
                Persistence.AppState state = TheApp.Instance.AppState;
                
                // Subscribed before Compute so that progress updates from the analysis reach the
                // form's processing handler.
                this.intSugg.PercentageChanged += new EventHandler<BrameVel.BL.ProgressionEventArgs>(this.Processing_PercentageChanged);
                this.UseComputedProcessingEvents = true;

                // True only for the two HTML crawl types. Any other crawl type makes Compute run
                // with false.
                bool isHtmlCrawl = this.crawlSession.CrawlType == EnumCrawlType.CrawlHtml ||
                                    this.crawlSession.CrawlType == EnumCrawlType.CrawlHtmlAndResources;

                try
                {
                    // DataProcessing is raised just before the computation starts, and the finally
                    // block raises DataProcessed afterwards.
                    this.OnDataProcessing(EventArgs.Empty);
                    this.intSugg.Compute(pages, null, isHtmlCrawl);
                }
                catch (Exception inner)
                {
                    // Any failure is wrapped with the session's base URI and page count, so the
                    // error carries context about which crawl failed. The exception then
                    // propagates, so the events below and base.PrepareData are skipped.
                    throw new ComputeReportException(inner)
                    {
                        BaseUri = this.crawlSession.BaseUri,
                        TotPages = this.totItems
                    };
                }
                finally
                {
                    // Runs on success and on failure alike, so listeners that react to processing
                    // have always had the end of processing signaled.
                    this.OnDataProcessed(EventArgs.Empty);
                }

                // The robots-page and hreflang-map events are raised only when the analyzer
                // produced a non-empty collection. Listeners get no event, rather than an empty
                // list, when nothing was found.
                if (this.intSugg.BotPages != null && this.intSugg.BotPages.Count > 0)
                {
                    this.OnRobotsTxtsFound(new CrawledPageListEventArgs(this.intSugg.BotPages));
                }
                if (this.intSugg.HRefLangDic != null && this.intSugg.HRefLangDic.Count > 0)
                {
                    this.OnHRefLangMapBuilt(
                        new HRefLangMapEventArgs(this.intSugg.HRefLangDic));
                }
            }
            // Reached both with and without a session, but not after a compute failure.
            base.PrepareData();
        }
        void BuildReportList()
        {
            // Every descriptor receives the same tab-wrapper factory from the view. Each one is
            // told apart by its enum value, alert level, result collection and grid.
            Func<InterSuggEnum, BrameVel.BL.ITabPageAdapter> f = view.GetTabWrapper;

            // LOGIC: - EMPTY == SEVERITY NONE == NOTHING TO DO == GREEN FLAG
            //        - NEUTRAL == SEVERITY INFO == NOTHING TO DO == BLUE FLAG
            //        - WEAK == SEVERITY LOW == DONE RIGHT == BLUE FLAG
            //        - STRONG == SEVERIT MEDIUM == POSTPONABLE ISSUE == ORANGE FLAG
            //        - CRITICAL == SEVEIRT HIGH == MANDATORY ISSUE == RED FLAG

            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.WithHRefLang, f, BrameVel.BL.EnumAlertLevel.None, this.intSugg.WithHRefLang, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridWithHRefLang(), Text = Resources.Strings.IntSuggestionsWithHRefLang });
            // WithHRefLang and WithoutHRefLang are the only two categories at level None: they
            // list pages rather than flag problems. The other 19 are High or Medium.
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.WithoutHRefLang, f, BrameVel.BL.EnumAlertLevel.None, this.intSugg.WithoutHRefLang, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridWithoutHRefLang(), Text = Resources.Strings.IntSuggestionsWithoutHRefLang });
            // Of the remaining 19 categories, 14 are High. Five are Medium: missing generic,
            // missing x-default, unusual language-country pairs, links to out-of-session URLs, and
            // non-matching language directives.
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.NotSelfReferringHRefLang, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.NotSelfReferringHRefLang, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridNotSelfReferringHRefLang(), Text = Resources.Strings.IntSuggestionsNotSelfReferringHRefLang });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.OnlyOneHRefLang, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.OnlyOneHRefLang, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridOnlyOneHRefLang(), Text = Resources.Strings.IntSuggestionsOnlyOneHRefLang });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.InconsistentHRefLang, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.InconsistentHRefLang, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridInconsistentHRefLang(), Text = Resources.Strings.IntSuggestionsInconsistentHRefLang });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.NoIndexWithHRefLang, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.NoIndexWithHRefLang, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridNoIndexWithHRefLang(), Text = Resources.Strings.IntSuggestionsNoIndexWithHRefLang });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.NonCanonicalWithHRefLang, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.NonCanonicalWithHRefLang, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridNonCanonicalWithHRefLang(), Text = Resources.Strings.IntSuggestionsNonCanonicalWithHRefLang });
            // The data argument is the matching result collection on intSugg, so these calls need
            // Compute to have run first. Calling this before PrepareData would dereference a null
            // intSugg.
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.MissingGenericHRefLang, f, BrameVel.BL.EnumAlertLevel.Medium, this.intSugg.MissingGenericHRefLang, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridMissingGenericHRefLang(), Text = Resources.Strings.IntSuggestionsMissingGenericHRefLang });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.MissingXDefaultHRefLang, f, BrameVel.BL.EnumAlertLevel.Medium, this.intSugg.MissingXDefaultHRefLang, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridMissingXDefaultHRefLang(), Text = Resources.Strings.IntSuggestionsMissingXDefaultHRefLang });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.WithUnknownLanguageCodes, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.WithUnknownLanguageCodes, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridWithUnknownLanguageCodes(), Text = Resources.Strings.IntSuggestionsWithUnknownLanguageCodes });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.WithUnknownCountryCodes, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.WithUnknownCountryCodes, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridWithUnknownCountryCodes(), Text = Resources.Strings.IntSuggestionsWithUnknownCountryCodes });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.WithUnusualLanguageCountryPairs, f, BrameVel.BL.EnumAlertLevel.Medium, this.intSugg.WithUnusualLanguageCountryPairs, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridWithUnusualLanguageCountryPairs(), Text = Resources.Strings.IntSuggestionsWithUnusualLanguageCountryPairs });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.HRefLangToOutOfSessionUrls, f, BrameVel.BL.EnumAlertLevel.Medium, this.intSugg.HRefLangToOutOfSessionUrls, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridHRefLangToOutOfSessionUrls(), Text = Resources.Strings.IntSuggestionsHRefLangToOutOfSessionUrls });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.HRefLangToNonCrawledUrls, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.HRefLangToNonCrawledUrls, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridHRefLangToNonCrawledUrls(), Text = Resources.Strings.IntSuggestionsHRefLangToNonCrawledUrls });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.HRefLangToNonHtmlPages, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.HRefLangToNonHtmlPages, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridHRefLangToNonHtmlPages(), Text = Resources.Strings.IntSuggestionsHRefLangToNonHtmlPages });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.HRefLangToNoIndexPages, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.HRefLangToNoIndexPages, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridHRefLangToNoIndexPages(), Text = Resources.Strings.IntSuggestionsHRefLangToNoIndexPages });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.HRefLangToNonCanonicalPages, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.HRefLangToNonCanonicalPages, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridHRefLangToNonCanonicalPages(), Text = Resources.Strings.IntSuggestionsHRefLangToNonCanonicalPages });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.HRefLangToHttpIssueUrls, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.HRefLangToHttpIssueUrls, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridHRefLangToHttpIssueUrls(), Text = Resources.Strings.IntSuggestionsHRefLangToHttpIssueUrls });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.HRefLangToNoReturnTag, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.HRefLangToNoReturnTag, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridHRefLangToNoReturnTag(), Text = Resources.Strings.IntSuggestionsHRefLangToNoReturnTag });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.XDefaultToCachableRedirect, f, BrameVel.BL.EnumAlertLevel.High, this.intSugg.XDefaultToCachableRedirect, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridXDefaultToCachableRedirect(), Text = Resources.Strings.IntSuggestionsXDefaultToCachableRedirect });
            reports.Add(new RepDescr<InterSuggEnum>(InterSuggEnum.NonMatchingLanguageDirectives, f, BrameVel.BL.EnumAlertLevel.Medium, this.intSugg.NonMatchingLanguageDirectives, null)
                { HistoBucket = null, SuggGridP = view.GetSuggGridNonMatchingLanguageDirectives(), Text = Resources.Strings.IntSuggestionsNonMatchingLanguageDirectives });
        }

        /// <summary>
        /// Forwards an abort to the analyzer if one exists and does nothing before PrepareData has
        /// created it. This is a separate path from the ProcessingStopped handler, which calls
        /// StopProcessing instead.
        /// </summary>
        public void Abort()
        {
            if (this.intSugg != null)
            {
                this.intSugg.Abort();
            }
        }

        protected override void LoadUIOnDataReady()
        {
            // A closed or disposed form, or an aborted run, returns without calling the base
            // method, so no UI is bound and the base completion step is skipped.
            if (this.view == null || this.view.IsFormDisposed)
            {
                return;
            }
            if (this.view.Aborted)
            {
                return;
            }

            // Without a session nothing was computed, so there are no reports to bind.
            if (this.intSugg == null)
            {
                base.LoadUIOnDataReady();
                return;
            }

            // Must run before GetSummaryList, which builds the summary from the reports list.
            this.BuildReportList();

            Controls.DataGridViewExStuff.ExportContext ctx = new Controls.DataGridViewExStuff.ExportContext();
            // The export name comes from the form, the international suggestions label and the
            // session, so exported grids are named after the crawl.
            ctx.ReportName = ExportableMixin.CalculateExportName(this, Resources.Strings.ExportInternationalSuggestions, this.crawlSession);

            int validPages = intSugg.ValidPages;
            ISuggestionSummaryItemBuilder builder = view.GetSummaryItemBuilder();
            // The summary is computed against two totals: the pages the analyzer counted as valid
            // and all loaded items. Each report's share can therefore differ from a plain per-item
            // ratio.
            var summList = RepDescr<InterSuggEnum>.GetSummaryList(reports, validPages, totItems, this.crawlSession, builder);

            List<ISuggestionSummaryItem> xvSumm = new List<ISuggestionSummaryItem>();
            foreach (var s in summList)
            {
                xvSumm.Add(s);
            }

            // The summary list itself is bound. The export context built above goes along so the
            // summary grid can be exported under the computed name.
            this.view.BindSummary(ctx, summList);

            // Update page counts
            string txtCounts1 = String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Strings.PerfSuggestionsAnalyzedXOutOfY,
                intSugg.ValidPages, totItems);

            // Items and Requests come from PrepareData, while Pages is read from the session's
            // fetched URL count, so the three figures can differ.
            this.OnCountsComputed(new CrawlCountsEventArgs()
            {
                Items = this.totItems,
                Requests = this.totHttpRequests,
                Pages = this.crawlSession.FetchedUrls,
                FilterText = txtCounts1
            });

            // BreakDown
            List<BreakDownDescriptor> descriptors = GetBreakDownList(this.intSugg.BreakDown);
            // The same breakdown counters feed both the list and the graph, so the two views show
            // the same numbers.
            this.view.BindBreakDown(descriptors);
            this.view.GraphBreakDown(this.intSugg.BreakDown);

            base.LoadUIOnDataReady();
        }
        /// <summary>
        /// Static, so a breakdown list can be built from any CountersBreakDownHRefLang without a
        /// controller instance. It returns six descriptors in a fixed order: non-HTML items, HTML
        /// items, total items, then pages without hreflang, pages with hreflang issues and pages
        /// with hreflang but no issues.
        /// </summary>
        internal static List<BreakDownDescriptor> GetBreakDownList(CountersBreakDownHRefLang breakDown)
        {
            List<BreakDownDescriptor> descriptors = new List<BreakDownDescriptor>()
            {
                new BreakDownDescriptor()
                {
                    // Each DescrFunc looks up its resource string only when called, so the label
                    // follows the UI culture at display time rather than at build time.
                    Value = breakDown.NonHtmlItems,
                    DescrFunc = () => { return Resources.Strings.GASuggBreakdownNonHtmlItems; }
                },
                new BreakDownDescriptor()
                {
                    Value = breakDown.HtmlItems,
                    DescrFunc = () => { return Resources.Strings.GASuggBreakdownHtmlItems; }
                },
                new BreakDownDescriptor()
                {
                    Value = breakDown.TotalItems,
                    DescrFunc = () => { return Resources.Strings.GASuggBreakdownTotalItems; }
                },
                new BreakDownDescriptor()
                {
                    Value = breakDown.NoHRefLang,
                    DescrFunc = () => { return Resources.Strings.IntSuggestionsWithoutHRefLang; }
                },
                new BreakDownDescriptor()
                {
                    Value = breakDown.HRefLangWithIssues,
                    DescrFunc = () => { return Resources.Strings.IntSuggestionsWithHRefLangWithIssues; }
                },
                new BreakDownDescriptor()
                {
                    Value = breakDown.HRefLangWithoutIssues,
                    DescrFunc = () => { return Resources.Strings.IntSuggestionsWithHRefLangWithNoIssues; }
                },
            };
            return descriptors;
        }

        /// <summary>
        /// Re-raises the selection with the original sender, unlike the robots and hreflang
        /// raisers, which pass this controller as the sender.
        /// </summary>
        public void OnPageNodeSelected(object sender, CrawledPageEventArgs e)
        {
            EventHandler<CrawledPageEventArgs> evnt = this.PageNodeSelected;
            if (evnt != null)
            {
                evnt(sender, e);
            }
        }

        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;

        public void SelectNode(CrawledPage page)
        {

        }
        public void SelectNode(Uri uri)
        {

        }

        public void OnHistographSourceChanged(object sender,
            ItemEventArgs<HistoBucketCollection<CrawledPage>> e)
        {
            // Passes the histogram source change through to subscribers unchanged, keeping the
            // original sender.
            EventHandler<ItemEventArgs<HistoBucketCollection<CrawledPage>>> evnt = this.HistographSourceChanged;
            if (evnt != null)
            {
                evnt(sender, e);
            }
        }

        public event EventHandler<ItemEventArgs<HistoBucketCollection<CrawledPage>>> HistographSourceChanged;

        /// <summary>
        /// Finds the report whose enum matches the tab's tag and returns its bucket. Since
        /// BuildReportList sets HistoBucket to null on every descriptor, the result is null for
        /// every tab, including tabs with no matching report.
        /// </summary>
        private HistoBucketCollection<CrawledPage> GetSelectedTabHistoBucket(TabPage tabPage)
        {
            HistoBucketCollection<CrawledPage> coll = null;
            InterSuggEnum val = InternationalSuggestionsFormController.GetSelectedSuggEnum(tabPage);
            RepDescr<InterSuggEnum> rep = this.reports.Find(x => x.SuggEnum == val);
            if (rep != null)
            {
                coll = rep.HistoBucket;
            }
            return coll;
        }

        private static InterSuggEnum GetSelectedSuggEnum(TabPage tabPage)
        {
            object tag = tabPage.Tag;
            // The exact type check means a null tag, or a tag of any other type such as a boxed
            // int, yields Unknown instead of throwing on the cast.
            if ((tag == null) || (tag.GetType() != typeof(InterSuggEnum)))
            {
                return InterSuggEnum.Unknown;
            }
            return (InterSuggEnum)tag;
        }

        public event EventHandler<CrawledPageListEventArgs> BotPageFound;
        protected void OnRobotsTxtsFound(CrawledPageListEventArgs e)
        {
            EventHandler<CrawledPageListEventArgs> evt = this.BotPageFound;
            if (evt != null)
            {
                evt(this, e);
            }
        }

        public event EventHandler<HRefLangMapEventArgs> HRefLangMapBuilt;
        private void OnHRefLangMapBuilt(HRefLangMapEventArgs e)
        {
            EventHandler<HRefLangMapEventArgs> evt = this.HRefLangMapBuilt;
            if (evt != null)
            {
                evt(this, e);
            }
        }

        /// <summary>
        /// The view is closed and disposed first, then the field is cleared. Any later
        /// LoadUIOnDataReady sees a null view and returns early before the controller disposes
        /// itself.
        /// </summary>
        public void CloseForm()
        {
            this.view.CloseForm();
            this.view.DisposeForm();
            this.view = null;
            this.Dispose(true);
        }

        public void OnFormClosed()
        {
        }
    }

    /// <summary>
    /// Carries the analyzer's hreflang map to HRefLangMapBuilt subscribers.
    /// </summary>
    public class HRefLangMapEventArgs : EventArgs
    {
        /// <summary>
        /// The private setter means only the constructor assigns the map. Subscribers receive the
        /// same dictionary reference the analyzer exposed.
        /// </summary>
        public Dictionary<Uri, IntSuggestions.PageWrapper> HRefLangDic
        {
            get;
            private set;
        }

        public HRefLangMapEventArgs(Dictionary<Uri, IntSuggestions.PageWrapper> map)
        {
            this.HRefLangDic = map;
        }
    }
}
