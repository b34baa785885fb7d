using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.Histogram
{
    /// <summary>
    /// The histograms of pages the views show: buckets of equal width from 0, and the crawl's own
    /// (link depth, download time).
    /// </summary>
    public static class HistoBuckets
    {
        /// <summary>
        /// count buckets of width step from 0, the last one open-ended.
        /// </summary>
        public static HistoBucketCollection<CrawledPage> Linear(string title, int step, int count, int? upperLimit = null, int? lowerLimit = null)
        {
            var bounds = new int[count];
            for (int i = 0; i < count; i++)
            {
                bounds[i] = i * step;
            }
            return new HistoBucketCollection<CrawledPage>(title, bounds, upperLimit, lowerLimit);
        }

        public static HistoBucketCollection<CrawledPage> LinkDepth()
        {
            return Linear("Link depth", 1, 11);
        }

        public static HistoBucketCollection<CrawledPage> DownloadTime()
        {
            return Linear("Download time (ms)", 250, 13);
        }
    }
}
