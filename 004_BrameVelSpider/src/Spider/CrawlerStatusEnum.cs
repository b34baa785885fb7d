namespace BrameVel.Spider
{
    /// <summary>
    /// Where a crawler stands: Running while it fetches, Pausing and Stopping while the requests
    /// under way end, then Paused, Stopped or Completed. (Crawling is the status shown before the
    /// crawler reports one.)
    /// </summary>
    public enum CrawlerStatusEnum
    {
        Crawling,
        Running,
        Pausing,
        Paused,
        Stopping,
        Stopped,
        Completed
    }
}
