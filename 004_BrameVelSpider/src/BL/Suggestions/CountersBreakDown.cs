using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL
{
    /// <summary>
    /// A session's pages sorted out for the HTML and URL suggestions: those not analysed (not HTML
    /// or not 2xx), and of the HTML ones the noindex, the canonical and the non-canonical pages.
    /// </summary>
    public class CountersBreakDown
    {
        public int TotalItems { get; private set; }

        public int NonHtmlItems { get; private set; }

        public int NoIndexItems { get; private set; }

        public int CanonicalItems { get; private set; }

        public int NonCanonicalItems { get; private set; }

        internal void Add(CrawledPage page)
        {
            TotalItems++;
            if (!SuggestionsHelper.IsHtml(page))
            {
                NonHtmlItems++;
            }
            else if (page.Index == false)
            {
                NoIndexItems++;
            }
            else if (page.IsCanonical)
            {
                CanonicalItems++;
            }
            else
            {
                NonCanonicalItems++;
            }
        }
    }
}
