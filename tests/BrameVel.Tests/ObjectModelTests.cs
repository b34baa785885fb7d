/*
 * Exercises the application object against a temporary folder. The settings file is written and
 * read back, and broken XML falls back to defaults. The edition mediator follows whether the
 * subscription is still valid. The command bus passes its arguments to a subscriber, and removing
 * a project deletes its database file. The constructor points the static settings and projects
 * paths at a fresh folder for each test, and Dispose deletes that folder with everything in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrameVel.BL.Sites;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The application object: the settings file, the edition chosen from the subscription, the
    /// command bus and the projects of the projects folder. The settings file and the projects
    /// folder are static, so the tests share the projects-folder collection.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class ObjectModelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bv-objmodel-" + Guid.NewGuid().ToString("N"));

        public ObjectModelTests()
        {
            Directory.CreateDirectory(folder);
            AppState.FilePath = Path.Combine(folder, "AppState.xml");
            DBBuilder.ProjectsPath = folder;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AppStateSavedReadsBack()
        {
            var expire = new DateTime(2030, 1, 2);
            var state = new AppState
            {
                Language = "fr-FR",
                LastProject = "site",
                OpenStartPage = false,
                Subscription = new ProPaidSubscription { Edition = Edition.ProTrial, Expire = expire, LicenseSerialNumber = "S-1" },
                UserExtensions = new List<string> { "pdf" },
                AdministeredSites = new[] { new AdministeredSite { BaseUrl = "http://example.com/" } },
                Grids = new List<Grid> { new Grid { GridName = "g", GridProfiles = new List<GridProfile> { new GridProfile { GridColumns = new List<GridColumn> { new GridColumn { ColumnName = "c", DisplayIndex = 2 } } } } } }
            };
            state.Save();

            var read = AppState.Load();
            Assert.Equal("fr-FR", read.Language);
            Assert.Equal("site", read.LastProject);
            Assert.False(read.OpenStartPage);
            // Never set by the test, yet it comes back true.
            Assert.True(read.OpenLastProject);
            Assert.Equal(Edition.ProTrial, read.Subscription.Edition);
            Assert.Equal(expire, read.Subscription.Expire);
            Assert.Equal(new[] { "pdf" }, read.UserExtensions);
            Assert.Equal("http://example.com/", read.AdministeredSites.Single().BaseUrl);
            Assert.Equal(2, read.Grids[0].GridProfiles[0].GridColumns[0].DisplayIndex);
        }

        [Fact]
        public void UnreadableAppStateGivesDefaults()
        {
            // Plain text where XML is expected: Load returns a state with defaults instead of
            // failing.
            File.WriteAllText(AppState.FilePath, "not xml");

            var read = AppState.Load();

            Assert.Null(read.LastProject);
            Assert.True(read.OpenStartPage);
            Assert.Null(read.Subscription);
        }

        [Fact]
        public void ExpiredTrialRunsAsCommunityEdition()
        {
            var trial = new ProPaidSubscription { Edition = Edition.ProTrial, Expire = DateTime.Now.AddDays(1), LicenseSerialNumber = "S-1" };
            // The subscription goes on the shared TheApp state before the container is
            // bootstrapped.
            TheApp.Instance.AppState.Subscription = trial;
            IocContainer.Bootstrap();
            // Each read of the edition comes after a reset, so the mediator is built afresh from
            // the subscription as it is at that moment.
            IocContainer.ResetEditionMediatorSingleton();
            Assert.Equal(Edition.ProTrial, IocContainer.GetEditionMediator().EditionEnum);

            // Moving Expire one day into the past makes the same trial object invalid.
            trial.Expire = DateTime.Now.AddDays(-1);
            Assert.False(trial.IsValid());
            IocContainer.ResetEditionMediatorSingleton();

            var community = IocContainer.GetEditionMediator();
            // With no valid subscription the mediator falls back to Community, which marks
            // exported reports as draft and caps the URL count below 150000.
            Assert.Equal(Edition.Community, community.EditionEnum);
            Assert.True(community.ReportsExportedAsDraft);
            Assert.True(community.MaxUrlNumber < 150000);
            // TheApp is shared, so the subscription is cleared for the tests that follow.
            TheApp.Instance.AppState.Subscription = null;
        }

        [Fact]
        public void CommandBusDeliversTheCommandWithItsArguments()
        {
            var session = new CrawlingSession();
            var filter = new CustomFilter();
            CommandEventArgs received = null;
            EventHandler<CommandEventArgs> handler = (s, e) => received = e;
            TheApp.Instance.Commands.CommandInvoked += handler;

            // The handler already has the args when Invoke returns, so delivery happens within the
            // call; the -1 passed comes back as TotPages.
            TheApp.Instance.Commands.Invoke(CommandType.ViewTabular, session, null, StartProjectFormController.StartMode.LoadProject, null, null, null, -1, filter);
            // Unsubscribed so that later commands on the shared bus don't reach this test's
            // handler.
            TheApp.Instance.Commands.CommandInvoked -= handler;

            Assert.Equal(CommandType.ViewTabular, received.CommandType);
            Assert.Same(session, received.CrawlingSession);
            Assert.Same(filter, received.CustomFilter);
            Assert.Equal(-1, received.TotPages);
        }

        [Fact]
        public void ProjectRemovedFromTheCollectionLosesItsFile()
        {
            // Init makes each project's database file in the projects folder, and Bootstrap then
            // loads the projects from it.
            Assert.True(new DBBuilder().Init("kept", false));
            Assert.True(new DBBuilder().Init("gone", false));
            IocContainer.Bootstrap();

            var projects = TheApp.Instance.Projects;
            // Removing a project from the collection deletes its file as well as its entry.
            projects.Remove(projects.Single(p => p.Name == "gone"));

            Assert.False(File.Exists(DBBuilder.GetDBFile("gone")));
            Assert.Equal(new[] { "kept" }, TheApp.Instance.Projects.Select(p => p.Name));
        }
    }
}
