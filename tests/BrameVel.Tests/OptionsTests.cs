/*
 * Drives the options pages through their controllers with the Eto application set up headless, and
 * follows each change to where it must land. The threshold page is saved by the dialog's OK, and
 * ignored extensions must reach a real crawl of a local site. OK on a dialog opened on one page
 * must leave the other settings alone. An account added twice must be listed once, and the
 * language menu must report the choice. The constructor points the settings file at a fresh folder
 * and bootstraps the container, and the two private classes serve as the views the controllers ask
 * for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using BrameVel.EtoFormGui.CultureSettings;
using BrameVel.EtoFormGui.FrameworkForms.Options;
using BrameVel.Spider;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.FrameworkForms.Options;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using Eto.Forms;
using Eto.Headless;
using Xunit;
using ExtensionDescriptor = BrameVel.WinFormGui.FrameworkForms.Options.IgnoreExtensionsFormController.ExtensionDescriptor;
using PnlForms = BrameVel.WinFormGui.FrameworkForms.OptionsDialogController.PnlForms;

namespace BrameVel.Tests
{
    /// <summary>
    /// The options pages with their controllers on the Eto stand-in, saved the way the options
    /// dialog's OK does, and the language menu. The settings file is static: the tests share the
    /// projects-folder collection.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class OptionsTests : IDisposable
    {
        /// <summary>
        /// A new folder per test instance, under the temp path.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bv-options-" + Guid.NewGuid().ToString("N"));

        public OptionsTests()
        {
            EtoSetup.Init();
            Directory.CreateDirectory(folder);
            AppState.FilePath = Path.Combine(folder, "AppState.xml");
            BrameVel.WinFormGui.IocContainer.Bootstrap();
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ThresholdChangedAndSavedIsReadBackAndCancelKeepsIt()
        {
            AppState state = TheApp.Instance.AppState;
            // Set in memory only; the page has to pick it up when it loads.
            state.HtmlCriteriaMaxTitleLength = 70;
            int urlLimit = state.UrlCriteriaUrlTooLongLimit;
            // Pages gives the controller the two threshold forms and null for every other page.
            var controller = new OptionsDialogController(new Pages());
            // The dialog tags its pages with its own names; both reach the page. It makes every
            // page, and only the one shown loads.
            var html = (ThresholdsHtmlSuggForm)controller.GetNodeForm(PnlForms.pnlHtmlSuggThresolds.ToString());
            Assert.IsType<ThresholdsUrlSuggForm>(controller.GetNodeForm(PnlForms.ThresholdsUrlSugg.ToString()));
            // Load fills the page from the settings, so it shows the 70 set above.
            Load(html);
            Assert.Equal(70, html.NudMaxTitleLenghtValue);
            html.NudMaxTitleLenghtValue = 55;
            // OK writes the page into the state and saves it to the settings file that
            // AppState.Load reads below.
            controller.btnOK_Click();

            AppState read = AppState.Load();
            Assert.Equal(55, read.HtmlCriteriaMaxTitleLength);
            // A value no page changed is saved as it was.
            Assert.Equal(urlLimit, read.UrlCriteriaUrlTooLongLimit);

            // Cancel: the edit of a dialog closed without OK stays in its page.
            var again = (ThresholdsHtmlSuggForm)new OptionsDialogController(new Pages()).GetNodeForm(PnlForms.ThresholdsHtmlSugg.ToString());
            Load(again);
            again.NudMaxTitleLenghtValue = 90;
            // The 90 reaches neither the in-memory state nor the file.
            Assert.Equal(55, state.HtmlCriteriaMaxTitleLength);
            Assert.Equal(55, AppState.Load().HtmlCriteriaMaxTitleLength);
        }

        [Fact]
        public void IgnoredExtensionSavedIsSkippedByTheNextCrawl()
        {
            // A user extension already in the settings, which the controller lists on load.
            TheApp.Instance.AppState.UserExtensions = new List<string> { ".zip" };
            var view = new ExtensionList();
            var controller = new IgnoreExtensionsFormController(view);
            controller.OnLoad();
            // An upper-case .PDF is added to the view, yet doc.pdf must still be skipped, so
            // matching ignores case.
            view.Insert(0, new ExtensionDescriptor(".PDF", true));
            // UpdateState copies the view's list into the state and Save writes it. The crawler
            // then takes the extensions from a fresh Load, so they pass through the file.
            controller.UpdateState(TheApp.Instance.AppState);
            TheApp.Instance.AppState.Save();

            var requested = new List<string>();
            using (var site = new LocalSite(context =>
            {
                // The handler runs on the site's thread while the test reads the list on its own,
                // hence the lock.
                lock (requested)
                {
                    requested.Add(context.Request.Url.AbsolutePath);
                }
                // Every path gets the same page, which links to one HTML file, one PDF and one
                // ZIP.
                byte[] body = Encoding.UTF8.GetBytes("<html><body><a href=\"a.html\">a</a><a href=\"doc.pdf\">doc</a><a href=\"file.zip\">zip</a></body></html>");
                context.Response.ContentType = "text/html";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }))
            {
                string root = site.Root + "/";
                var crawler = new SiteCrawler { ExtensionsToSkip = AppState.Load().UserExtensions.ToArray() };
                // The crawl runs inside the using block, so the site answers for as long as the
                // crawl lasts.
                crawler.CrawlSite(CrawlingSessionParameters.CreateGeneric(new Uri(root)));
            }
            // The HTML link is fetched, which shows the crawl followed links; neither the PDF nor
            // the ZIP link is ever requested.
            Assert.Contains("/a.html", requested);
            Assert.DoesNotContain("/doc.pdf", requested);
            Assert.DoesNotContain("/file.zip", requested);
        }

        [Fact]
        public void OkOnTheDialogOpenedOnTheBingPageKeepsTheProjectsSettings()
        {
            AppState state = TheApp.Instance.AppState;
            // Both are set to true, so a save from the Projects page, which is never loaded here,
            // would show up as a change.
            state.OpenLastProject = state.OpenStartPage = true;
            // As the grid's "Add Bing data" opens it without a key: the Projects page is never shown.
            using (var dialog = new BrameVel.EtoFormGui.FrameworkForms.OptionsDialog { InitialForm = PnlForms.BwtKey })
            {
                // Post queues the click on OK, which runs once ShowModal starts the loop.
                HeadlessLoop.Post(() => dialog.DefaultButton.PerformClick());
                dialog.ShowModal();
            }

            // OK must leave the project settings it never showed as they were.
            Assert.True(state.OpenLastProject);
            Assert.True(state.OpenStartPage);
        }

        [Fact]
        public void GoogleAccountAddedTwiceIsListedOnce()
        {
            var accounts = TheApp.Instance.AppState.ApiKeys.GscTokens;
            // Starts from no accounts, so the single asserts count just what this test adds.
            accounts.Clear();
            var switcher = new BrameVel.EtoFormGui.Controls.GwtAccountSwitcher();
            // A free port for the local Google API server; the Webmaster Tools base URL is pointed
            // at it before any click.
            int port = LocalSite.FreePort();
            using (var google = new GoogleApi.GoogleApiStandIn(port))
            {
                google.Start();
                BrameVel.BL.GWT.WebmasterToolsService.BaseUrl = "http://127.0.0.1:" + port + "/";
                // "Add an account" twice, the sign-in passing through the stand-in's one account each time.
                for (int i = 0; i < 2; i++)
                    HandlerProxy.Raise(switcher.Children.OfType<LinkButton>().Single(), "OnClick", EventArgs.Empty);
            }

            // The same account added twice is stored once and shown once in the drop-down.
            Assert.Equal("tester@example.com", Assert.Single(accounts).EMail);
            Assert.Equal("tester@example.com", Assert.Single(switcher.Children.OfType<DropDown>().Single().Items).Text);
        }

        [Fact]
        public void LanguageMenuOffersOnlyLanguagesWithTextsAndReportsTheChoice()
        {
            var menu = new LanguageMenuItem();
            var items = menu.Items.Cast<RadioMenuItem>().ToList();
            // Seven languages are listed, but only en and de are enabled, and each item's Tag
            // holds its CultureInfo.
            Assert.Equal(7, items.Count);
            Assert.Equal(new[] { "en", "de" }, items.Where(i => i.Enabled).Select(i => ((System.Globalization.CultureInfo)i.Tag).Name));
            RadioMenuItem english = items.First(i => i.Enabled);
            Assert.True(english.Checked);

            System.Globalization.CultureInfo chosen = null;
            menu.LanguageChanged += (s, e) => chosen = menu.ChosenCulture;
            // Clicking the item that is already checked still raises LanguageChanged, with
            // ChosenCulture set by then.
            english.PerformClick();
            Assert.Equal("en", chosen.Name);
        }

        /// <summary>
        /// Loads the page as a platform does when its dialog shows it (the stand-in loads no
        /// control).
        /// </summary>
        private static void Load(Control page)
        {
            // HandlerProxy.Raise calls the page's OnLoad by name with empty args.
            HandlerProxy.Raise(page, "OnLoad", EventArgs.Empty);
        }

        /// <summary>
        /// The options dialog's page getters; the pages not yet in the build give none.
        /// </summary>
        private class Pages : IOptionsDialogView
        {
            public void RemoveLaunchPerfSugg() { }
            /// <summary>
            /// Each call makes a new page, so every controller gets its own forms.
            /// </summary>
            public IOptionsForm GetThresholdsHtmlSuggForm() => new ThresholdsHtmlSuggForm();
            public IOptionsForm GetThresholdsUrlSuggForm() => new ThresholdsUrlSuggForm();
            /// <summary>
            /// The controller is handed null for each page this class doesn't build.
            /// </summary>
            public IOptionsForm GetProjectsForm() => null;
            public IOptionsForm GetRecentUrlsForm() => null;
            public IOptionsForm GetScreenshotOptionsForm() => null;
            public IOptionsForm GetIgnoreParametersForm() => null;
            public IOptionsForm GetIgnoreExtensionsForm() => null;
            public IOptionsForm GetInterractiveCrawlViewForm() => null;
            public IOptionsForm GetCredentialsForm() => null;
            public IOptionsForm GetThresholdsPerfSuggForm() => null;
            public IOptionsForm GetGridCustomizationForm() => null;
            public IOptionsForm GetTelemetryForm() => null;
            public IOptionsForm GetProxySettingsOptionsForm() => null;
            public IOptionsForm GetMozscapeOptionsForm() => null;
            public IOptionsForm GetBwtOptionsForm() => null;
        }

        /// <summary>
        /// The extension list of the page, which waits for EtoApp to join the build.
        /// </summary>
        private class ExtensionList : List<ExtensionDescriptor>, IIgnoreExtensionsFormView
        {
            /// <summary>
            /// The view is the list itself, so the test's Insert and the controller's reads see the
            /// same items.
            /// </summary>
            public void AddExtensionDescriptor(ExtensionDescriptor extension) => Add(extension);
            public int CountExtensionDescriptors() => Count;
            public ExtensionDescriptor GetExtensionDescriptor(int index) => this[index];
            public void BindData() { }
            /// <summary>
            /// Never dirty, and its UpdateState does nothing: the controller's own UpdateState is
            /// what copies the list into the state.
            /// </summary>
            public bool IsDirty => false;
            public void UpdateState(AppState appState) { }
            public string Text => null;
            public void Dispose() { }
        }
    }
}
