/*
 * Runs an image inspection over the pages of one crawl session and feeds the results to an
 * inspector view. SetStartingData stores the session and chooses the grid's preferred site.
 * PrepareData then loads the session's pages from the database and runs an ImageFinder over them,
 * relaying its progress to the view. LoadUIOnDataReady pushes the finder's lists, dictionaries and
 * distributions into the view, then raises the counts and histogram events. Selection actions,
 * filtering and show-in-code or show-in-DOM requests from the suggestion trees all read the view's
 * current selection or re-raise events through this controller. CloseForm releases the view and
 * sets the reference to null, so later callbacks must check it first.
 */
#pragma warning disable 1591// --> May become  substituted by specific entries in the future

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using BrameVel.BL;
using BrameVel.BL.Histogram;
using BrameVel.BL.Images;
using BrameVel.BL.Descriptors;
using BrameVel.BL.Links;
using BrameVel.Spider;
using BrameVel.Spider.Exceptions;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Helper;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using Strings = BrameVel.WinFormGui.Resources.Strings;
using BrameVel.Spider.DB;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.Spider.Links;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Holds the view, the crawl session and the ImageFinder whose computed collections are the
    /// data for every binding, chart and lookup below.
    /// </summary>
    public class ImagesInspectorFormController : TabFormController, IController, ICloseController, IRunnable, IHistogramSource, ICrawlSessionViewer, IPageNodeSelector, IPageImgsFeeder, IPageSingleSerpPreviewFeeder, IPageDomFeeder, IPageHtmlFeeder, IShowInCodeSource, IShowInDomSource, IExportable
    {
        /// <summary>
        /// Set to null by CloseForm, which is why callbacks that may run late copy or check it
        /// before use.
        /// </summary>
        private IImagesInspectorFormView view;

        // Nominal data source: =PROJECT
        private CrawlingSession crawlSession;

        // Subordinate data sources
        private ImageFinder imgFinder;



        #region RowCollections/CrawledPages

        /// <summary>
        /// Assigned only in PrepareData when a session is present, from the edition-filtered page
        /// list of the session data.
        /// </summary>
        private ICollection<CrawledPage> pagesList;

        #endregion

        /// <summary>
        /// Number of edition-filtered pages; it is reported through OnCountsComputed and attached
        /// to ComputeReportException on failure.
        /// </summary>
        int totItems;
        /// <summary>
        /// HTTP request total taken from the loaded session data and reported as Requests in the
        /// counts event.
        /// </summary>
        int totHttpRequests;

        /// <summary>
        /// The four suggestion-tree controllers are taken from the view in the constructor, and
        /// their show-in events are relayed through this controller.
        /// </summary>
        private SuggestionTreeImagesController suggTreePagesByImage;
        private SuggestionTreeImagesController suggTreeImagesByDomain;
        private SuggestionTreeImagesController suggTreeImagesByProtocol;
        private SuggestionTreeImagesController suggTreeImagesByStatusCode;

        /// <summary>
        /// Grid controller that answers the close checks in CanClose and
        /// AfterUserInteractionCanIBeClosed.
        /// </summary>
        private DataGridViewExController grid;

        /// <summary>
        /// Configures six pie charts and wires the suggestion trees. Titles and labels are passed
        /// as functions, so the localized strings are read when the chart calls them rather than
        /// once here.
        /// </summary>
        public ImagesInspectorFormController(IImagesInspectorFormView view)
            : base(view)
        {
            this.view = view;

            PieChartParameters<string, ImgDescriptor> ppbi = new PieChartParameters<string, ImgDescriptor>() { TitleFunc = () => Strings.ImagesInspector_ImagesByDomain };
            this.view.SetPieImagesByDomainParameters(ppbi);
            this.view.SetPieImagesByDomainChartLegendVisibility(true);

            PieChartParameters<string, ImgDescriptor> ppbp = new PieChartParameters<string, ImgDescriptor>() { TitleFunc = () => Strings.ImagesInspector_ImagesByProtocol };
            this.view.SetPieImagesByProtocolParameters(ppbp);
            this.view.SetPieImagesByProtocolChartLegendVisibility(true);

            // Status-code pie keys are enum member names as strings, turned into family labels;
            // for example the key "_4xx" is parsed to StatusCodeEnum._4xx and shown with the
            // StatusCounters_4xx text.
            PieChartParameters<string, ImgDescriptor> ppbsc = new PieChartParameters<string, ImgDescriptor>() { TitleFunc = () => Strings.ImagesInspector_ImagesByStatusCode, LabelFunc = x => GetStatusCodeFamilyLabel(x) };
            this.view.SetPieImagesByStatusCodeParameters(ppbsc);
            this.view.SetPieImagesByStatusCodeChartLegendVisibility(true);

            PieChartParameters<string, ImgDescriptor> ppp = new PieChartParameters<string, ImgDescriptor>() { TitleFunc = () => Strings.ImagesInspector_PagesByImages };
            this.view.SetPiePagesByImagesParameters(ppp);
            this.view.SetPiePagesByImagesLegendVisibility(true);

            // Alt and title pies are keyed by a bool: true maps to the "with" label and false to
            // the "without" label.
            PieChartParameters<bool, ImgDescriptor> ppap = new PieChartParameters<bool, ImgDescriptor>() { TitleFunc = () => Strings.ImagesInspector_AltPresence, LabelFunc = x => x ? Strings.ImagesInspector_WithAlt : Strings.ImagesInspector_WithoutAlt };
            this.view.SetPieImagesByAltPresenceParameters(ppap);

            PieChartParameters<bool, ImgDescriptor> pptp = new PieChartParameters<bool, ImgDescriptor>() { TitleFunc = () => Strings.ImagesInspector_TitlePresence, LabelFunc = x => x ? Strings.ImagesInspector_WithTitle : Strings.ImagesInspector_WithoutTitle };
            this.view.SetPieImagesByTitlePresenceParameters(pptp);

            this.CanStopProcessing = true;
            // Stopping forwards to the finder only once PrepareData has created it; before that
            // the request has no effect here.
            this.ProcessingStopped += (s, e) =>
            {
                if (imgFinder != null) imgFinder.StopProcessing();
            };

            // Suggestion trees
            this.suggTreePagesByImage = view.GetSuggTreePagesByImage().ItsController;
            this.suggTreeImagesByDomain= view.GetSuggTreeImagesByDomain().ItsController;
            this.suggTreeImagesByProtocol = view.GetSuggTreeImagesByProtocol().ItsController;
            this.suggTreeImagesByStatusCode = view.GetSuggTreeImagesByStatusCode().ItsController;
			// Each tree's ShowInCode and ShowInDom are routed to OnShowInCode and OnShowInDom,
			// which re-raise them on this controller with the tree as the sender.
			this.suggTreePagesByImage.ShowInCode += new EventHandler<ItemEventArgs<CodeCoord>>(OnShowInCode);
            this.suggTreePagesByImage.ShowInDom  += new EventHandler<ItemEventArgs<CodeCoord>>(OnShowInDom);
            this.suggTreeImagesByDomain.ShowInCode += new EventHandler<ItemEventArgs<CodeCoord>>(OnShowInCode);
            this.suggTreeImagesByDomain.ShowInDom += new EventHandler<ItemEventArgs<CodeCoord>>(OnShowInDom);
            this.suggTreeImagesByProtocol.ShowInCode += new EventHandler<ItemEventArgs<CodeCoord>>(OnShowInCode);
            this.suggTreeImagesByProtocol.ShowInDom += new EventHandler<ItemEventArgs<CodeCoord>>(OnShowInDom);
            this.suggTreeImagesByStatusCode.ShowInCode += new EventHandler<ItemEventArgs<CodeCoord>>(OnShowInCode);
            this.suggTreeImagesByStatusCode.ShowInDom += new EventHandler<ItemEventArgs<CodeCoord>>(OnShowInDom);

            this.grid = view.GetDataGridViewExView().Controller;
        }


        public bool UserCanSeeDetailTabs
        {
            get
            {
                // Visibility of the detail tabs depends only on the edition mediator's
                // CanInspectImages flag.
                return IocContainer.GetEditionMediator().CanInspectImages;
            }
        }

        public void InvokePromo()
        {
            // Asks for the teaser for the image inspection command, with the not-available warning
            // shown.
            TeaserCommandOption tco = new TeaserCommandOption() { Command = CommandType.ImagesInspection, ShowNotAvailableWarning = true };
            CommandEventArgs comArgs = new CommandEventArgs(CommandType.ShowTeaser, null, null, StartProjectFormController.StartMode.LoadProject, null, null, null, -1, null) { TeaserOptions = tco };
            // The command is run through view.InvokeAsync instead of being called directly here.
            view.InvokeAsync(() => { TheApp.Instance.Commands.Invoke(comArgs); });
        }
    
        public override void SetStartingData(object data)
        {
            // The cast throws InvalidCastException for any object that is not a CrawlingSession. A
            // null passes the cast but fails on the BaseUri read just below.
            CrawlingSession session = (CrawlingSession)data;
            crawlSession = session;

            // The preferred site is BaseUri when set, otherwise DomainLinkedTo. If both are null
            // or empty, the grid property is left unchanged.
            if (!string.IsNullOrEmpty(crawlSession.BaseUri))
            {
                view.SetGridGwtPreferredSiteProperty(crawlSession.BaseUri);
            }
            else if (!string.IsNullOrEmpty(crawlSession.DomainLinkedTo))
            {
                view.SetGridGwtPreferredSiteProperty(crawlSession.DomainLinkedTo);
            }
             // The base call comes after crawlSession is stored, so anything it triggers sees the
             // new session.
             base.SetStartingData(data);
        }

        protected override void PrepareData()
        {
            if (crawlSession != null)
            {
                // Page list and counters come from the database only when a session is present;
                // otherwise pagesList keeps its previous value.
                SessionData sessionData = LoadSessionPagesFromDB(crawlSession);
                pagesList = sessionData.EditionFilteredPagesList;
                totItems = pagesList.Count;
                totHttpRequests = sessionData.TotHttpRequests;
            }

            // A new finder is built on each call, so results from an earlier run are replaced
            // rather than merged.
            imgFinder = new ImageFinder();
            // to be manually detached after termination
            imgFinder.PercentageChanged -= imgFinder_PercentageChanged;
            imgFinder.PercentageChanged += imgFinder_PercentageChanged;

            this.UseComputedProcessingEvents = true;
            {
                try
                {
                    // Begin and end notifications bracket the computation, and the finally block
                    // raises the end notification even when Compute throws.
                    OnDataProcessing(EventArgs.Empty);

                    // Provide basic support for inlining additional images
                    var cache = new PageContentsBuffer(null);
                    imgFinder.Compute(pagesList, cache);
                }
                catch (Exception ex)
                {
                    // Any failure is rethrown as ComputeReportException carrying the session's
                    // base URI and page count, with the original exception passed to its
                    // constructor.
                    throw new ComputeReportException(ex) { BaseUri = crawlSession.BaseUri, TotPages = totItems };
                }
                finally
                {
                    OnDataProcessed(EventArgs.Empty);
                }
            }

            // The base step runs only after the finder has finished, and is skipped when the
            // computation threw.
            base.PrepareData();
        }

        /// <summary>
        /// Forwards progress to the base percentage handler and then shows the running count of img
        /// tags found.
        /// </summary>
        private void imgFinder_PercentageChanged(object sender, ImageFinderProgressionEventArgs e)
        {
            Processing_PercentageChanged(sender, e);
            // The view is copied to a local because CloseForm may set the field to null while
            // progress is still arriving.
            var currentView = view;
            if (currentView == null || currentView.IsFormDisposed) return;
            currentView.SetImgsCountText(e.ImgTagsFoundCount.ToString());
        }


        #region GroupInspectionFormController

        /// <summary>
        /// Forwards the abort to the finder; before PrepareData has created one, nothing happens.
        /// </summary>
        public void Abort()
        {
            if (imgFinder != null) 
                imgFinder.Abort();
        }

        #endregion


        #region ControllerSettings

        #region LoadUI

        /// <summary>
        /// Fills the view from the finder's results. It reads imgFinder without a null check, so
        /// PrepareData must have completed first.
        /// </summary>
        protected override void LoadUIOnDataReady()
        {
            if (view == null || view.IsFormDisposed) return;
            // An aborted view gets no bindings, no events and no base notification.
            if (view.Aborted) return;

            BindFilteredList();
            BindImgResList();

            view.SetDupValueNameForPagesByImage(() => Strings.ImagesInspector_ColGroupPagesByImage);
            view.SetDupValueNameForImagesByDomain(() => Strings.ImagesInspector_ColGroupImagesByDomain);
            view.SetDupValueNameForImagesByProtocol(() => Strings.ImagesInspector_ColGroupImagesByProtocol);
            view.SetDupValueNameForImagesByStatusCode(() => Strings.ImagesInspector_ColGroupImagesByStatusCode);
            view.SetGroupLabelTextImagesByDomainFunc(() => Strings.ImagesInspector_GroupLabelImagesByDomain);
            view.SetGroupLabelTextImagesByProtocolFunc(() => Strings.ImagesInspector_GroupLabelImagesByProtocol);
            view.SetGroupLabelTextImagesByStatusCodeFunc(() => Strings.ImagesInspector_GroupLabelImagesByStatusCode);
            // The sub-column shows the resolved absolute URL when there is one, and otherwise the
            // raw src attribute as written in the page.
            view.SetSubColValueFuncImagesByDomain(x => x.Url != null ? x.Url.ToString() : x.Src);
            view.SetSubColValueFuncImagesByProtocol(x => x.Url != null ? x.Url.ToString() : x.Src);
            view.SetSubColValueFuncImagesByStatusCode(x => x.Url != null ? x.Url.ToString() : x.Src);

            // The total number of img descriptors is used as the reference total by every
            // suggestion tree and as the displayed count.
            int totalCount = imgFinder.ImagesFound.Count;

            // Suggestion trees
            view.SetDictionaryPagesByImage(imgFinder.DicPagesByImage, totalCount);
            view.SetDictionaryImagesByDomain(imgFinder.DicImagesByDomain, totalCount);
            view.SetDictionaryImagesByProtocol(imgFinder.DicImagesByProtocol, totalCount);
            view.SetDictionaryImagesByStatusCode(imgFinder.DicImagesByStatusCode, totalCount);

            // Charts
            view.SetDistributionBreakdownPagesByImages(imgFinder.DistributionPagesByImage);
            view.SetDistributionBreakdownImagesByDomain(imgFinder.DistributionImagesByDomain);
            view.SetDistributionBreakdownImagesByProtocol(imgFinder.DistributionImagesByProtocol);
            view.SetDistributionBreakdownImagesByStatusCode(imgFinder.DistributionImagesByStatusCode);
            view.SetDistributionBreakdownAltPresence(imgFinder.DistributionImagesByAltPresence);
            view.SetDistributionBreakdownTitlePresence(imgFinder.DistributionImagesByTitlePresence);

            // UI Updates
            view.UpdateGraphs();
            view.ShowSummaryCharts();
            view.SetImgsCountText(totalCount.ToString());

            // Items is the edition-filtered page count, Pages is the session's FetchedUrls and
            // Requests is the HTTP request total.
            OnCountsComputed(new CrawlCountsEventArgs { Items = totItems, Requests = totHttpRequests,  Pages = crawlSession.FetchedUrls });
            // The histogram source is the finder's BucketsCollKB collection of crawled pages.
            ItemEventArgs<HistoBucketCollection<CrawledPage>> args = new ItemEventArgs<HistoBucketCollection<CrawledPage>>(imgFinder.BucketsCollKB);
            OnHistographSourceChanged(this, args);

            // To notify computation is ready 
            base.LoadUIOnDataReady();
        }



        #endregion

        #region LoadUpdate

        public bool EligibleForMozscapeData(object item)
        {
            // Anything that is not an ImgDescriptor is not eligible. For a descriptor, eligibility
            // follows the page the image was found on.
            ImgDescriptor link = item as ImgDescriptor;
            if (link == null) return false;
            return ViewTabularFormController.IsEligibleForMozscapeData(link.SourcePage);
        }

        private string GetStatusCodeFamilyLabel(string statusString)
        {
            // Enum.Parse matches member names, so an unknown key throws ArgumentException. The
            // string must therefore be a StatusCodeEnum name such as "_2xx".
            return GetStatusCodeFamilyLabel((PageStatusCounters.StatusCodeEnum)Enum.Parse(typeof(PageStatusCounters.StatusCodeEnum), statusString));
        }

        /// <summary>
        /// Maps each status family to its localized label; any member without a case falls back to
        /// its enum name.
        /// </summary>
        public static string GetStatusCodeFamilyLabel(PageStatusCounters.StatusCodeEnum code)
        {
            switch (code)
            {
                case PageStatusCounters.StatusCodeEnum.NotParsed:
                    return Strings.StatusCounters_NotCrawled;
                case PageStatusCounters.StatusCodeEnum.Others:
                    return Strings.StatusCounters_Others;
                case PageStatusCounters.StatusCodeEnum._2xx:
                    return Strings.StatusCounters_2xx;
                case PageStatusCounters.StatusCodeEnum._3xx:
                    return Strings.StatusCounters_3xx;
                case PageStatusCounters.StatusCodeEnum._4xx:
                    return Strings.StatusCounters_4xx;
                case PageStatusCounters.StatusCodeEnum._5xx:
                    return Strings.StatusCounters_5xx;
                default:
                    return code.ToString();
            }
        }


        /// <summary>
        /// To be called from different points in the wbInspector  of the external invocations to view.BindList
        /// </summary>
        public void BindFilteredList()
        {
            // The filter is read from the view on each call, so calling again after the user
            // changes the filter rebinds the grid.
            ImgsFilterEnum whichDataSource = view.GetListFilter();
            // With no finder or no results yet, an empty list is bound instead of null.
            List<ImgDescriptor> full = imgFinder != null && imgFinder.ImagesFound != null ? imgFinder.ImagesFound : new List<ImgDescriptor>();
            List<ImgDescriptor> filteredList;
            if (whichDataSource == ImgsFilterEnum.All)
            {
                // The All filter binds the finder's own list instance without copying it.
                filteredList = full;
            }
            else
            {
                filteredList = new List<ImgDescriptor>();
                if (full != null)
                {
                    foreach (var descr in full)
                    {
                        if (MatchFilter(descr, whichDataSource))
                        {
                            filteredList.Add(descr);
                        }
                    }
                }
            }
            SortableBind(filteredList);

            if (filteredList != null && full != null)
            {
                // For example, 12 matches out of 40 images formats XOutOfYItemsMask with 12 and
                // 40.
                string message = String.Format(CultureInfo.CurrentCulture, Strings.XOutOfYItemsMask, filteredList.Count, full.Count);
                view.DisplayShownItemsNumber(message);
            }
            else
            {
                view.DisplayShownItemsNumber(string.Empty);
            }
        }

        

        /// <summary>
        /// Returns true if the passed descriptor match the currently active filter
        /// </summary>
        /// <param name="descr"></param>
        /// <returns></returns>
        private static bool MatchFilter(ImgDescriptor descr, ImgsFilterEnum filter)
        {
            // Decides whether one descriptor passes the given filter; any value without a case is
            // treated as no match.
            switch (filter)
            {
                case ImgsFilterEnum.All:
                    return true;
                case ImgsFilterEnum.NoAlt:
                    // Both a missing alt attribute and an empty one count as no alt.
                    return string.IsNullOrEmpty(descr.Alt);
                case ImgsFilterEnum.PointingToHttpIssue:
                    // Only images with a positive numeric status and a parsed status code are
                    // checked. Images that were never fetched are never reported as HTTP issues.
                    if (descr.ImageStatusCodeInt != null && descr.ImageStatusCodeInt > 0 && descr.ImageStatusCode != null)
                        return !HttpFetcher.IsOKLikeResponse(descr.ImageStatusCode.Value);
                    return false;
                case ImgsFilterEnum.NoWidthHeight:
                    // True when either width or height is missing, not only when both are missing.
                    return !(descr.Width != null && descr.Height != null);
                case ImgsFilterEnum.NonMatchingWidthHeight:
                {
                    // This filter only applies when
                    // (1) at least one of the annotated (i.e. in HTML) size is present and...
                    if (descr.Width == null && descr.Height == null) return false;
                    // (2) The local resource has been fetched and...
                    ImageResource res = descr.ImgResource;
                    if (res == null) return false;
                    CrawledPage resPage = res.ImageItem;
                    if (resPage == null) return false;
                    // (3) at least one of the local (i.e. fetched) size is present and...
                    if (resPage.Width == null && resPage.Height == null) return false;
                    // (4) Both the annotated and real sizes don't match
                    if (descr.Width != resPage.Width || descr.Height != resPage.Height) return true;
                    return false;
                }
                case ImgsFilterEnum.ExternalImages:
                    if (descr.Url == null) return false;
                    if (descr.SourceUrl == null) return false;
                    // The rule is built on the URL of the page that holds the image, and the image
                    // URL is tested against it. Without both URLs the image is never counted as
                    // external.
                    LinkMatchStrategyDomain matchRule = new LinkMatchStrategyExcludeDomain(descr.SourceUrl);
                    return matchRule.Matches(descr.Url);
                default:
                    return false;
            }
        }


        private void BindImgResList()
        {
            // Binds the finder's unique image resources, or an empty list when there is no finder
            // or no result yet.
            List<ImageResource> full = imgFinder != null && imgFinder.UniqueImages != null ? imgFinder.UniqueImages : new List<ImageResource>();
            view.BindImgResources(full);
        }

        private void SortableBind(List<ImgDescriptor> list)
        {
            // The export name is derived from this controller, the localized report title and the
            // session, and travels with the bound list.
            var context = new DataGridViewExStuff.ExportContext() { ReportName = ExportableMixin.CalculateExportName(this, Strings.ExportImagesInspector, crawlSession) };
            view.BindList(list, context);
        }
        #endregion LoadUpdate


        /// <summary>
        /// Resolves the crawled item behind an image descriptor, or returns null when it cannot.
        /// </summary>
        public CrawledPage GetDestinationItem(ImgDescriptor img)
        {
            if (img == null) return null;

            // Try to get the external (page-agoic) virtual resource bound to that URI
            Uri uri = img.Url;
            if (uri == null)
            {
                // In the case of embedded images, a dummy virtual resource may be returned alternatively
                if (img.Embedded) return new DataUriDummyPage(img.Src) { Session = crawlSession };
                return null;
            }

            ImageResource imgRes;
            // Lookup by absolute Uri in the finder's resource dictionary. Images whose URL was
            // never registered there yield null.
            if (imgFinder.DicImgResources.TryGetValue(uri, out imgRes))
            {
                return imgRes.ImageItem;
            }
            return null;
        }

        /// <summary>
        /// For example, a 100-character src returns its first 40 characters followed by " [...]"; a
        /// src of 40 characters or fewer is returned unchanged.
        /// </summary>
        public string GetEmbeddedImageTruncatedText(ImgDescriptor link)
        {
            if (link == null || link.Src == null) return string.Empty;
            int maxChars = 40;
            if (link.Src.Length <= maxChars) return link.Src;
            return link.Src.Substring(0, maxChars) + " [...]";
        }

        #region External

        #region External_Itemwise

        public void CopyPageURL()
        {
            // The cast throws if the selected item is not an ImgDescriptor. Copying happens only
            // when the descriptor has a source page, and the text copied is its SourceUrl.
            ImgDescriptor element = (ImgDescriptor)view.GetSelectedItem();
            if (element != null && (element.SourcePage != null))
            {
                Uri uri = element.SourceUrl;
                view.CopyToClipboard(uri.ToString());
            }
        }

        public void BrowsePageURL(IntPtr handle)
        {
            // Same selection rules as CopyPageURL, but the source page URL is opened in the
            // browser with the given window handle.
            ImgDescriptor element = (ImgDescriptor)view.GetSelectedItem();
            if (element != null && (element.SourcePage != null))
            {
                Uri uri = element.SourceUrl;
                BrowserLauncher.Start(uri.ToString(), handle);
            }
        }

        public void CopyImageURL()
        {
            ImgDescriptor element = (ImgDescriptor)view.GetSelectedItem();
            if (element == null) return;

            Uri uri = element.Url;
            // Images without a Url, such as embedded ones, copy an empty string.
            string url = uri == null ? string.Empty : uri.ToString();
            view.CopyToClipboard(url);
        }

        public void BrowseImageURL(IntPtr handle)
        {
            ImgDescriptor element = (ImgDescriptor)view.GetSelectedItem();
            if (element == null) return;

            Uri uri = element.Url;
            // Nothing is launched for an image without a Url.
            if (uri != null)
            {
                BrowserLauncher.Start(uri.ToString(), handle);
            }
        }

        #endregion External_Itemwise

        #region External_ImageResourceWise

        public void CopyImageURL_ImgRes()
        {
            // Works on the selection in the image resources list rather than on the main
            // descriptor grid.
            ImageResource element = view.GetSelectedImageResource();
            if (element == null) return;

            Uri uri = element.Url;
            string url = uri == null ? string.Empty : uri.ToString();
            view.CopyToClipboard(url);
        }

        public void BrowseImageURL_ImgRes(IntPtr handle)
        {
            // Same as BrowseImageURL, but uses the URL of the selected image resource.
            ImageResource element = view.GetSelectedImageResource();
            if (element == null) return;

            Uri uri = element.Url;
            if (uri != null)
            {
                BrowserLauncher.Start(uri.ToString(), handle);
            }
        }

        #endregion External_ImageResourceWise
        #endregion External



        public event EventHandler<ItemEventArgs<HistoBucketCollection<CrawledPage>>> HistographSourceChanged;
        /// <summary>
        /// The delegate is copied to a local so an unsubscribe between the null check and the call
        /// cannot leave a null delegate to invoke.
        /// </summary>
        public void OnHistographSourceChanged(object sender, ItemEventArgs<HistoBucketCollection<CrawledPage>> e)
        {
            EventHandler<ItemEventArgs<HistoBucketCollection<CrawledPage>>> handlerCopy = HistographSourceChanged;
            if (handlerCopy != null)
            {
                handlerCopy(sender, e);
            }
        }


        // Brand new: To open a proper Linksview onto a single page
        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;
        /// <summary>
        /// Re-raises show-in-code requests, both from the suggestion trees and from DoShowInCode,
        /// passing the sender through unchanged.
        /// </summary>
        protected virtual void OnShowInCode(object sender, ItemEventArgs<CodeCoord> e)
        {
            EventHandler<ItemEventArgs<CodeCoord>> handlerCopy = ShowInCode;
            if (handlerCopy != null)
            {
                handlerCopy(sender, e);
            }
        }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;
        /// <summary>
        /// DOM counterpart of OnShowInCode, with the same sender pass-through.
        /// </summary>
        protected virtual void OnShowInDom(object sender, ItemEventArgs<CodeCoord> e)
        {
            EventHandler<ItemEventArgs<CodeCoord>> handlerCopy = ShowInDom;
            if (handlerCopy != null)
            {
                handlerCopy(sender, e);
            }
        }

        public delegate void OnShowInDelegate(object sender, ItemEventArgs<CodeCoord> e);

        /// <summary>
        /// Raises ShowInCode for the grid's current selection through OnShowInSomewhere.
        /// </summary>
        public void DoShowInCode(object sender)
        {
            this.OnShowInSomewhere(sender, this.OnShowInCode);
        }

        public void DoShowInDom(object sender)
        {
            OnShowInSomewhere(sender, this.OnShowInDom);
        }

        /// <summary>
        /// The view's current source is selected before reading the selected item, so the
        /// coordinates are built from that selection.
        /// </summary>
        private void OnShowInSomewhere(object sender, LinksInspectorFormController.OnShowInDelegate onShowInDelegate)
        {
            view.SelectCurrentSource();
            // The first subitem shows the local image resource
            CodeCoord coords = CodeCoord.GetCodeCoord(view.GetSelectedItem());
            onShowInDelegate.Invoke(sender, new ItemEventArgs<CodeCoord>(coords));
        }


        /// <summary>
        /// Two-part simple implementation of request of page node selection to be forwarded as needed by this list-derived class to the
        /// ViewSiteWindow at top level. 
        /// </summary>
        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;

        /// <summary>
        /// Raises PageNodeSelected with the caller's sender and arguments unchanged.
        /// </summary>
        public void OnPageNodeSelected(object sender, CrawledPageEventArgs e)
        {
            EventHandler<CrawledPageEventArgs> temp = PageNodeSelected; //welcome thread-safety?
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        // This one is the contract on these Linksview-specific reduced classes
        public void SelectNode(CrawledPage page)
        {
        }

        public void SelectNode(Uri uri)
        {
        }

        #region DataProvider

        /// <summary>
        /// Replacing the session here changes what later export names, counts and dummy pages use.
        /// </summary>
        public CrawlingSession CrawlSession
        {
            get { return crawlSession; }
            set { crawlSession = value; }
        }

        /// <summary>
        /// No crawler is exposed by this controller; the getter returns null.
        /// </summary>
        public ISiteCrawler Crawler
        {
            get { return null; }
        }

        /// <summary>
        /// Explicit interface members forward to the public properties.
        /// </summary>
        CrawlingSession ICrawlSessionViewer.CrawlSession
        {
            get { return this.CrawlSession; }
        }

        ISiteCrawler ICrawlSessionViewer.Crawler
        {
            get { return this.Crawler; }
        }


#pragma warning disable 67  // Event to be raised only on the ICrawlMonitorView presenter class
        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;
#pragma warning restore 67


        public event EventHandler<CrawlCountsEventArgs> CountsComputed;

        /// <summary>
        /// Unlike the relayed events, the sender is always this controller.
        /// </summary>
        protected void OnCountsComputed(CrawlCountsEventArgs e)
        {
            var temp = CountsComputed; //welcome thread-safety?
            if (temp != null)
            {
                // Handlers run synchronously on the calling thread, one after another.
                temp(this, e);
            }
        }


        #endregion

        #region CloseForm

        /// <summary>
        /// Close decisions are answered by the grid controller through its IRunnable
        /// implementation.
        /// </summary>
        public bool CanClose { get { return ((IRunnable)grid).CanClose; } }

        public bool AfterUserInteractionCanIBeClosed() { return ((IRunnable)grid).AfterUserInteractionCanIBeClosed(); }

        /// <summary>
        /// The order is close, dispose, then null the view, then dispose this controller. After
        /// this, any method that uses the view without checking it will throw.
        /// </summary>
        public void CloseForm()
        {
            view.CloseForm();
            view.DisposeForm();
            view = null;
            Dispose(true);
        }

        public void OnFormClosed()
        {
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Builds the resource key "ImgsFilterEnum_" plus the member name, for example
    /// "ImgsFilterEnum_NoAlt", and looks it up in Strings.
    /// </summary>
    public class ImgsFilterEnumLocalizedDescriptionAttribute : LocalizedDescriptionAttribute
    {
        public ImgsFilterEnumLocalizedDescriptionAttribute(ImgsFilterEnum filter)
            : base("ImgsFilterEnum_" + filter.ToString(), typeof(Strings))
        { }
    }
}
