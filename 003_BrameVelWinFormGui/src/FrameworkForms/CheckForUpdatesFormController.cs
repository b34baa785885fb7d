/*
 * Drives the check-for-updates dialog through ICheckForUpdatesFormView. OnFormLoad either reuses a
 * release already placed in LastUpdate, which makes the download mandatory, or waits for a network
 * and asks AppServiceHelper for one. It then fills in the current version, the update version, the
 * message and the download link. The forceDownload and downloadPageLaunched flags are shared by
 * the link, OK and closing handlers. In the mandatory case this lets the OK button or closing open
 * the download page only when it has not been opened yet. LastUpdate is never null, because a
 * placeholder release with nothing downloadable stands in for null.
 */
using System;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.Helpers;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Globalization;

namespace BrameVel.WinFormGui.FrameworkForms
{
    public class CheckForUpdatesFormController
    {
        /// <summary>
        /// Shared placeholder with empty strings and IsReleaseDownloadable false. It is substituted
        /// whenever LastUpdate would be null, so the code here can read its members without null
        /// checks.
        /// </summary>
        private static readonly NullProductReleaseDownloadable nullProductReleaseDownloadable = new NullProductReleaseDownloadable();

        private readonly ICheckForUpdatesFormView view;
        /// <summary>
        /// Set in OnFormLoad when a downloadable release was supplied before the form loaded. The
        /// user is then told the program will close, and the download page is opened on the link,
        /// OK or closing.
        /// </summary>
        private bool forceDownload;
        /// <summary>
        /// Becomes true after a LaunchDownloadPage call, which keeps btnOK_Click and OnFormClosing
        /// from opening the page again.
        /// </summary>
        private bool downloadPageLaunched;

        private ProductReleaseDownloadable lastUpdate;

        public CheckForUpdatesFormController(ICheckForUpdatesFormView view)
        {
            this.view = view;
            this.LastUpdate = nullProductReleaseDownloadable;
        }

        public ProductReleaseDownloadable LastUpdate
        {
            get { return lastUpdate; }
            set
            {
                // A null result, for example from the update service, is treated as having no
                // downloadable release.
                if (value == null)
                {
                    value = nullProductReleaseDownloadable;
                }
                lastUpdate = value;
            }
        }

        public void OnFormLoad()
        {
            // Must be read before the service call below replaces LastUpdate. Only a release
            // handed in by the caller forces the download; one found by this check is only
            // recommended.
            forceDownload = LastUpdate.IsReleaseDownloadable;

            Exception errCheckingUpdates = null;
            if (!LastUpdate.IsReleaseDownloadable)
            {
                bool networkAvailable = false;
                bool retryCancel = true;
                // The flags start as unavailable and retry, so the check runs at least once. The
                // loop exits when a network is reported or the user chooses cancel.
                do
                {
                    networkAvailable = NetworkInterface.GetIsNetworkAvailable();
                    if (!networkAvailable)
                    {
                        retryCancel = view.ShowRetryCancelMessageBox(Strings.MessageTitleNoNetworkConnection, Strings.MessageBodyNoNetworkConnectionCheck4Updates);
                    }
                } while (!networkAvailable & retryCancel);

                // Cancel closes the dialog without contacting the update service.
                if (!retryCancel)
                {
                    view.CloseIt();
                    return;
                }
                AppServiceHelper helper = new AppServiceHelper();
                // Errors come back through errCheckingUpdates, which selects the error branch
                // below.
                LastUpdate = helper.CheckForUpdates(out errCheckingUpdates);
            }
            view.CurrentVersionText = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // There are three outcomes: an error message, a no-update message, or the new version
            // with a forced or recommended notice and the link.
            if (errCheckingUpdates != null)
            {
                string errMessage;
                // A timeout gets its own fixed text. Any other error is formatted with the
                // exception's message.
                if (errCheckingUpdates is System.TimeoutException)
                {
                    errMessage = Strings.CheckForUpdatesTimeout;
                }
                else
                {
                    errMessage = String.Format(CultureInfo.CurrentCulture, Strings.CheckForUpdatesExceptionOccurredMask, errCheckingUpdates.Message);
                }
                view.MessageText = errMessage;
                view.UpdateVersionText = String.Empty;
                view.LinkDownloadPageVisible = false;
            }
            else if (!LastUpdate.IsReleaseDownloadable)
            {
                view.UpdateVersionText = String.Empty;
                view.MessageText = Strings.CheckForUpdatesNoUpdatesAvailable;
                view.LinkDownloadPageVisible = false;
            }
            else
            {
                view.UpdateVersionText = LastUpdate.ProductVersion;
                view.MessageText = Strings.CheckForUpdatesNewVersionAvailable + Environment.NewLine + Environment.NewLine;
                if (forceDownload)
                {
                    view.MessageText +=
                        Strings.CheckForUpdatesProgramWillClose + Environment.NewLine + Environment.NewLine +
                        Strings.CheckForUpdatesPleaseDownloadAndInstall;
                }
                else
                {
                    view.MessageText +=
                        Strings.CheckForUpdatesUpdateIsRecommended + Environment.NewLine + Environment.NewLine +
                        Strings.CheckForUpdatesUpdateWillBeForced;
                }
                view.LinkDownloadPageText = LastUpdate.DownloadPage;
                view.LinkDownloadPageVisible = true;
            }
        }

        /// <summary>
        /// The page opens on every click, and in the mandatory case the dialog then closes.
        /// </summary>
        public void lnkDownloadPage_LinkClicked()
        {
            LaunchDownloadPage();
            if (forceDownload)
            {
                view.CloseIt();
            }
        }

        private void LaunchDownloadPage()
        {
            IntPtr handle = view.GetHandle();
            BrowserLauncher.LaunchTaggedUrl(LastUpdate.DownloadPage, CampaignTag.CheckForUpdates, handle);
            this.downloadPageLaunched = true;
        }

        public void btnOK_Click()
        {
            // Opens the page on OK only when the download is mandatory and the link was not used.
            if (forceDownload && !downloadPageLaunched)
            {
                LaunchDownloadPage();
            }
        }

        public void OnFormClosing()
        {
            if (forceDownload && !downloadPageLaunched)
            {
                LaunchDownloadPage();
            }
        }

        /// <summary>
        /// Placeholder release. Its Timestamp is the time the single shared static instance was
        /// built.
        /// </summary>
        private class NullProductReleaseDownloadable : ProductReleaseDownloadable
        {
            public NullProductReleaseDownloadable()
            {
                this.DownloadPage = String.Empty;
                this.IsReleaseDownloadable = false;
                this.ProductCode = String.Empty;
                this.ProductVersion = String.Empty;
                this.Timestamp = DateTime.Now;
            }
        }
    }
}
