/*
 * Drives project and session management through their controllers and the Eto views, each test in
 * its own temporary projects folder. The constructor points the settings file and
 * DBBuilder.ProjectsPath into that folder, bootstraps the container and Eto, and records "open" as
 * the last project; Dispose deletes the folder recursively. Message-box answers and chosen paths
 * are queued with Script before the action that asks for them. The tests then check both the files
 * on disk and what the views list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.FrameworkForms;
using BrameVel.EtoFormGui.FrameworkForms.Options;
using BrameVel.Spider.DB.DBBuilder;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;
using Eto.Forms;
using Eto.Headless;
using Xunit;
using StartProjectForm = BrameVel.EtoFormGui.FrameworkForms.StartProjectForm;
using RecentProjectsGridView = BrameVel.EtoFormGui.Controls.RecentProjectsGridView;
using StartPageForm = BrameVel.EtoFormGui.Forms.StartPageForm;

namespace BrameVel.Tests
{
    /// <summary>
    /// Projects and sessions through their controllers and the program's own views on the Eto
    /// stand-in: the start dialog, the recent projects grid and the session manager.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class ProjectsViewsTests : IDisposable
    {
        // The recent projects grid's columns: name, date, then the rename, open and delete icons.
        private const int RenameColumn = 2, DeleteColumn = 4;
        /// <summary>
        /// Unique per test instance, so projects made by one test never show in another's grid.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bv-projects-" + Guid.NewGuid().ToString("N"));

        public ProjectsViewsTests()
        {
            // Created before the settings file and DBBuilder are pointed into it.
            Directory.CreateDirectory(folder);
            AppState.FilePath = Path.Combine(folder, "AppState.xml");
            DBBuilder.ProjectsPath = folder;
            IocContainer.Bootstrap();
            EtoSetup.Init();
            // Marks "open" as the project in use; the deletion test relies on this to find that
            // project protected.
            TheApp.Instance.AppState.LastProject = "open";
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds the controller in new-project mode, runs the dialog's load handler directly since
        /// the dialog is never shown, and types the name into its single text box; callers then
        /// click or inspect the default button.
        /// </summary>
        private static StartProjectFormController StartDialog(StartProjectForm dialog, string name)
        {
            var controller = new StartProjectFormController(dialog) { FsNameHelper = IocContainer.GetFileSystemNameHelper(), StartAs = StartProjectFormController.StartMode.NewStart };
            dialog.StartProjectForm_Load(null, EventArgs.Empty);
            dialog.Children.OfType<TextBox>().Single().Text = name;
            return controller;
        }

        [Fact]
        public void ProjectCreatedListedRenamedAndDeletedOnDisk()
        {
            using (var dialog = new StartProjectForm())
            {
                var start = StartDialog(dialog, "site");
                // Clicking the default button creates the project's database file, checked after
                // the dialog is disposed.
                dialog.DefaultButton.PerformClick();
                Assert.Equal("site", start.ProjectName);
            }
            Assert.True(File.Exists(DBBuilder.GetDBFile("site")));

            var grid = new RecentProjectsGridView();
            IRecentProjectsGridView view = grid;
            var projects = new RecentProjectsGridViewController(grid);
            projects.LoadProjectsGroup();
            Assert.Equal("site", view.GetProjectAtRow(0).Name);

            // The click on the rename column starts the edit; setting the row's project name and
            // ending the edit is what renames the file on disk.
            projects.gridRecentProjects_CellClick(0, RenameColumn);
            view.GetProjectAtRow(0).Name = "renamed";
            projects.EndEditCell();
            Assert.False(File.Exists(DBBuilder.GetDBFile("site")));
            Assert.True(File.Exists(DBBuilder.GetDBFile("renamed")));

            // Queued before the click, so the delete confirmation takes this answer.
            Script.Answer("Yes");
            projects.gridRecentProjects_CellClick(0, DeleteColumn);
            Assert.False(File.Exists(DBBuilder.GetDBFile("renamed")));
            Assert.Equal(0, view.GetRowsCount());
        }

        [Fact]
        public void ProjectOpenNowIsNotDeleted()
        {
            // Creates the project named "open", the one the constructor recorded as last opened.
            new DBBuilder().Init("open", false);
            var grid = new RecentProjectsGridView();
            var projects = new RecentProjectsGridViewController(grid);
            projects.LoadProjectsGroup();

            Script.Answer("Yes");
            projects.gridRecentProjects_CellClick(0, DeleteColumn);

            Assert.True(File.Exists(DBBuilder.GetDBFile("open")));
            // Null means the queued answer was taken, so a message box was shown although the file
            // was kept.
            Assert.Null(Script.TakeAnswer());
        }

        [Fact]
        public void BadProjectNameIsRefusedWithTheControllersMessage()
        {
            new DBBuilder().Init("site", false);
            using (var dialog = new StartProjectForm())
            {
                var start = StartDialog(dialog, "a:b");
                // The colon makes the name invalid, and the dialog disables its default button.
                Assert.False(dialog.DefaultButton.Enabled);

                string message;
                Assert.False(start.IsValidPrjName("a:b", out message));
                Assert.Equal(string.Format(Strings.StartProjectNameInvalid, "a:b"), message);
                // SITE differs from the existing project site only in case yet is refused as
                // existing, so the name check ignores case.
                Assert.False(start.IsValidPrjName("SITE", out message));
                Assert.Equal(string.Format(Strings.StartProjectNameExists, "SITE"), message);
            }
        }

        [Fact]
        public void ProjectsFolderChosenOnTheOptionsPageIsTheOneUsed()
        {
            var chosen = Path.Combine(folder, "chosen");
            using (var page = new ProjectsForm())
            {
                // Raised through HandlerProxy to run the page's load handler without showing it;
                // the page is not dirty right after loading.
                HandlerProxy.Raise(page, "OnLoad", EventArgs.Empty);
                Assert.False(page.IsDirty);
                // Queues the path the next chooser returns; the page's single button opens that
                // chooser.
                Script.File(chosen);
                page.Children.OfType<Button>().Single().PerformClick();
                Assert.True(page.IsDirty);

                var state = new AppState();
                page.UpdateState(state);
                Assert.Equal(chosen, state.ProjectsFolder);
                // UpdateState writes the choice to the given state and to the static
                // DBBuilder.ProjectsPath, which this class's constructor resets for the next test.
                Assert.Equal(chosen, DBBuilder.ProjectsPath);
            }
        }

        [Fact]
        public void SessionRenamedAndDeletedInTheManagerChangeTheProjectFile()
        {
            // Set only when no earlier test already set it, since TheApp.Instance is shared across
            // tests.
            if (TheApp.Instance.CommonUIHelper == null)
                TheApp.Instance.CommonUIHelper = BrameVel.EtoFormGui.Helpers.CommonUIHelper.Instance;
            var db = TheApp.Instance.TheDbBuilder;
            // Opens the project through the app's own builder; StoredNames later reads the file
            // through a separate builder.
            Assert.True(db.Init("sites", false));
            var first = new CrawlingSession { SessionName = "first", BaseUri = "http://a.example/" };
            var second = new CrawlingSession { SessionName = "second", BaseUri = "http://b.example/" };
            db.StoreItem(new StorableItem(first, StorableItem.StoreOp.INSERT));
            db.StoreItem(new StorableItem(second, StorableItem.StoreOp.INSERT));
            // Reloads the session list from the project so both inserted sessions appear in it.
            TheApp.Instance.Sessions.Init();

            // The manager lists the sessions loaded from the project, not the objects stored.
            first = ((IEnumerable<CrawlingSession>)TheApp.Instance.Sessions).Single(s => s.SessionName == "first");
            second = ((IEnumerable<CrawlingSession>)TheApp.Instance.Sessions).Single(s => s.SessionName == "second");
            var view = new ManageSessionsFormView();
            var manager = (ManageSessionsFormController)view.Controller;
            view.CrawlSession = first;
            // RenameSession starts the rename; pending UI work runs before the name is changed on
            // the loaded object, and UpdateItem commits it to the file.
            manager.RenameSession();
            HeadlessLoop.RunPending();
            first.SessionName = "renamed";
            manager.UpdateItem(first);
            Assert.Equal(new[] { "renamed", "second" }, StoredNames());

            view.CrawlSession = second;
            Script.Answer("Yes");
            manager.RemoveSession();
            // Deletion finishes in the background; this polls the Deleting flag every 10 ms for at
            // most 500 rounds, about 5 seconds, before reading the file.
            for (int i = 0; i < 500 && TheApp.Instance.SessionDeletionHelper.Deleting; i++)
                Thread.Sleep(10);
            Assert.Equal(new[] { "renamed" }, StoredNames());
        }

        [Fact]
        public void StartPageShowsTheProjectJustCreated()
        {
            if (TheApp.Instance.CommonUIHelper == null)
                TheApp.Instance.CommonUIHelper = BrameVel.EtoFormGui.Helpers.CommonUIHelper.Instance;
            var db = TheApp.Instance.TheDbBuilder;
            db.Init("open", false);
            db.StoreItem(new StorableItem(new CrawlingSession { SessionName = "first", BaseUri = "http://a.example/" }, StorableItem.StoreOp.INSERT));
            TheApp.Instance.Sessions.Init();
            var page = new StartPageForm();
            // Hosted in a shown form before its load handler runs, as the main window hosts it.
            new Form { Content = page }.Show();
            HandlerProxy.Raise(page, "OnLoad", EventArgs.Empty);

            // A project switch as the main window makes it: load, then remember and list its sessions.
            db.Init("created", false);
            TheApp.Instance.AppState.LastProject = "created";
            // ReInitAll reloads the app for the new last project, and RunPending lets queued UI
            // updates reach the start page before the dump.
            TheApp.Instance.ReInitAll();
            HeadlessLoop.RunPending();

            string dump = Script.Dump();
            // The dump should show the new name in a text box, a grid row for it, and an
            // EmptyControlC2A line, the new project having no sessions.
            Assert.Contains("TextBox \"created\"", dump);
            Assert.Contains("| created |", dump);
            Assert.Contains("EmptyControlC2A\n", dump);
        }

        /// <summary>
        /// Reads the sessions back from the "sites" project file through a fresh DBBuilder, sorted
        /// by name, so the assertions see what was written to disk and not the in-memory list.
        /// </summary>
        private static string[] StoredNames()
        {
            var stored = new DBBuilder();
            stored.Init("sites", false);
            return stored.GetAllCrawlingSessions().Select(s => s.SessionName).OrderBy(n => n).ToArray();
        }
    }
}
