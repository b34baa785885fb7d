using System;
using System.Collections.Generic;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL
{
    /// <summary>
    /// An analysis of a session's pages that reports its progress and can be stopped: Abort (the
    /// tab closes) and StopProcessing (the user stops) both end the pass over the pages, leaving
    /// what was found so far.
    /// </summary>
    public abstract class SuggestionsBase
    {
        private volatile bool stopped;

        public event EventHandler<ProgressionEventArgs> PercentageChanged;

        /// <summary>
        /// How many pages the analysis looked at (the HTML pages with a 2xx status).
        /// </summary>
        public int ValidPages { get; protected set; }

        public void Abort()
        {
            stopped = true;
        }

        public void StopProcessing()
        {
            stopped = true;
        }

        /// <summary>
        /// Runs the action on each page in turn, reporting the progress, until the pages end or
        /// the analysis is stopped.
        /// </summary>
        protected void ForEachPage(ICollection<CrawledPage> pages, Action<CrawledPage> action)
        {
            var launcher = new ProgressiveLauncher(pages.Count);
            foreach (CrawledPage page in pages)
            {
                if (stopped)
                {
                    return;
                }
                action(page);
                ProgressionEventArgs e = launcher.Evaluate();
                if (e != null && PercentageChanged != null)
                {
                    PercentageChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Adds the page to the histogram by its value, and to the list when the value is over the limit.
        /// </summary>
        protected static void Measure(CrawledPage page, int value, HistoBucketCollection<CrawledPage> buckets, int limit, List<CrawledPage> overLimit)
        {
            buckets.AddItem(page, value);
            if (value > limit)
            {
                overLimit.Add(page);
            }
        }
    }
}
