/*
 * Verifies which sites the user administers and records each one, with the method used, in
 * AppState.AdministeredSites. Check reads the view's choices on the UI thread and then, in a
 * background task, gets site URLs from exactly one source: the selected Google account (owner
 * sites only), the Bing key (verified sites) or a verification file at a custom URI. A non-empty
 * result is merged into the stored list through the view's SafeMerge: each entry gets a new expiry
 * VerificationValidity ahead, the state is saved and the administered sites are re-initialised.
 * For the file method, SaveVerificationFile writes the token that CheckVerificationFile later
 * expects to download from the site; both read it from the same stored value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BrameVel.BL.BWT;
using BrameVel.BL.GWT;
using BrameVel.BL.Sites;
using BrameVel.Spider;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Verifies that the user owns sites, through the chosen Search Console account (owner
    /// permission), the Bing API key (verified sites) or a verification file placed on the site
    /// at the custom URI; each site verified is added to the administered sites until Expire.
    /// </summary>
    public class AdministeredSitesFormController
    {
        /// <summary>
        /// How long a verification holds.
        /// </summary>
        public static readonly TimeSpan VerificationValidity = TimeSpan.FromDays(30);

        private readonly IAdministeredSitesFormView view;

        public AdministeredSitesFormController(IAdministeredSitesFormView view)
        {
            this.view = view;
            HttpAuthParams = new HttpAuthParams();
        }

        public HttpAuthParams HttpAuthParams { get; set; }

        public void OnFormLoad()
        {
            view.BingApiKey = TheApp.Instance.AppState.ApiKeys.BwtCredentials.ApiKey;
        }

        public void OnFormClosed()
        {
            TheApp.Instance.AdministeredSites.Save();
        }

        /// <summary>
        /// Runs the chosen check off the UI thread; the button is off meanwhile.
        /// </summary>
        public Task Check()
        {
            // Every input is read here, before Task.Run, so the background work reads no view
            // values.
            bool isGwt = view.IsGwt, isBwt = view.IsBwt;
            string apiKey = view.BingApiKey, customUri = view.CustomAuthUri;
            GscTokenHolder account = isGwt ? view.GetGwtAccountSwitcherView().GetSelectedAccount() : null;
            IWebProxy proxy = TheApp.Instance.AppState.ProxySettings.GetProxy();
            // Stays disabled until the finally block, which runs on every path, including the
            // early returns and the caught exceptions.
            view.EnableCheck = false;
            return Task.Run(() =>
            {
                try
                {
                    List<string> sites;
                    VerifiedWith verifiedWith;
                    if (isGwt)
                    {
                        // Without a selected account no request is made; the user is asked to
                        // verify credentials instead.
                        if (account == null)
                        {
                            view.ShowErrorMessage(Strings.ValidationMessage_PleaseVerifyCredentials);
                            return;
                        }
                        var wts = new WebmasterToolsService { Proxy = proxy };
                        wts.SetAuthenticationToken(GwtOAuthFormController.GetFreshToken(account));
                        // Only sites whose permission level is exactly "siteOwner" count; every
                        // other level is dropped.
                        sites = wts.GetSites().Where(s => s.PermissionLevel == "siteOwner").Select(s => s.SiteUrl).ToList();
                        verifiedWith = VerifiedWith.GoogleAccount;
                    }
                    else if (isBwt)
                    {
                        sites = new BingWebmasterService(apiKey) { Proxy = proxy }.GetVerifiedSites();
                        // The key is stored only after the listing call returned without throwing.
                        TheApp.Instance.AppState.ApiKeys.BwtCredentials.ApiKey = apiKey;
                        verifiedWith = VerifiedWith.BingApiKey;
                    }
                    else
                    {
                        sites = CheckVerificationFile(customUri, proxy);
                        verifiedWith = VerifiedWith.VerificationFile;
                    }

                    // An empty result from any source changes nothing and reports that no site was
                    // verified.
                    if (sites.Count == 0)
                    {
                        view.ShowErrorMessage(Strings.AdministeredSitesNoneVerified);
                        return;
                    }
                    view.SafeMerge(() => AddVerifiedSites(sites, verifiedWith));
                    view.ShowInformationMessage(string.Format(Strings.AdministeredSitesVerifiedMask, sites.Count));
                }
                catch (Exception e) when (e is WebException || e is ApplicationException || e is UriFormatException)
                {
                    // Only these three exception types become messages; this covers a malformed
                    // URI, a failed download and a token mismatch.
                    view.ShowErrorMessage(e.Message);
                }
                finally
                {
                    view.EnableCheck = true;
                }
            });
        }

        /// <summary>
        /// The site of the URI when the file there holds this user's verification token.
        /// </summary>
        private List<string> CheckVerificationFile(string customUri, IWebProxy proxy)
        {
            // A malformed custom URI throws UriFormatException here, which Check shows as a
            // message.
            var uri = new Uri(customUri);
            using (var client = new WebClient { Proxy = proxy, Credentials = HttpAuthParams.GetCredentialCache(uri) })
            {
                string content = client.DownloadString(uri);
                // The downloaded text is trimmed, so surrounding whitespace or a trailing newline
                // still matches, but otherwise the comparison is exact and case-sensitive.
                if (content.Trim() != GetVerificationToken())
                {
                    throw new ApplicationException(Strings.AdministeredSitesVerificationFileMismatch);
                }
            }
            // Only scheme, host and any explicit port are kept, followed by "/", so a file deep in
            // a path still verifies the whole site.
            return new List<string> { uri.GetLeftPart(UriPartial.Authority) + "/" };
        }

        private static void AddVerifiedSites(List<string> sites, VerifiedWith verifiedWith)
        {
            AppState state = TheApp.Instance.AppState;
            // A null stored list is treated as empty.
            var list = (state.AdministeredSites ?? new AdministeredSite[0]).ToList();
            foreach (string url in sites)
            {
                // URLs are matched case-insensitively, so re-verifying a known site refreshes its
                // entry and adds no duplicate.
                AdministeredSite site = list.FirstOrDefault(s => string.Equals(s.BaseUrl, url, StringComparison.OrdinalIgnoreCase));
                if (site == null)
                {
                    site = new AdministeredSite { BaseUrl = url };
                    list.Add(site);
                }
                // Each verification resets the expiry to now plus 30 days rather than adding to
                // the old date.
                site.Expire = DateTime.Now.Add(VerificationValidity);
                site.LastVerifiedWith = verifiedWith;
            }
            // The list is saved first and then the in-memory administered sites are re-initialised
            // from it.
            state.AdministeredSites = list;
            state.Save();
            TheApp.Instance.AdministeredSites.Init();
        }

        /// <summary>
        /// Writes this user's verification token to the file the user picks, to be put on the site.
        /// </summary>
        public void SaveVerificationFile()
        {
            string path = TheApp.Instance.CommonUIHelper.ShowSaveFileDialog(new ExportParams
            {
                FileName = "brameVel-verification.txt",
                DefaultExt = "txt",
                Filter = "Text|*.txt",
                Filters = new[] { "Text|.txt" }
            });
            // A cancelled dialog yields an empty path and nothing is written.
            if (!string.IsNullOrEmpty(path))
            {
                File.WriteAllText(path, GetVerificationToken());
            }
        }

        private static string GetVerificationToken()
        {
            AppState state = TheApp.Instance.AppState;
            // The token is created once, as 32 hex digits with no hyphens, and saved, so later
            // files and checks all use the same value.
            if (string.IsNullOrEmpty(state.SiteVerificationToken))
            {
                state.SiteVerificationToken = Guid.NewGuid().ToString("N");
                state.Save();
            }
            return state.SiteVerificationToken;
        }
    }
}
