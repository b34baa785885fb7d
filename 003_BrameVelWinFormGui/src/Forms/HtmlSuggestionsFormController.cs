/*
 * Checks the titles, meta descriptions and H1 headings of a crawl session's pages for the HTML
 * suggestions tab. PrepareData sets up an HtmlSuggestions computation with the length, word and
 * width limits stored in AppState and with the view's text-measuring functions, then hands it to
 * the base class's Compute. LoadUIOnDataReady turns the finished lists into reports, sorts them
 * with the view's comparer, and binds the summary, breakdown, graph, counts and title-length
 * histogram. The htmlSugg field carries the results between these steps and stays null without a
 * session. Abort and ForgetView let a stopped or closed tab drop out before binding.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using BrameVel.BL;
using BrameVel.BL.Histogram;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Controller for the HTML suggestions tab: runs the title, description and H1 checks on the
    /// session's pages off the UI thread, with the limits of the options, and binds one report per
    /// finding to the view.
    /// </summary>
    public class HtmlSuggestionsFormController : SuggestionsTabController<HtmlSuggEnum>, ICloseController, IHistogramSource, IPageNodeSelector,
        ICrawlSessionViewer, IPageSingleSerpPreviewFeeder, IPagePropertiesFeeder, IPageDomFeeder, IPageHtmlFeeder, IExportable
    {
        /// <summary>
        /// ForgetView sets it to null, and LoadUIOnDataReady then returns early instead of binding.
        /// </summary>
        private IHtmlSuggestionsFormView view;
        /// <summary>
        /// Set only when PrepareData had a session. Abort and LoadUIOnDataReady test it for null.
        /// </summary>
        private HtmlSuggestions htmlSugg;

        public HtmlSuggestionsFormController(IHtmlSuggestionsFormView view)
            : base(view)
        {
            this.view = view;
        }

        public override void SetSpecializedLocalText()
        {
            ((ITabFormView)view).TabTitle = GetSpecializedLocalText(crawlSession);
            base.SetSpecializedLocalText();
        }

        /// <summary>
        /// The tab title: the mask gets the domain as {0} and the session name as {1}.
        /// </summary>
        public static string GetSpecializedLocalText(CrawlingSession crawlSession)
        {
            // The session must not be null, because its Domain is read directly.
            return string.Format(CultureInfo.CurrentCulture, Strings.TitleHtmlSuggestionsMask,
                crawlSession.Domain, ViewSessionFormController.GetSessionNameForUI(crawlSession.SessionName));
        }

        protected override void PrepareData()
        {
            if (crawlSession != null)
            {
                // The pages are loaded before the computation is configured. The lambda below
                // captures them, so every check runs over the same list.
                var pages = LoadPages();

                AppState appState = TheApp.Instance.AppState;
                // The limits are copied from AppState when the computation is created, so options
                // changed later do not affect this run. PixelsWidthFunc and DescrFittingLinesFunc
                // are the view's own methods, which the computation calls to measure rendered
                // text.
                htmlSugg = new HtmlSuggestions
                {
                    CriteriaMinTitleLength = appState.HtmlCriteriaMinTitleLength,
                    CriteriaMaxTitleLength = appState.HtmlCriteriaMaxTitleLength,
                    CriteriaMaxTitleWords = appState.HtmlCriteriaMaxTitleWords,
                    CriteriaMaxTitleWidth = appState.HtmlCriteriaMaxTitleWidth,
                    CriteriaMinDescrLength = appState.HtmlCriteriaMinDescrLength,
                    CriteriaMaxDescrLength = appState.HtmlCriteriaMaxDescrLength,
                    PixelsWidthFunc = view.GetPixelsWidth,
                    DescrFittingLinesFunc = view.GetDescrFittingLines
                };
                // The progress handler is attached before Compute starts the work, so all
                // percentage updates reach the tab.
                htmlSugg.PercentageChanged += Processing_PercentageChanged;
                Compute(() => htmlSugg.Compute(pages));
            }
            // Runs whether or not a session was set.
            base.PrepareData();
        }

        /// <summary>
        /// Reports passed a page list in the fourth argument show it in a grid. Reports passed
        /// duplicate groups in the fifth argument show them in a tree, with DupValueName naming the
        /// repeated field. It reads htmlSugg's results, so it may only run once the computation has
        /// finished.
        /// </summary>
        private void BuildReportList()
        {
            var gw = new Func<HtmlSuggEnum, ITabPageAdapter>(view.GetTabWrapper);
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.MissingTitle, gw, EnumAlertLevel.High, htmlSugg.MissingTitle, null)
            { SuggGridP = view.GetSuggGridMissingTitle(), Text = Strings.HtmlSuggestionsMissingTitle });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.TitleDupes, gw, EnumAlertLevel.High, null, htmlSugg.TitleDupes)
            { SuggTree = view.GetSuggTreeTitleDupes(), DupValueName = "Title" });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.TitleDupesCan, gw, EnumAlertLevel.High, null, htmlSugg.TitleDupesCan)
            { SuggTree = view.GetSuggTreeTitleDupesCan(), DupValueName = "Title" });
            // The short and long title reports share the title-length buckets as their histogram.
            // Each shows its limit from the options, such as CriteriaMinTitleLength, beside
            // CriteriaText.
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.ShortTitles, gw, EnumAlertLevel.Medium, null, htmlSugg.ShortTitles)
            {
                SuggTree = view.GetSuggTreeShortTitles(), DupValueName = "Title", HistoBucket = htmlSugg.BucketsCollTitleLength,
                CriteriaText = Strings.HtmlSuggestionsCriteriaMinTitleLength, CriteriaLimit = htmlSugg.CriteriaMinTitleLength
            });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.LongTitles, gw, EnumAlertLevel.Medium, null, htmlSugg.LongTitles)
            {
                SuggTree = view.GetSuggTreeLongTitles(), DupValueName = "Title", HistoBucket = htmlSugg.BucketsCollTitleLength,
                CriteriaText = Strings.HtmlSuggestionsCriteriaMaxTitleLength, CriteriaLimit = htmlSugg.CriteriaMaxTitleLength
            });
            // The truncated-titles report is fed from the WideTitles list, meaning titles found
            // too wide by the pixel measuring function.
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.TruncatedTitles, gw, EnumAlertLevel.Medium, null, htmlSugg.WideTitles)
            { SuggTree = view.GetSuggTreeWideTitles(), DupValueName = "Title" });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.TooManyWords, gw, EnumAlertLevel.Medium, null, htmlSugg.TooManyWords)
            { SuggTree = view.GetSuggTreeTooManyWords(), DupValueName = "Title" });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.NonInfoTitles, gw, EnumAlertLevel.Medium, null, htmlSugg.NonInfoTitles)
            { SuggTree = view.GetSuggTreeNonInfoTitles(), DupValueName = "Title" });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.MissingDescr, gw, EnumAlertLevel.High, htmlSugg.MissingDescr, null)
            { SuggGridP = view.GetSuggGridMissingDescr(), Text = Strings.HtmlSuggestionsMissingDescr });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.DescrDupes, gw, EnumAlertLevel.High, null, htmlSugg.DescrDupes)
            { SuggTree = view.GetSuggTreeDescrDupes(), DupValueName = "Description" });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.DescrDupesCan, gw, EnumAlertLevel.High, null, htmlSugg.DescrDupesCan)
            { SuggTree = view.GetSuggTreeDescrDupesCan(), DupValueName = "Description" });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.ShortDescrs, gw, EnumAlertLevel.Medium, null, htmlSugg.ShortDescrs)
            {
                SuggTree = view.GetSuggTreeShortDescrs(), DupValueName = "Description", HistoBucket = htmlSugg.BucketsCollDescrLength,
                CriteriaText = Strings.HtmlSuggestionsCriteriaMinDescrLength, CriteriaLimit = htmlSugg.CriteriaMinDescrLength
            });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.LongDescrs, gw, EnumAlertLevel.Medium, null, htmlSugg.LongDescrs)
            {
                SuggTree = view.GetSuggTreeLongDescrs(), DupValueName = "Description", HistoBucket = htmlSugg.BucketsCollDescrLength,
                CriteriaText = Strings.HtmlSuggestionsCriteriaMaxDescrLength, CriteriaLimit = htmlSugg.CriteriaMaxDescrLength
            });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.TruncatedDescrs, gw, EnumAlertLevel.Medium, null, htmlSugg.TruncatedDescrs)
            { SuggTree = view.GetSuggTreeTruncatedDescrs(), DupValueName = "Description" });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.MissingFirstH1, gw, EnumAlertLevel.Medium, htmlSugg.MissingFirstH1, null)
            { SuggGridP = view.GetSuggGridMissingH1(), Text = Strings.HtmlSuggestionsMissingFirstH1 });
            // This report uses SuggGrid rather than SuggGridP. It has a fixed limit of 1 and uses
            // HtmlSuggestions.CountH1 to count each page's headings.
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.MultipleH1, gw, EnumAlertLevel.Medium, htmlSugg.MultipleH1, null)
            {
                SuggGrid = view.GetSuggGridMultipleH1(), Text = Strings.HtmlSuggestionsMultipleH1,
                CriteriaText = Strings.HtmlSuggestionsCriteriaMultipleH1, CriteriaLimit = 1, CountFunc = HtmlSuggestions.CountH1
            });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.FirstH1Dupes, gw, EnumAlertLevel.Medium, null, htmlSugg.FirstH1Dupes)
            { SuggTree = view.GetSuggTreeFirstH1Dupes(), DupValueName = "H1" });
            Reports.Add(new RepDescr<HtmlSuggEnum>(HtmlSuggEnum.FirstH1DupesCan, gw, EnumAlertLevel.Medium, null, htmlSugg.FirstH1DupesCan)
            { SuggTree = view.GetSuggTreeFirstH1DupesCan(), DupValueName = "H1" });
            // Each tree gets the same measuring functions the computation used, so the widths and
            // line counts it shows match the ones that selected the pages.
            foreach (var report in Reports.Where(r => r.SuggTree != null))
            {
                report.SuggTree.WidthComputer = view.GetPixelsWidth;
                report.SuggTree.LinesComputer = view.GetDescrFittingLines;
            }
        }

        /// <summary>
        /// Does nothing before PrepareData has created the computation, or when there was no
        /// session.
        /// </summary>
        public void Abort()
        {
            if (htmlSugg != null)
            {
                htmlSugg.Abort();
            }
        }

        protected override void LoadUIOnDataReady()
        {
            // Loading ends off the UI thread, so the tab may be closed or aborted by now.
            if (view == null || ((ICloseView)view).IsFormDisposed || view.Aborted)
            {
                return;
            }

            // Without a session nothing was computed, so there are no reports to bind.
            if (htmlSugg == null)
            {
                base.LoadUIOnDataReady();
                return;
            }
            BuildReportList();
            // Sorting happens before the summary is bound, so the summary lists the reports in the
            // view's comparer order.
            Reports.Sort(view.myComp);
            var ctx = new ExportContext { ReportName = this.CalculateExportName(Strings.ExportHtmlSuggestions, crawlSession) };
            // The summary weighs each report against htmlSugg.ValidPages and totItems.
            view.BindSummary(ctx, RepDescr<HtmlSuggEnum>.GetSummaryList(Reports, htmlSugg.ValidPages, totItems, crawlSession, view.GetSummaryItemBuilder()));
            view.BindBreakDown(GetBreakDownList(htmlSugg.BreakDown));
            view.GraphBreakDown(htmlSugg.BreakDown);
            OnCountsComputed(new CrawlCountsEventArgs
            {
                Items = totItems,
                Requests = totHttpRequests,
                Pages = crawlSession.FetchedUrls,
                FilterText = string.Format(CultureInfo.CurrentCulture, Strings.PerfSuggestionsAnalyzedXOutOfY, htmlSugg.ValidPages, totItems)
            });
            // The histogram source is the title-length buckets, the same ones the short and long
            // title reports use.
            OnHistographSourceChanged(this, new ItemEventArgs<HistoBucketCollection<CrawledPage>>(htmlSugg.BucketsCollTitleLength));
            // The base step runs last, after every binding.
            base.LoadUIOnDataReady();
        }

        /// <summary>
        /// The rows of the breakdown table: the pages not analysed, and of the analysed ones the
        /// noindex, the canonical and the non-canonical pages.
        /// </summary>
        public static List<BreakDownDescriptor> GetBreakDownList(CountersBreakDown breakDown)
        {
            // Five rows: the non-HTML, noindex, canonical and non-canonical counts, followed by
            // the total. Each label is read through DescrFunc when the row is shown, not when the
            // list is built.
            return new List<BreakDownDescriptor>
            {
                new BreakDownDescriptor { Value = breakDown.NonHtmlItems, DescrFunc = () => Strings.BreakDownPieNonHtml },
                new BreakDownDescriptor { Value = breakDown.NoIndexItems, DescrFunc = () => Strings.BreakDownNoIndex },
                new BreakDownDescriptor { Value = breakDown.CanonicalItems, DescrFunc = () => Strings.BreakDownCanonical },
                new BreakDownDescriptor { Value = breakDown.NonCanonicalItems, DescrFunc = () => Strings.BreakDownNonCanonical },
                new BreakDownDescriptor { Value = breakDown.TotalItems, DescrFunc = () => Strings.GASuggBreakdownTotalItems }
            };
        }

        /// <summary>
        /// Dropping the view lets a computation that finishes after the tab closes find it null and
        /// skip binding.
        /// </summary>
        protected override void ForgetView()
        {
            view = null;
        }
    }
}
