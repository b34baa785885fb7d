/*
 * Drives a tab that checks the URLs of one crawling session and shows the results as a set of
 * reports. SetStartingData receives the session. PrepareData then loads the session's pages from
 * the database, copies four limits from the application state into a UrlSuggestions object and
 * runs its Compute over the pages, with processing events raised around the run. When the data is
 * ready, LoadUIOnDataReady builds one report descriptor per suggestion category and sorts them
 * with the view's comparer. It then binds a summary, a breakdown grid and graph, the page counts
 * and the URL-length histogram to the view. Abort passes through to the running computation, and
 * CloseForm tears down the view and this controller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrameVel.WinFormGui.Resources;
using BrameVel.Spider.DB.Entities;
using BrameVel.BL;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.Spider;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.Spider.DB;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Several of the implemented contracts are met here without behaviour of their own: Crawler
    /// returns null and both SelectNode overloads have empty bodies.
    /// </summary>
    public class UrlSuggestionsFormController : TabFormController, ICloseController
                                                , IHistogramSource
                                                , IPageNodeSelector
                                                , IPageSingleSerpPreviewFeeder
                                                , ICrawlSessionViewer
                                                , IPagePropertiesFeeder
                                                , IPageDomFeeder
                                                , IPageHtmlFeeder
                                                , IExportable
    {
        /// <summary>
        /// Returns the live list, not a copy. It stays empty until LoadUIOnDataReady runs
        /// BuildReportList, and nothing in this class removes entries from it.
        /// </summary>
        public List<RepDescr<UrlSuggEnum>> Reports
        {
            get { return this.reports; }
        }

        private List<RepDescr<UrlSuggEnum>> reports = new List<RepDescr<UrlSuggEnum>>();

        /// <summary>
        /// Typed reference to the view, held alongside the one passed to the base class. CloseForm
        /// sets it to null, and LoadUIOnDataReady returns early once it is null.
        /// </summary>
        IUrlSuggestionsFormView view;

        public UrlSuggestionsFormController(IUrlSuggestionsFormView view)
            : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// Set only by SetStartingData. PrepareData does no work of its own while it is null.
        /// </summary>
        CrawlingSession crawlSession;
        /// <summary>
        /// Created by PrepareData and null until then. Abort and LoadUIOnDataReady both test for
        /// null before using it.
        /// </summary>
        UrlSuggestions urlSugg;

        public CrawlingSession CrawlSession
        {
            get { return this.crawlSession; }
        }

        /// <summary>
        /// Always returns null. The explicit ICrawlSessionViewer member below forwards to it.
        /// </summary>
        public BrameVel.Spider.ISiteCrawler Crawler
        {
            get {
                return null;
            }
        }

        /// <summary>
        /// Both explicit interface members forward to the public properties, so the two routes
        /// cannot disagree.
        /// </summary>
        CrawlingSession ICrawlSessionViewer.CrawlSession
        {
            get { return this.CrawlSession; }
        }

        BrameVel.Spider.ISiteCrawler ICrawlSessionViewer.Crawler
        {
            get { return this.Crawler; }
        }



        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;

        public event EventHandler<CrawlCountsEventArgs> CountsComputed;
        /// <summary>
        /// Subscribers are invoked synchronously on the calling thread, one after another.
        /// </summary>
        protected void OnCountsComputed(CrawlCountsEventArgs e)
        {
            // Copies the delegate to a local first, so a subscriber removed between the null check
            // and the call cannot cause a NullReferenceException.
            EventHandler<CrawlCountsEventArgs> handler = this.CountsComputed;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        /// <summary>
        /// One operand is typed object, so this is a reference comparison. The tab matches only the
        /// same session instance, not an equal session loaded separately.
        /// </summary>
        public bool ShouldIBeActivated(object parameter)
        {
            return (this.crawlSession == parameter);
        }

        /// <summary>
        /// Filled by PrepareData and reported through CountsComputed. totItems is the size of the
        /// edition-filtered page list; totHttpRequests comes from the loaded session data.
        /// </summary>
        int totItems = 0;
        int totHttpRequests = 0;

        public bool UserCanSeeDetailTabs
        {
            get
            {
                // Queries the edition mediator on every read instead of caching the answer.
                return IocContainer.GetEditionMediator().CanUseUrlSugg;
            }
        }


        public void InvokePromo()
        {
            // Names UrlSuggestions as the teased command and asks for the not-available warning to
            // be shown.
            var tgo = new TeaserCommandOption()
                        {
                            Command = CommandType.UrlSuggestions,
                            ShowNotAvailableWarning = true
                        };
            // Only the command type, the start mode and the teaser options carry values; every
            // other argument is null or -1.
            CommandEventArgs comArgs = new CommandEventArgs(CommandType.ShowTeaser, null, null, StartProjectFormController.StartMode.LoadProject, null, null, null, -1, null)
                                                {
                                                    TeaserOptions = tgo
                                                };

            // The command is dispatched through the view's InvokeAsync rather than called directly
            // from here.
            view.InvokeAsync(
                    ()=>
                    {
                        TheApp.Instance.Commands.Invoke(comArgs);
                    }
                );
        }





        public void OnLoad()
        {
            base.OnLoad();
        }


        public override void SetStartingData(object data)
        {
            // A direct cast, so any non-session argument throws InvalidCastException. A null
            // argument leaves PrepareData with nothing to compute.
            this.crawlSession = (CrawlingSession)data;
            base.SetStartingData(data);
        }




        public override void SetSpecializedLocalText()
        {
            // Requires crawlSession to be set, because GetSpecializedLocalText reads its
            // properties without a null check.
            var s = GetSpecializedLocalText(this.crawlSession);
            this.view.TabTitle = s;
            
            base.SetSpecializedLocalText();
        }

        public static string GetSpecializedLocalText(CrawlingSession crawlSession)
        {
            // The session's domain fills placeholder {0} of the localized mask and the UI form of
            // the session name fills {1}.
            var suffix = ViewSessionFormController.GetSessionNameForUI(crawlSession.SessionName);

            var mask = Strings.TitleUrlSuggestionsMask;
            string s = string.Format(CultureInfo.CurrentCulture,
                                        mask, crawlSession.Domain, suffix);
            return s;
        }





        /// <summary>
        /// A null session skips straight to the base call. Otherwise any exception from Compute is
        /// wrapped in ComputeReportException, and OnDataProcessed fires in the finally block, so
        /// the processing notification is closed on success and on failure alike.
        /// </summary>
        protected override void PrepareData()
        {
            if (this.crawlSession != null)
            {

                var sessionData = this.LoadSessionPagesFromDB(this.crawlSession);

                // The edition-filtered count becomes totItems, which is later the "out of Y"
                // figure in the validity text and the total passed to the summary.
                var pagesList = sessionData.EditionFilteredPagesList;
                this.totItems = pagesList.Count;
                this.totHttpRequests = sessionData.TotHttpRequests;


                // On demande à la couche métier d'extraire les suggestions
                this.urlSugg = new UrlSuggestions();

                {
                    // The four limits must be copied before Compute runs. BuildReportList later
                    // shows the same values as CriteriaLimit, so what is displayed matches what
                    // was applied.
                    AppState appState = TheApp.Instance.AppState;
                    this.urlSugg.CriteriaUrlTooLongLimit = appState.UrlCriteriaUrlTooLongLimit;
                    this.urlSugg.CriteriaUrlTooDeepLimit = appState.UrlCriteriaUrlTooDeepLimit;
                    this.urlSugg.CriteriaUrlTooManyTokensLimit = appState.UrlCriteriaUrlTooManyTokensLimit;
                    this.urlSugg.CriteriaQsTooManyParamsLimit = appState.UrlCriteriaQsTooManyParamsLimit;
                }

                {
                    // Each new UrlSuggestions instance gets this subscription, so its progress is
                    // relayed through the base class's percentage handler.
                    this.urlSugg.PercentageChanged += new EventHandler<ProgressionEventArgs>(Processing_PercentageChanged);
                }

                this.UseComputedProcessingEvents = true;
                try
                {
                    this.OnDataProcessing(EventArgs.Empty);
                    {
                        this.urlSugg.Compute(pagesList);
                    }
                }
                catch (Exception ex)
                {
                    // The wrapper keeps the original exception and adds the session's base URI and
                    // the page count, so a failed computation can be traced to its input.
                    throw new ComputeReportException(ex)
                    {
                        BaseUri = this.crawlSession.BaseUri,
                        TotPages = this.totItems
                    };
                }
                finally
                {
                    this.OnDataProcessed(EventArgs.Empty);
                }
            }

            // Runs whether or not a session was set.
            base.PrepareData();
        }

        /// <summary>
        /// Creates one RepDescr for each of 20 suggestion categories and appends it to reports.
        /// Each descriptor gets the category key, the tab lookup gw, an alert level, and either a
        /// page list as fourth argument or a duplicates dictionary as fifth. Thirteen plain
        /// categories bind to SuggGridP. The four limit-based ones (length, depth, query
        /// parameters, tokens) bind to SuggGrid and also carry a histogram, its title, the
        /// criterion text and the limit. The three duplicate categories bind to a tree with a
        /// DupValueName column label. Requires urlSugg to be computed.
        /// </summary>
        void BuildReportList()
        {
            // Lets each descriptor fetch its own tab page from the view by category key.
            var gw = new Func<UrlSuggEnum, ITabPageAdapter>(this.view.GetTabWrapper);


            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalizedToNoIndexPages, gw, EnumAlertLevel.Critical
                                                               , this.urlSugg.CanonicalizedToNoIndexPages, null)
                            {
                                SuggGridP = view.GetSuggGridCanonicalizedToNoIndexPages(),
                                Text = Resources.Strings.UrlSuggestions_CanonicalizedToNoIndexPages,
                            };
                this.reports.Add(rep);
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalizedToHttpIssueUrls, gw, EnumAlertLevel.Critical
                                                               , urlSugg.CanonicalizedToHttpIssueUrls, null)
                            {
                                SuggGridP = view.GetSuggGridCanonicalizedToHttpIssueUrls(),
                                Text = Resources.Strings.UrlSuggestions_CanonicalizedToHttpIssueUrls,
                            };
                this.reports.Add(rep); 
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalizedToNonHtmlPages, gw, EnumAlertLevel.Warning
                                                               , urlSugg.CanonicalizedToNonHtmlPages, null)
                            {
                                SuggGridP = view.GetSuggGridCanonicalizedToNonHtmlPages(),
                                Text = Resources.Strings.UrlSuggestions_CanonicalizedToNonHtmlPages,
                            };
                this.reports.Add(rep); 
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalizedToNonCanonicalPages, gw, EnumAlertLevel.Critical
                                                               , urlSugg.CanonicalizedToNonCanonicalPages, null)
                            {
                                SuggGridP = view.GetSuggGridCanonicalizedToNonCanonicalPages(),
                                Text = Resources.Strings.UrlSuggestions_CanonicalizedToNonCanonicalPages,
                            };
                this.reports.Add(rep); 
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalizedToNonCrawledUrls, gw, EnumAlertLevel.Critical
                                                               , urlSugg.CanonicalizedToNonCrawledUrls, null)
                            {
                                SuggGridP = view.GetSuggGridCanonicalizedToNonCrawledUrls(),
                                Text = Resources.Strings.UrlSuggestions_CanonicalizedToNonCrawledUrls,
                            };
                this.reports.Add(rep); 
            }

            {
                // The only category raised at Info level; the rest are Critical or Warning.
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalizedToOutOfSessionUrls, gw, EnumAlertLevel.Info
                                                               , urlSugg.CanonicalizedToOutOfSessionUrls, null)
                            {
                                SuggGridP = view.GetSuggGridCanonicalizedToOutOfSessionUrls(),
                                Text = Resources.Strings.UrlSuggestions_CanonicalizedToOutOfSessionUrls,
                            };
                this.reports.Add(rep); 
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalAndNoIndex, gw, EnumAlertLevel.Warning
                                                               , urlSugg.CanonicalAndNoIndex, null)
                            {
                                SuggGridP = view.GetSuggGridCanonicalAndNoIndex(),
                                Text = Resources.Strings.UrlSuggestions_CanonicalAndNoIndex,
                            };
                this.reports.Add(rep); 
            }

            {
                // First of the four limit-based reports. The histogram shows how all pages spread
                // over URL length, and CriteriaLimit is the threshold Compute used.
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.UrlTooLong, gw, EnumAlertLevel.Warning
                                                               , urlSugg.ListUrlTooLong, null)
                            {
                                HistoBucket = urlSugg.BucketsCollUrlLength,
                                HistoBucketTitle = Resources.Strings.UrlSuggHistTitleLength,
                                SuggGrid = view.GetSuggGridUrlTooLong(),
                                Text = Resources.Strings.UrlSuggestionsUrlTooLong,
                                CriteriaText = Resources.Strings.UrlSuggestionsCriteriaUrlTooLongLimit,
                                CriteriaLimit = this.urlSugg.CriteriaUrlTooLongLimit
                            };
                this.reports.Add(rep);
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.UrlTooDeep, gw, EnumAlertLevel.Warning
                                                               , urlSugg.ListUrlTooDeep, null)
                            {
                                HistoBucket = urlSugg.BucketsCollUrlDepth,
                                HistoBucketTitle = Resources.Strings.UrlSuggHistTitleDepth,
                                SuggGrid = view.GetSuggGridUrlTooDeep(),
                                Text = Resources.Strings.UrlSuggestionsUrlTooDeep,
                                CriteriaText = Resources.Strings.UrlSuggestionsCriteriaUrlTooDeepLimit,
                                CriteriaLimit = this.urlSugg.CriteriaUrlTooDeepLimit
                            };
                this.reports.Add(rep);
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.EncodedPath, gw, EnumAlertLevel.Warning
                                                               , urlSugg.ListEncodedPath, null)
                            {
                                SuggGridP = view.GetSuggGridEncodedPath(),
                                Text = Resources.Strings.UrlSuggestionsEncodedPath,
                            };
                this.reports.Add(rep);
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.EncodedFileName, gw, EnumAlertLevel.Warning
                                                               , urlSugg.ListEncodedFileName, null)
                            {
                                SuggGridP = view.GetSuggGridEncodedFileName(),
                                Text = Resources.Strings.UrlSuggestionsEncodedFileName,
                            };
                this.reports.Add(rep);
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.UpperCaseFileName, gw, EnumAlertLevel.Warning
                                                               , urlSugg.ListUpperCaseFileName, null)
                            {
                                SuggGridP = view.GetSuggGridUpperCaseFileName(),
                                Text = Resources.Strings.UrlSuggestionsUpperCaseFileName,
                            };
                this.reports.Add(rep);
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.QsTooManyParams, gw, EnumAlertLevel.Warning
                                                               , urlSugg.ListQsTooManyParams, null)
                            {
                                HistoBucket = urlSugg.BucketsCollNrParams,
                                HistoBucketTitle = Resources.Strings.UrlSuggHistTitleParams,
                                SuggGrid = view.GetSuggGridQsTooManyParams(),
                                Text = Resources.Strings.UrlSuggestionsQsTooManyParams,
                                CriteriaText = Resources.Strings.UrlSuggestionsCriteriaQsTooManyParamsLimit,
                                CriteriaLimit = this.urlSugg.CriteriaQsTooManyParamsLimit
                            };
                this.reports.Add(rep);
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalMissing, gw, EnumAlertLevel.Warning
                                                               , urlSugg.PagesMissingCanonical, null)
                            {
                                SuggGridP = view.GetSuggGridCanonicalMissing(),
                                Text = Resources.Strings.UrlSuggestionsCanonicalMissing,
                            };
                this.reports.Add(rep);
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalNotMatchingPath, gw, EnumAlertLevel.Warning
                                                               , urlSugg.CanonicalDiffCrawledUrl, null)
                            {
                                SuggGridP = view.GetSuggGridCanonicalNotMatchingPath(),
                                Text = Resources.Strings.UrlSuggestionsCanonicalNotMatchingPath,
                            };
                this.reports.Add(rep);
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalNotMatchingPathCasingOnly, gw, EnumAlertLevel.Critical
                                                               , urlSugg.CanonicalDiffCrawledUrlCasingOnly, null)
                            {
                                SuggGridP = view.GetSuggGridCanonicalNotMatchingPathCasingOnly(),
                                Text = Resources.Strings.UrlSuggestionsCanonicalNotMatchingPathCasingOnly,
                            };
                this.reports.Add(rep);
            }

            {
                // Duplicate reports pass a null list and supply the grouped dictionary instead,
                // and are shown in a tree rather than a grid.
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalDuplicated, gw, EnumAlertLevel.Warning
                                                               , null, urlSugg.DicCanonicalDupes)
                            {
                                SuggTree = view.GetSuggTreeCanonicalDupes(),
                                DupValueName = LocStrings.DisplayNameCanonicalPathDecoded,
                            };
                this.reports.Add(rep);
            }

            {
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.CanonicalDuplicatedCI, gw, EnumAlertLevel.Warning
                                                            , null, urlSugg.DicCanonicalDupesCI)
                {
                    SuggTree = view.GetSuggTreeCanonicalDupesCI(),
                    DupValueName = LocStrings.DisplayNameCanonicalPathDecoded,
                };
                this.reports.Add(rep);
            }


            {
                // Its column label is the literal "URL", while the two canonical duplicate reports
                // use a localized display name.
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.UrlsDuplicatedCI, gw, EnumAlertLevel.Warning
                                                               , null, urlSugg.DicUrlDupesCI)
                            {
                                SuggTree = view.GetSuggTreeUrlsDupesCI(),
                                DupValueName = "URL",
                            };
                this.reports.Add(rep);
            }

            {
                // Last limit-based report, built with the same fields as length, depth and query
                // parameters.
                var rep = new RepDescr<UrlSuggEnum>(UrlSuggEnum.TooManyTokens, gw, EnumAlertLevel.Warning
                                                               , urlSugg.ListUrlTooManyTokens, null)
                            {
                                HistoBucket = urlSugg.BucketsCollNrTokens,
                                HistoBucketTitle = Resources.Strings.UrlSuggHistTitleTokens,
                                SuggGrid = view.GetSuggGridTooManyTokens(),
                                Text = Resources.Strings.UrlSuggestionsTooManyTokens,
                                CriteriaText = Resources.Strings.UrlSuggestionsCriteriaUrlTooManyTokensLimit,
                                CriteriaLimit = this.urlSugg.CriteriaUrlTooManyTokensLimit
                            };
                this.reports.Add(rep);
            }
        }

 


        public void Abort()
        {
            // Does nothing before PrepareData has created the computation; after that it forwards
            // to UrlSuggestions.Abort.
            if (urlSugg != null)
            {
                urlSugg.Abort();
            }
        }



        protected override void LoadUIOnDataReady()
        {
            // Returns without calling the base method when the view is gone, disposed or aborted,
            // so nothing is bound to a closed tab.
            if (this.view == null
                || this.view.IsFormDisposed) return;

            if (this.view.Aborted) return;

            // Without a session nothing was computed, so there are no reports to bind.
            if (this.urlSugg == null)
            {
                base.LoadUIOnDataReady();
                return;
            }



            // The list is sorted with the view's comparer before any binding, so the summary below
            // follows the comparer's order rather than insertion order.
            this.BuildReportList();
            this.reports.Sort(this.view.myComp);

            var ctx = new ExportContext()
            {
                ReportName = ExportableMixin.CalculateExportName(this, Resources.Strings.ExportUrlSuggestions, this.crawlSession)
                
            };
            var okPages = this.urlSugg.ValidPages;
            var bld = this.view.GetSummaryItemBuilder();
            // The summary combines the sorted reports with ValidPages and totItems, and the
            // builder comes from the view.
            List<ISuggestionSummaryItem> summList = RepDescr<UrlSuggEnum>.GetSummaryList(reports, okPages, totItems, crawlSession,bld);
            this.view.BindSummary(ctx, summList);

            // info su break down gridview
            List<BreakDownDescriptor> breakDownList = HtmlSuggestionsFormController
                                                            .GetBreakDownList(this.urlSugg.BreakDown);
            // The same BreakDown data feeds both the grid and the graph.
            this.view.BindBreakDown(breakDownList);
            {
                this.view.GraphBreakDown(this.urlSugg.BreakDown);
            }

            // Fills the mask with ValidPages first and totItems second; with 180 valid pages out
            // of 200, the arguments are 180 and 200.
            string validity = string.Format(CultureInfo.CurrentCulture, Strings.PerfSuggestionsAnalyzedXOutOfY
                                        , this.urlSugg.ValidPages, this.totItems);



            // Items is the filtered page count, Pages is the session's FetchedUrls and FilterText
            // is the validity text above, so subscribers see both totals.
            OnCountsComputed(new CrawlCountsEventArgs()
                                                   {
                                                       Items = totItems
                                                       , Requests = totHttpRequests
                                                       , Pages = crawlSession.FetchedUrls
                                                       , FilterText = validity
                                                   });


            // Publishes the URL-length histogram as the initial source. The depth, parameter and
            // token histograms are reached only through their report descriptors.
            ItemEventArgs<BrameVel.BL.Histogram.HistoBucketCollection<CrawledPage>> e
                = new ItemEventArgs<BrameVel.BL.Histogram.HistoBucketCollection<CrawledPage>>(urlSugg.BucketsCollUrlLength);
            this.OnHistographSourceChanged(this, e);


            // Called last, once everything above has been bound.
            base.LoadUIOnDataReady();
        }



        public void OnHistographSourceChanged(object sender, ItemEventArgs<BrameVel.BL.Histogram.HistoBucketCollection<CrawledPage>> e)
        {
            // Passes the caller's sender through unchanged instead of substituting this
            // controller.
            EventHandler<BrameVel.Spider.ItemEventArgs<BrameVel.BL.Histogram.HistoBucketCollection<CrawledPage>>> handler
                = this.HistographSourceChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        
        public event EventHandler<ItemEventArgs<BrameVel.BL.Histogram.HistoBucketCollection<CrawledPage>>> HistographSourceChanged;




        public void OnPageNodeSelected(object sender, CrawledPageEventArgs e)
        {
            // Like the histogram notifier, this forwards the given sender rather than this.
            EventHandler<CrawledPageEventArgs> handler = this.PageNodeSelected;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;


        public void SelectNode(CrawledPage page)
        {
            
        }

        public void SelectNode(Uri uri)
        {
        }




        public void CloseForm()
        {
            // Closes and disposes the view while the reference is still held, then clears it, so
            // View returns null and LoadUIOnDataReady returns early afterwards. Disposes this
            // controller last.
            view.CloseForm();
            view.DisposeForm();
            this.view = null;
            this.Dispose(true);
        }

        public void OnFormClosed()
        {
        }

        public IView View
        {
            // Null after CloseForm.
            get { return this.view; }
        }
    }
}
