/*
 * Drives a new-crawl dialog through INewCrawlFormView: it turns the view's control states into
 * CrawlingSessionParameters and can push saved parameters back into the controls. On load it
 * subscribes to the application's edition change event and fills the address, user-agent and
 * language combos. Only after that does it apply parameters stored by SetCrawlParameters, so that
 * call must come before load. Edition limits bound the URL and thread counts, and whether the
 * address is an administered site decides which advanced options and thread maximum apply.
 * Confirming the dialog records the start URL in the recent list and saves app state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BrameVel.Spider;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.FrameworkForms;

namespace BrameVel.WinFormGui.Forms
{
    public class NewCrawlFormController
    {
        private INewCrawlFormView view;
        /// <summary>
        /// Parameters stored by SetCrawlParameters and applied only at the end of
        /// NewCrawlForm_Load; null leaves the controls at their defaults.
        /// </summary>
        private CrawlingSessionParameters crawlParamsInit;
        /// <summary>
        /// False until load completes, so the sub-domain and image checkbox handlers return early
        /// during setup; those handlers also clear it while they adjust dependent controls, so a
        /// change they cause is ignored.
        /// </summary>
        private bool processEvents = false;

        /// <summary>
        /// Registers itself with the view; the edition event subscription waits until
        /// NewCrawlForm_Load.
        /// </summary>
        public NewCrawlFormController(INewCrawlFormView view)
        {
            this.view = view;
            this.view.SetController(this);
        }

        /// <summary>
        /// Applies edition limits to the URL count and thread controls and enables or disables the
        /// auth tab. With null args, as load passes, it falls back to the current mediator from
        /// IocContainer. Both the thread maximum and value are set to the non-administered-site
        /// limit; HandleMaxThreadValues can raise the maximum later for an administered address.
        /// </summary>
        void Instance_EditionChanged(object sender, BrameVel.Spider.ItemEventArgs<BrameVel.WinFormGui.EditionMediators.IEditionMediator> e)
        {
            IEditionMediator editionMediator = (e != null && e.Item != null) ? e.Item : IocContainer.GetEditionMediator();
            view.MaxUrlNumberMaximum = editionMediator.MaxUrlNumber;
            view.MaxUrlNumberValue = editionMediator.DefaultUrlNumber;
            view.EnableTabAuth(editionMediator.CanUseHTTPAuth);
            view.MaxThreadsMaximum = editionMediator.MaxThreadsNonAdmSites;
            view.MaxThreadsValue = editionMediator.MaxThreadsNonAdmSites;
        }

        /// <summary>
        /// Builds a new parameter object from the current control states on each call. Several
        /// checkboxes are inverted: crawl sub-domains becomes SkipSubDomains, crawl outside start
        /// folder becomes NavigateWithinStartFolder, case insensitive becomes CaseSensitive. An
        /// empty session name becomes null, and each ignore flag counts only while its control is
        /// enabled, otherwise false. Proxy comes from the app-wide proxy settings, not from this
        /// dialog.
        /// </summary>
        public CrawlingSessionParameters GetCrawlParameters()
        {
            var baseUri = UrlHelper.GetUriFromAddressString(view.AddressText);

            var httpAuthParams = view.GetAuthParams();
            var parameters = new CrawlingSessionParameters()
            {
                BaseUri = baseUri,
                OverrideCrawlDelay = view.OverrideCrawlRateChecked,
                UseCompression = view.UseCompressionChecked,
                UseCookies = view.UseCookiesChecked,
                AddReferrer = view.AddReferrerChecked,
                DownloadNonOKContent = view.DownloadNon200ContentsChecked,
                ForcedCrawlDelay = view.CrawlRateValue,
                MaxThreads = view.MaxThreadsValue,
                MaximumCrawlDepth = view.MaxCrawlDepthValue,
                MaximumDownloadSizePerUrl = view.MaxDownloadSizeValue,
                MaximumNumberOfRedirectsToFollow = view.MaxRedirectsValue,
                MaximumNumberOfUrls = view.MaxUrlNumberValue,
                SessionName = view.SessionNameText.Length == 0 ? null : view.SessionNameText,
                CrossProtocol = view.CrossProtocolChecked,
                SkipSubDomains = !view.CrawlSubDomainsChecked,
                NavigateWithinStartFolder = !view.CrawlOutsideOfStartFolderChecked,
                CaseSensitive = !view.CaseInsensitiveChecked,
                BotIdentifier = view.UserAgentBot,
                IgnoreDisallow = view.IgnoreDisallowEnabled ? view.IgnoreDisallowChecked : false,
                IgnoreMetaNoFollow = view.IgnoreNoFollowEnabled ? view.IgnoreNoFollowChecked : false,
                IgnoreRelNoFollow = view.IgnoreRelNoFollowEnabled ? view.IgnoreRelNoFollowChecked : false,
                AdditionalDisallowPaths = CrawlingSessionParameters.GetAdditionalDisallowPaths(view.AdditionalDisallowPathsText),
                AcceptLanguage = view.AcceptLanguageCode,
                AuthenticationUsage = httpAuthParams.AuthenticationUsage,
                UseBasicAuth = httpAuthParams.UseBasicAuth,
                UseDigestAuth = httpAuthParams.UseDigestAuth,
                UseNegotiate = httpAuthParams.UseNegotiate,
                Proxy = TheApp.Instance.AppState.ProxySettings.GetProxy(),
                TreatRobotsTxt4xxAs404 = view.TreatRobotsTxt4xxAs404Checked,
                TreatRobotsTxtRed2RootAs404 = view.TreatRobotsTxtRed2RootAs404Checked,
                TreatRobotsTxtRedCrossAs404 = view.TreatRobotsTxtRedCrossAs404Checked,
                CrawlImages = view.CrawlImagesChecked,
                StoreImages = view.StoreImagesChecked,
            };

            // A credential cache is attached only when the edition allows HTTP auth and a usage
            // other than NoAuthentication is chosen; otherwise CredentialCache stays unset even if
            // auth fields hold values.
            if (IocContainer.GetEditionMediator().CanUseHTTPAuth && httpAuthParams.AuthenticationUsage != HttpAuthenticationUsage.NoAuthentication)
            {// if the user must be authenticated to explore the site and if auth is enabled
                // set the credential cache
                parameters.CredentialCache = httpAuthParams.GetCredentialCache(parameters.BaseUri);
            }

            return parameters;
        }

        /// <summary>
        /// Only stores the parameters; the controls are filled from them at the end of
        /// NewCrawlForm_Load, so a call after load changes nothing visible.
        /// </summary>
        public void SetCrawlParameters(CrawlingSessionParameters crawlParams)
        {
            crawlParamsInit = crawlParams;
        }

        private void SetCrawlParametersInUI(CrawlingSessionParameters crawlParams)
        {
            if (crawlParams == null) { return; }

            Uri baseUri = crawlParams.BaseUri;
            bool isAdmSite = false;
            // A null base URI is treated as not an administered site.
            if (baseUri != null)
            {
                isAdmSite = AdmSiteHelper.IsAdmSite(baseUri);
            }

            view.PanelAdmSitesOnlyEnabled = isAdmSite;

            view.AddressText = baseUri.ToString();
            view.OverrideCrawlRateChecked = crawlParams.OverrideCrawlDelay;
            view.UseCompressionChecked = crawlParams.UseCompression;
            view.UseCookiesChecked = crawlParams.UseCookies;
            view.AddReferrerChecked = crawlParams.AddReferrer;
            view.DownloadNon200ContentsChecked = crawlParams.DownloadNonOKContent;
            view.CrawlRateValue = crawlParams.ForcedCrawlDelay;
            view.MaxCrawlDepthValue = crawlParams.MaximumCrawlDepth;
            view.MaxDownloadSizeValue = crawlParams.MaximumDownloadSizePerUrl;
            view.MaxRedirectsValue = crawlParams.MaximumNumberOfRedirectsToFollow;
            var editionMediator = IocContainer.GetEditionMediator();
            // The URL count is clamped against the view's range and the clamped value is written
            // back into crawlParams itself. A value below the minimum becomes the edition default
            // rather than the minimum, and one above the maximum becomes the edition cap.
            if (crawlParams.MaximumNumberOfUrls < view.MaxUrlNumberMinimum)
            {
                crawlParams.MaximumNumberOfUrls = editionMediator.DefaultUrlNumber;
            }
            if (crawlParams.MaximumNumberOfUrls > view.MaxUrlNumberMaximum)
            {
                crawlParams.MaximumNumberOfUrls = editionMediator.MaxUrlNumber;
            }
            view.MaxUrlNumberValue = crawlParams.MaximumNumberOfUrls;
            view.SessionNameText = crawlParams.SessionName;
            view.CrossProtocolChecked = crawlParams.CrossProtocol;
            view.CrawlSubDomainsChecked = !crawlParams.SkipSubDomains;
            view.CrawlOutsideOfStartFolderChecked = !crawlParams.NavigateWithinStartFolder;
            // Repeats the rule of chkCrawlSubDomains_CheckedChanged so restored values obey it:
            // crawling sub-domains forces crawling outside the start folder on and locks that box.
            if (view.CrawlSubDomainsChecked)
            {
                view.CrawlOutsideOfStartFolderChecked = true;
                view.CrawlOutsideOfStartFolderEnabled = false;
            } else
            {
                view.CrawlOutsideOfStartFolderEnabled = true;
            }
            view.CrawlImagesChecked = crawlParams.CrawlImages;
            view.StoreImagesChecked = crawlParams.StoreImages;
            // Storing images is allowed only while crawling images; otherwise it is cleared and
            // disabled, as in chkCrawlImages_CheckedChanged.
            if (view.CrawlImagesChecked)
            {
                view.StoreImagesEnabled = true;
            } else
            {
                view.StoreImagesChecked = false;
                view.StoreImagesEnabled = false;
            }
            view.CaseInsensitiveChecked = !crawlParams.CaseSensitive;
            view.TreatRobotsTxt4xxAs404Checked = crawlParams.TreatRobotsTxt4xxAs404;
            view.TreatRobotsTxtRed2RootAs404Checked = crawlParams.TreatRobotsTxtRed2RootAs404;
            view.TreatRobotsTxtRedCrossAs404Checked = crawlParams.TreatRobotsTxtRedCrossAs404;

            // The saved bot and the three ignore flags are restored only for an administered site;
            // any other address falls back to Pigafetta and to false.
            BotIdentifier botId = isAdmSite && crawlParams.BotIdentifier != null ? crawlParams.BotIdentifier : BotIdentifier.Pigafetta;
            view.UserAgentBot = botId;
            view.IgnoreDisallowChecked = isAdmSite ? crawlParams.IgnoreDisallow : false;
            view.IgnoreNoFollowChecked = isAdmSite ? crawlParams.IgnoreMetaNoFollow : false;
            view.IgnoreRelNoFollowChecked = isAdmSite ? crawlParams.IgnoreRelNoFollow : false;
            view.AdditionalDisallowPathsText = CrawlingSessionParameters.GetAdditionalDisallowPathsMultiLine(crawlParams.AdditionalDisallowPaths);
            view.AcceptLanguageCode = crawlParams.AcceptLanguage;
            int maxThreads = crawlParams.MaxThreads;
            // Caps the saved thread count at the limit for this kind of site.
            HandleMaxThreadValues(isAdmSite, maxThreads, editionMediator);

            view.SetAuthParamsInUI(crawlParams);
        }

        /// <summary>
        /// Enables the rate box to follow the checkbox and resets its value to zero whether the box
        /// was checked or cleared.
        /// </summary>
        public void chkOverrideCrawlRate_CheckedChanged()
        {
            bool enabled = view.OverrideCrawlRateChecked;
            view.CrawlRateEnabled = enabled;
            view.CrawlRateValue = 0;
        }

        /// <summary>
        /// Checks the address first, then the auth fields. On either failure the crawl button's
        /// dialog result is set to false and the dialog stays open.
        /// </summary>
        public void btnFetch_Click()
        {
            Uri baseUri = UrlHelper.GetUriFromAddressString(view.AddressText);
            if (baseUri == null)
            {
                view.SetErrorProvider(Strings.ValidationMessageInvalidUrl);
                view.SetCrawlButtonDialogResult(false);
                return;
            }
            if (!view.AreAuthParamsInUIValid())
            {
                view.SelectAuthTab();
                view.SetCrawlButtonDialogResult(false);
                // The auth tab sits in the options panel, so a hidden panel is shown and the link
                // text is updated to match.
                if (!view.PanelMiddleVisible) 
                {
                    view.PanelMiddleVisible = true;
                    SetLinkOptionsText();
                }
                return;
            }
            view.SetCrawlButtonDialogResult(true);
            AppState appState = TheApp.Instance.AppState;
            string[] used = appState.UsedStartUrls;
            int maxRecentUrls = appState.MaxRecentUrls;
            
            // Rebuilds the recent list with the new URL first, then older entries without
            // duplicates, up to MaxRecentUrls. Example: used {b, a, c}, new a, max 2: start [a],
            // add b, skip a, then stop at c because the count has reached 2, giving [a, b].
            string newUrl = baseUri.ToString();
            List<string> newState = new List<string>();
            newState.Insert(0, newUrl);
            if (used != null)
            {
                foreach (var url in used)
                {
                    if (!(url == newUrl))
                    {
                        if (newState.Count >= maxRecentUrls) { break; }
                        newState.Add(url);
                    }
                }
            }
            TheApp.Instance.AppState.UsedStartUrls = newState.ToArray();
            TheApp.Instance.AppState.Save();

            view.SetDialogResultOK();
            // Unsubscribes before closing so edition changes stop reaching this controller;
            // NewCrawlForm_Closed removes the same handler.
            TheApp.Instance.EditionChanged -= new EventHandler<BrameVel.Spider.ItemEventArgs<BrameVel.WinFormGui.EditionMediators.IEditionMediator>>(Instance_EditionChanged);
            view.CloseDialog();
        }

        /// <summary>
        /// An empty address clears the error instead of flagging it; only a non-empty address that
        /// does not parse shows the message. Validation is never cancelled here.
        /// </summary>
        public void cmbAddress_Validating()
        {
            string address = view.AddressText;
            if (string.IsNullOrEmpty(address))
            {
                view.SetErrorProvider(null);
                return;
            }
            if (UrlHelper.GetUriFromAddressString(address) == null)
            {
                view.SetErrorProvider(Strings.ValidationMessageInvalidUrl);
            }
            else
            {
                view.SetErrorProvider(null);
            }
        }

        public void ReactOnAddressChanges()
        {
            Uri baseUri = UrlHelper.GetUriFromAddressString(view.AddressText);
            bool isAdmSite = false;
            if (baseUri != null)
            {
                isAdmSite = AdmSiteHelper.IsAdmSite(baseUri);
            }

            view.PanelAdmSitesOnlyEnabled = isAdmSite;
            // The override checkbox follows the site kind. For any other address, rate, bot,
            // ignore-disallow and extra disallow paths are reset to their defaults.
            view.OverrideCrawlRateChecked = isAdmSite;
            if(!isAdmSite)
            {
                view.OverrideCrawlRateChecked = false;
                view.CrawlRateValue = view.CrawlRateMinimum;
                view.UserAgentBot = BotIdentifier.Pigafetta;
                view.IgnoreDisallowChecked = false;
                view.AdditionalDisallowPathsText = string.Empty;
            }
            // Keeps the current thread value unless it exceeds the limit for the new site kind.
            int maxThreads = view.MaxThreadsValue;
            IEditionMediator editionMediator = IocContainer.GetEditionMediator();
            HandleMaxThreadValues(isAdmSite, maxThreads, editionMediator);
        }

        /// <summary>
        /// Picks the thread limit by site kind and lowers the value to it, but never raises it.
        /// Example: admin limit 10, other 4, value 8: switching to a non-admin address gives max 4
        /// and value 4; switching back gives max 10 with the value still 4.
        /// </summary>
        private void HandleMaxThreadValues(bool isAdmSite, int maxThreads, IEditionMediator editionMediator)
        {
            int threadMax = isAdmSite ? editionMediator.MaxThreadsAdmSites : editionMediator.MaxThreadsNonAdmSites;
            if (maxThreads > threadMax)
            {
                maxThreads = threadMax;
            }
            view.MaxThreadsMaximum = threadMax;
            view.MaxThreadsValue = maxThreads;
        }

        /// <summary>
        /// After the administered-sites command returns, the current address is classified again
        /// against the site list.
        /// </summary>
        public void btnAdministeredSites_Click()
        {
            TheApp.Instance.Commands.Invoke(CommandType.AdministeredSites, null, null, StartProjectFormController.StartMode.LoadProject, null, null, null, -1, null);
            ReactOnAddressChanges();
        }

        public void NewCrawlForm_Closed()
        {
            TheApp.Instance.EditionChanged -= new EventHandler<BrameVel.Spider.ItemEventArgs<BrameVel.WinFormGui.EditionMediators.IEditionMediator>>(Instance_EditionChanged);
        }

        public void NewCrawlForm_Load()
        {
            TheApp.Instance.EditionChanged += new EventHandler<BrameVel.Spider.ItemEventArgs<BrameVel.WinFormGui.EditionMediators.IEditionMediator>>(Instance_EditionChanged);
            // Called directly with null args so the edition limits apply before any event arrives.
            Instance_EditionChanged(this, null);

            // Recent URLs plus any administered base URL not already listed, sorted
            // alphabetically, so recency order is not kept in the combo.
            List<string> urls = new List<string>();
            var usedStartUrls = TheApp.Instance.AppState.UsedStartUrls;
            if (usedStartUrls != null)
            {
                urls.AddRange(usedStartUrls);
            }
            var administeredSites = TheApp.Instance.AppState.AdministeredSites;
            if (administeredSites != null)
            {
                foreach(var site in administeredSites)
                {
                    if (!urls.Contains(site.BaseUrl))
                    {
                        urls.Add(site.BaseUrl);
                    }
                }
            }
            urls.Sort();
            view.PopulateComboAddressWithUrls(urls);

            var botIdentifiers = BotIdentifier.KnownBots;
            BotIdentifier botToSelect = BotIdentifier.Pigafetta;
            view.PopulateUserAgentCombo(botIdentifiers, botToSelect);

            // Offers neutral and specific cultures, ordered by name.
            var cultureInfos = CultureInfo.GetCultures(CultureTypes.NeutralCultures | CultureTypes.SpecificCultures)
                .OrderBy(x => x.Name);
            view.PopulateAcceptLanguageCombo(cultureInfos);

            view.PanelMiddleVisible = false;
            SetLinkOptionsText();
            view.ComboAddressSelect();
            // Handlers are enabled before restoring saved parameters, and the restore runs last so
            // it overrides the defaults set above.
            processEvents = true;
            if (crawlParamsInit != null)
            {
                SetCrawlParametersInUI(crawlParamsInit);
            }
        }

        /// <summary>
        /// Locks "crawl outside start folder" on while sub-domains are crawled and unlocks it
        /// otherwise, keeping its checked state.
        /// </summary>
        public void chkCrawlSubDomains_CheckedChanged()
        {
            if(!processEvents) { return; }
            processEvents = false;
            if (view.CrawlSubDomainsChecked)
            {
                view.CrawlOutsideOfStartFolderChecked = true;
                view.CrawlOutsideOfStartFolderEnabled = false;
            }
            else
            {
                view.CrawlOutsideOfStartFolderEnabled = true;
            }
            processEvents = true;
        }

        public void chkCrawlImages_CheckedChanged()
        {
            if (!processEvents) { return; }
            processEvents = false;
            if (view.CrawlImagesChecked)
            {
                view.StoreImagesEnabled = true;
            }
            else
            {
                view.StoreImagesChecked = false;
                view.StoreImagesEnabled = false;
            }
            processEvents = true;
        }

        /// <summary>
        /// While focused, the box is enlarged to its selected height, brought to the front and
        /// given a scrollbar; leaving restores the default height without the scrollbar.
        /// </summary>
        public void txtAdditionalDisallowPaths_Enter()
        {
            view.AdditionalDisallowPathsBoxHeight = view.AdditionalDisallowPathsBoxSelectedHeight;
            view.AdditionalDisallowPaths_BringToFront();
            view.AdditionalDisallowPaths_Scrollbar(true);
        }

        public void txtAdditionalDisallowPaths_Leave()
        {
            view.AdditionalDisallowPathsBoxHeight = view.AdditionalDisallowPathsBoxDefaultHeight;
            view.AdditionalDisallowPaths_Scrollbar(false);
        }

        public void lnkCrawlOptions_LinkClicked()
        {
            view.SwitchPanelMiddleVisibility();
            SetLinkOptionsText();
        }

        /// <summary>
        /// Called after each change to the panel's visibility so the link offers the opposite
        /// action.
        /// </summary>
        private void SetLinkOptionsText()
        {
            view.LinkCrawlOptionsText = view.PanelMiddleVisible
                ? BrameVel.WinFormGui.Resources.Strings.CrawlFormHideCrawlOptions
                : BrameVel.WinFormGui.Resources.Strings.CrawlFormShowCrawlOptions;
        }
    }
}
