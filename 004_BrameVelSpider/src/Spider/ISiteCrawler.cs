using System;
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Exceptions.NonCrawlable;

namespace BrameVel.Spider
{
    /// <summary>
    /// Crawls a site into a session. CrawlSite blocks until the crawl ends; the events are raised
    /// on the crawl's threads.
    /// </summary>
    public interface ISiteCrawler
    {
        CrawlingSession CrawlingSession { get; set; }

        RobotsTxtBag ItsRobotsTxtBag { get; set; }

        /// <summary>
        /// Query parameters left out of the URLs crawled.
        /// </summary>
        string[] ParamsToSkip { set; }

        /// <summary>
        /// Extensions (with or without the dot) of the URLs not crawled.
        /// </summary>
        string[] ExtensionsToSkip { set; }

        CrawlerStatusEnum CrawlerStatus { get; }

        TimeSpan ElapsedTime { get; }

        TimeSpan AppliedCrawlDelay { get; }

        /// <summary>
        /// Every page recorded: fetched, robots.txt, sitemap, or not fetched.
        /// </summary>
        int FetchedPages { get; }

        /// <summary>
        /// The URLs fetched that count towards MaxRequests.
        /// </summary>
        int FetchedItemsConsumingLimit { get; }

        int MaxRequests { get; }

        int QueuedUrls { get; }

        /// <summary>
        /// False until the crawl has queued its first URLs.
        /// </summary>
        bool QueuedUrlsDefined { get; }

        int TotalHttpRequests { get; }

        event EventHandler<MessageEventArgs> Messaged;

        event EventHandler<ItemEventArgs<List<FetchEventArgs>>> FetchedList;

        event EventHandler Stopped;

        event EventHandler Paused;

        event EventHandler Resumed;

        event EventHandler<ItemEventArgs<CrawlSessionSummary>> Completed;

        void CrawlSite(CrawlingSessionParameters parameters);

        void Stop();

        void Pause();

        void Resume();
    }
}
