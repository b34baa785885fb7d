namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Identifies the tool windows that a tab can show next to its main view.
    /// </summary>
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
        CrawlProgress
    }
}
