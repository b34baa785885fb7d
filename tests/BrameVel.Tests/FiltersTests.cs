/*
 * Builds crawling sessions in memory from hand-made pages and runs the business-layer tools over
 * them: custom filters, XPath data extraction, the link finder with its redirect tracing, search
 * criteria text, XML sitemap writing, and URL import with merging. The Page helper gives each page
 * a base URL, a progressive number and anchor links, then adds it to the session before returning
 * it. Because of that, tests can set further properties on the returned page afterwards. Each test
 * then reads the tool's result back and compares it with pages or strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using BrameVel.BL.DataExtraction;
using BrameVel.BL.Filters;
using BrameVel.BL.Links;
using BrameVel.BL.SearchStuff;
using BrameVel.BL.UrlImport;
using BrameVel.BL.XmlSitemaps;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Links;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// Custom filters, data extraction, the links inspector, sitemap export and URL import over
    /// sessions made here.
    /// </summary>
    public class FiltersTests
    {
        /// <summary>
        /// CrawlingProgressive takes the page count before the add, so pages are numbered 0, 1, 2
        /// in the order they are made. With no html the content is an empty body, and each href
        /// becomes an anchor whose SourcePage is this page.
        /// </summary>
        private static CrawledPage Page(CrawlingSession session, string path, string title, int status = 200, string html = null, params string[] links)
        {
            var page = new CrawledPage
            {
                UriLeftPart = "http://example.com", Path = path, Title = title, StatusCode = (HttpStatusCode)status,
                PageType = EnumPageType.Html, CrawlingProgressive = session.Pages.Count,
                Content = Encoding.UTF8.GetBytes(html ?? "<html><body></body></html>")
            };
            foreach (string href in links)
            {
                page.Links.Add(new LinkDescriptor { HRef = href, LinkType = EnumLinkType.Anchor, SourcePage = page });
            }
            // The page is added before it is returned, so properties the tests set later
            // (PageType, Location, CrawlingDepth) change the same object the session holds, as the
            // Same check on an extracted row's page shows.
            session.AddPage(page);
            return page;
        }

        [Fact]
        public void FilterOfTwoRowsSelectsTheMatchingPagesAndItsNegationTheOthers()
        {
            var session = new CrawlingSession();
            var red = Page(session, "/red", "Red shoes");
            var blue = Page(session, "/blue", "Blue hats");
            Page(session, "/gone", "Shoes gone", 404);
            // With IsAnd both rows must hold, so the 404 page never passes the status row,
            // whatever its title.
            var filter = new CustomFilter { IsAnd = true };
            filter.ExpressionList.Add(new ExpressionRow { Property = QuerableProperty.StatusCode, Operator = ExpressionOperator.Equal, Value = "200" });
            var titleRow = new ExpressionRow { Property = QuerableProperty.Title, Operator = ExpressionOperator.Contains, Value = "SHOES" };
            filter.ExpressionList.Add(titleRow);

            // "SHOES" finds "Red shoes", so Contains ignores case unless CaseSensitive is set.
            Assert.Equal(new[] { red }, new CustomFilterTrait(filter).GetFilteredPages(session.Pages, null));
            titleRow.Operator = ExpressionOperator.NotContains;
            // Flipping the operator on the same row object takes effect in the next trait, which
            // reads the rows as they stand.
            Assert.Equal(new[] { blue }, new CustomFilterTrait(filter).GetFilteredPages(session.Pages, null));
            titleRow.CaseSensitive = true;
            // Case-sensitive, neither title holds "SHOES" exactly, so NotContains lets both 200
            // pages through, in session order.
            Assert.Equal(new[] { red, blue }, new CustomFilterTrait(filter).GetFilteredPages(session.Pages, null));
        }

        [Fact]
        public void XPathExtractionsTakeTheirValues()
        {
            var session = new CrawlingSession();
            var page = Page(session, "/p", "P", 200,
                "<html><body><h1>Title</h1><div class='item price'><span>10 &euro;</span></div><div class='item'><span>x</span></div>"
                + "<p>sku: A-12</p><p>sku: B-7</p><a href='/next'>n</a></body></html>");
            // A page of type Other with no title; the single result row below shows that only the
            // HTML page is extracted.
            Page(session, "/style.css", null).PageType = EnumPageType.Other;
            var expressions = new List<Expression>
            {
                new Expression { Name = "heading", Value = "//h1", Action = ExpressionAction.InnerText },
                new Expression { Name = "link", Value = "//a/@href", Action = ExpressionAction.InnerText }
            };
            var extractor = new DataExtractor { Options = new DataExtractionOptions { WorkingExpressions = expressions } };
            extractor.Compute(session.Pages);

            var row = Assert.Single(extractor.Result);
            Assert.Same(page, row.GetPage());
            Assert.Equal("Title", row.GetPropertyValue("heading"));
            // An attribute step in the XPath yields the attribute's value, /next, under the
            // InnerText action.
            Assert.Equal("/next", row.GetPropertyValue("link"));
            // Besides the named expressions, each row has a Url column made of UriLeftPart plus
            // Path.
            Assert.Equal("http://example.com/p", row.GetPropertyValue("Url"));
        }

        [Fact]
        public void LinkFinderAndInLinksFilterFindEveryPageLinkingToUrl()
        {
            var session = new CrawlingSession();
            // Home's empty path gives it the root URL that both the finder and the in-links filter
            // look for.
            var home = Page(session, "", "Home", 200, null, "/a", "/b");
            var a = Page(session, "/a", "A", 200, null, "http://example.com/#top", "http://other.org/");
            var b = Page(session, "/b", "B", 200, null, "/a");
            var c = Page(session, "/c", "C", 200, null, "HTTP://EXAMPLE.COM");
            var finder = new LinkFinder { Options = new LinkFinderParams { UrlToMatch = new Uri("http://example.com/"), MatchType = EnumMatchType.ExactMatch } };
            finder.Compute(session.Pages, new PageContentsBuffer());

            // a links to the root with a #top fragment, and c links with an upper-case scheme and
            // host and no closing slash. Exact match still counts both, so it ignores the
            // fragment, the case and the missing slash. Home and b link only to /a and /b.
            Assert.Equal(new[] { a, c }, finder.MatchingPages);
            Assert.Equal(new[] { home, b }, finder.NonMatchingPages);
            // One found link for each matching page; the other.org link on a is not among them.
            Assert.Equal(2, finder.LinksFound.Count);
            // Six is every link on every page: 2 on home, 2 on a, 1 on b and 1 on c.
            Assert.Equal(6, finder.InspectedLinks);
            // The in-links filter built for the home URL picks the same two pages through the
            // custom filter.
            Assert.Equal(new[] { a, c }, new CustomFilterTrait(LinksToUrl.GetFilterForInLinks(home.Url)).GetFilteredPages(session.Pages, null));

            finder.Options.MatchType = EnumMatchType.ExcludingDomain;
            // A second Compute, here with a null buffer, replaces the earlier results rather than
            // adding to them.
            finder.Compute(session.Pages, null);
            // Excluding the domain leaves only the link to the other host.
            Assert.Equal("http://other.org/", Assert.Single(finder.LinksFound).AbsoluteUrl);
        }

        [Fact]
        public void LinksReachTheirDestinationThroughTheSessionsRedirects()
        {
            var session = new CrawlingSession();
            var home = Page(session, "/", "Home", 200, null, "/missing", "/old");
            Page(session, "/missing", "Missing", 404);
            // A 301 with the relative Location /b, which the finder follows inside the session to
            // the 200 page.
            Page(session, "/old", null, 301).Location = "/b";
            Page(session, "/b", "B");
            var finder = new LinkFinder { Options = new LinkFinderParams { UrlToMatch = new Uri("http://example.com/"), MatchType = EnumMatchType.Domain } };
            finder.Compute(session.Pages, new PageContentsBuffer());

            // Each link's destination lists the status codes of its hops joined by " > ": the
            // /missing link stops at 404, while the /old link goes 301 then 200.
            Assert.Equal(new[] { "404", "301 > 200" }, finder.LinksFound.Select(l => l.DestinationHopsText));
            // The link ending on 404 is broken; the redirect ending on 200 is not.
            Assert.Equal(new bool?[] { true, false }, finder.LinksFound.Select(l => l.IsBroken));
        }

        [Fact]
        public void SearchCriteriaTellWhatIsSearchedAndWhere()
        {
            var criteria = new SearchPageCriteria { FindWhat = "shoes", InUrl = true, InPageText = true, MatchCase = true };

            // The text quotes the term, lists the chosen places after "in" separated by commas,
            // and adds "(match case)".
            Assert.Equal("\"shoes\" in URL, page text (match case)", criteria.ToString());
        }

        [Fact]
        public void SitemapHoldsJustTheSelectedPagesWithTheirPriorities()
        {
            var session = new CrawlingSession();
            Page(session, "/", "Home").CrawlingDepth = 0;
            // /index.html has depth 0 and its canonical is the root, so with UseCanonical it folds
            // into the home entry instead of adding its own.
            var dup = Page(session, "/index.html", "Home again");
            dup.CrawlingDepth = 0;
            dup.CanonicalUrl = "http://example.com/";
            Page(session, "/about?x=1&y=2", "About").CrawlingDepth = 1;
            Page(session, "/deep", "Deep").CrawlingDepth = 2;
            // The 404 page and the noindex page below must be left out by SkipNon200 and
            // SkipNoIndex.
            Page(session, "/missing", "Missing", 404);
            Page(session, "/secret", "Secret").MetaRobots = "noindex, follow";
            var options = new XmlSitemapExportOptions
            {
                UseCanonical = true, SkipNon200 = true, SkipNoIndex = true, AddPriority = true,
                PriorityHomePage = 1.0m, PriorityLevel1st = 0.5m, PriorityLevel2nd = 0.3m
            };
            var pages = session.Pages.ToList();
            // Orders the list in place, so the same list object goes on to WriteSitemap.
            XmlSitemapExportOptions.OrderPagesToExport(false, options.UseCanonical, pages);
            // A unique temp file name, deleted in finally whether or not the asserts pass.
            string file = Path.Combine(Path.GetTempPath(), "bv-sitemap-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // WriteSitemap returns the files it wrote; here that is just the file asked for.
                Assert.Equal(new[] { file }, options.WriteSitemap(pages, file));
                XNamespace ns = "http://www.sitemaps.org/schemas/sitemap/0.9";
                var root = XDocument.Load(file).Root;
                Assert.Equal(ns + "urlset", root.Name);
                // Each url becomes "loc priority". The (string) cast of a missing priority element
                // is null, so a url without one ends in a space. Value also decodes the escaped &
                // of the query.
                var urls = root.Elements(ns + "url").Select(u => u.Element(ns + "loc").Value + " " + (string)u.Element(ns + "priority")).ToArray();
                // The about page, at depth 1, is written with no priority, while the depth-2 page
                // gets PriorityLevel2nd.
                Assert.Equal(new[] { "http://example.com/ 1.0", "http://example.com/about?x=1&y=2 ", "http://example.com/deep 0.3" }, urls);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ImportedUrlsAreStrippedOfSkippedParametersAndMergedOnce()
        {
            var importer = new UrlImporter();
            // The text is split on CRLF, LF and spaces, and the delegate parses each piece, giving
            // null for "nonsense". The SID skip list removes sid=1 regardless of case. That turns
            // the first address into the second, which is then counted as the one dupe.
            var pasted = importer.GetUrlListFromPlainText("http://a.example.co.uk/p?sid=1&q=2\r\nhttp://a.example.co.uk/p?q=2 ftp://x/ nonsense\nhttp://b.example.co.uk/",
                s => Uri.TryCreate(s, UriKind.Absolute, out var u) ? u : null, new[] { "SID" });
            Assert.Equal(new[] { "http://a.example.co.uk/p?q=2", "http://b.example.co.uk/" }, pasted.UrlList.Select(u => u.FullString));
            Assert.Equal(1, pasted.DiscardedDupes);

            // The three dictionaries carry state from one merge to the next.
            var dicUrls = new Dictionary<string, UrlDescriptor>();
            var dicHosts = new Dictionary<string, NameCounter>();
            var dicDomains = new Dictionary<string, NameCounter>();
            var first = UrlsMergeResults.MergeLists(pasted, null, dicUrls, dicHosts, dicDomains);
            // Merging the same list again onto the first result adds nothing: both URLs count as
            // duplicates, and the list stays at two.
            var second = UrlsMergeResults.MergeLists(pasted, first.MergedList, dicUrls, dicHosts, dicDomains);
            Assert.Equal(2, second.MergedList.Count);
            Assert.Equal(2, second.DuplicateDiscardedUrls);
            Assert.Equal(2, second.HostsList.Count());
            // The two hosts share one domain, example.co.uk, so co.uk is taken as a whole suffix.
            // The domain counts 2 after two merges, not 4.
            var domain = Assert.Single(second.DomainsList);
            Assert.Equal("example.co.uk", domain.Name);
            Assert.Equal(2, domain.Count);
        }
    }
}
