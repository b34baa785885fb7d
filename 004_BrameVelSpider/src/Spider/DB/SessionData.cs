using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider.DB
{
    /// <summary>
    /// A session's pages as the views read them, sorted out: the pages the edition lets the user
    /// see, the robots.txt files, the pages with HTTP issues and those not crawled.
    /// (The analyses add their counters and histograms in their part of the class.)
    /// </summary>
    public partial class SessionData
    {
        public CrawlingSession CrawlSession { get; set; }

        public ICollection<CrawledPage> EditionFilteredPagesList { get; set; }

        public List<CrawledPage> Bots { get; set; }

        public List<CrawledPage> Issues { get; set; }

        public List<CrawledPage> NonCrawlable { get; set; }

        public int TotHttpRequests { get; set; }
    }
}
