/*
 * Drives the administered-sites dialog headlessly against a local HTTP site whose response body is
 * whatever the served field holds when a request arrives. The constructor points the settings file
 * into a fresh temp folder, bootstraps the container and the Eto headless loop, and empties the
 * stored sites before re-initialising them, so the test starts with none. Dispose stops the site
 * and deletes the folder. The test saves the verification file to a path given through
 * Script.File. It then clicks Check twice: once while the site serves other text, expecting no
 * site, and once while it serves the saved file, expecting exactly one verified site.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using BrameVel.BL.Sites;
using BrameVel.EtoFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using Eto.Forms;
using Eto.Headless;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The administered-sites dialog on the Eto stand-in: a site is the user's once the file at the
    /// address given holds the verification file the dialog saved.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class AdministeredSitesTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bv-adm-" + Guid.NewGuid().ToString("N"));
        private readonly LocalSite site;
        /// <summary>
        /// Read on every request rather than captured once, so the test can change the body between
        /// the two checks; it stays empty until a test sets it.
        /// </summary>
        private string served = string.Empty;

        public AdministeredSitesTests()
        {
            Directory.CreateDirectory(folder);
            AppState.FilePath = Path.Combine(folder, "AppState.xml");
            BrameVel.WinFormGui.IocContainer.Bootstrap();
            EtoSetup.Init();
            HeadlessLoop.SetUiThread();
            TheApp.Instance.CommonUIHelper = BrameVel.EtoFormGui.Helpers.CommonUIHelper.Instance;
            // Nulled before Init so the test begins with no stored sites; the first assertion
            // tolerates the list staying null.
            TheApp.Instance.AppState.AdministeredSites = null;
            TheApp.Instance.AdministeredSites.Init();
            site = new LocalSite(context =>
            {
                byte[] body = Encoding.UTF8.GetBytes(served);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
        }

        public void Dispose()
        {
            site.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Clicks Check, then pumps the headless loop every 20 ms until the button is enabled
        /// again, which marks the end of the check. If that takes more than 20 seconds, the final
        /// assert fails.
        /// </summary>
        private static void Check(Dialog form)
        {
            var check = form.Children.OfType<Button>().Single(b => b.Text == "Check");
            check.PerformClick();
            var watch = Stopwatch.StartNew();
            do
            {
                Thread.Sleep(20);
                HeadlessLoop.RunPending();
            } while (!check.Enabled && watch.Elapsed < TimeSpan.FromSeconds(20));
            Assert.True(check.Enabled);
        }

        [Fact]
        public void SiteServingTheSavedVerificationFileIsVerifiedAndAnotherFileIsNot()
        {
            string root = site.Root + "/";
            var form = new AdministeredSitesForm();
            form.Children.OfType<RadioButton>().Single(r => r.Text == "Verification file").Checked = true;
            form.Children.OfType<GroupBox>().Single(g => g.Text.StartsWith("Address of the verification file")).Children.OfType<TextBox>().Single().Text = root + "verify.txt";
            string saved = Path.Combine(folder, "verify.txt");
            Script.File(saved);
            form.Children.OfType<Button>().Single(b => b.Text == "Save verification file").PerformClick();

            served = "someone else's file";
            Check(form);
            // The list may still be null after a failed check, hence the empty-array fallback.
            Assert.Empty(TheApp.Instance.AppState.AdministeredSites ?? new AdministeredSite[0]);

            served = File.ReadAllText(saved);
            Check(form);
            AdministeredSite verified = TheApp.Instance.AppState.AdministeredSites.Single();
            Assert.Equal(root, verified.BaseUrl);
            Assert.Equal(VerifiedWith.VerificationFile, verified.LastVerifiedWith);
            Assert.True(verified.NotExpired());
        }
    }
}
