using System.Globalization;
using System.Linq;

namespace BrameVel.BL.SearchStuff
{
    /// <summary>
    /// What the find dialog looks for and where: the text and the page parts to search.
    /// </summary>
    public class SearchPageCriteria
    {
        public string FindWhat { get; set; }

        public bool InUrl { get; set; }

        public bool InTitle { get; set; }

        public bool InDescription { get; set; }

        public bool InHtml { get; set; }

        public bool InPageText { get; set; }

        public bool MatchCase { get; set; }

        /// <summary>
        /// The text looked for and the parts searched, e.g. "home" in URL, title (match case).
        /// </summary>
        public override string ToString()
        {
            var parts = new[] { InUrl ? "URL" : null, InTitle ? "title" : null, InDescription ? "description" : null, InHtml ? "HTML" : null, InPageText ? "page text" : null };
            return string.Format(CultureInfo.CurrentCulture, "\"{0}\" in {1}{2}", FindWhat, string.Join(", ", parts.Where(p => p != null)), MatchCase ? " (match case)" : string.Empty);
        }
    }
}
