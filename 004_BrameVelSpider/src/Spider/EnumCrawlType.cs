namespace BrameVel.Spider
{
    /// <summary>
    /// How a crawl session was started.
    /// </summary>
    public enum EnumCrawlType
    {
        /// <summary>From the start URL, following links.</summary>
        Crawl,
        /// <summary>A crawl that follows only HTML pages.</summary>
        CrawlHtml,
        /// <summary>A crawl that fetches HTML pages and their resources.</summary>
        CrawlHtmlAndResources,
        /// <summary>From a list of URLs.</summary>
        Custom,
        /// <summary>From an XML sitemap.</summary>
        Sitemap,
        /// <summary>A crawl started from a truncated session.</summary>
        StartTruncatedCrawl
    }
}
