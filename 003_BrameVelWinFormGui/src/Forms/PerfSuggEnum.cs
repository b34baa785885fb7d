/*
 * Kinds of performance suggestions, numbered from Unknown at 0, each with a second name further
 * down that shares its value; MetaCharSet and MetaCharset differ only by case.
 */
namespace BrameVel.WinFormGui.Forms
{
    public enum PerfSuggEnum
    {
        Unknown,
        PagesBiggerThan,
        FetchTimeGreaterThan,
        TTFBGreaterThan,
        MetaCharset,
        ViewStateSize,
        UniqueImgsNr,
        NestedTables,
        DomDepth,
        DomElements,
        ScriptsMoreThan,
        BlockingScripts,
        DuplicateScripts,
        StylesMoreThan,
        BlockingStyles,
        DuplicateStyles,
        /// <summary>
        /// Aliases add no new values; for example, TotalPageSize equals PagesBiggerThan, which is
        /// 1. A switch cannot list both names as separate cases, and ToString on such a value may
        /// return either name.
        /// </summary>
        NoSuggestion = Unknown,
        TotalPageSize = PagesBiggerThan,
        PageLoadTime = FetchTimeGreaterThan,
        ResponseTime = TTFBGreaterThan,
        MetaCharSet = MetaCharset,
        HtmlImages = UniqueImgsNr,
        DOMDepthTooHigh = DomDepth,
        TooManyDOMElements = DomElements,
        TooManyExternalScripts = ScriptsMoreThan,
        RenderBlockingScripts = BlockingScripts,
        DuplicateExternalScripts = DuplicateScripts,
        TooManyExternalStyles = StylesMoreThan,
        RenderBlockingStyles = BlockingStyles,
        MultipleExternalStyleSheets = DuplicateStyles
    }
}
