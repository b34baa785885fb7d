/*
 * Link suggestion tree view with the same build-and-progress calls as the image tree, plus column
 * visibility, a pie chart and its legend. Text and selection state come in as delegates, so the
 * view calls back to get the duplicate-value name, the empty text and whether something is
 * selected. TakeDistributionBreakdown reads the breakdown from a link finder, and GraphPieChart
 * then draws it without arguments.
 */
using System;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Links;
using BrameVel.BL.Links;
using BrameVel.BL.Breakdown;

namespace BrameVel.WinFormGui.Controls {
    public interface ISuggestionTreeLinksView {
        SuggestionTreeLinksController ItsController { get; }

        void SuggestionTree_DataIsReady();
        /// <summary>
        /// Pie chart parameters are keyed by string, with link descriptors as values.
        /// </summary>
        void SetPieChartParameters(PieChartParameters<string, LinkDescriptor> pieChartParams);
        void SetPieChartLegendVisibility(bool visible);
        void DoCreateHandle(); //helper method needed by the controller
        void SetTxtGroupsText(string text);
        void SetTxtLinksFoundText(string text);
        bool IsDesignMode { get; }
        void PieChartVisibility(bool visible);
        void SetWaitCursor();
        void BuildModel();
        void SetProgressBarToMaxValue();
        void CreateNewModel();
        void StopBuilder();
        void SetLoadProgressPosition();
        void ElapsedOneLastTime();
        void CopyToClipboard(string text);

        CrawledPage GetSelectedPage(bool alsoInList);

        LinkDescriptor GetSelectedLink();

        void StopPartialProgressIfAny();

        void SetAllColumnsVisibility();

        /// <summary>
        /// Each Func is stored and called later, so its value is read when the view needs it rather
        /// than when it is set.
        /// </summary>
        void SetDupValueName(Func<string> dupValueNameFunc);

        void SetEmptyTextFuncText(Func<string> emptyTextFunc);


        void SetIsSelectedFunc(Func<bool> isSelectedFunc);

        void PrepareIfNeeded();

        void TakeDistributionBreakdown(LinkFinder linkFinder);
        void GraphPieChart();
    }
}
