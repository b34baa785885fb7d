/*
 * Tests the crawler against a LocalSite whose Answer handler serves the pages table and records
 * each requested path, with DBBuilder.ProjectsPath pointed at a per-instance temporary folder. The
 * first test runs a full crawl through the IoC container with a page limit and four threads. It
 * checks the stored session and that FetchedList handlers never overlap. Sitemap and list crawls
 * run through a bare SiteCrawler and read its in-memory session. A last test parses a robots.txt
 * page directly and checks which rule decides each path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Exceptions.NonCrawlable;
using BrameVel.Spider.RobotsTxt;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The crawler against a small site served on 127.0.0.1, its pages stored in a temporary
    /// projects folder.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class CrawlerTests : IDisposable
    {
        private const string Html = "text/html; charset=utf-8";

        /// <summary>
        /// The {root} placeholder in the sitemap bodies is replaced with the site's address when
        /// served.
        /// </summary>
        private static readonly Dictionary<string, string[]> pages = new Dictionary<string, string[]>
        {
            // path: status, content type, body (a redirect's Location for a 3xx)
            { "/robots.txt", new[] { "200", "text/plain", "User-agent: *\nDisallow: /private/\n" } },
            { "/", new[] { "200", Html, "<html><head><title>Home</title></head><body><a href=\"/old\">old</a><a href=\"missing\">missing</a><a href=\"/private/secret.html\">secret</a><a href=\"a.html#top\">a</a></body></html>" } },
            { "/old", new[] { "301", Html, "/b.html" } },
            { "/missing", new[] { "404", Html, "<html><body>gone</body></html>" } },
            { "/a.html", new[] { "200", Html, "<html><body><a href=\"d.html\">d</a><a href=\"e.html\">e</a><a href=\"f.html\">f</a></body></html>" } },
            { "/b.html", new[] { "200", Html, "<html><body>b</body></html>" } },
            { "/d.html", new[] { "200", Html, "<html><body>d</body></html>" } },
            { "/e.html", new[] { "200", Html, "<html><body>e</body></html>" } },
            { "/f.html", new[] { "200", Html, "<html><body>f</body></html>" } },
            { "/sitemap_index.xml", new[] { "200", "application/xml", "<sitemapindex xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\"><sitemap><loc>{root}/sitemap.xml</loc></sitemap></sitemapindex>" } },
            { "/sitemap.xml", new[] { "200", "application/xml", "<urlset xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\"><url><loc>{root}/a.html</loc></url><url><loc>{root}/b.html</loc></url></urlset>" } }
        };

        private readonly string folder = Path.Combine(Path.GetTempPath(), "bv-crawler-" + Guid.NewGuid().ToString("N"));
        private readonly LocalSite site;
        /// <summary>
        /// Every path the server was asked for. It is locked because the crawler's workers request
        /// in parallel.
        /// </summary>
        private readonly List<string> requested = new List<string>();
        private readonly string root;

        public CrawlerTests()
        {
            DBBuilder.ProjectsPath = folder;
            site = new LocalSite(Answer);
            root = site.Root;
        }

        public void Dispose()
        {
            site.Dispose();
            // Only tests that open a database create the folder.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CrawlFollowsLinksAndRedirectsSkipsDisallowedAndStopsAtMaxPages()
        {
            var db = new DBBuilder();
            Assert.True(db.Init("crawl", false));
            // Bootstrap comes before GetSiteCrawler so the container can supply the crawler. The
            // database is then set on it directly.
            IocContainer.Bootstrap();
            var crawler = IocContainer.GetSiteCrawler();
            ((SiteCrawler)crawler).DBBuilder = db;
            crawler.CrawlingSession = new CrawlingSession { SessionName = "local", BaseUri = root + "/" };
            var parameters = CrawlingSessionParameters.CreateGeneric(new Uri(root + "/"));
            // Worked trace: /, /old, /missing, /a.html, /b.html and /d.html use up the six.
            // robots.txt and the unfetched /private/secret.html do not count.
            parameters.MaximumNumberOfUrls = 6;
            parameters.MaxThreads = 4;
            // The crawl tab adds each batch to one list: the workers' batches must come one at a time.
            int inside = 0, overlaps = 0;
            // Counts how many handlers run at once. The 20 ms sleep widens the window in which two
            // batches could overlap.
            crawler.FetchedList += (s, e) =>
            {
                if (Interlocked.Increment(ref inside) > 1)
                    Interlocked.Increment(ref overlaps);
                Thread.Sleep(20);
                Interlocked.Decrement(ref inside);
            };
            crawler.CrawlSite(parameters);

            // Breadth-first: /, then its links (/old's target queued after them), then a.html's.
            var stored = new DBBuilder();
            Assert.True(stored.Init("crawl", false));
            var session = Assert.Single(stored.GetAllCrawlingSessions());
            Assert.Equal(CompletionReason.MaximumNumberOfUrlsAchieved, session.CompletionReason);
            Assert.False(session.StillRunning);
            var byPath = session.Pages.ToDictionary(p => p.Path, p => p);
            // Eight pages: robots.txt and seven from the site. /private/secret.html is stored
            // though never requested, and e.html and f.html are never reached because the limit is
            // hit at d.html.
            Assert.Equal(new[] { "/", "/a.html", "/b.html", "/d.html", "/missing", "/old", "/private/secret.html", "/robots.txt" }, byPath.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal(EnumPageType.Robots, byPath["/robots.txt"].PageType);
            Assert.Equal("Home", byPath["/"].Title);
            Assert.Equal(301, byPath["/old"].StatusCodeInt);
            // The Location is stored as sent, a site-relative path.
            Assert.Equal("/b.html", byPath["/old"].Location);
            // The redirect target records the redirecting page as its referrer.
            Assert.Equal("/old", byPath["/b.html"].ReferrerPath);
            Assert.Equal(200, byPath["/b.html"].StatusCodeInt);
            Assert.Equal(404, byPath["/missing"].StatusCodeInt);
            // A page that was never fetched carries a negative status code.
            Assert.True(byPath["/private/secret.html"].StatusCodeInt < 0);
            // / is depth 0, a.html depth 1, and d.html, linked from a.html, depth 2.
            Assert.Equal(2, byPath["/d.html"].CrawlingDepth);
            Assert.DoesNotContain("/private/secret.html", requested);
            Assert.DoesNotContain("/e.html", requested);
            Assert.Equal(6, crawler.FetchedItemsConsumingLimit);
            // Seven requests: the six counted pages plus robots.txt.
            Assert.Equal(7, crawler.TotalHttpRequests);
            Assert.Equal(0, overlaps);
        }

        [Fact]
        public void SitemapCrawlFetchesJustTheSitemapsUrls()
        {
            // The index leads to sitemap.xml, whose two URLs are fetched. Their links are not
            // followed, so d.html is never requested.
            var session = Crawl(new CrawlingSessionParameters { CrawlType = EnumCrawlType.Sitemap, BaseUri = new Uri(root + "/sitemap_index.xml") });

            Assert.Equal(new[] { "/sitemap_index.xml", "/sitemap.xml" }, session.Pages.Where(p => p.PageType == EnumPageType.Xml).Select(p => p.Path));
            Assert.Equal(new[] { "/a.html", "/b.html" }, session.Pages.Where(p => p.PageType == EnumPageType.Html).Select(p => p.Path).OrderBy(p => p));
            Assert.DoesNotContain("/d.html", requested);
        }

        [Fact]
        public void ListCrawlFetchesJustTheList()
        {
            var list = new List<Uri> { new Uri(root + "/missing"), new Uri(root + "/b.html") };
            var session = Crawl(new CrawlingSessionParameters { CrawlType = EnumCrawlType.Custom, List = list });

            // Each list entry is stored with its own status. robots.txt is filtered out because it
            // is fetched too.
            Assert.Equal(new[] { "/b.html:200", "/missing:404" }, session.Pages.Where(p => p.PageType != EnumPageType.Robots).Select(p => p.Path + ":" + p.StatusCodeInt).OrderBy(p => p));
            // Nothing beyond the list and robots.txt is requested.
            Assert.Equal(new[] { "/b.html", "/missing", "/robots.txt" }, requested.OrderBy(p => p));
        }

        [Fact]
        public void DisallowedPageTellsWhyItWasNotCrawledAndAPageWithoutDirectiveMayBeIndexed()
        {
            var list = new List<Uri> { new Uri(root + "/private/secret.html"), new Uri(root + "/b.html") };
            var session = Crawl(new CrawlingSessionParameters { CrawlType = EnumCrawlType.Custom, List = list });

            var byPath = session.Pages.ToDictionary(p => p.Path, p => p);
            // EunumCrawlStatus holds the reason as an enum value, and CrawlStatus holds its text.
            Assert.Equal(NonExploredReason.DisallowedByRobotsTxt, byPath["/private/secret.html"].EunumCrawlStatus);
            Assert.Equal("Disallowed by robots.txt.", byPath["/private/secret.html"].CrawlStatus);
            Assert.Equal(NonExploredReason.Nothing, byPath["/b.html"].EunumCrawlStatus);
            Assert.True(byPath["/b.html"].Index);
        }

        [Fact]
        public void RobotsTxtRulesOfTheBotsGroupLongestMatchWins()
        {
            var page = new CrawledPage
            {
                UriLeftPart = "http://example.com",
                Path = "/robots.txt",
                StatusCode = HttpStatusCode.OK,
                Content = Encoding.UTF8.GetBytes("User-agent: *\nDisallow: /\n\nUser-agent: Googlebot\nDisallow: /private/\nAllow: /private/open$\nDisallow: /*.pdf$\n")
            };
            var googlebot = BotIdentifier.KnownBots.First(b => b.BotAgent == "Googlebot");
            IRobotsTxt robots = RobotsTxtUtils.CreateRobotsTxt(() => RobotsTxtUtils.GetRobotsTxt(googlebot), page);
            IRobotsTxt forOthers = RobotsTxtUtils.CreateRobotsTxt(() => RobotsTxtUtils.GetRobotsTxt(BotIdentifier.Pigafetta), page);
            Func<string, string> check = path =>
            {
                PathDirectiveItem directive = null;
                bool allowed = robots.IsUrlAllowed(new Uri("http://example.com" + path), ref directive, new[] { "/tmp/" });
                return (allowed ? "allow" : "block") + (directive == null ? string.Empty : " " + directive.LineNumber);
            };

            // No rule in the bot's group matches /public, so it is allowed and no directive is
            // returned.
            Assert.Equal("allow", check("/public"));
            Assert.Equal("block 5", check("/private/x"));
            Assert.Equal("allow 6", check("/private/open"));
            Assert.Equal("block 5", check("/private/open/more"));
            Assert.Equal("block 7", check("/doc.pdf"));
            Assert.Equal("allow", check("/doc.pdf?x=1"));
            Assert.Equal("block 0", check("/tmp/a"));
            PathDirectiveItem other = null;
            Assert.False(forOthers.IsUrlAllowed(new Uri("http://example.com/public"), ref other, null));
            Assert.Equal(2, other.LineNumber);
        }

        private CrawlingSession Crawl(CrawlingSessionParameters parameters)
        {
            // A crawler built directly, without the IoC container or a database. Its session is
            // read from memory.
            var crawler = new SiteCrawler();
            crawler.CrawlSite(parameters);
            return crawler.CrawlingSession;
        }

        /// <summary>
        /// Records the path first, then serves its row of the pages table, or a plain-text 404 for
        /// unknown paths.
        /// </summary>
        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            lock (requested)
            {
                requested.Add(path);
            }
            string[] page;
            if (!pages.TryGetValue(path, out page))
            {
                page = new[] { "404", "text/plain", "not here" };
            }
            var response = context.Response;
            response.StatusCode = int.Parse(page[0]);
            response.ContentType = page[1];
            if (page[0] == "301")
            {
                // For a 301 the body column holds the Location. The same text is still written as
                // the body.
                response.RedirectLocation = page[2];
            }
            // Only the sitemap bodies contain {root}, so the other bodies pass through unchanged.
            byte[] body = Encoding.UTF8.GetBytes(page[2].Replace("{root}", root));
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
