using System;
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.SearchStuff
{
    /// <summary>
    /// Finds the pages holding a text in the parts the criteria name (URL, title, description,
    /// HTML source, page text), matching case only when asked.
    /// </summary>
    public class PageSearcher
    {
        private volatile bool looping;
        private volatile bool stopRequested;

        public event EventHandler<ProgressionEventArgs> PercentageChanged;

        /// <summary>
        /// True while a search runs.
        /// </summary>
        public bool Looping
        {
            get { return looping; }
        }

        /// <summary>
        /// Ends the running search; it returns the pages found so far.
        /// </summary>
        public void Stop()
        {
            stopRequested = true;
        }

        public List<CrawledPage> GetFilteredList(SearchPageCriteria criteria, ICollection<CrawledPage> pages)
        {
            var comparison = criteria.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var buffer = new PageContentsBuffer(1);
            var result = new List<CrawledPage>();
            stopRequested = false;
            looping = true;
            try
            {
                int done = 0;
                foreach (CrawledPage page in pages)
                {
                    if (stopRequested)
                    {
                        break;
                    }
                    Func<string, bool> has = s => s != null && s.IndexOf(criteria.FindWhat, comparison) >= 0;
                    if ((criteria.InUrl && (has(page.Url) || has(page.PathDecoded)))
                        || (criteria.InTitle && has(page.Title))
                        || (criteria.InDescription && has(page.MetaDescription))
                        || (criteria.InHtml && has(PageContentsBuffer.GetHtml(page)))
                        || (criteria.InPageText && has(buffer.GetText(page))))
                    {
                        result.Add(page);
                    }
                    PercentageChanged?.Invoke(this, new ProgressionEventArgs(++done, pages.Count));
                }
            }
            finally
            {
                looping = false;
            }
            return result;
        }
    }
}
