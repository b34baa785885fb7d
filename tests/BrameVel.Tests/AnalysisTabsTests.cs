/*
 * Integration tests that open each analysis tab headlessly over an in-memory session and check
 * what its grid or text shows. The constructor gives each test its own temp folder for the
 * settings file and projects, bootstraps the container, and initialises the GUI helper the tabs
 * post results through. Dispose deletes the folder. Open follows the real tab setup: starting
 * data, asynchronous loading, then the tab-page wrapper. Run starts the load and pumps the
 * headless loop until the controller raises DataLoadedInUI. Results are read back through the view
 * interfaces, or through Dump, which renders a shown control to text for substring checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using BrameVel.BL;
using BrameVel.BL.Descriptors;
using BrameVel.BL.Filters;
using BrameVel.BL.Links;
using BrameVel.EtoFormGui.Forms;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Links;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using Eto.Headless;
using Xunit;
using CustomFiltersEditor = BrameVel.EtoFormGui.Controls.CustomFiltersEditor;

namespace BrameVel.Tests
{
    /// <summary>
    /// The tabs that analyse a session, each opened on the Eto stand-in with its controller over a
    /// session made here whose pages break a rule: the tab lists the page under that rule. The
    /// settings file is static, so the tests share the projects-folder collection.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class AnalysisTabsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bv-tabs-" + Guid.NewGuid().ToString("N"));
        private readonly CrawlingSession session = new CrawlingSession { BaseUri = "http://ex.com/", Domain = "ex.com", SessionName = "s" };

        public AnalysisTabsTests()
        {
            EtoSetup.Init();
            Directory.CreateDirectory(folder);
            AppState.FilePath = Path.Combine(folder, "AppState.xml");
            // Projects and settings both go to the per-test folder, which Dispose deletes.
            DBBuilder.ProjectsPath = folder;
            BrameVel.WinFormGui.IocContainer.Bootstrap();
            TheApp.Instance.CommonUIHelper = BrameVel.EtoFormGui.Helpers.CommonUIHelper.Instance;
            // The tabs post their results to the context the GUI's helper takes on first use:
            // the test thread's.
            BrameVel.EtoFormGui.SafeEtoGui.Init();
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The default title is one the tests expect to break no title rule, so each page is listed
        /// only under the rule a test targets.
        /// </summary>
        private CrawledPage Page(string path, string html = "<html><body></body></html>", string title = "A title long enough to pass")
        {
            var page = new CrawledPage
            {
                UriLeftPart = "http://ex.com", Path = path, StatusCode = HttpStatusCode.OK, PageType = EnumPageType.Html,
                Content = Encoding.UTF8.GetBytes(html), Title = title
            };
            session.AddPage(page);
            return page;
        }

        /// <summary>
        /// Runs the work the action starts as the tab's page does: the data are read and analysed
        /// off the UI thread, then shown by work posted to it, which runs here.
        /// </summary>
        private static void Run(TabFormView view, Action start)
        {
            bool shown = false;
            // Attached before start() so a load that finishes at once still sets shown. Detached
            // afterwards so later runs on the same view don't flip a stale flag.
            EventHandler handler = (s, e) => shown = true;
            ((TabFormController)view.Controller).DataLoadedInUI += handler;
            start();
            var watch = Stopwatch.StartNew();
            while (!shown && watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                HeadlessLoop.RunPending();
                Thread.Sleep(10);
            }
            ((TabFormController)view.Controller).DataLoadedInUI -= handler;
            // One more pump runs anything posted after the event, before the caller reads the
            // view; the test fails if nothing was shown within 30 seconds.
            HeadlessLoop.RunPending();
            Assert.True(shown);
        }

        /// <summary>
        /// Opens the tab on the starting data in a tab page, as RightPanel does.
        /// </summary>
        private static void Open(TabFormView view, object startingData)
        {
            var controller = (TabFormController)view.Controller;
            controller.SetStartingData(startingData);
            // Set before the tab loads, so OnTabLoad takes the asynchronous path that Run waits
            // on.
            controller.DataLoadsAsynchronically = true;
            var tab = DockedToolsForm.FillComplexTabForm(DockedToolsForm.CreateEmptyTabForm(null, "Tab"), view);
            Run(view, tab.OnTabLoad);
        }

        private static IEnumerable<CrawledPage> Pages(System.Collections.IList rows)
        {
            // Grids hold either pages or page-with-count rows; both are reduced to pages so tests
            // can compare them with the pages they made.
            return rows.Cast<object>().Select(r => r as CrawledPage ?? ((CrawledPageCounter)r).Page);
        }

        [Fact]
        public void HtmlSuggestionsListThePageWithoutTitle()
        {
            var untitled = Page("/a", title: null);
            var titled = Page("/b");
            var form = new HtmlSuggestionsForm();
            Open(form, session);

            var listed = Pages(((ISuggestionGridPView)form.GetSuggGridMissingTitle().View).GetCrawledPages());
            Assert.Equal(new[] { untitled }, listed);
        }

        [Fact]
        public void UrlSuggestionsListTheTooLongUrlWithItsLength()
        {
            var longUrl = Page("/" + new string('a', 130));
            Page("/short");
            var form = new UrlSuggestionsForm();
            Open(form, session);

            var rows = ((ISuggestionGridView)form.GetSuggGridUrlTooLong().View).GetCrawledPages();
            Assert.Equal(new[] { longUrl }, Pages(rows));
            // Row 0 is a count row whose Count is expected to equal the page's full URL length.
            Assert.Equal(longUrl.Url.Length, ((CrawledPageCounter)rows[0]).Count);
        }

        [Fact]
        public void PerfSuggestionsListThePageOverTheSizeLimit()
        {
            // The page sizes, 150 and 10 times 1024 bytes, sit on either side of a limit of 100
            // KB.
            TheApp.Instance.AppState.PerfCriteriaPageSizeLimit = 100;
            var big = Page("/big");
            big.Bytes = 150 * 1024;
            Page("/small").Bytes = 10 * 1024;
            var form = new PerfSuggestionsForm();
            Open(form, session);

            Assert.Equal(new[] { big }, Pages(((ISuggestionGridView)form.GetSuggGridPageSize().View).GetCrawledPages()));
        }

        [Fact]
        public void InternationalSuggestionsListThePageWhoseHrefLangMissesItself()
        {
            var en = Page("/en");
            Page("/fr");
            // en's only hreflang points to /fr and none points to itself.
            en.HRefLangs.Add(new HRefLangDescriptor { HRefLang = "fr", HRef = "http://ex.com/fr", IsMeta = true, SourcePage = en });
            var form = new InternationalSuggestionsForm();
            Open(form, session);

            Assert.Contains(en, Pages(((ISuggestionGridPView)form.GetSuggGridNotSelfReferringHRefLang().View).GetCrawledPages()));
        }

        [Fact]
        public void AnalyticsSuggestionsListThePageWithoutCode()
        {
            var without = Page("/none");
            Page("/with", "<html><head><script>ga('create', 'UA-1234567-1');</script></head><body></body></html>");
            var form = new GASuggestionsForm();
            Open(form, session);

            Assert.Equal(new[] { without }, Pages(((ISuggestionGridPView)form.GetSuggGridMissingGACode().View).GetCrawledPages()));
        }

        [Fact]
        public void ReadabilityScoresThePagesText()
        {
            var page = Page("/r", "<html><body><p>The cat sat on the mat. It was a sunny day and the cat was happy.</p></body></html>");
            var form = new ReadabilityForm();
            Open(form, session);
            // A click on the Words column before any computation has no histogram to show.
            var columns = ((BrameVel.EtoFormGui.Controls.DataGridViewEx.DataGridViewExView)((IReadabilityFormView)form).GetDataGridViewExView()).Columns;
            ((ReadabilityFormController)form.Controller).CellEnter(columns.IndexOf(columns.OfType<BrameVel.EtoFormGui.Controls.DataGridViewEx.GridColumnEx>().Single(c => c.Name == "colWords")), null);
            // The readability computation is a second load, and it raises DataLoadedInUI again.
            Run(form, ((ReadabilityFormController)form.Controller).Compute);

            var row = Assert.Single(((IReadabilityFormView)form).GetDataGridViewExView().GetAllItems().Cast<ReadabilityItem>());
            Assert.Same(page, row.Page);
        }

        [Fact]
        public void DataExtractionShowsTheExtractedValueUnderTheRenamedExpression()
        {
            Page("/x", "<html><body><h1>Hello world</h1></body></html>");
            var form = new DataExtractionForm();
            Open(form, session);
            var controller = (DataExtractionFormController)form.Controller;
            // A new expression is created and edited in place: its XPath picks the h1 text, and
            // its name becomes the column heading seen in the dump.
            controller.NewButton();
            controller.SelectedExpression.Value = "//h1";
            controller.SelectedExpression.Name = "Heading";
            Run(form, controller.ApplyExpression2);

            string dump = Dump(form);
            // The dump renders the row as pipe-separated cells: URL, title, then the extracted
            // value.
            Assert.Contains("| http://ex.com/x | A title long enough to pass | Hello world", dump);
            Assert.Contains("- Heading\n", dump);

            // With the stored sets unreadable, a new set can't be saved and stays unsaved.
            ((IDataExtractionFormView)form).ExpressionSets = null;
            controller.NewColumnsSet();
            controller.SaveColumnsSet();
            Assert.True(controller.isDirty);
        }

        [Fact]
        public void LinksInspectorListsThePageLinkingToTheUrl()
        {
            var linking = Page("/from");
            linking.Links.Add(new LinkDescriptor { HRef = "http://other.com/target", LinkType = EnumLinkType.Anchor, SourcePage = linking });
            Page("/plain");
            var form = new LinksInspectorForm();
            // The link goes to another host, so the page is found by an exact match on the link
            // target, not on a crawled page.
            Open(form, new LinkInspectorStartData(session, new LinkFinderParams { UrlToMatch = new Uri("http://other.com/target"), MatchType = EnumMatchType.ExactMatch }));

            Assert.Equal(new[] { linking }, Pages(((ILinksInspectorFormView)form).GetSuggGridMatchingPages().GetCrawledPages()));
        }

        [Fact]
        public void ImagesInspectorListsTheImageWithThePageUsingIt()
        {
            var gallery = Page("/gallery");
            gallery.Images.Add(new ImgDescriptor { Src = "/logo.png", SourcePage = gallery });
            var form = new ImagesInspectorForm();
            Open(form, session);

            var image = form.GetDataGridViewExView().GetRows<ImgDescriptor>().Single();
            // The relative src is expected to resolve against the page's host.
            Assert.Equal("http://ex.com/logo.png", image.AbsoluteUrl);
            Assert.Same(gallery, image.SourcePage);
        }

        [Fact]
        public void SitemapWrittenHoldsTheCheckedPages()
        {
            Page("/");
            Page("/about");
            Page("/gone").StatusCode = HttpStatusCode.NotFound;
            var form = new SitemapCreate();
            Open(form, session);
            string file = Path.Combine(folder, "sitemap.xml");
            // The export writes to the path given here, which the test then loads.
            Script.File(file);
            ((SitemapCreateController)form.Controller).DoExport();

            // Only the two 200 pages are expected, read as loc elements in the sitemaps.org 0.9
            // namespace; the 404 page is left out.
            var urls = XDocument.Load(file).Descendants(XName.Get("loc", "http://www.sitemaps.org/schemas/sitemap/0.9")).Select(e => e.Value);
            Assert.Equal(new[] { "http://ex.com/", "http://ex.com/about" }, urls);
        }

        [Fact]
        public void StoredRobotsTxtFetchedHasNoNotFetchedNotice()
        {
            var robots = Page("/robots.txt", "User-agent: *\nDisallow: /private/\n");
            robots.PageType = EnumPageType.Robots;
            BrameVel.Spider.IocContainer.Bootstrap();
            var form = new ViewRobotsTxtForm();
            Open(form, session);

            string dump = Dump(form);
            Assert.Contains("TextBox \"200 OK\"", dump);
            // The status box is expected to show 200 OK, and the not-fetched notice is present but
            // hidden.
            Assert.Contains("has not been fetched.\" (hidden)", dump);
        }

        [Fact]
        public void CustomFilterMadeInTheTabSelectsThePage()
        {
            var cats = Page("/cats", title: "All about cats");
            Page("/dogs", title: "All about dogs");
            var form = new FilterCustomForm();
            var controller = (FilterCustomFormController)form.Controller;
            controller.DataLoadsAsynchronically = true;
            // Unlike Open, this tab is filled as a custom tab page and shown in a window before
            // loading, which loads the filter editor the rows are added to.
            var tab = DockedToolsForm.CreateEmptyTabPage(null, "Tab");
            tab.FillCustomTabPage(form, form);
            CommandEventArgs applied = null;
            EventHandler<CommandEventArgs> handler = (s, e) => applied = e;
            var window = Show(form);
            Run(form, tab.OnTabLoad);
            controller.NewFilter();
            // The title "All about cats" is expected to match CATS, so Contains ignores case here.
            AddRow(form.Children.OfType<CustomFiltersEditor>().Single(), QuerableProperty.Title, ExpressionOperator.Contains, "CATS");
            // Attached only around ApplyFilter, so the captured arguments come from the command it
            // raises.
            TheApp.Instance.Commands.CommandInvoked += handler;
            controller.ApplyFilter();
            TheApp.Instance.Commands.CommandInvoked -= handler;
            window.Close();

            Assert.Equal(CommandType.ViewTabular, applied.CommandType);
            // The captured filter, re-run over the session, is expected to select only the cats
            // page.
            Assert.Equal(new[] { cats }, new CustomFilterTrait(applied.CustomFilter).GetFilteredPages(session.Pages, null));
        }

        [Fact]
        public void CustomFilterRowWithAnInvalidPatternIsNotAdded()
        {
            var editor = new CustomFiltersEditor();
            var filter = new CustomFilter { IsAnd = true };
            var window = Show(editor);
            editor.BindIt(filter);
            // An unclosed group is not a valid regular expression, so the row is expected to be
            // rejected and Save to return false.
            AddRow(editor, QuerableProperty.Url, ExpressionOperator.MatchesRegex, "(unclosed");
            window.Close();

            Assert.Empty(filter.ExpressionList);
            Assert.False(editor.Save());
        }

        /// <summary>
        /// Adds a criteria row as the editor's buttons and fields do.
        /// </summary>
        private static void AddRow(ICustomFiltersEditorView editor, QuerableProperty property, ExpressionOperator op, string value)
        {
            // Same order as a user would follow: add, fill the property, operator and value, then
            // update to commit the row.
            var buttons = editor.GetCustomFilterRowEditButtonSetController();
            buttons.btnAddNew_Click();
            editor.PropertySelectedValue = property;
            editor.OperatorSelectedValue = op;
            editor.TxtValueText = value;
            buttons.btnUpdate_Click(EventArgs.Empty);
        }

        /// <summary>
        /// Shows the control in a window, which loads it.
        /// </summary>
        private static Eto.Forms.Form Show(Eto.Forms.Control control)
        {
            var window = new Eto.Forms.Form { Content = control };
            window.Show();
            HeadlessLoop.RunPending();
            return window;
        }

        /// <summary>
        /// Shows the control so there is a window to render, dumps the headless UI as text, then
        /// closes the window; callers search the text for substrings.
        /// </summary>
        private static string Dump(Eto.Forms.Control view)
        {
            var window = Show(view);
            string text = Script.Dump();
            window.Close();
            return text;
        }
    }
}
