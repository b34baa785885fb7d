/*
 * Drives the Eto crawl dialogs headlessly against a LocalSite on 127.0.0.1. Its Answer handler
 * serves a small linked site, a sitemap, robots.txt and an endless chain of slow pages. The
 * constructor points AppState and the projects path at a temporary folder, bootstraps both IoC
 * containers and opens the "crawls" database, and Dispose deletes the folder. Dialogs are driven
 * by posting clicks with HeadlessLoop.Post before ShowModal, so the clicks run inside the modal
 * loop. CrawlTab hosts the crawl view beside a progress window and pumps pending UI work while
 * polling for the end. StoredSession then reads the result back from a fresh DBBuilder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using BrameVel.BL.UrlImport;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Tools;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Tools;
using Eto.Forms;
using Eto.Headless;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The new-crawl dialog and the crawl tab, on the Eto stand-in, crawling a small site served
    /// on 127.0.0.1 into a project in a temporary folder.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class CrawlViewsTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, so the project starts empty and StoredSession finds
        /// exactly one session.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bv-crawlviews-" + Guid.NewGuid().ToString("N"));
        private readonly LocalSite site;
        private readonly string root;

        public CrawlViewsTests()
        {
            EtoSetup.Init();
            Directory.CreateDirectory(folder);
            // Redirected before the containers are bootstrapped, so app state is written into the
            // temporary folder.
            AppState.FilePath = Path.Combine(folder, "AppState.xml");
            DBBuilder.ProjectsPath = folder;
            Spider.IocContainer.Bootstrap();
            WinFormGui.IocContainer.Bootstrap();
            TheApp.Instance.CommonUIHelper = CommonUIHelper.Instance;
            // Init reports failure by returning false, which would leave every test without a
            // database.
            Assert.True(TheApp.Instance.TheDbBuilder.Init("crawls", false));
            TheApp.Instance.Sessions.Init();
            // Root is read once the site exists. Answer uses it to build the sitemap's absolute
            // URLs.
            site = new LocalSite(Answer);
            root = site.Root;
        }

        public void Dispose()
        {
            site.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void NewCrawlDialogCrawlsTheSiteIntoTheStoredSessionAndShowsTheCounters()
        {
            // The dialog is expected to keep the trailing slash in BaseUri and to take the session
            // name as typed.
            CrawlingSessionParameters parameters = NewCrawlParameters(root + "/");
            Assert.Equal(new Uri(root + "/"), parameters.BaseUri);
            Assert.Equal("local", parameters.SessionName);

            using (var tab = new CrawlTab(parameters))
            {
                tab.WaitForTheEnd();

                CrawlingSession stored = StoredSession();
                // The root links a and b, and a links c, so with robots.txt five pages are stored.
                // They are sorted ordinally so the stored order does not matter.
                Assert.Equal(new[] { "/", "/a.html", "/b.html", "/c.html", "/robots.txt" }, stored.Pages.Select(p => p.Path).OrderBy(p => p, StringComparer.Ordinal));
                Assert.Equal(CompletionReason.Completed, stored.CompletionReason);
                // The controller's session must be the one registered in the app's session list,
                // and the only one there.
                Assert.Same(tab.Controller.CrawlSession, ((IEnumerable<CrawlingSession>)TheApp.Instance.Sessions).Single());
                // Each dumped line is trimmed so the assertions can compare whole lines.
                string[] shown = Script.Dump().Split('\n').Select(l => l.Trim()).ToArray();
                // The crawl window's counter of visited pages, and the tab's progress bar.
                Assert.Equal("TextBox \"5\"", shown[Array.FindIndex(shown, l => l.StartsWith("Label \"Visited pages", StringComparison.Ordinal)) + 1]);
                Assert.Contains("Label \"4 / 4 (100%)\"", shown);
            }
        }

        [Fact]
        public void StopDuringTheCrawlKeepsThePagesFetched()
        {
            using (var tab = new CrawlTab(NewCrawlParameters(root + "/slow/0")))
            {
                // Waits for at least three pages so the stop lands mid-crawl. Each slow page takes
                // 200 ms to answer.
                tab.WaitFor(() => tab.Controller.CrawlSession.Pages.Count >= 3);
                tab.Click("Stop");
                tab.WaitForTheEnd();

                CrawlingSession stored = StoredSession();
                Assert.Equal(CompletionReason.CrawlStoppedByUser, stored.CompletionReason);
                // The stored count must equal the count the controller held in memory, so pages
                // fetched before the stop are kept.
                Assert.Equal(tab.Controller.CrawlSession.Pages.Count, stored.Pages.Count);
                // The range allows for pages that finish between the wait and the click.
                Assert.InRange(stored.Pages.Count(p => p.Path.StartsWith("/slow/", StringComparison.Ordinal)), 2, 10);
            }
        }

        [Fact]
        public void SitemapDialogCrawlsTheSitemapsUrlsWithoutFollowingTheirLinks()
        {
            CrawlingSessionParameters parameters;
            using (var dialog = new CrawlSitemapForm())
            {
                // Posted so it runs inside the modal loop that ShowModal starts. The click closes
                // the dialog, which ends ShowModal.
                HeadlessLoop.Post(() =>
                {
                    dialog.SitemapUrlText = root + "/sitemap.xml";
                    dialog.DefaultButton.PerformClick();
                });
                dialog.ShowModal();
                Assert.Equal(DialogResult.Ok, dialog.DialogResult);
                // Read after ShowModal returns but before the dialog is disposed.
                parameters = dialog.Controller.GetCrawlParameters();
            }
            Assert.Equal(EnumCrawlType.Sitemap, parameters.CrawlType);

            using (var tab = new CrawlTab(parameters))
            {
                tab.WaitForTheEnd();
            }
            CrawlingSession stored = StoredSession();
            Assert.Equal(EnumCrawlType.Sitemap, stored.CrawlType);
            // Holds the sitemap's two URLs plus robots.txt and the sitemap itself. c.html, linked
            // from a.html, is absent because a sitemap crawl does not follow links.
            Assert.Equal(new[] { "/a.html", "/b.html", "/robots.txt", "/sitemap.xml" }, stored.Pages.Select(p => p.Path).OrderBy(p => p, StringComparer.Ordinal));
        }

        [Fact]
        public void CsvImporterReadsQuotedFieldsAndRefusesAFileWithoutTheUrlColumn()
        {
            string file = Path.Combine(folder, "links.csv");
            // The first data row has a quoted URL containing a comma. The second has doubled
            // quotes inside a quoted field, which should read back as say "hi".
            File.WriteAllText(file, "\"Linking page\",Title\r\n\"http://example.com/a,b\",x\r\nhttp://example.com/c,\"say \"\"hi\"\"\"\r\n");
            List<LinksCsvDescriptor> providers = LinksCsvDescriptor.GetKnownProviders();
            using (var importer = new CsvUrlImporterForm { FilePath = file, CsvDescriptor = providers.Single(p => p.UrlColumnHeader == "Linking page") })
            {
                HeadlessLoop.Post(() => importer.DefaultButton.PerformClick());
                importer.ShowModal();
                Assert.Equal(DialogResult.Ok, importer.DialogResult);
                // CsvRows[0] is the header row, so the first data row is at index 1.
                Assert.Equal(new[] { "http://example.com/a,b", "x" }, importer.CsvRows[1]);
                Assert.Equal("say \"hi\"", importer.CsvRows[2][1]);
            }
            // This descriptor looks for a URL column the file lacks. The default button is
            // expected to leave the dialog open, and Close then ends it with Cancel and no rows.
            using (var importer = new CsvUrlImporterForm { FilePath = file, CsvDescriptor = providers.Single(p => p.UrlColumnHeader == "URL") })
            {
                HeadlessLoop.Post(() =>
                {
                    importer.DefaultButton.PerformClick();
                    importer.Close();
                });
                importer.ShowModal();
                Assert.Equal(DialogResult.Cancel, importer.DialogResult);
                Assert.Null(importer.CsvRows);
            }
        }

        /// <summary>
        /// Fills the start URL and the session name in the new-crawl dialog and clicks Crawl, as
        /// the main window's NewCrawl command opens it.
        /// </summary>
        private static CrawlingSessionParameters NewCrawlParameters(string address)
        {
            using (var dialog = new NewCrawlFormView())
            {
                // The controller is built on the view before the modal loop, and
                // GetCrawlParameters reads from it after the dialog closes.
                var controller = new NewCrawlFormController(dialog);
                // A renderer gives an empty text box "", the stand-in null.
                foreach (var box in dialog.Children.OfType<TextControl>())
                    box.Text = box.Text ?? string.Empty;
                HeadlessLoop.Post(() =>
                {
                    dialog.AddressText = address;
                    dialog.SessionNameText = "local";
                    dialog.DefaultButton.PerformClick();
                });
                dialog.ShowModal();
                Assert.Equal(DialogResult.Ok, dialog.DialogResult);
                return controller.GetCrawlParameters();
            }
        }

        private static CrawlingSession StoredSession()
        {
            // A separate DBBuilder reads back what the crawl persisted, not the app's in-memory
            // sessions.
            var stored = new DBBuilder();
            Assert.True(stored.Init("crawls", false));
            // Assert.Single fails unless the folder holds exactly one session.
            return Assert.Single(stored.GetAllCrawlingSessions());
        }

        /// <summary>
        /// The crawl tab in a window beside the crawl progress window, wired to the tab as the
        /// docked tools wire it.
        /// </summary>
        private class CrawlTab : IDisposable, ITabForm
        {
            private readonly Form window;
            private readonly SiteFetcherDialogView view = new SiteFetcherDialogView();

            public CrawlTab(CrawlingSessionParameters parameters)
            {
                // The view reaches its hosting tab through TabForm, so this is set before the
                // controller is used.
                view.TabForm = this;
                Controller = (SiteFetcherDialogController)view.Controller;
                var progress = new CrawlProgressWindow();
                var progressController = new CrawlProgressWindowController(progress);
                // Both handlers are attached before the load call, so the first options and
                // progress events reach the progress window.
                Controller.SessionOptionsReady += (s, e) => progressController.SetContent(e.Item);
                Controller.CrawlProgressChanged += (s, e) => progressController.SetProgress(e);
                window = new Form { Content = new StackLayout { Items = { view, progress } } };
                window.Show();
                // Starting data goes in before SiteFetcherDialog_Load, which the tests rely on to
                // start the crawl.
                Controller.SetStartingData(parameters);
                Controller.SiteFetcherDialog_Load();
            }

            public SiteFetcherDialogController Controller { get; private set; }

            public void WaitForTheEnd()
            {
                WaitFor(() => Controller.CanClose);
            }

            public void WaitFor(Func<bool> done)
            {
                // A 30-second deadline keeps a stuck crawl from hanging the run. The final
                // assertion then fails instead.
                DateTime deadline = DateTime.Now.AddSeconds(30);
                while (!done() && DateTime.Now < deadline)
                {
                    // Pending UI work runs on each pass, so updates queued for the UI land before
                    // done() is checked again.
                    HeadlessLoop.RunPending();
                    Thread.Sleep(20);
                }
                // One last pump after the loop, so a condition met right at the deadline is still
                // seen.
                HeadlessLoop.RunPending();
                Assert.True(done());
            }

            public void Click(string text)
            {
                // The tab's own button, not the stop button of its hidden load progress.
                view.Children.OfType<Button>().Single(b => b.Text == text && !b.Parents.OfType<EtoFormGui.Controls.SplitProgress>().Any()).PerformClick();
            }

            public void Dispose()
            {
                // Stops a crawl that is still running and waits for it, so no crawl outlives the
                // test's window.
                if (!Controller.CanClose)
                {
                    Controller.StopCrawler();
                    WaitForTheEnd();
                }
                window.Close();
            }

            public string TabTitle { get; set; }

            public Eto.Drawing.Image TabImage
            {
                get { return null; }
            }

            public void CloseForm()
            {
            }

            public void SetStartingData(object data)
            {
            }

            public void OnTabLoad()
            {
            }

            /// <summary>
            /// Hands the hosted view to callers that go through ITabForm.
            /// </summary>
            public IView GetView()
            {
                return view;
            }
        }

        /// <summary>
        /// Serves every request of the local site by path. Paths not matched earlier get an HTML
        /// page titled with the path.
        /// </summary>
        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body;
            if (path == "/robots.txt")
            {
                body = "User-agent: *\nDisallow:\n";
            }
            else if (path == "/sitemap.xml")
            {
                // Absolute URLs built from root, so the sitemap lists only pages of this site.
                body = "<urlset xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\"><url><loc>" + root + "/a.html</loc></url><url><loc>" + root + "/b.html</loc></url></urlset>";
            }
            else if (path.StartsWith("/slow/", StringComparison.Ordinal))
            {
                // An endless chain of slow pages, for a crawl to stop while it runs.
                Thread.Sleep(200);
                // Substring(6) drops "/slow/". /slow/0 links to the relative "1", which resolves
                // to /slow/1, and so on without end.
                body = "<html><body><a href=\"" + (int.Parse(path.Substring(6)) + 1) + "\">next</a></body></html>";
            }
            else
            {
                // The root links a and b, and a links c. Any other path, such as b.html, gets a
                // page with no links.
                var links = new Dictionary<string, string> { { "/", "a.html b.html" }, { "/a.html", "c.html" } };
                string linked;
                links.TryGetValue(path, out linked);
                body = "<html><head><title>" + path + "</title></head><body>"
                    + string.Concat((linked ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(l => "<a href=\"" + l + "\">" + l + "</a>"))
                    + "</body></html>";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            // robots.txt goes out as plain text, and everything else as UTF-8 HTML.
            context.Response.ContentType = path == "/robots.txt" ? "text/plain" : "text/html; charset=utf-8";
            // The length is set from the encoded bytes, not the string length, before the body is
            // written.
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
