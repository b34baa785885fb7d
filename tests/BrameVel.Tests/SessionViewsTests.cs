/*
 * Tests the session views on the headless Eto backend over an in-memory session whose constructor
 * adds three pages: a 200 home page, a 404 and a 301. OpenTabular opens the tabular view as the
 * crawl-session command does and pumps the headless loop until the grid holds the three rows. The
 * tests then check the grid, its column chooser, Excel export and tool windows, mostly through
 * Script.Dump of the rendered controls. File and message-box answers are queued before the action
 * that asks for them; Dispose closes every window left open and deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using BrameVel.BL.Descriptors;
using BrameVel.BL.Filters;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Forms;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using Eto.Forms;
using Eto.Headless;
using OfficeOpenXml;
using Xunit;
using HeadingsWindow = BrameVel.EtoFormGui.Tools.HeadingsWindow;
using HeadingsWindowController = BrameVel.WinFormGui.Tools.HeadingsWindowController;
using HttpIssuesWindow = BrameVel.EtoFormGui.Tools.HttpIssuesWindow;
using HttpIssuesWindowController = BrameVel.WinFormGui.Tools.HttpIssuesWindowController;
using NonCrawledWindow = BrameVel.EtoFormGui.Tools.NonCrawledWindow;
using NonCrawledWindowController = BrameVel.WinFormGui.Tools.NonCrawledWindowController;

namespace BrameVel.Tests
{
    /// <summary>
    /// The session views on the Eto stand-in, over a session made here: the tabular view with its
    /// grid, the grid's column chooser and Excel export, and a page's headings window. The settings
    /// file is static: the tests share the projects-folder collection.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class SessionViewsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bv-views-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Page adds every page to this one session; session.Pages[0] is the home page since the
        /// constructor adds it first.
        /// </summary>
        private readonly CrawlingSession session = new CrawlingSession
        {
            SessionName = "first", BaseUri = "http://ex.com/", Domain = "ex.com", StartDate = new DateTime(2026, 1, 2)
        };

        public SessionViewsTests()
        {
            EtoSetup.Init();
            Directory.CreateDirectory(folder);
            AppState.FilePath = Path.Combine(folder, "AppState.xml");
            BrameVel.WinFormGui.IocContainer.Bootstrap();
            // One success, one client error and one redirect, added in the row order the export
            // test expects.
            Page("/", 200, "Home");
            Page("/gone", 404, "Lost");
            Page("/old", 301, "Moved");
        }

        public void Dispose()
        {
            // ToList copies the list first, since closing a window may change HandlerProxy.Windows
            // during the loop.
            foreach (var window in HandlerProxy.Windows.ToList())
                window.Close();
            Directory.Delete(folder, true);
        }

        private CrawledPage Page(string path, int status, string title)
        {
            var page = new CrawledPage { UriLeftPart = "http://ex.com", Path = path, StatusCode = (HttpStatusCode)status, Title = title };
            session.AddPage(page);
            return page;
        }

        /// <summary>
        /// Opens the tabular view of the session in a window, as the crawl-session command does,
        /// and waits for its pages to load.
        /// </summary>
        private ViewTabularFormView OpenTabular(out DataGridViewExView grid)
        {
            var view = new ViewTabularFormView();
            var controller = (ViewTabularFormController)view.Controller;
            var tab = new SimpleTabForm(view, null, null);
            controller.SetStartingData(new CrawlingSessionHolder { CrawlingSession = session, TotPages = -1 });
            controller.SetSpecializedLocalText();
            // Loading runs in the background, which is why the loop below waits for the rows.
            controller.DataLoadsAsynchronically = true;
            new Form { Content = new TabControl { Pages = { tab } } }.Show();
            view.OnTabFormLoad();
            grid = (DataGridViewExView)view.GetDataGridViewExView();
            var until = DateTime.Now.AddSeconds(20);
            // Polls for up to 20 seconds, running pending UI work every 20 ms, until the three
            // pages are rows; the final RunPending flushes updates queued after the last check.
            while (grid.GetNumRows() < 3 && DateTime.Now < until)
            {
                HeadlessLoop.RunPending();
                Thread.Sleep(20);
            }
            HeadlessLoop.RunPending();
            return view;
        }

        private static GridColumnEx Column(DataGridViewExView grid, string name)
        {
            // Single throws if no column, or more than one, has that name.
            return grid.Columns.Cast<GridColumnEx>().Single(c => c.Name == name);
        }

        [Fact]
        public void TabularViewListsTheSessionPagesWithStatusAndTitle()
        {
            var view = OpenTabular(out var grid);

            // Rows must equal the session's pages in the same order.
            Assert.Equal(session.Pages, grid.GetRows<CrawledPage>());
            Assert.Contains("ex.com", view.TabTitle);
            Assert.Equal("Title", Column(grid, "colTitle").HeaderText);
            string dump = Script.Dump();
            Assert.Contains("| 404 |", dump);
            Assert.Contains("| Lost |", dump);
            Assert.Contains("| Moved |", dump);

            // Once the tab is closed, a later edition change no longer reaches its released view.
            ((BrameVel.WinFormGui.GuiInterfaces.IClosableForm)view).OnFormClosed();
            // The test passes if raising the event after the close throws nothing.
            TheApp.Instance.FireOnEditionChangedEvent();
        }

        [Fact]
        public void FindInAGridWithNoRowsFindsNothing()
        {
            OpenTabular(out var grid);
            // Rebinds to an empty list after loading, so the search runs over zero rows.
            grid.SortableBind(new List<CrawledPage>());

            // The search starts at row 0, column 0; only the false result is checked, not the out
            // values.
            Assert.False(grid.FindRow(false, false, 0, 0, "ex.com", out int row, out int col, out bool looped));
        }

        [Fact]
        public void ChoosingColumnsHidesTheColumn()
        {
            OpenTabular(out var grid);
            var title = Column(grid, "colTitle");
            Assert.True(title.Visible);
            int changed = 0;
            // Exactly one event is expected, for the one column unticked.
            grid.ColumnVisibilityChanged += (s, e) => changed++;

            using (var dialog = new GridColumsChoserDialog(grid))
            {
                // Created only for its wiring to the dialog; the instance is not kept.
                new GridColumsChoserDialogController(dialog, grid);
                // The chooser lists the grid's columns by their headers; the user unticks Title
                // and closes it with OK.
                HeadlessLoop.Post(() =>
                {
                    Assert.Contains("  Button \"OK\"", Script.Dump());
                    // FindIndex maps the header text to the chooser's position, and ToggleColumn
                    // unticks that entry.
                    dialog.ToggleColumn(grid.PickColumns.FindIndex(p => p.Text == "Title"));
                    dialog.DefaultButton.PerformClick();
                });
                dialog.ShowModal(grid);
                Assert.Equal(Eto.Forms.DialogResult.Ok, dialog.DialogResult);
            }

            Assert.False(title.Visible);
            Assert.Equal(1, changed);
        }

        [Fact]
        public void ExportToExcelHoldsTheGridRows()
        {
            OpenTabular(out var grid);
            string file = Path.Combine(folder, "pages.xlsx");
            // Queues the save path for the file dialog and No for the message box the export shows
            // afterwards.
            Script.File(file);
            Script.Answer("No");

            var export = grid.GetContextMenuItems().First(m => m != null && m.Text.StartsWith("Export to Excel"));
            export.PerformClick();

            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.First();
                // Row 1 holds the headers; columns are found by header text, so the test does not
                // depend on column order.
                var headers = Enumerable.Range(1, sheet.Dimension.End.Column).Select(c => sheet.Cells[1, c].Text).ToList();
                // IndexOf is zero-based and returns -1 when missing, so +1 gives a 1-based Excel
                // column or 0, which the next assertion rejects.
                int titleCol = headers.IndexOf("Title") + 1;
                int urlCol = headers.IndexOf("URL") + 1;
                Assert.True(titleCol > 0 && urlCol > 0, string.Join(",", headers));
                // Four rows: the header plus one per page.
                Assert.Equal(4, sheet.Dimension.End.Row);
                Assert.Equal(new[] { "Home", "Lost", "Moved" }, Enumerable.Range(2, 3).Select(r => sheet.Cells[r, titleCol].Text));
                // Row 3 is the second page, /gone.
                Assert.Equal("http://ex.com/gone", sheet.Cells[3, urlCol].Text);
            }
        }

        [Fact]
        public void ExportToAFolderThatIsNotThereShowsTheErrorInAMessageBox()
        {
            OpenTabular(out var grid);
            // A path inside a folder that is never created, so saving fails.
            Script.File(Path.Combine(folder, "missing", "pages.xlsx"));
            Script.Answer("Ok");

            grid.GetContextMenuItems().First(m => m != null && m.Text.StartsWith("Export to Excel")).PerformClick();

            // Null means the Ok answer was taken, so the failure reached a message box and did not
            // escape as an exception.
            Assert.Null(Script.TakeAnswer());
        }

        [Fact]
        public void HeadingsWindowListsThePageHeadings()
        {
            var page = session.Pages[0];
            // Two headings on the home page, at levels 1 and 2.
            page.Headings.Add(new HeadingDescriptor { HeadingNr = 1, HeadingType = 1, Content = "Welcome" });
            page.Headings.Add(new HeadingDescriptor { HeadingNr = 2, HeadingType = 2, Content = "News" });
            var window = new HeadingsWindow();
            var controller = new HeadingsWindowController(window);
            // Hosted as the tab's bottom tools host it.
            var tools = new CollapsibleTabControl(CollapsibleTabControl.DockType.Bottom);
            // Loads an embedded image from the Eto GUI assembly as the tab page's icon.
            var image = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_VSProject_css.png", typeof(HeadingsWindow).Assembly);
            tools.AddTabPage(new CustomTabPage(window, image) { TabTitle = window.LocalizedTitle }, true, true);
            new Form { Content = tools }.Show();

            // SetContent hands the page to the controller; RunPending applies the queued UI
            // updates before the dump.
            controller.SetContent(new PageHolder { Page = page });
            HeadlessLoop.RunPending();

            string dump = Script.Dump();
            Assert.Contains("| Welcome |", dump);
            Assert.Contains("| News |", dump);
            // The text boxes should show 2, the number of headings added, and the page's URL.
            Assert.Contains("TextBox \"2\"", dump);
            Assert.Contains("TextBox \"http://ex.com/\"", dump);
        }

        [Fact]
        public void IssuesAndNonCrawledWindowsListThePagesAsTheyAreFound()
        {
            var issues = new HttpIssuesWindow();
            var nonCrawled = new NonCrawledWindow();
            // Both windows share one shown form, so one dump covers them.
            new Form { Content = new StackLayout(issues, nonCrawled) }.Show();

            // As the crawl tab's issue and non-crawlable events hand them over.
            new HttpIssuesWindowController(issues).AddIssues(session.Pages);
            // Page also adds /blocked to the session, with status 0 and an empty title.
            new NonCrawledWindowController(nonCrawled).AddItems(new List<CrawledPage> { Page("/blocked", 0, "") });
            HeadlessLoop.RunPending();

            string dump = Script.Dump();
            // The issues window lists /gone and /old from the session's pages, and the non-crawled
            // window lists /blocked.
            Assert.Contains("| http://ex.com/gone |", dump);
            Assert.Contains("| http://ex.com/old |", dump);
            Assert.Contains("| http://ex.com/blocked |", dump);
        }
    }
}
