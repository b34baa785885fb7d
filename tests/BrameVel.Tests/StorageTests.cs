/*
 * Checks that crawl sessions and custom filters survive storage in a fresh temporary projects
 * folder per test. Each test stores data with one DBBuilder or DBCustomFilters, then reads it back
 * through a second instance, so the results come from stored files and not from objects still in
 * memory. The constructor points the static projects path at the test's folder before any builder
 * is made, and Dispose deletes that folder and everything in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using BrameVel.BL.Filters;
using BrameVel.Spider.DB.DBBuilder;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Links;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The storage of projects and saved filters, in a temporary projects folder. The folder is
    /// static (DBBuilder.ProjectsPath), so the tests that set it share one collection.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID (format "N", 32 hex digits with
        /// no hyphens) gives every test its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bv-storage-" + Guid.NewGuid().ToString("N"));

        public StorageTests()
        {
            DBBuilder.ProjectsPath = folder;
        }

        public void Dispose()
        {
            // Recursive, so project files and any ".v1.bak" backup are removed along with the
            // folder.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StoringANewSessionNotifiesItsId()
        {
            var db = new DBBuilder();
            Assert.True(db.Init("site", false));
            var session = new CrawlingSession();
            var changed = new List<string>();
            // The handler reads Id when the event fires, so "Id=1" shows the id was already
            // assigned at notification time, and that the first session stored in a new project
            // gets 1.
            session.PropertyChanged += (s, e) => changed.Add(e.PropertyName + "=" + session.Id);
            db.StoreItem(new StorableItem(session, StorableItem.StoreOp.INSERT));

            Assert.Contains("Id=1", changed);
        }

        [Fact]
        public void SessionWithPagesAndLinksReadsBackWhole()
        {
            var db = new DBBuilder();
            var events = new List<string>();
            db.ProjectCreated += (s, e) => events.Add("created");
            db.ProjectLoaded += (s, e) => events.Add("loaded");
            Assert.True(db.Init("site", false));
            // Opening a project that did not exist raises created first, then loaded.
            Assert.Equal(new[] { "created", "loaded" }, events);

            var session = new CrawlingSession { SessionName = "first", BaseUri = "http://example.com/" };
            // The control character in Title and the CRLF in Headers are checked later, to show
            // that both come back unchanged.
            var home = new CrawledPage { UriLeftPart = "http://example.com", Path = "/", StatusCode = HttpStatusCode.OK, Title = "Home\u0001", Headers = "A: 1\r\nB: 2" };
            home.Links.Add(new LinkDescriptor { HRef = "a%20b.html", Rel = "nofollow", LinkType = EnumLinkType.Anchor });
            session.AddPage(home);
            // 520 has no named HttpStatusCode member, so the cast tests that an unnamed code keeps
            // its number.
            session.AddPage(new CrawledPage { UriLeftPart = "http://example.com", Path = "/a%20b.html", StatusCode = (HttpStatusCode)520 });
            db.StoreItem(new StorableItem(session, StorableItem.StoreOp.INSERT));

            // A second builder makes every later assertion read from the stored project.
            var reopened = new DBBuilder();
            Assert.True(reopened.Init("site", false));
            var read = Assert.Single(reopened.GetAllCrawlingSessions());
            Assert.Equal(1, read.Id);
            Assert.Equal("first", read.SessionName);
            Assert.Equal(2, read.Pages.Count);
            var page = read.Pages[0];
            Assert.Same(read, page.Session);
            Assert.Equal("Home\u0001", page.Title);
            Assert.Equal("A: 1\r\nB: 2", page.Headers);
            Assert.Equal(520, read.Pages[1].StatusCodeInt);
            Assert.Equal("/a b.html", read.Pages[1].PathDecoded);
            var link = Assert.Single(page.Links);
            Assert.Same(page, link.SourcePage);
            // The relative href is resolved against the page's address with its escape kept, while
            // PathDecoded above turns "%20" into a space.
            Assert.Equal("http://example.com/a%20b.html", link.AbsoluteUrl);
            Assert.True(link.Internal);
            Assert.True(link.NoFollow);
            // A rel of "nofollow" makes NoFollow true and CanPassPR false.
            Assert.False(link.CanPassPR);
        }

        [Fact]
        public void OlderFormatIsRefusedThenUpgradedWithBackup()
        {
            var db = new DBBuilder();
            Assert.True(db.Init("old", false));
            db.StoreItem(new StorableItem(new CrawlingSession { SessionName = "kept" }, StorableItem.StoreOp.INSERT));
            string file = DBBuilder.GetDBFile("old");
            // Rewriting the version attribute makes the stored project look like format 1.
            string older = File.ReadAllText(file).Replace("FormatVersion=\"2\"", "FormatVersion=\"1\"");
            File.WriteAllText(file, older);

            var reopened = new DBBuilder();
            var events = new List<string>();
            reopened.ProjectBackedUp += (s, e) => events.Add("backedup");
            reopened.ProjectUpdated += (s, e) => events.Add("updated");
            reopened.ProjectLoaded += (s, e) => events.Add("loaded");
            // With false as the second argument, an older project is refused with no event raised.
            Assert.False(reopened.Init("old", false));
            Assert.Empty(events);

            Assert.True(reopened.Init("old", true));
            Assert.Equal(new[] { "backedup", "updated", "loaded" }, events);
            // The backup is named after the old version and holds the downgraded text byte for
            // byte.
            Assert.Equal(older, File.ReadAllText(file + ".v1.bak"));
            Assert.Contains("FormatVersion=\"2\"", File.ReadAllText(file));
            Assert.Equal("kept", Assert.Single(reopened.GetAllCrawlingSessions()).SessionName);
        }

        [Fact]
        public void CustomFilterIsStoredFetchedAndRemoved()
        {
            var db = new DBCustomFilters();
            // Unlike DBBuilder, DBCustomFilters is given the folder directly.
            Assert.True(db.Init(folder, readOnly: false));
            var filter = new CustomFilter { Name = "titles", IsAnd = true };
            filter.ExpressionList.Add(new ExpressionRow { Property = QuerableProperty.Title, Operator = ExpressionOperator.Contains, Value = "shop" });
            db.StoreCustomFilter(filter);
            // Storing writes the new id, 1 for the first filter, back onto the object.
            Assert.Equal(1, filter.Id);

            // An edit not stored is not what a fetch gives back.
            filter.Name = "edited";
            var fetched = db.FetchCustomFilter(filter.Id);
            Assert.Equal("titles", fetched.Name);
            var row = Assert.Single(fetched.ExpressionList);
            Assert.Same(fetched, row.CustomFilter);
            Assert.Equal(ExpressionOperator.Contains, row.Operator);

            var readOnly = new DBCustomFilters();
            Assert.True(readOnly.Init(folder, readOnly: true));
            // An instance opened read-only refuses removal with InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => readOnly.RemoveCustomFilter(fetched));

            db.RemoveCustomFilter(fetched);
            Assert.Empty(db.GetAllCustomFilters());
            // Fetching a removed id gives null rather than throwing.
            Assert.Null(db.FetchCustomFilter(filter.Id));
        }
    }
}
