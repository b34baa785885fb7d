using System;
using System.Net;
using BrameVel.BL.BWT;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The Bing Webmaster Tools API key (AppState.ApiKeys.BwtCredentials). A new key is kept only
    /// when Bing accepts it.
    /// </summary>
    public class BwtApiKeyFormController
    {
        private readonly IBwtApiKeyFormView view;
        private string loadedKey;

        public BwtApiKeyFormController(IBwtApiKeyFormView view)
        {
            this.view = view;
        }

        public bool IsDirty
        {
            get { return loadedKey != null && (view.BingApiKeyText ?? string.Empty).Trim() != loadedKey; }
        }

        public void OnFormLoad()
        {
            if (view.IsDesignMode || loadedKey != null)
            {
                return;
            }
            loadedKey = TheApp.Instance.AppState.ApiKeys.BwtCredentials.ApiKey ?? string.Empty;
            view.BingApiKeyText = loadedKey;
        }

        public void BrowseBingApiKeyPage(IntPtr handle)
        {
            BrowserLauncher.Start("https://www.bing.com/webmaster/home/api", handle);
        }

        /// <summary>
        /// Stores the key once Bing lists the account's sites with it; a refused key is reported and
        /// the stored one stays.
        /// </summary>
        public void UpdateState(AppState appState)
        {
            string key = (view.BingApiKeyText ?? string.Empty).Trim();
            if (key.Length > 0)
            {
                try
                {
                    new BingWebmasterService(key) { Proxy = appState.ProxySettings.GetProxy() }.GetVerifiedSites();
                }
                catch (WebException e)
                {
                    view.SetTxtBingApiKeyAsActiveControl();
                    TheApp.Instance.CommonUIHelper.FireApplicationException(new ApplicationException(e.Message, e));
                    return;
                }
            }
            appState.ApiKeys.BwtCredentials.ApiKey = key;
            loadedKey = key;
        }
    }
}
