namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// How a crawl session ended, or Queued while it has not.
    /// </summary>
    public enum CompletionReason
    {
        Queued,
        Completed,
        CrawlStoppedByUser,
        MaximumNumberOfUrlsAchieved,
        OutOfMemory,
        /// <summary>The crawl chain killer (a guard against endless crawls) stopped the crawl.</summary>
        CrawChainKillerKilledTheProcess,
        /// <summary>The crawl chain killer only warned.</summary>
        CrawlChainKillerWarningOnly
    }
}
