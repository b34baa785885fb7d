using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider.DB
{
    /// <summary>
    /// The analyses' part: a session's pages counted by status class, and by link depth and
    /// download time.
    /// </summary>
    public partial class SessionData
    {
        public PageStatusCounters StatusCounters { get; set; }

        public HistoBucketCollection<CrawledPage> HistoBucketCollDepth { get; set; }

        public HistoBucketCollection<CrawledPage> HistoBucketCollTime { get; set; }
    }
}
