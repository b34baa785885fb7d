/*
 * Holds a crawl's outcome; both rates are derived from TotElapsed and TotalHttpRequests, giving 0
 * rather than dividing by zero.
 */
using System;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider.Exceptions.NonCrawlable
{
    /// <summary>
    /// How a crawl went: why it ended, what it fetched and how fast.
    /// </summary>
    public class CrawlSessionSummary
    {
        public CompletionReason CompletionReason { get; set; }

        public int CrawledPages { get; set; }

        public int CrawledImages { get; set; }

        public TimeSpan TotElapsed { get; set; }

        public int TotalHttpRequests { get; set; }

        public double RequestsPerSecond
        {
            // E.g. 120 requests in 60 s give 2 per second.
            get { return TotElapsed.TotalSeconds > 0 ? TotalHttpRequests / TotElapsed.TotalSeconds : 0; }
        }

        public double SecondsPerRequest
        {
            // E.g. 60 s over 120 requests give 0.5 seconds per request.
            get { return TotalHttpRequests > 0 ? TotElapsed.TotalSeconds / TotalHttpRequests : 0; }
        }
    }
}
