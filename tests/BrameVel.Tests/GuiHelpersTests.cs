/*
 * Checks two GUI helpers against hand-made pages. The first is the issue type that marks a page
 * from its status code and meta robots, together with the text shown for a status code. The second
 * is the loading of a session into SessionData, whose lists and counters feed the tabs.
 */
using System.Linq;
using System.Net;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Helpers;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The shared GUI-side rules the views rest on: how a page is marked by its response, and how a
    /// stored session's data is sorted out for the tabs.
    /// </summary>
    public class GuiHelpersTests
    {
        private static CrawledPage Page(CrawlingSession session, string path, int status, EnumPageType type = EnumPageType.Html)
        {
            var page = new CrawledPage { UriLeftPart = "http://ex.com", Path = path, StatusCode = (HttpStatusCode)status, PageType = type };
            session.AddPage(page);
            return page;
        }

        [Fact]
        public void PagesAreMarkedByTheirResponse()
        {
            var session = new CrawlingSession();
            var noIndex = Page(session, "/n", 200);
            noIndex.MetaRobots = "noindex";

            Assert.Equal(IssueType.Normal, StatusCodeGuiHelper.GetIssueType(Page(session, "/", 200)));
            // A 200 page marked noindex is Information rather than Normal.
            Assert.Equal(IssueType.Information, StatusCodeGuiHelper.GetIssueType(noIndex));
            Assert.Equal(IssueType.Warning, StatusCodeGuiHelper.GetIssueType(Page(session, "/r", 301)));
            Assert.Equal(IssueType.Error, StatusCodeGuiHelper.GetIssueType(Page(session, "/e", 503)));
            // -1 is no HTTP status: the page was never fetched and counts as non-crawlable. A null
            // page gives Unknown.
            Assert.Equal(IssueType.NonCrawlable, StatusCodeGuiHelper.GetIssueType(Page(session, "/x", -1)));
            Assert.Equal(IssueType.Unknown, StatusCodeGuiHelper.GetIssueType(null));
            // The text joins the number with the enum name split into words.
            Assert.Equal("301 Moved Permanently", StatusCodeGuiHelper.GetStatusCodeTextEx(HttpStatusCode.MovedPermanently));
        }

        [Fact]
        public void StoredSessionIsSortedOutWithinTheEditionLimit()
        {
            var session = new CrawlingSession();
            var robots = Page(session, "/robots.txt", 404, EnumPageType.Robots);
            Page(session, "/", 200);
            var broken = Page(session, "/broken", 404);
            var notFetched = Page(session, "/far", -1);

            // An edition limit of 2, with four pages in the session.
            SessionData data = SessionData.Load(session, 2);

            // Only the edition list is cut to 2. The request count, the lists and the counters
            // below see all four pages, including the broken and never-fetched pages that lie past
            // the limit.
            Assert.Equal(2, data.EditionFilteredPagesList.Count);
            Assert.Equal(4, data.TotHttpRequests);
            Assert.Equal(new[] { robots }, data.Bots);
            // Issues take both 404 pages, the robots file included.
            Assert.Equal(new[] { robots, broken }, data.Issues);
            Assert.Equal(new[] { notFetched }, data.NonCrawlable);
            Assert.Equal(2, data.StatusCounters.Status4xx);
            Assert.Equal(4, data.HistoBucketCollDepth.Buckets.Sum(b => b.List.Count));
        }
    }
}
