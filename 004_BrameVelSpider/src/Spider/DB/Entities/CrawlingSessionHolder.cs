using System.Collections.Generic;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// A session with the pages a view shows of it: all of them, or those a filter text or a
    /// custom filter selected, out of TotPages.
    /// </summary>
    public class CrawlingSessionHolder
    {
        public CrawlingSession CrawlingSession { get; set; }

        public ICollection<CrawledPage> CrawledPages { get; set; }

        public string FilterText { get; set; }

        public CustomFilter CustomFilter { get; set; }

        public int TotPages { get; set; }
    }
}
