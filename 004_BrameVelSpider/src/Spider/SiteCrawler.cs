/*
 * Runs a whole crawl inside CrawlSite, which blocks its caller. It first sets up the fetcher, the
 * robots.txt bag and the session, then queues the seeds, reading a sitemap on the caller's thread,
 * and only after that starts the workers and waits for them. Workers share the queue, the seen
 * set, the counters and endReason under sync, and wait on it with Monitor. Each item goes through
 * Process: the robots.txt check, a slot from the URL limit, the crawl delay, the fetch, the
 * record, and the queueing of its redirect or links. The session is written again and Completed
 * raised after the last worker returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using BrameVel.Spider.DB.DBBuilder;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Exceptions;
using BrameVel.Spider.Exceptions.NonCrawlable;
using BrameVel.Spider.Links;
using BrameVel.Spider.RobotsTxt;

namespace BrameVel.Spider
{
    /// <summary>
    /// Crawls breadth-first with MaxThreads threads: the URLs of an XML sitemap or sitemap index
    /// (Sitemap), a list of URLs (Custom), or else from the start URL following the links within
    /// the site. Each URL is first checked against its host's robots.txt and the additional
    /// disallowed paths (a disallowed one is recorded unfetched, with a negative status code and its reason); a
    /// redirect is recorded as such and its Location queued. The pages go into CrawlingSession,
    /// which is added to the project through DBBuilder (when set) as the crawl starts and written
    /// again when it ends.
    /// </summary>
    public class SiteCrawler : ISiteCrawler
    {
        /// <summary>
        /// Only links of these types are queued from a page; images are added separately under
        /// CrawlImages.
        /// </summary>
        private static readonly EnumLinkType?[] followedLinkTypes = { EnumLinkType.Anchor, EnumLinkType.Area, EnumLinkType.Frame, EnumLinkType.IFrame, EnumLinkType.MetaRefresh };

        /// <summary>
        /// Guards the queue, seen, activeItems, consumed, endReason and the status changes, and is
        /// also the monitor the workers wait on, so every change that can let a worker go on ends
        /// with PulseAll.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// Taken only by WaitCrawlDelay, which holds it while it sleeps, so threads that need a
        /// delay line up behind one another.
        /// </summary>
        private readonly object delaySync = new object();
        private readonly Queue<QueueItem> queue = new Queue<QueueItem>();
        /// <summary>
        /// Keys are normalized absolute URLs, lower-cased unless CaseSensitive, so each URL is
        /// queued at most once per crawl even when it comes back as a link or a redirect target.
        /// </summary>
        private readonly HashSet<string> seen = new HashSet<string>();
        private readonly Stopwatch watch = new Stopwatch();
        /// <summary>
        /// Set by Stop and never reset, so after a stop every crawl-delay wait returns at once.
        /// </summary>
        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
        private CrawlingSessionParameters parameters;
        private BotIdentifier bot;
        private HttpFetcher fetcher;
        /// <summary>
        /// The first reason given wins; once it is non-null, each worker returns the next time it
        /// reaches the queue.
        /// </summary>
        private CompletionReason? endReason;
        /// <summary>
        /// A UTC time that starts at DateTime.MinValue, so the first delayed request does not wait.
        /// </summary>
        private DateTime nextRequest;
        /// <summary>
        /// Counts dequeued items still being processed; while it is above zero, an empty queue does
        /// not end the crawl, because those items may still queue links.
        /// </summary>
        private int activeItems;
        /// <summary>
        /// Order number given to every recorded page, robots.txt pages and blocked URLs included.
        /// </summary>
        private int progressive;
        /// <summary>
        /// Counts every recorded page, including robots.txt pages, sitemaps and disallowed URLs
        /// that were never fetched.
        /// </summary>
        private int fetchedPages;
        /// <summary>
        /// Counts only the slots that Reserve takes from MaximumNumberOfUrls, so robots.txt pages,
        /// sitemaps and disallowed URLs do not use up the limit.
        /// </summary>
        private int consumed;
        /// <summary>
        /// Counts the robots.txt pages the bag returns, the sitemaps and the page fetches.
        /// </summary>
        private int totalRequests;

        public CrawlingSession CrawlingSession { get; set; }

        public RobotsTxtBag ItsRobotsTxtBag { get; set; }

        public string[] ParamsToSkip { get; set; }

        public string[] ExtensionsToSkip { get; set; }

        /// <summary>
        /// The host names of the user's administered sites: only on those does the crawl ignore
        /// robots.txt's Disallow, nofollow directives or robots.txt's crawl delay when asked to.
        /// </summary>
        public IEnumerable<string> AdmHosts { get; set; }

        public DBBuilder DBBuilder { get; set; }

        public CrawlerStatusEnum CrawlerStatus { get; private set; }

        public TimeSpan ElapsedTime
        {
            get { return watch.Elapsed; }
        }

        /// <summary>
        /// Updated only when a positive delay is applied, so it keeps the last such delay.
        /// </summary>
        public TimeSpan AppliedCrawlDelay { get; private set; }

        public int FetchedPages
        {
            get { return fetchedPages; }
        }

        public int FetchedItemsConsumingLimit
        {
            get { return consumed; }
        }

        public int MaxRequests
        {
            // Gives 0 until CrawlSite has stored the parameters.
            get { return parameters == null ? 0 : parameters.MaximumNumberOfUrls; }
        }

        public int QueuedUrls
        {
            get
            {
                lock (sync)
                {
                    return queue.Count;
                }
            }
        }

        /// <summary>
        /// Set once the seeds, or all of a sitemap's URLs, are queued, before any worker starts.
        /// </summary>
        public bool QueuedUrlsDefined { get; private set; }

        public int TotalHttpRequests
        {
            get { return totalRequests; }
        }

        public event EventHandler<MessageEventArgs> Messaged;

        public event EventHandler<ItemEventArgs<List<FetchEventArgs>>> FetchedList;

        private readonly object fetchedListSync = new object();

        /// <summary>
        /// The workers' batches reach the listeners one at a time.
        /// </summary>
        private void OnFetchedList(List<FetchEventArgs> batch)
        {
            // While one handler runs, every other worker that finishes an item waits here, and
            // batches from different threads arrive in no fixed order.
            lock (fetchedListSync)
            {
                FetchedList?.Invoke(this, new ItemEventArgs<List<FetchEventArgs>>(batch));
            }
        }

        public event EventHandler Stopped;

        public event EventHandler Paused;

        public event EventHandler Resumed;

        public event EventHandler<ItemEventArgs<CrawlSessionSummary>> Completed;

        public void CrawlSite(CrawlingSessionParameters parameters)
        {
            // A Custom crawl needs a non-empty list and any other type needs BaseUri; the check
            // runs before any state changes.
            if (parameters.CrawlType == EnumCrawlType.Custom ? parameters.List == null || parameters.List.Count == 0 : parameters.BaseUri == null)
            {
                throw new CrawlingException("There is no URL to start the crawl from.");
            }
            this.parameters = parameters;
            bot = parameters.BotIdentifier ?? BotIdentifier.Pigafetta;
            fetcher = new HttpFetcher(parameters);
            // A bag or a session set before the call is kept and used as it is; with no BaseUri,
            // as in a Custom crawl, the bag gets a null domain.
            ItsRobotsTxtBag = ItsRobotsTxtBag ?? new RobotsTxtBag(parameters.BaseUri == null ? null : UrlUtils.GetSiteDomain(parameters.BaseUri), parameters, ParamsToSkip);
            CrawlingSession = CrawlingSession ?? new CrawlingSession();
            if (CrawlingSession.StartDate == default(DateTime))
            {
                CrawlingSession.StartDate = DateTime.Now;
            }
            CrawlingSession.StillRunning = true;
            // The session is stored as an insert before any page is recorded, and the same object
            // is stored again as an update once the workers end.
            DBBuilder?.StoreItem(new StorableItem(CrawlingSession, StorableItem.StoreOp.INSERT));
            CrawlerStatus = CrawlerStatusEnum.Running;
            watch.Start();

            if (parameters.CrawlType == EnumCrawlType.Sitemap)
            {
                // The sitemap and any sitemaps it lists are fetched here, on the calling thread,
                // without the robots.txt check or the crawl delay that queued URLs get.
                ReadSitemap(parameters.BaseUri, true);
            }
            else
            {
                foreach (Uri uri in parameters.CrawlType == EnumCrawlType.Custom ? parameters.List : new List<Uri> { parameters.BaseUri })
                {
                    // Seeds are queued with depth 0 and pass the in-site check, so a Custom list
                    // may hold any host.
                    Enqueue(new QueueItem { Uri = uri }, true);
                }
            }
            QueuedUrlsDefined = true;
            // At least one worker runs even when MaxThreads is zero or negative. The workers take
            // the caller's culture, so the messages they format with CurrentCulture read as the
            // caller's own do.
            var threads = Enumerable.Range(0, Math.Max(1, parameters.MaxThreads)).Select(i => new Thread(Work)
            {
                IsBackground = true,
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture
            }).ToList();
            threads.ForEach(t => t.Start());
            threads.ForEach(t => t.Join());
            watch.Stop();

            // With no reason recorded, the workers returned because the queue was empty and no
            // item was active.
            CompletionReason reason = endReason ?? CompletionReason.Completed;
            if (reason == CompletionReason.MaximumNumberOfUrlsAchieved)
            {
                OnMessage(string.Format(CultureInfo.CurrentCulture, "The maximum number of URLs ({0}) was reached.", parameters.MaximumNumberOfUrls));
            }
            CrawlingSession.EndDate = DateTime.Now;
            CrawlingSession.StillRunning = false;
            CrawlingSession.CompletionReason = reason;
            CrawlingSession.FetchedUrls = fetchedPages;
            DBBuilder?.StoreItem(new StorableItem(CrawlingSession, StorableItem.StoreOp.UPDATE));
            // Only a user stop gives Stopped; running out of memory or reaching the URL limit
            // gives Completed.
            CrawlerStatus = reason == CompletionReason.CrawlStoppedByUser ? CrawlerStatusEnum.Stopped : CrawlerStatusEnum.Completed;
            if (reason == CompletionReason.CrawlStoppedByUser)
            {
                Stopped?.Invoke(this, EventArgs.Empty);
            }
            // CrawledImages counts every image page in the session, so a session passed in with
            // pages counts those pages too.
            Completed?.Invoke(this, new ItemEventArgs<CrawlSessionSummary>(new CrawlSessionSummary
            {
                CompletionReason = reason,
                CrawledPages = fetchedPages,
                CrawledImages = CrawlingSession.Pages.Count(p => p.PageType == EnumPageType.Image),
                TotElapsed = watch.Elapsed,
                TotalHttpRequests = totalRequests
            }));
        }

        /// <summary>
        /// Ends the crawl once the requests under way are answered.
        /// </summary>
        public void Stop()
        {
            lock (sync)
            {
                // A second Stop, or a Stop after the crawl has ended, does nothing. A reason
                // already set by the limit or out of memory is kept as well.
                if ((CrawlerStatus != CrawlerStatusEnum.Running && CrawlerStatus != CrawlerStatusEnum.Paused) || endReason != null)
                {
                    return;
                }
                endReason = CompletionReason.CrawlStoppedByUser;
                CrawlerStatus = CrawlerStatusEnum.Stopping;
                // Wakes the workers that are waiting, paused ones included, so they see endReason
                // and return; requests already under way still finish.
                Monitor.PulseAll(sync);
            }
            // Set after the lock is released, and cuts short any worker sleeping in
            // WaitCrawlDelay.
            stopEvent.Set();
        }

        /// <summary>
        /// Starts no more requests until Resume.
        /// </summary>
        public void Pause()
        {
            lock (sync)
            {
                if (CrawlerStatus != CrawlerStatusEnum.Running || endReason != null)
                {
                    return;
                }
                CrawlerStatus = CrawlerStatusEnum.Paused;
                // The watch stops so that ElapsedTime leaves out the pause; items already dequeued
                // are still processed.
                watch.Stop();
            }
            Paused?.Invoke(this, EventArgs.Empty);
        }

        public void Resume()
        {
            lock (sync)
            {
                if (CrawlerStatus != CrawlerStatusEnum.Paused)
                {
                    return;
                }
                CrawlerStatus = CrawlerStatusEnum.Running;
                watch.Start();
                // Paused workers are waiting on sync and go on only after this pulse.
                Monitor.PulseAll(sync);
            }
            Resumed?.Invoke(this, EventArgs.Empty);
        }

        private void Work()
        {
            while (true)
            {
                QueueItem item;
                lock (sync)
                {
                    // Waits while paused, or while the queue is empty but another worker's item
                    // may still queue links: with three threads and only the start page in
                    // progress, the other two sleep here until it queues links or finishes.
                    while (endReason == null && (CrawlerStatus == CrawlerStatusEnum.Paused || (queue.Count == 0 && activeItems > 0)))
                    {
                        Monitor.Wait(sync);
                    }
                    // An empty queue with no active item means the crawl is done; the pulse lets
                    // the other waiting workers see that and return too. After a stop, the URLs
                    // still queued are left unprocessed.
                    if (endReason != null || queue.Count == 0)
                    {
                        Monitor.PulseAll(sync);
                        return;
                    }
                    item = queue.Dequeue();
                    // Taken under the same lock as Dequeue, so no other worker can see an empty
                    // queue with no active items in between and return early.
                    activeItems++;
                }
                try
                {
                    Process(item);
                }
                catch (OutOfMemoryException)
                {
                    // Running out of memory ends the crawl for all workers; any other exception
                    // only reports the item, and the worker goes on with the next one.
                    End(CompletionReason.OutOfMemory);
                }
                catch (Exception e)
                {
                    OnMessage(string.Format(CultureInfo.CurrentCulture, "{0}: {1}", item.Uri, e.Message));
                }
                finally
                {
                    lock (sync)
                    {
                        // Every item reaches this point, so when the last active item finishes
                        // with an empty queue, the woken workers all return.
                        activeItems--;
                        Monitor.PulseAll(sync);
                    }
                }
            }
        }

        private void Process(QueueItem item)
        {
            var robotsPages = new List<CrawledPage>();
            // May fetch the host's robots.txt; each page it returns counts as a request and is
            // recorded at depth 0 ahead of the item.
            RobotsTxtFile robots = ItsRobotsTxtBag.GetRobotsTxt(item.Uri, robotsPages);
            var batch = robotsPages.Select(p =>
            {
                Interlocked.Increment(ref totalRequests);
                return Record(p, new QueueItem { Uri = p.GetPageFullUri() });
            }).ToList();
            bool administered = AdmHosts != null && AdmHosts.Contains(item.Uri.Host, StringComparer.OrdinalIgnoreCase);
            // The bot's unloaded robots.txt has no rules and a null FullAccess, so it allows every
            // path except AdditionalDisallowPaths, which still apply.
            IRobotsTxt rules = parameters.IgnoreDisallow && administered ? RobotsTxtUtils.GetRobotsTxt(bot) : robots;
            PathDirectiveItem directive = null;
            if (!rules.IsUrlAllowed(item.Uri, ref directive, parameters.AdditionalDisallowPaths))
            {
                // A disallowed URL is recorded without calling Reserve, so it never uses a slot of
                // the URL limit.
                var blocked = HttpFetcher.NewPage(item.Uri, item.Referrer);
                blocked.StatusCode = HttpFetcher.NotFetched;
                blocked.EunumCrawlStatus = NonExploredReason.DisallowedByRobotsTxt;
                batch.Add(Record(blocked, item));
                // When a non-2xx robots.txt denies everything, or the path is allowed only in the
                // sense that no rule matched, directive can be null and the message ends after the
                // URL.
                OnMessage(string.Format(CultureInfo.CurrentCulture, "Disallowed by robots.txt: {0} {1}", item.Uri, directive?.LineText));
            }
            else if (Reserve())
            {
                // The delay comes from the host's real robots.txt even when its Disallow rules are
                // ignored. With Crawl-delay 2 and four threads, fetches start two seconds apart in
                // total, not per thread, because one schedule covers all threads and hosts.
                WaitCrawlDelay(parameters.OverrideCrawlDelay && administered ? parameters.ForcedCrawlDelay : robots.CrawlDelay ?? 0);
                CrawledPage page = fetcher.Fetch(item.Uri, item.Referrer);
                Interlocked.Increment(ref totalRequests);
                PageParser.Parse(page, bot.BotAgent);
                batch.Add(Record(page, item));
                QueueFrom(page, item, administered);
            }
            if (batch.Count > 0)
            {
                OnFetchedList(batch);
            }
        }

        /// <summary>
        /// Queues a redirect's Location (within the site when following links), or, when following
        /// links and below the maximum depth, the links (and with CrawlImages the images) the page
        /// lets a bot follow.
        /// </summary>
        private void QueueFrom(CrawledPage page, QueueItem item, bool administered)
        {
            Uri target;
            // A redirect with a Location only queues that target; its links are never followed.
            if ((int)page.StatusCode / 100 == 3 && page.Location != null)
            {
                // Location is resolved against the item's URI, so relative values work. The target
                // keeps the item's depth; with a limit of 3, items at hops 0, 1 and 2 queue their
                // target and the one at hop 3 does not, so a chain follows at most 3 redirects.
                if (item.Hops < parameters.MaximumNumberOfRedirectsToFollow && Uri.TryCreate(item.Uri, page.Location, out target))
                {
                    // Under a sitemap or list crawl a redirect may leave the site; while following
                    // links it must stay in the site.
                    Enqueue(new QueueItem { Uri = target, Depth = item.Depth, Referrer = page, Hops = item.Hops + 1 }, !FollowsLinks);
                }
                return;
            }
            // Depth counts from 0 at the seeds: with MaximumCrawlDepth 2, pages at depths 0 and 1
            // queue links and depth-2 pages do not. A null Follow counts as following.
            if (!FollowsLinks || item.Depth >= parameters.MaximumCrawlDepth
                || (page.Follow == false && !(parameters.IgnoreMetaNoFollow && administered)))
            {
                return;
            }
            // Images are added whatever their nofollow, and still have to pass the in-site check
            // in Enqueue.
            var targets = page.Links.Where(l => followedLinkTypes.Contains(l.LinkType) && l.IsBrowsable && !(l.NoFollow && !(parameters.IgnoreRelNoFollow && administered)))
                .Select(l => l.Url)
                .Concat(parameters.CrawlImages ? page.Images.Where(i => i.Url != null).Select(i => i.Url) : Enumerable.Empty<Uri>());
            foreach (Uri uri in targets)
            {
                Enqueue(new QueueItem { Uri = uri, Depth = item.Depth + 1, Referrer = page }, false);
            }
        }

        /// <summary>
        /// Every crawl but those of a sitemap's or a list's URLs.
        /// </summary>
        private bool FollowsLinks
        {
            get { return parameters.CrawlType != EnumCrawlType.Sitemap && parameters.CrawlType != EnumCrawlType.Custom; }
        }

        /// <summary>
        /// Queues a URL not seen before (without its fragment and the parameters to skip); unless
        /// anywhere, only a URL of the crawled site.
        /// </summary>
        private void Enqueue(QueueItem item, bool anywhere)
        {
            Uri uri = UrlUtils.Normalize(item.Uri, ParamsToSkip);
            // Only http and https are queued. Skipped extensions may be written with or without a
            // dot, so "pdf" and ".pdf" both skip "/a/b.PDF"; empty entries are ignored, and only
            // the path is checked, not the query.
            if ((uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) || !(anywhere || IsInSite(uri))
                || (ExtensionsToSkip ?? new string[0]).Any(e => e.TrimStart('.').Length > 0 && uri.AbsolutePath.EndsWith("." + e.TrimStart('.'), StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }
            item.Uri = uri;
            lock (sync)
            {
                // Without CaseSensitive the whole URL, path and query included, is lower-cased, so
                // "/A" and "/a" count as one URL. A repeated URL is dropped along with its depth
                // and referrer.
                if (seen.Add(parameters.CaseSensitive ? uri.AbsoluteUri : uri.AbsoluteUri.ToLowerInvariant()))
                {
                    queue.Enqueue(item);
                    Monitor.PulseAll(sync);
                }
            }
        }

        private bool IsInSite(Uri uri)
        {
            Uri start = parameters.BaseUri;
            // The start folder runs to the last '/' of the start path: "/blog/index.html" gives
            // "/blog/" and "/blog" gives "/".
            string startFolder = start.AbsolutePath.Substring(0, start.AbsolutePath.LastIndexOf('/') + 1);
            return (parameters.CrossProtocol || uri.Scheme == start.Scheme)
                && (uri.Port == start.Port || (uri.IsDefaultPort && start.IsDefaultPort))
                && (string.Equals(uri.Host, start.Host, StringComparison.OrdinalIgnoreCase) || (!parameters.SkipSubDomains && UrlUtils.IsInDomain(uri.Host, UrlUtils.GetSiteDomain(start))))
                && (!parameters.NavigateWithinStartFolder || uri.AbsolutePath.StartsWith(startFolder, parameters.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads the sitemap and queues its URLs; a sitemap index's sitemaps are read in turn.
        /// </summary>
        private void ReadSitemap(Uri uri, bool mayBeIndex)
        {
            CrawledPage page = fetcher.Fetch(uri, null);
            Interlocked.Increment(ref totalRequests);
            // The answer is recorded as an Xml page at depth 0 whatever it holds, and reported in
            // its own batch.
            page.PageType = EnumPageType.Xml;
            var batch = new List<FetchEventArgs> { Record(page, new QueueItem { Uri = uri }) };
            OnFetchedList(batch);
            if (!HttpFetcher.IsOKLikeResponse(page.StatusCode) || page.Content == null)
            {
                return;
            }
            XDocument sitemap;
            try
            {
                sitemap = XDocument.Load(new MemoryStream(page.Content));
            }
            catch (XmlException e)
            {
                OnMessage(string.Format(CultureInfo.CurrentCulture, "The XML sitemap {0} could not be read: {1}", uri, e.Message));
                return;
            }
            // loc elements are found at any depth by local name, so any namespace, or none, is
            // accepted; relative or malformed values are skipped.
            foreach (XElement loc in sitemap.Descendants().Where(e => e.Name.LocalName == "loc"))
            {
                Uri target;
                if (!Uri.TryCreate(loc.Value.Trim(), UriKind.Absolute, out target))
                {
                    continue;
                }
                // Sitemaps named in an index are read only from the top level, so an index listed
                // inside an index is not read. A loc under any other parent is ignored.
                if (loc.Parent.Name.LocalName == "sitemap" && mayBeIndex)
                {
                    ReadSitemap(target, false);
                }
                else if (loc.Parent.Name.LocalName == "url")
                {
                    // URLs from a sitemap are queued at depth 1 and may be on any host.
                    Enqueue(new QueueItem { Uri = target, Depth = 1, Referrer = page }, true);
                }
            }
        }

        private FetchEventArgs Record(CrawledPage page, QueueItem item)
        {
            page.CrawlingDepth = item.Depth;
            page.CrawlingProgressive = Interlocked.Increment(ref progressive);
            // Every recorded page, fetched or not, raises fetchedPages.
            CrawlingSession.AddPage(page);
            Interlocked.Increment(ref fetchedPages);
            return new FetchEventArgs(item.Uri, page);
        }

        /// <summary>
        /// Takes one of the MaximumNumberOfUrls fetches; false, ending the crawl, when none is left.
        /// </summary>
        private bool Reserve()
        {
            lock (sync)
            {
                // With a limit of 100, the first 100 calls return true and the 101st ends the
                // crawl; with a limit of 0, the first allowed URL ends it.
                if (consumed >= parameters.MaximumNumberOfUrls)
                {
                    End(CompletionReason.MaximumNumberOfUrlsAchieved);
                    return false;
                }
                consumed++;
                return true;
            }
        }

        private void End(CompletionReason reason)
        {
            lock (sync)
            {
                // Keeps the first reason, so running out of memory after a user stop still ends as
                // a stop.
                endReason = endReason ?? reason;
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>
        /// Keeps the requests at least the delay (in seconds) apart, whatever their thread.
        /// </summary>
        private void WaitCrawlDelay(double seconds)
        {
            // Fetches without a delay skip the lock and the schedule entirely, so they neither
            // wait nor push nextRequest forward.
            if (seconds <= 0)
            {
                return;
            }
            lock (delaySync)
            {
                AppliedCrawlDelay = TimeSpan.FromSeconds(seconds);
                TimeSpan wait = nextRequest - DateTime.UtcNow;
                if (wait > TimeSpan.Zero)
                {
                    // Sleeping while holding delaySync spaces the threads out: with a 2 s delay, a
                    // fetch at t=0 sets the next slot to t=2, and a thread arriving at t=0.5
                    // sleeps 1.5 s and then moves the slot to t=4.
                    stopEvent.WaitOne(wait);
                }
                nextRequest = DateTime.UtcNow + AppliedCrawlDelay;
            }
        }

        private void OnMessage(string message)
        {
            // Called from the worker threads and, for sitemap messages, from the caller's thread,
            // without a lock, so handlers can run concurrently.
            Messaged?.Invoke(this, new MessageEventArgs(message));
        }

        private class QueueItem
        {
            internal Uri Uri;
            /// <summary>
            /// Link distance from a seed, kept unchanged across redirects.
            /// </summary>
            internal int Depth;
            internal CrawledPage Referrer;
            /// <summary>
            /// Number of redirects followed to reach this URL, compared with
            /// MaximumNumberOfRedirectsToFollow.
            /// </summary>
            internal int Hops;
        }
    }
}
