using System;
using System.Collections.Generic;
using BrameVel.Spider;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Presenter of the multi-site crawl dialog: one crawl per address row filled in, all with the
    /// depth, URL count and threads chosen in the options.
    /// </summary>
    public class CrawlMultiFormController
    {
        private readonly ICrawlMultiFormView view;

        public CrawlMultiFormController(ICrawlMultiFormView view)
        {
            this.view = view;
            view.FillCombos(TheApp.Instance.AppState.UsedStartUrls ?? new string[0]);
            int maxThreads = IocContainer.GetEditionMediator().MaxThreadsNonAdmSites;
            view.MaxThreadsMaximum = maxThreads;
            view.MaxThreadsValue = Math.Min(view.MaxThreadsValue, maxThreads);
        }

        /// <summary>
        /// The parameters of the crawls to start, set by Crawl when it succeeds.
        /// </summary>
        public List<CrawlingSessionParameters> Result { get; private set; }

        /// <summary>
        /// False, with a message, when a row holds an address that is not a URL or no row holds
        /// one; blank rows are skipped. The URL count never exceeds the edition's maximum.
        /// </summary>
        public bool Crawl()
        {
            var result = new List<CrawlingSessionParameters>();
            int maxUrls = Math.Min((int)view.MaxUrlNumberValue, IocContainer.GetEditionMediator().MaxUrlNumber);
            for (int pos = 0; pos < view.GetAddressesCount(); pos++)
            {
                if (view.GetHasUrlErrors(pos))
                {
                    view.ShowMessageBox(Strings.ValidationMessageInvalidUrl, Strings.MessageTitleError);
                    return false;
                }
                Uri baseUri = view.GetBaseUri(pos);
                if (baseUri == null)
                    continue;
                CrawlingSessionParameters parameters = CrawlingSessionParameters.CreateGeneric(baseUri);
                string sessionName = view.GetSessionName(pos);
                parameters.SessionName = string.IsNullOrEmpty(sessionName) ? null : sessionName;
                parameters.MaximumCrawlDepth = (int)view.MaxCrawlDepthValue;
                parameters.MaximumNumberOfUrls = maxUrls;
                parameters.MaxThreads = (int)view.MaxThreadsValue;
                parameters.Proxy = TheApp.Instance.AppState.ProxySettings.GetProxy();
                result.Add(parameters);
            }
            if (result.Count == 0)
            {
                view.ShowMessageBox(Strings.CrawlUrlListNoUrlsInList, Strings.MessageTitleWarning);
                return false;
            }
            Result = result;
            return true;
        }

        public void CrawlOptions_LinkClicked()
        {
            view.OptionsVisible = !view.OptionsVisible;
            SetLinkOptionsText();
        }

        public void SetLinkOptionsText()
        {
            view.CrawlOptionsText = view.OptionsVisible ? Strings.CrawlFormHideCrawlOptions : Strings.CrawlFormShowCrawlOptions;
        }
    }
}
