using System.Collections.Generic;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL
{
    /// <summary>
    /// A measure of each page checked against a limit: Pages lists those over it, Buckets is the
    /// histogram of all (made when the analysis starts, with the limit then set).
    /// </summary>
    public class MetricCheck
    {
        private readonly string title;
        private readonly int step;
        private readonly int count;

        internal MetricCheck(string title, int step, int count, int limit)
        {
            this.title = title;
            this.step = step;
            this.count = count;
            Limit = limit;
        }

        public int Limit { get; set; }

        public List<CrawledPage> Pages { get; } = new List<CrawledPage>();

        public HistoBucketCollection<CrawledPage> Buckets { get; private set; }

        internal void Start()
        {
            Buckets = HistoBuckets.Linear(title, step, count, Limit);
        }

        internal void Add(CrawledPage page, int value)
        {
            Buckets.AddItem(page, value);
            if (value > Limit)
            {
                Pages.Add(page);
            }
        }
    }
}
