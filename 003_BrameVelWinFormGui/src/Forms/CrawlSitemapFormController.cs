using System;
using BrameVel.Spider;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Presenter of the sitemap crawl dialog: a Sitemap crawl whose BaseUri is the sitemap's URL,
    /// with the session name, the threads and the HTTP authentication chosen in the dialog.
    /// </summary>
    public class CrawlSitemapFormController
    {
        private readonly ICrawlSitemapFormView view;
        private CrawlingSessionParameters crawlParamsInit;

        public CrawlSitemapFormController(ICrawlSitemapFormView view)
        {
            this.view = view;
            HttpAuthParams = new HttpAuthParams();
        }

        /// <summary>
        /// The credentials chosen in the HTTP authentication form.
        /// </summary>
        public HttpAuthParams HttpAuthParams { get; set; }

        /// <summary>
        /// Only stores the values; the load handler shows them once the edition limits are set.
        /// </summary>
        public void SetCrawlParameters(CrawlingSessionParameters crawlParams)
        {
            crawlParamsInit = crawlParams;
        }

        public void CrawlSitemapForm_Load()
        {
            IEditionMediator editionMediator = IocContainer.GetEditionMediator();
            view.MaxThreadsMaximum = editionMediator.MaxThreadsNonAdmSites;
            view.MaxThreadsValue = editionMediator.MaxThreadsNonAdmSites;
            view.MiddlePanelVisible = false;
            SetLinkOptionsText();
            if (crawlParamsInit == null)
                return;
            view.SitemapUrlText = crawlParamsInit.BaseUri != null ? crawlParamsInit.BaseUri.ToString() : string.Empty;
            view.SessionNameText = crawlParamsInit.SessionName;
            view.MaxThreadsValue = Math.Min(Math.Max(crawlParamsInit.MaxThreads, 1), view.MaxThreadsMaximum);
            HttpAuthParams = new HttpAuthParams
            {
                AuthenticationUsage = crawlParamsInit.AuthenticationUsage,
                UseBasicAuth = crawlParamsInit.UseBasicAuth,
                UseDigestAuth = crawlParamsInit.UseDigestAuth,
                UseNegotiate = crawlParamsInit.UseNegotiate
            };
        }

        public void btnHTTPAuth_Click()
        {
            view.ShowHttpAuthenticationForm();
        }

        public void lnkCrawlOptions_LinkClicked()
        {
            view.MiddlePanelVisible = !view.MiddlePanelVisible;
            SetLinkOptionsText();
        }

        /// <summary>
        /// The URL count is the edition's maximum; credentials are attached only when the edition
        /// allows HTTP authentication and one was chosen.
        /// </summary>
        public CrawlingSessionParameters GetCrawlParameters()
        {
            IEditionMediator editionMediator = IocContainer.GetEditionMediator();
            CrawlingSessionParameters parameters = CrawlingSessionParameters.CreateGeneric(UrlHelper.GetUriFromAddressString(view.SitemapUrlText));
            parameters.CrawlType = EnumCrawlType.Sitemap;
            parameters.SessionName = string.IsNullOrEmpty(view.SessionNameText) ? null : view.SessionNameText;
            parameters.MaxThreads = view.MaxThreadsValue;
            parameters.MaximumNumberOfUrls = editionMediator.MaxUrlNumber;
            parameters.AuthenticationUsage = HttpAuthParams.AuthenticationUsage;
            parameters.UseBasicAuth = HttpAuthParams.UseBasicAuth;
            parameters.UseDigestAuth = HttpAuthParams.UseDigestAuth;
            parameters.UseNegotiate = HttpAuthParams.UseNegotiate;
            parameters.Proxy = TheApp.Instance.AppState.ProxySettings.GetProxy();
            if (editionMediator.CanUseHTTPAuth && parameters.BaseUri != null)
                parameters.CredentialCache = HttpAuthParams.GetCredentialCache(parameters.BaseUri);
            return parameters;
        }

        private void SetLinkOptionsText()
        {
            view.LinkCrawlOptionsText = view.MiddlePanelVisible ? Strings.CrawlFormHideCrawlOptions : Strings.CrawlFormShowCrawlOptions;
        }
    }
}
