/*
 * Tests the dialog controllers that call the vendor's web service, against a local service started
 * per test on a free port, with the static service URL pointed at it. The service reads its
 * release list from a temporary XML file and writes to a log file beside it. Dispose clears the
 * URL, stops the service and deletes both files. The views are small in-memory classes
 * implementing the controllers' view interfaces; they record what the controller sets.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using AppService;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The controllers of the dialogs on the vendor's web service against its stand-in. The edition
    /// and the service's address are static state, so these share the collection of the tests
    /// that change them.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class ServiceDialogsTests : IDisposable
    {
        /// <summary>
        /// A unique file per test instance; the log path is this name plus ".log".
        /// </summary>
        private readonly string releases = Path.Combine(Path.GetTempPath(), "bv-releases-" + Guid.NewGuid().ToString("N") + ".xml");
        private readonly AppServiceStandIn standIn;

        public ServiceDialogsTests()
        {
            IocContainer.Bootstrap();
            int port = LocalSite.FreePort();
            standIn = new AppServiceStandIn(port, releases, releases + ".log");
            standIn.Start();
            AppServiceSoapClient.ServiceUrl = "http://127.0.0.1:" + port + "/AppService.asmx";
        }

        public void Dispose()
        {
            // Resets the static URL so no later client reaches the stopped service.
            AppServiceSoapClient.ServiceUrl = null;
            standIn.Dispose();
            File.Delete(releases);
            File.Delete(releases + ".log");
        }

        private UpdatesView CheckForUpdates(string latestVersion)
        {
            string release = "<release productCode='{0}' version='" + latestVersion + "' timestamp='2024-03-01T00:00:00' downloadPage='http://127.0.0.1/dl' />";
            // Lists the same version under two product codes, so the check finds it whichever code
            // the running build asks about.
            File.WriteAllText(releases, "<releases>" + string.Format(release, "BrameVel") + string.Format(release, "BrameVel.Mac") + "</releases>");
            var view = new UpdatesView();
            // The assertions read the view right after OnFormLoad returns, without waiting.
            new CheckForUpdatesFormController(view).OnFormLoad();
            return view;
        }

        [Fact]
        public void UpdateCheckReportsANewerReleaseOnlyWhenTheListHoldsOne()
        {
            UpdatesView newer = CheckForUpdates("99.0.0.0");
            UpdatesView none = CheckForUpdates("0.0.0.1");

            Assert.Equal("99.0.0.0", newer.UpdateVersionText);
            Assert.True(newer.LinkDownloadPageVisible);
            Assert.Equal("http://127.0.0.1/dl", newer.LinkDownloadPageText);
            Assert.Equal("", none.UpdateVersionText);
            Assert.False(none.LinkDownloadPageVisible);
            Assert.Equal(Strings.CheckForUpdatesNoUpdatesAvailable, none.MessageText);
        }

        [Fact]
        public void ActivationCodeIsRefusedAndTheEditionStaysCommunity()
        {
            TheApp.Instance.AppState.Subscription = null;
            // Clears the stored subscription and the cached edition mediator so the edition is
            // worked out afresh from the state.
            IocContainer.ResetEditionMediatorSingleton();
            var view = new ActivationView { ActivationCodeText = "ANY-CODE" };

            new ActivationCodeFormController(view).ActivateProfessionalEdition();

            // The controller reports failure through Wizard_Error, which sets this event; the wait
            // allows up to 20 seconds.
            Assert.True(view.Error.Wait(20000));
            // ErrorText is expected to begin with the refusal the local service returns.
            Assert.StartsWith("Refused", view.ErrorText);
            Assert.Null(TheApp.Instance.AppState.Subscription);
            Assert.Equal(Edition.Community, IocContainer.GetEditionMediator().EditionEnum);
        }

        [Fact]
        public void CrashBoxStaysOpenOnAnEmptyAddressAndSendsOnceOneIsTyped()
        {
            EtoSetup.Init();
            var box = new BrameVel.EtoFormGui.FrameworkForms.ExceptionBox(new Exception("boom"));
            bool closed = false;
            box.Closed += (s, e) => closed = true;
            var send = box.Children.OfType<Eto.Forms.Button>().Single();

            // With the address box still empty, the click leaves the box open.
            send.PerformClick();
            Assert.False(closed);

            box.Children.OfType<Eto.Forms.TextBox>().Single().Text = "me@example.com";
            send.PerformClick();
            Assert.True(closed);
            // The local service writes the report it receives to its log, so the typed address
            // there shows the report was sent.
            Assert.Contains("me@example.com", File.ReadAllText(releases + ".log"));
        }

        /// <summary>
        /// Records what the update-check controller sets; GetHandle returns a zero handle and the
        /// retry prompt always answers false.
        /// </summary>
        private class UpdatesView : ICheckForUpdatesFormView
        {
            public CheckForUpdatesFormController Controller { get; set; }
            public string CurrentVersionText { get; set; }
            public string UpdateVersionText { get; set; }
            public string MessageText { get; set; }
            public string LinkDownloadPageText { get; set; }
            public bool LinkDownloadPageVisible { get; set; }
            public IntPtr GetHandle() => IntPtr.Zero;
            public void CloseIt() { }
            public bool ShowRetryCancelMessageBox(string title, string message) => false;
        }

        private class ActivationView : IActivationCodeFormView
        {
            /// <summary>
            /// Set by Wizard_Error so the test can wait for the failure path.
            /// </summary>
            public readonly ManualResetEventSlim Error = new ManualResetEventSlim();
            public string ErrorTitleText { get; set; }
            public string ErrorText { get; set; }
            public string ActivationCodeText { get; set; }
            public void Wizard_AskForActivationCode() { }
            public void Wizard_End() { }
            public void Wizard_Error() => Error.Set();
            public void ClearActivationCodeError() { }
            public void SetActivationCodeError(string error) { }
            public void EnableDisableGetActivationCodeTabControls(bool enable) { }
            /// <summary>
            /// Callbacks and commands run inline on the calling thread, with no marshalling to a UI
            /// thread.
            /// </summary>
            public void OnError(Action<Exception> onError, Exception e) => onError(e);
            public void OnSucces(Action onSuccess) => onSuccess();
            public void SafeInvokeCommand(Action action) => action();
        }
    }
}
