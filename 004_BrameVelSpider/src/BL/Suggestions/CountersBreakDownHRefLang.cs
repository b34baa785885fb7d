namespace BrameVel.BL
{
    /// <summary>
    /// A session's pages for the international suggestions: the HTML pages checked, and of them
    /// those without hreflang and those whose hreflang has issues or not.
    /// </summary>
    public class CountersBreakDownHRefLang
    {
        public int TotalItems { get; internal set; }

        public int HtmlItems { get; internal set; }

        public int NonHtmlItems
        {
            get { return TotalItems - HtmlItems; }
        }

        public int NoHRefLang { get; internal set; }

        public int HRefLangWithIssues { get; internal set; }

        public int HRefLangWithoutIssues { get; internal set; }
    }
}
