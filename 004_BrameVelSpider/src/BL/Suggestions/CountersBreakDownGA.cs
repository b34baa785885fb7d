namespace BrameVel.BL
{
    /// <summary>
    /// A session's pages for the analytics code check: the HTML pages checked and the others.
    /// </summary>
    public class CountersBreakDownGA
    {
        public int TotalItems { get; internal set; }

        public int HtmlItems { get; internal set; }

        public int NonHtmlItems
        {
            get { return TotalItems - HtmlItems; }
        }
    }
}
