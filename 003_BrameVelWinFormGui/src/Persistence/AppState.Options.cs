namespace BrameVel.WinFormGui.Persistence
{
    /// <summary>
    /// The limits of the HTML and performance suggestions (the analyses engine's defaults) and the
    /// screenshot options, as the options dialog sets them.
    /// </summary>
    public partial class AppState
    {
        public int HtmlCriteriaMinTitleLength { get; set; } = 10;
        public int HtmlCriteriaMaxTitleLength { get; set; } = 70;
        public int HtmlCriteriaMaxTitleWords { get; set; } = 12;
        public int HtmlCriteriaMaxTitleWidth { get; set; } = 600;
        public int HtmlCriteriaMinDescrLength { get; set; } = 50;
        public int HtmlCriteriaMaxDescrLength { get; set; } = 160;

        public int PerfCriteriaPageSizeLimit { get; set; } = 200;
        public int PerfCriteriaFetchTimeLimit { get; set; } = 2000;
        public int PerfCriteriaTTFBLimit { get; set; } = 500;
        public int PerfCriteriaViewStateSizeLimit { get; set; } = 20;
        public int PerfCriteriaUniqueImgsNrLimit { get; set; } = 30;
        public int PerfCriteriaNestedTablesLimit { get; set; } = 1;
        public int PerfCriteriaDomDepthLimit { get; set; } = 20;
        public int PerfCriteriaDomElementsLimit { get; set; } = 1500;
        public int PerfCriteriaScriptsMoreThanLimit { get; set; } = 10;
        public int PerfCriteriaBlockingScriptsLimit { get; set; } = 3;
        public int PerfCriteriaDuplicateScriptsLimit { get; set; } = 0;
        public int PerfCriteriaStylesMoreThanLimit { get; set; } = 10;
        public int PerfCriteriaBlockingStylesLimit { get; set; } = 3;
        public int PerfCriteriaDuplicateStylesLimit { get; set; } = 0;

        public int ScreenshotMaxMiniatureWidth { get; set; } = 300;
        /// <summary>
        /// The colour of the line marking the fold, as 0xAARRGGBB.
        /// </summary>
        public uint ScreenshotFoldColor { get; set; } = 0xFFFF0000;
    }
}
