/*
 * Measures a crawl session's pages against the performance limits saved in the application state
 * and turns each measure into one report of the tab. PrepareData loads the pages, creates a
 * PerfSuggestions with every limit copied from AppState, and passes its Compute to the base
 * class's Compute. LoadUIOnDataReady then builds the reports from the computed checks, fills the
 * summary and grids, raises the counts and hands the page-size buckets to the histogram, but only
 * if the view still exists. The perfSugg field is shared by PrepareData, LoadUIOnDataReady and
 * Abort, and ForgetView clears the view that LoadUIOnDataReady checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrameVel.BL;
using BrameVel.BL.Histogram;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Controller for the performance suggestions tab: measures the session's HTML pages off the
    /// UI thread against the limits of the options and binds one report per measure to the view.
    /// The detail tabs are for the editions that can use them.
    /// </summary>
    public class PerfSuggestionsFormController : SuggestionsTabController<PerfSuggEnum>, ICloseController, IHistogramSource, IPageNodeSelector,
        ICrawlSessionViewer, IPageSingleSerpPreviewFeeder, IPagePropertiesFeeder, IPageDomFeeder, IPageHtmlFeeder, IExportable
    {
        /// <summary>
        /// Not readonly, because ForgetView sets it to null to tell a late LoadUIOnDataReady that
        /// the tab is gone.
        /// </summary>
        private IPerfSuggestionsFormView view;
        /// <summary>
        /// Stays null until PrepareData runs with a session; Abort and LoadUIOnDataReady test for
        /// that null.
        /// </summary>
        private PerfSuggestions perfSugg;

        public PerfSuggestionsFormController(IPerfSuggestionsFormView view)
            : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// The edition mediator is read on each get, so the answer follows the current edition
        /// rather than the one at construction.
        /// </summary>
        public bool UserCanSeeDetailTabs
        {
            get { return IocContainer.GetEditionMediator().CanUsePerfSugg; }
        }

        /// <summary>
        /// Asks the application, through the command bus, for the teaser of the performance
        /// suggestions with the not-available warning.
        /// </summary>
        public void InvokePromo()
        {
            // The only filled arguments are the ShowTeaser type, the LoadProject start mode and
            // TeaserOptions; the others are null, and the index argument is -1.
            var comArgs = new CommandEventArgs(CommandType.ShowTeaser, null, null, FrameworkForms.StartProjectFormController.StartMode.LoadProject, null, null, null, -1, null)
            {
                TeaserOptions = new TeaserCommandOption { Command = CommandType.PerformanceSuggestions, ShowNotAvailableWarning = true }
            };
            // The command goes through the view's InvokeAsync rather than being invoked directly
            // from this call.
            view.InvokeAsync(() => TheApp.Instance.Commands.Invoke(comArgs));
        }

        protected override void PrepareData()
        {
            // Without a session no PerfSuggestions is created, so perfSugg keeps its value (null
            // on a first load), and LoadUIOnDataReady binds no reports.
            if (crawlSession != null)
            {
                var pages = LoadPages();

                AppState appState = TheApp.Instance.AppState;
                // A new PerfSuggestions is made on each load, and every limit is set before
                // Compute, so the pages are measured against the options as they are now.
                perfSugg = new PerfSuggestions();
                perfSugg.PageSize.Limit = appState.PerfCriteriaPageSizeLimit;
                perfSugg.FetchTime.Limit = appState.PerfCriteriaFetchTimeLimit;
                perfSugg.TTFB.Limit = appState.PerfCriteriaTTFBLimit;
                perfSugg.ViewStateSize.Limit = appState.PerfCriteriaViewStateSizeLimit;
                perfSugg.UniqueImgsNr.Limit = appState.PerfCriteriaUniqueImgsNrLimit;
                perfSugg.NestedTables.Limit = appState.PerfCriteriaNestedTablesLimit;
                perfSugg.DomDepth.Limit = appState.PerfCriteriaDomDepthLimit;
                perfSugg.DomElements.Limit = appState.PerfCriteriaDomElementsLimit;
                perfSugg.ScriptsMoreThan.Limit = appState.PerfCriteriaScriptsMoreThanLimit;
                perfSugg.BlockingScripts.Limit = appState.PerfCriteriaBlockingScriptsLimit;
                perfSugg.DuplicateScripts.Limit = appState.PerfCriteriaDuplicateScriptsLimit;
                perfSugg.StylesMoreThan.Limit = appState.PerfCriteriaStylesMoreThanLimit;
                perfSugg.BlockingStyles.Limit = appState.PerfCriteriaBlockingStylesLimit;
                perfSugg.DuplicateStyles.Limit = appState.PerfCriteriaDuplicateStylesLimit;
                // The handler is attached before Compute starts, so progress reported from the
                // first page on reaches the tab.
                perfSugg.PercentageChanged += Processing_PercentageChanged;
                Compute(() => perfSugg.Compute(pages));
            }
            // The base preparation runs whether or not a session was present.
            base.PrepareData();
        }

        /// <summary>
        /// The MetaCharset report has no limit and uses the P grid with its own page list, so it is
        /// added directly. All other measures go through AddReport. The order of the Reports
        /// entries is the order of the summary lines.
        /// </summary>
        private void BuildReportList()
        {
            Reports.Add(new RepDescr<PerfSuggEnum>(PerfSuggEnum.MetaCharset, view.GetTabWrapper, EnumAlertLevel.Medium, perfSugg.MetaCharset, null)
            { SuggGridP = view.GetSuggGridMetaCharset(), Text = Strings.PerfSuggestionsMetaCharset });
            AddReport(PerfSuggEnum.PagesBiggerThan, EnumAlertLevel.High, perfSugg.PageSize, view.GetSuggGridPageSize(), Strings.PerfSuggestionsPageSize);
            AddReport(PerfSuggEnum.FetchTimeGreaterThan, EnumAlertLevel.High, perfSugg.FetchTime, view.GetSuggGridFetchTime(), Strings.PerfSuggestionsFetchTime);
            AddReport(PerfSuggEnum.TTFBGreaterThan, EnumAlertLevel.High, perfSugg.TTFB, view.GetSuggGridTTFB(), Strings.PerfSuggestionsTTFB);
            AddReport(PerfSuggEnum.ViewStateSize, EnumAlertLevel.Medium, perfSugg.ViewStateSize, view.GetSuggGridViewStateSize(), Strings.PerfSuggestionsViewStateSize);
            AddReport(PerfSuggEnum.UniqueImgsNr, EnumAlertLevel.Medium, perfSugg.UniqueImgsNr, view.GetSuggGridPageImages(), Strings.PerfSuggestionsUniqueImgsNr);
            AddReport(PerfSuggEnum.NestedTables, EnumAlertLevel.Medium, perfSugg.NestedTables, view.GetSuggGridNestedTables(), Strings.PerfSuggestionsNestedTables);
            AddReport(PerfSuggEnum.DomDepth, EnumAlertLevel.Medium, perfSugg.DomDepth, view.GetSuggGridDomDepth(), Strings.PerfSuggestionsDomDepth);
            AddReport(PerfSuggEnum.DomElements, EnumAlertLevel.Medium, perfSugg.DomElements, view.GetSuggGridDomElements(), Strings.PerfSuggestionsDomElements);
            AddReport(PerfSuggEnum.ScriptsMoreThan, EnumAlertLevel.Medium, perfSugg.ScriptsMoreThan, view.GetSuggGridScriptsMoreThan(), Strings.PerfSuggestionsScriptsMoreThan);
            AddReport(PerfSuggEnum.BlockingScripts, EnumAlertLevel.High, perfSugg.BlockingScripts, view.GetSuggGridBlockingScripts(), Strings.PerfSuggestionsBlockingScripts);
            AddReport(PerfSuggEnum.DuplicateScripts, EnumAlertLevel.Medium, perfSugg.DuplicateScripts, view.GetSuggGridDuplicateScripts(), Strings.PerfSuggestionsDuplicateScripts);
            AddReport(PerfSuggEnum.StylesMoreThan, EnumAlertLevel.Medium, perfSugg.StylesMoreThan, view.GetSuggGridStylesMoreThan(), Strings.PerfSuggestionsStylesMoreThan);
            AddReport(PerfSuggEnum.BlockingStyles, EnumAlertLevel.High, perfSugg.BlockingStyles, view.GetSuggGridBlockingStyles(), Strings.PerfSuggestionsBlockingStyles);
            AddReport(PerfSuggEnum.DuplicateStyles, EnumAlertLevel.Medium, perfSugg.DuplicateStyles, view.GetSuggGridDuplicateStyles(), Strings.PerfSuggestionsDuplicateStyles);
        }

        /// <summary>
        /// The mask gets the limit as {0}: it is the criterion, and with the limit the report's text.
        /// </summary>
        private void AddReport(PerfSuggEnum suggEnum, EnumAlertLevel alertLevel, MetricCheck check, SuggestionGridController grid, string mask)
        {
            // With a mask such as "... more than {0} ..." and a Limit of 300, the text becomes
            // "... more than 300 ...". The raw mask and the number are also kept as CriteriaText
            // and CriteriaLimit for the grid.
            string text = string.Format(CultureInfo.CurrentCulture, mask, check.Limit);
            // The dictionary is null, so Count is check.Pages.Count. Because no CountFunc is set,
            // each grid row shows the page's value in check.Buckets.
            Reports.Add(new RepDescr<PerfSuggEnum>(suggEnum, view.GetTabWrapper, alertLevel, check.Pages, null)
            {
                SuggGrid = grid,
                Text = text,
                HistoBucket = check.Buckets,
                HistoBucketTitle = text,
                CriteriaText = mask,
                CriteriaLimit = check.Limit
            });
        }

        /// <summary>
        /// Before PrepareData has created a PerfSuggestions there is nothing to stop, so the call
        /// does nothing.
        /// </summary>
        public void Abort()
        {
            if (perfSugg != null)
            {
                perfSugg.Abort();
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
            if (perfSugg == null)
            {
                base.LoadUIOnDataReady();
                return;
            }
            // Reports are built only now, because AddReport reads the Pages and Buckets that
            // Compute has filled.
            BuildReportList();
            // The export name comes from the export mask and the session.
            var ctx = new ExportContext { ReportName = this.CalculateExportName(Strings.ExportPerfSuggestions, crawlSession) };
            // Each summary line counts its report against ValidPages, the pages actually measured,
            // rather than against all items.
            view.BindSummary(ctx, RepDescr<PerfSuggEnum>.GetSummaryList(Reports, perfSugg.ValidPages, totItems, crawlSession, view.GetSummaryItemBuilder()));
            // With 80 valid pages out of 120 items, the filter text is the mask formatted with 80
            // and 120.
            OnCountsComputed(new CrawlCountsEventArgs
            {
                Items = totItems,
                Requests = totHttpRequests,
                Pages = crawlSession.FetchedUrls,
                FilterText = string.Format(CultureInfo.CurrentCulture, Strings.PerfSuggestionsAnalyzedXOutOfY, perfSugg.ValidPages, totItems)
            });
            // The histogram shows the same page-size buckets as the PagesBiggerThan report.
            OnHistographSourceChanged(this, new ItemEventArgs<HistoBucketCollection<CrawledPage>>(perfSugg.PageSize.Buckets));
            // The base step runs last, after the summary and the counts are bound.
            base.LoadUIOnDataReady();
        }

        /// <summary>
        /// Only the reference is cleared; a computation that is still running finishes and then
        /// stops at the null check in LoadUIOnDataReady.
        /// </summary>
        protected override void ForgetView()
        {
            view = null;
        }
    }
}
