using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.CrawlRuntimeAlgo;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider.DB
{
    public partial class SessionData
    {
        /// <summary>
        /// A stored session's data, sorted out as the crawl does it: the robots.txt files to Bots,
        /// pages not answered 2xx or 304 to Issues (or to NonCrawlable when they got no answer),
        /// with the status counters and histograms. The views see at most maxPages pages; each
        /// request is one page.
        /// </summary>
        public static SessionData Load(CrawlingSession session, int maxPages)
        {
            List<CrawledPage> pages;
            lock (session.Pages)
            {
                pages = session.Pages.ToList();
            }
            var data = new SessionData
            {
                CrawlSession = session,
                EditionFilteredPagesList = pages.Take(maxPages).ToList(),
                Bots = new List<CrawledPage>(),
                Issues = new List<CrawledPage>(),
                NonCrawlable = new List<CrawledPage>(),
                TotHttpRequests = pages.Count,
                StatusCounters = new PageStatusCounters(),
                HistoBucketCollDepth = HistoBuckets.LinkDepth(),
                HistoBucketCollTime = HistoBuckets.DownloadTime()
            };
            int threadId = Thread.CurrentThread.ManagedThreadId;
            for (int i = 0; i < pages.Count; i++)
            {
                CrawledPage page = pages[i];
                if (page.PageType == EnumPageType.Robots)
                {
                    data.Bots.Add(page);
                }
                if (!HttpFetcher.IsOKLikeResponse(page.StatusCode))
                {
                    ((int)page.StatusCode >= 0 ? data.Issues : data.NonCrawlable).Add(page);
                }
                data.StatusCounters.AddToPageStatusCounter(page);
                data.HistoBucketCollDepth.AddItem(page, page.CrawlingDepth);
                data.HistoBucketCollTime.AddItem(page, (int)page.FetchTimeMS);
                CrawledPage.OnProgNrCreated(new ProgressiveDescriptor { ThreadID = threadId, Percentage = (i + 1) / (double)pages.Count });
            }
            data.HistoBucketCollDepth.ComputeValues();
            data.HistoBucketCollTime.ComputeValues();
            return data;
        }
    }
}
