/*
 * Tool windows numbered from CrawlSession at 0, followed by more names for the same values. For
 * example, CrawlSession, Session and RightTree all equal 0, so dictionaries or switches keyed by
 * Toolset treat them as one key.
 */
namespace BrameVel.WinFormGui.Forms
{
    public enum Toolset
    {
        CrawlSession,
        Properties,
        Html,
        Dom,
        Screenshot,
        PlainText,
        Output,
        Histogram,
        FindResults,
        ErrorsAndCo,
        NonCrawled,
        PageLinks,
        PageImgs,
        SingleSerpPreview,
        Validation,
        Headings,
        ViewState,
        PageAssets,
        HRefLang,
        LangDirectives,
        CrawlProgress,

        // The names DockedToolsForm gives the same tools
        Session = CrawlSession,
        Property = Properties,
        OutputWindow = Output,
        HistogramAll = Histogram,
        FindResult = FindResults,
        HttpIssueList = ErrorsAndCo,
        NonCrawledList = NonCrawled,
        PageLinkList = PageLinks,
        PageImgsList = PageImgs,
        PageSingleSerpPreview = SingleSerpPreview,
        PageAssetList = PageAssets,
        /// <summary>
        /// IntSuggestion and BottomLanguages both resolve to HRefLang, so three names share that
        /// value.
        /// </summary>
        IntSuggestion = HRefLang,
        CodeDirectives = LangDirectives,

        // The right and bottom panes RightPanel asks for: each is the tool shown in that place
        RightTree = CrawlSession,
        RightPageSelect = Properties,
        RightSettings = Html,
        RightHelp = Dom,
        RightReport = PlainText,
        BottomResult = Output,
        BottomStatistics = Histogram,
        BottomFind = FindResults,
        BottomDebugger = ErrorsAndCo,
        BottomExcludeWords = NonCrawled,
        BottomCompare = PageLinks,
        BottomKeywordAn = Headings,
        BottomPreview = SingleSerpPreview,
        BottomExecContr = Validation,
        /// <summary>
        /// When a value has several names, ToString returns one of them, and which one is not
        /// guaranteed.
        /// </summary>
        BottomLanguages = HRefLang
    }
}
