/*
 * Runs the analytics code checks for a crawl session's tab and shows their results. PrepareData
 * loads the session's pages and passes a GASuggestions computation to the base class's Compute,
 * with its progress sent to Processing_PercentageChanged. LoadUIOnDataReady then builds the eight
 * reports from the computed lists and binds the summary, breakdown, graph and code list to the
 * view. The gaSugg field carries the results between these two steps and stays null when there was
 * no session. Abort stops a running computation, and ForgetView drops the view so that a late
 * LoadUIOnDataReady returns without touching it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrameVel.BL;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Controller for the analytics code tab: reads the analytics and tag manager codes of the
    /// session's HTML pages off the UI thread and binds one report per issue, and the codes found,
    /// to the view.
    /// </summary>
    public class GASuggestionsFormController : SuggestionsTabController<GASuggEnum>, ICloseController, IPageNodeSelector,
        ICrawlSessionViewer, IPageSingleSerpPreviewFeeder, IPagePropertiesFeeder, IPageDomFeeder, IPageHtmlFeeder, IExportable
    {
        /// <summary>
        /// Typed to the analytics view so that its per-report grid getters can be called.
        /// ForgetView sets it to null, and LoadUIOnDataReady checks for that before binding.
        /// </summary>
        private IGASuggestionsFormView view;
        /// <summary>
        /// Created by PrepareData only when a session is set. Abort and LoadUIOnDataReady both test
        /// it for null.
        /// </summary>
        private GASuggestions gaSugg;

        public GASuggestionsFormController(IGASuggestionsFormView view)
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
            // The session must not be null, because its Domain is read directly. Its name passes
            // through GetSessionNameForUI before formatting.
            return string.Format(CultureInfo.CurrentCulture, Strings.TitleGASuggestionsMask,
                crawlSession.Domain, ViewSessionFormController.GetSessionNameForUI(crawlSession.SessionName));
        }

        protected override void PrepareData()
        {
            if (crawlSession != null)
            {
                // The pages are loaded before Compute is called, and the lambda captures them, so
                // the computation runs over this one list.
                var pages = LoadPages();
                gaSugg = new GASuggestions();
                // The progress handler is attached before the computation starts, so its first
                // percentage updates already reach the tab.
                gaSugg.PercentageChanged += Processing_PercentageChanged;
                Compute(() => gaSugg.Compute(pages));
            }
            // Runs whether or not a session was set.
            base.PrepareData();
        }

        /// <summary>
        /// Each report pairs an issue with its alert level, the list of pages the computation
        /// filled for it, the grid that shows it, and gw, which finds the issue's tab page. It
        /// reads gaSugg's results, so it may only run after the computation has finished.
        /// </summary>
        private void BuildReportList()
        {
            var gw = new Func<GASuggEnum, ITabPageAdapter>(view.GetTabWrapper);
            Reports.Add(new RepDescr<GASuggEnum>(GASuggEnum.MissingCode, gw, EnumAlertLevel.High, gaSugg.MissingGACode, null) { SuggGridP = view.GetSuggGridMissingGACode(), Text = Strings.GASuggestionsMissingGACode });
            Reports.Add(new RepDescr<GASuggEnum>(GASuggEnum.RepeatedCode, gw, EnumAlertLevel.Medium, gaSugg.RepeatedGACode, null) { SuggGridP = view.GetSuggGridRepeatedGACode(), Text = Strings.GASuggestionsRepeatedGACode });
            Reports.Add(new RepDescr<GASuggEnum>(GASuggEnum.MultipleCode, gw, EnumAlertLevel.Medium, gaSugg.MultipleGACode, null) { SuggGridP = view.GetSuggGridMultipleGACode(), Text = Strings.GASuggestionsMultipleGACode });
            Reports.Add(new RepDescr<GASuggEnum>(GASuggEnum.SynchScript, gw, EnumAlertLevel.Medium, gaSugg.HavingSynchScript, null) { SuggGridP = view.GetSuggGridHavingSynchScript(), Text = Strings.GASuggestionsHavingSynchScript });
            Reports.Add(new RepDescr<GASuggEnum>(GASuggEnum.CustomVars, gw, EnumAlertLevel.Info, gaSugg.WithGACustomVars, null) { SuggGridP = view.GetSuggGridWithGACustomVars(), Text = Strings.GASuggestionsWithGACustomVars });
            Reports.Add(new RepDescr<GASuggEnum>(GASuggEnum.UrchinCode, gw, EnumAlertLevel.Medium, gaSugg.HavingUrchinCode, null) { SuggGridP = view.GetSuggGridHavingUrchinCode(), Text = Strings.GASuggestionsHavingUrchinCode });
            Reports.Add(new RepDescr<GASuggEnum>(GASuggEnum.NoGaAndNoGtm, gw, EnumAlertLevel.High, gaSugg.NoGaAndNoGtm, null) { SuggGridP = view.GetSuggGridNoGaAndNoGtm(), Text = Strings.GASuggestionsNoGaAndNoGtm });
            Reports.Add(new RepDescr<GASuggEnum>(GASuggEnum.BothGaAndGtm, gw, EnumAlertLevel.Info, gaSugg.BothGaAndGtm, null) { SuggGridP = view.GetSuggGridBothGaAndGtm(), Text = Strings.GASuggestionsBothGaAndGtm });
        }

        public void Abort()
        {
            if (gaSugg != null)
            {
                gaSugg.Abort();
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
            if (gaSugg == null)
            {
                base.LoadUIOnDataReady();
                return;
            }
            // The reports are built only here because they need the lists that gaSugg filled.
            BuildReportList();
            var ctx = new ExportContext { ReportName = this.CalculateExportName(Strings.ExportGASuggestions, crawlSession) };
            // The summary weighs each report against gaSugg.ValidPages and totItems.
            view.BindSummary(ctx, RepDescr<GASuggEnum>.GetSummaryList(Reports, gaSugg.ValidPages, totItems, crawlSession, view.GetSummaryItemBuilder()));
            view.BindBreakDown(new List<BreakDownDescriptor>
            {
                new BreakDownDescriptor { Value = gaSugg.BreakDown.NonHtmlItems, DescrFunc = () => Strings.GASuggBreakdownNonHtmlItems },
                new BreakDownDescriptor { Value = gaSugg.BreakDown.HtmlItems, DescrFunc = () => Strings.GASuggBreakdownHtmlItems },
                new BreakDownDescriptor { Value = gaSugg.BreakDown.TotalItems, DescrFunc = () => Strings.GASuggBreakdownTotalItems }
            });
            view.GraphBreakDown(gaSugg.BreakDown);
            // The list of codes found gets an export name of its own, separate from the summary's.
            view.BindCodes(gaSugg.Codes, new ExportContext { ReportName = this.CalculateExportName(Strings.ExportGACodes, crawlSession) });
            // For example, 120 valid pages out of 150 items fill the mask with 120 as {0} and 150
            // as {1}. Pages is the session's fetched URL count.
            OnCountsComputed(new CrawlCountsEventArgs
            {
                Items = totItems,
                Requests = totHttpRequests,
                Pages = crawlSession.FetchedUrls,
                FilterText = string.Format(CultureInfo.CurrentCulture, Strings.PerfSuggestionsAnalyzedXOutOfY, gaSugg.ValidPages, totItems)
            });
            // The base step runs last, after every binding.
            base.LoadUIOnDataReady();
        }

        protected override void ForgetView()
        {
            view = null;
        }
    }
}
