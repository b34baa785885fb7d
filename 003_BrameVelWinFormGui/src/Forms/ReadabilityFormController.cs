/*
 * Drives a readability report over the pages of one crawl session. The flow runs in two passes
 * through the base class's PrepareData and LoadUIOnDataReady pipeline. While clicked is false, the
 * session's pages are loaded from the database and the page and request counts are reported.
 * Compute checks the view's XPath and path filter, builds the options, sets clicked and reruns the
 * pipeline. That second pass scores the already loaded pages with ReadabilitySuggestions and binds
 * the result to the grid. Cell selection is forwarded as page and histogram events.
 */
#region Using directives

using SynchronizationContextTrait = BrameVel.EtoFormGui.SafeEtoGui;
using HtmlAgilityPack;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using BrameVel.BL.Utils;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms.Readability;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

using BrameVel.BL.Histogram;
using BrameVel.WinFormGui.Controls;
using BrameVel.Spider.Events;
using BrameVel.BL;

#endregion Using directives

namespace BrameVel.WinFormGui.Forms
{
    public class ReadabilityFormController : TabFormController, IController, ICloseController,
             IRunnable, IPageNodeSelector, ICrawlSessionViewer, IPlainTextViewer, IPageShotViewer, IHistogramSource,
             IHeadingsFeeder, IPageSingleSerpPreviewFeeder, IExportable
    {
        IReadabilityFormView view;

        /// <summary>
        /// Set by SetStartingData; also the identity checked by ShouldIBeActivated.
        /// </summary>
        CrawlingSession crawlSession;

        ReadabilitySuggestions readSugg;

        /// <summary>
        /// Filled only on the first, non-clicked load and reused by every later Compute.
        /// </summary>
        ICollection<CrawledPage> pagesList;

        private int totItems;

        private int totHttpRequests;

        /// <summary>
        /// False until the first Compute and never reset, so every later PrepareData pass
        /// recomputes and skips the database reload.
        /// </summary>
        private bool clicked = false;

        /// <summary>
        /// Built by Compute from the view's inputs and handed to each new ReadabilitySuggestions.
        /// </summary>
        private ReadabilityAnalisysOptions options = null;

        /// <summary>
        /// One colour gradient per score system, each built from a numeric range and two colours.
        /// </summary>
        Dictionary<EnumScoreSystem, ColorGradient> dicColors = new Dictionary<EnumScoreSystem, ColorGradient>();

        /// <summary>
        /// The view's grid controller, which decides whether the form may close.
        /// </summary>
        DataGridViewExController grid;

        public ReadabilityFormController(IReadabilityFormView view)
            : base(view)
        {
            this.view = view;
            this.grid = view.GetDataGridViewExView().Controller;

            CanStopProcessing = true;

            // Stopping is forwarded to the analysis only when one exists, which happens after the
            // first Compute.
            ProcessingStopped += delegate
            {
                if (readSugg != null)
                {
                    readSugg.StopProcessing();
                }
            };

            // Grade-style scores use the range 0 to 16, from green to red; the others use 0 to
            // 100, from red to green.
            dicColors[EnumScoreSystem.FleshKincaid] = new ColorGradient(0, 16, FennodexColor.Green, FennodexColor.Red);
            dicColors[EnumScoreSystem.FleshReadingEase] = new ColorGradient(0, 100, FennodexColor.Red, FennodexColor.Green);
            dicColors[EnumScoreSystem.Gunning] = new ColorGradient(0, 16, FennodexColor.Green, FennodexColor.Red);
            dicColors[EnumScoreSystem.SMOG] = new ColorGradient(0, 16, FennodexColor.Green, FennodexColor.Red);
            dicColors[EnumScoreSystem.Coleman] = new ColorGradient(0, 16, FennodexColor.Green, FennodexColor.Red);
            dicColors[EnumScoreSystem.DaleChall] = new ColorGradient(0, 16, FennodexColor.Green, FennodexColor.Red);
            dicColors[EnumScoreSystem.LIX] = new ColorGradient(0, 16, FennodexColor.Green, FennodexColor.Red);
            dicColors[EnumScoreSystem.ARI] = new ColorGradient(0, 100, FennodexColor.Red, FennodexColor.Green);
            dicColors[EnumScoreSystem.AvgWordsSentence] = new ColorGradient(0, 100, FennodexColor.Red, FennodexColor.Green);
            dicColors[EnumScoreSystem.PercentSentWith5OrLessWords] = new ColorGradient(0, 100, FennodexColor.Red, FennodexColor.Green);
            dicColors[EnumScoreSystem.PercentSentWith11OrMoreWords] = new ColorGradient(0, 100, FennodexColor.Red, FennodexColor.Green);
            dicColors[EnumScoreSystem.PercentSentWith16OrMoreWords] = new ColorGradient(0, 100, FennodexColor.Red, FennodexColor.Green);
            dicColors[EnumScoreSystem.PercentSentWith21OrMoreWords] = new ColorGradient(0, 100, FennodexColor.Red, FennodexColor.Green);
            dicColors[EnumScoreSystem.Spache] = new ColorGradient(0, 100, FennodexColor.Red, FennodexColor.Green);
        }

        public void PreSelectLanguage()
        {
            // For example, a UI culture of de-DE gives de, which is compared case-insensitively
            // with each language entry.
            string cultureCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            for (int i = 0; i < view.LanguageCount; i++)
            {
                string langCode = view.GetLanguageItem(i).TwoLetterISOLanguageName;
                if (string.Compare(cultureCode, langCode, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    view.SelectLanguageIndex = i;
                    return;
                }
            }
            // No entry matches the UI language, so the first language is the fallback.
            view.SelectLanguageIndex = 0;
        }

        public bool ShouldIBeActivated(object parameter)
        {
            // Compares references, so only the very same session instance activates this form.
            return (object)crawlSession == parameter;
        }

        public override void SetStartingData(object data)
        {
            this.crawlSession = (CrawlingSession)data;
            // BaseUri takes precedence over DomainLinkedTo; when both are empty, the preferred
            // site is left unchanged.
            if (!string.IsNullOrEmpty(this.crawlSession.BaseUri))
            {
                view.GridGwtPreferredSiteProperty = this.crawlSession.BaseUri;
            }
            else if (!string.IsNullOrEmpty(this.crawlSession.DomainLinkedTo))
            {
                view.GridGwtPreferredSiteProperty = this.crawlSession.DomainLinkedTo;
            }

            // The session must be stored before the base call, because the base call can lead to
            // PrepareData.
            base.SetStartingData(data);
        }

        protected override void PrepareData()
        {
            // First pass: the pages are loaded once and the counts are kept for LoadUIOnDataReady.
            if (crawlSession != null && !clicked)
            {
                var sessData = LoadSessionPagesFromDB(crawlSession);

                pagesList = sessData.EditionFilteredPagesList;
                totItems = pagesList.Count;
                totHttpRequests = sessData.TotHttpRequests;
            }

            if (clicked)
            {
                // A fresh analyser per run, so nothing from an earlier run or a stop request
                // carries over.
                readSugg = new ReadabilitySuggestions();
                readSugg.Options = options;
                this.readSugg.PercentageChanged -= Processing_PercentageChanged;
                this.readSugg.PercentageChanged += Processing_PercentageChanged;

                this.UseComputedProcessingEvents = true;
                try
                {
                    this.OnDataProcessing(EventArgs.Empty);
                    readSugg.Compute(pagesList);
                }
                catch (Exception ex)
                {
                    // Any failure is wrapped with the site and page count for reporting, and the
                    // finally block still raises OnDataProcessed.
                    throw new ComputeReportException(ex)
                    {
                        BaseUri = crawlSession.BaseUri,
                        TotPages = totItems
                    };
                }
                finally
                {
                    this.OnDataProcessed(EventArgs.Empty);
                }
            }

            base.PrepareData();
        }


        //NB: USING_COMPUTED_PROCESSING_EVENTS
        public void Abort()
        {
            // Does nothing before the first Compute, since there is no analyser yet.
            if (readSugg != null)
                readSugg.Abort();
        }

        protected override void LoadUIOnDataReady()
        {
            // The form may have been closed while data was prepared in the background; CloseForm
            // sets view to null.
            if (view == null || view.IsFormDisposed || view.Aborted)
            {
                return;
            }

            // Second pass: binds the computed overview together with an export name derived from
            // the session, then re-enables Compute.
            if (clicked && readSugg != null)
            {
                var exportCtx = new ExportContext{
                    ReportName = this.CalculateExportName(BrameVel.WinFormGui.Resources.Strings.ExportReadabilitySuggestions, crawlSession)
                };

                view.SortableBind(readSugg.OverallView, exportCtx);
                view.LabelMessage = Strings.ReadSuggestionsEmptyResultSet;
                view.EnableDisableComputeButton(true);
            }

            // First pass only: reports the item, request and fetched-page counts; no filter text
            // is ever set here.
            if (!clicked)
            {
                string filtText = null;
                OnCountsComputed(new CrawlCountsEventArgs
                {
                    Items = totItems,
                    Requests = totHttpRequests,
                    Pages = crawlSession.FetchedUrls,
                    FilterText = filtText
                });
            }

            base.LoadUIOnDataReady();
        }


        protected override void OnDataLoadedInUI(EventArgs e)
        {
            if (view == null || view.IsFormDisposed || view.Aborted)
            {
                return;
            }

            base.OnDataLoadedInUI(e);

            // Posted through the synchronization context, so the button is re-enabled on the
            // context's thread.
            SynchronizationContextTrait.SafePost(SynchronizationContext, _ => view.EnableDisableComputeButton(true), null);
        }

        protected override void OnDataLoadingFromDB(EventArgs e)
        {
            base.OnDataLoadingFromDB(e);

            // Compute stays disabled while the database load runs.
            SynchronizationContextTrait.SafePost(SynchronizationContext, _ => view.EnableDisableComputeButton(false), null);
        }

        public void Compute()
        {
            // Validation runs in this order: XPath, then path filter. The first invalid input
            // stops the method before any options are built.
            string xpath = view.XPathText.Trim();

            // An empty XPath is accepted; only a non-empty one must be a valid node-set
            // expression.
            if (!string.IsNullOrEmpty(xpath) && !XPathHelper.ValidateXPathAsNodeSet(xpath))
            {
                view.XPathErrorProvider(Strings.MessageInvalidXPath);
                return;
            }

            PathFilterSyntaxType pathFilterType = view.GetSelectedValue();
            string pathFilter = view.PathFilterText.Trim();

            if (!string.IsNullOrEmpty(pathFilter))
            {
                string message = null;

                // Only the regular-expression syntax is checked; plain text and path regular
                // expressions pass as entered.
                switch (pathFilterType)
                {
                    case PathFilterSyntaxType.RegularExpression:
                        if (!BrameVel.BL.Utils.RegExHelper.IsRegexPatternValid(pathFilter))
                        {
                            message = Strings.MessageInvalidRegEx;
                        }
                        break;

                    case PathFilterSyntaxType.SimplePlainText:
                    case PathFilterSyntaxType.PathRegularExpression:
                        break;
                }

                if (message != null)
                {
                    // The options panel is opened first if it is hidden, so the faulty field is
                    // visible when it gets focus.
                    if (!view.PanelMiddleVisible)
                    {
                        view.SwitchOptionsVisibility();
                    }
                    view.ShowMessageBox(message);
                    view.PathFilterFocus();
                    return;
                }
            }

            string textLanguage = view.GetSelectedTextLanguage();

            options = new ReadabilityAnalisysOptions
            {
                XPath = xpath,
                PathFilter = pathFilter,
                PathFilterSyntax = pathFilterType,
                TextLanguage = textLanguage,
                SkipNonCanonicalUrls = view.SkipNonCanonicalChecked,
                SkipNoIndexPages = view.SkipNoIndexChecked,
                SkipEmptyElements = view.SkipEmptyElementsChecked,
                SkipLessThanWords = view.SkipLessWordsThanChecked,
                SkipLessThanSentences = view.SkipLessSentencesThanChecked,
                MinThresholdWords = view.SkipLessWordsThan,
                MinThresholdSentences = view.SkipLessSentencesThan
            };

            // The button is disabled and clicked is set before PrepareDataMain, so the rerun takes
            // the compute branch.
            view.EnableDisableComputeButton(false);
            clicked = true;
            PrepareDataMain();
        }

        public void CellEnter(int colIdx, object sender)
        {
            // A row selection raises PageNodeSelected with the item; the column's histogram
            // bucket, if any, is raised separately.
            ReadabilityItem item = view.GetSelectedItem();

            if (item != null)
            {
                CrawledPage page = item.Page;
                OnPageNodeSelected(new ReadabilityPageItemEventArgs(page, item));
            }

            HistoBucketCollection<CrawledPage> histoBuck = view.GetSelectedColumnHistoBucket(colIdx);
            if (histoBuck != null)
            {
                ItemEventArgs<HistoBucketCollection<CrawledPage>> args = new ItemEventArgs<HistoBucketCollection<CrawledPage>>(histoBuck);
                OnHistographSourceChanged(sender, args);
            }
        }

        private CrawledPage GetSelectedPage()
        {
            // Null when no row is selected; CopyURL and BrowseURL then do nothing.
            ReadabilityItem item = view.GetSelectedItem();
            if (item == null)
            {
                return null;
            }
            else
            {
                return item.Page;
            }
        }

        protected void OnHistographSourceChanged(object sender, ItemEventArgs<HistoBucketCollection<CrawledPage>> e)
        {
            // The handler is copied to a local before the null check, so a subscriber removed in
            // between cannot cause a null call.
            var handler = this.HistographSourceChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public event EventHandler<ItemEventArgs<HistoBucketCollection<CrawledPage>>> HistographSourceChanged;

        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;

        protected void OnPageNodeSelected(CrawledPageEventArgs e)
        {
            var handler = this.PageNodeSelected;
            if (handler != null)
            {
                handler(this, e);
            }
        }



        // *********************************************************************
        public void SelectNode(CrawledPage page)
        {
            //NOP
        }

        /// <summary>
        /// Selection requests from other views are ignored by this form.
        /// </summary>
        public void SelectNode(Uri uri)
        {
            //NOP
        }


        // *********************************************************************
        public CrawlingSession CrawlSession
        {
            get
            {
                return this.crawlSession;
            }
        }

        public BrameVel.Spider.ISiteCrawler Crawler
        {
            // No live crawler is attached; this form only reads stored session data.
            get { return null; }
        }

        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;

        public event EventHandler<CrawlCountsEventArgs> CountsComputed;

        protected void OnCountsComputed(CrawlCountsEventArgs e)
        {
            var handler = this.CountsComputed;
            if (handler != null)
            {
                // Subscribers are invoked synchronously on the calling thread.
                handler(this, e);
            }
        }

        
        /// <summary>
        /// The explicit interface members forward to the public properties.
        /// </summary>
        CrawlingSession ICrawlSessionViewer.CrawlSession
        {
            get
            {
                return CrawlSession;
            }
        }

        BrameVel.Spider.ISiteCrawler ICrawlSessionViewer.Crawler
        {
            get
            {
                return Crawler;
            }
        }

        public ReadabilitySuggestions ReadSugg
        {
            get
            {
                return readSugg;
            }
        }

        public bool Clicked
        {
            get
            {
                return clicked;
            }
        }

        public Dictionary<EnumScoreSystem, ColorGradient> DicColors
        {
            get
            {
                return dicColors;
            }
        }

        public void SetLinkOptionsText()
        {
            // The link text offers hiding when the options panel is visible and showing when it is
            // not.
            view.LinkOptionsText = view.PanelMiddleVisible ? Strings.CrawlFormHideCrawlOptions : Strings.CrawlFormShowCrawlOptions;
        }

        public void CopyURL()
        {
            CrawledPage page = GetSelectedPage();
            if (page == null)
                return;

            Uri pgUrl = page.GetPageFullUri();
            // Copies the page's full URI, not its stored path.
            view.CopyToClipboard(pgUrl.ToString());
        }

        public void BrowseURL(IntPtr handle)
        {
            CrawledPage page = GetSelectedPage();
            if (page == null)
                return;

            Uri pgUrl = page.GetPageFullUri();
            // The handle is passed along with the URL when opening the browser.
            BrowserLauncher.Start(pgUrl.ToString(), handle);
        }

        public bool CanClose
        {
            get
            {
                // Closing is decided entirely by the grid controller.
                return grid.CanClose;
            }
        }

        public bool AfterUserInteractionCanIBeClosed()
        {
            return grid.AfterUserInteractionCanIBeClosed();
        }

        public void CloseForm()
        {
            // The form is closed and disposed before view is set to null. Later background
            // callbacks check for null view and return early.
            view.CloseForm();
            view.DisposeForm();
            view = null;
            Dispose(true);
        }

        public void OnFormClosed()
        {
            //nope
        }
    }
}
