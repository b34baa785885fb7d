/*
 * Edition capabilities as read-only members: product naming, URL limits, thread limits and a flag
 * for each feature. A feature check reads one flag here, so every limit comes from whichever
 * implementation is in use.
 */
namespace BrameVel.WinFormGui.EditionMediators {
    public interface IEditionMediator
    {
        string ProductName { get; }
        string ProductNameWithEdition { get; }
        string Edition { get; }
        BrameVel.WinFormGui.AppServiceReference.Edition EditionEnum { get; }
        /// <summary>
        /// Three URL counts: a maximum, a default and a maximum to fetch.
        /// </summary>
        int MaxUrlNumber { get; }
        int DefaultUrlNumber {get; }
        int MaxUrlNumberToFetch { get; }
        /// <summary>
        /// Custom filters and expressions each have separate flags for save, load, delete, import
        /// and export.
        /// </summary>
        bool CanSaveCustomFilters { get; }
        bool CanLoadCustomFilters { get; }
        bool CanDeleteCustomFilters { get; }
        bool CanImportCustomFilters { get; }
        bool CanExportCustomFilters { get; }
        bool CanSaveExpressions { get; }
        bool CanLoadExpressions { get; }
        bool CanDeleteExpressions { get; }
        bool CanImportExpressions { get; }
        bool CanExportExpressions { get; }
        bool CanUseHTTPAuth { get; }
        bool ReportsExportedAsDraft { get; }
        bool ScreenshotsWithWatermark { get; }
        bool OnlyHomePageScreenshot { get; }
        bool CanCrawlFreeUrlList { get; }
        bool CanCrawlMultipleSites { get; }
        bool CanCrawlSitemap { get; }
        /// <summary>
        /// Several features split into a launch flag and a use flag; GaSugg and ReadSugg have only
        /// a launch flag.
        /// </summary>
        bool CanLaunchUrlSugg { get; }
        bool CanUseUrlSugg { get; }
        bool CanLaunchGaSugg { get; }
        bool CanLaunchPerfSugg { get; }
        bool CanUsePerfSugg { get; }
        bool CanLaunchReadSugg { get; }
        bool CanLaunchIntSugg { get; }
        bool CanUseIntSugg { get; }
        bool CanUseCustomFilters { get; }
        bool CanExtractData { get; }
        bool CanLaunchImagesInspector { get; }
        bool CanInspectImages { get; }
        bool CanLaunchLinksInspector { get; }
        bool CanUseLinksInspector { get; }
        /// <summary>
        /// Integer caps for suggestion tree levels and suggestion grid items.
        /// </summary>
        int SuggTreeMax1stLevelNodes { get; }
        int SuggTreeMax2ndLevelNodes { get; }
        int SuggGridMaxGridItems { get; }
        bool CanSaveDbInAnotherFolder { get; }
        bool CanSaveGridsCustomizations { get; }
        bool ShowNonReadyFeatures { get; }
        bool CanAddGSearchAnalyticsData { get; }
        bool CanAddBwtSearchTrafficData { get; }
        bool CanAddMozscapeData { get; }
        /// <summary>
        /// Separate thread caps for Adm and NonAdm sites.
        /// </summary>
        int MaxThreadsAdmSites { get; }
        int MaxThreadsNonAdmSites { get; }
    }
}
