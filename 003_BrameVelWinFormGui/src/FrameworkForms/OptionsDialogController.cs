/*
 * Backs the options dialog, whose pages are IOptionsForm instances supplied by IOptionsDialogView.
 * GetNodeForm turns a node tag into its form; the tag is either a form already created or a
 * page-name string. Every form obtained from a name is recorded in pnlForms. On OK, each recorded
 * form is asked whether it changed, changed ones write into the application's AppState, and that
 * state is saved once. Closing disposes the recorded forms. At construction the view's option to
 * launch performance suggestions is removed when the edition mediator does not allow it.
 */
using System;
using System.Collections.Generic;
using BrameVel.WinFormGui.FrameworkForms.Options;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms
{
    public class OptionsDialogController
    {
        /// <summary>
        /// Page names parsed from tag strings. The values after BwtKey add no pages: each equals a
        /// member above, so parsing either spelling reaches the same switch case.
        /// </summary>
        public enum PnlForms
        {
            Unknown,
            Projects,
            RecentUrls,
            ScreenshotOptions,
            IgnoreParams,
            IgnoreExtensions,
            InterractiveCrawlView,
            Credentials,
            ThresholdsHtmlSugg,
            ThresholdsUrlSugg,
            ThresholdsPerfSugg,
            GridsCustomizations,
            Telemetry,
            Proxy,
            Mozscape,
            BwtKey,
            // The Eto dialog's names of the same pages
            none = Unknown, pnlGeneral = Projects, pnlCrawler = IgnoreExtensions, pnlCrawVisualView = InterractiveCrawlView,
            pnlScreenshot = ScreenshotOptions, pnlCustomGridView = GridsCustomizations, pnlHtmlSuggThresolds = ThresholdsHtmlSugg,
            pnlUrlSuggThresholds = ThresholdsUrlSugg, pnlPerfSuggThresholds = ThresholdsPerfSugg, pnlTelemetrySettings = Telemetry,
            pnlCredentials = Credentials, pnlMozscapeApi = Mozscape, pnlBmwTopicalTrustApi = BwtKey, pnlProxySettings = Proxy,
            pnlIgnoreParameters = IgnoreParams, pnlRecentUrl = RecentUrls
        }

        private IOptionsDialogView view;
        /// <summary>
        /// Forms returned by the view for name tags. They are checked in IsDirty and disposed in
        /// OnClosing.
        /// </summary>
        private List<IOptionsForm> pnlForms = new List<IOptionsForm>();

        public OptionsDialogController(IOptionsDialogView view)
        {
            this.view = view;
            if (!IocContainer.GetEditionMediator().CanLaunchPerfSugg)
            {
                view.RemoveLaunchPerfSugg();
            }
        }

        public void OnClosing()
        {
            foreach (IOptionsForm p in pnlForms)
            {
                p.Dispose();
            }
        }

        public IOptionsForm GetNodeForm(object tag)
        {
            // A tag that already holds a form is returned as it is and not added to pnlForms
            // again.
            IOptionsForm frmOpt = tag as IOptionsForm;
            if (frmOpt == null)
            {
                string tg = tag as string;
                if (String.IsNullOrEmpty(tg))
                {
                    return null;
                }
                PnlForms p;
                try
                {
                    // Parsing ignores case, so "pnlgeneral" gives Projects. A numeric string such
                    // as "3" also parses, here to ScreenshotOptions. Unknown names throw and
                    // return null. Unknown, none and out-of-range numbers fall to the default case
                    // and also return null.
                    p = (PnlForms)Enum.Parse(typeof(PnlForms), tg, true);
                }
                catch (Exception)
                {
                    return null;
                }
                switch (p)
                {
                    case PnlForms.Projects:
                        frmOpt = view.GetProjectsForm();
                        break;
                    case PnlForms.RecentUrls:
                        frmOpt = view.GetRecentUrlsForm();
                        break;
                    case PnlForms.ScreenshotOptions:
                        frmOpt = view.GetScreenshotOptionsForm();
                        break;
                    case PnlForms.IgnoreParams:
                        frmOpt = view.GetIgnoreParametersForm();
                        break;
                    case PnlForms.IgnoreExtensions:
                        frmOpt = view.GetIgnoreExtensionsForm();
                        break;
                    case PnlForms.InterractiveCrawlView:
                        frmOpt = view.GetInterractiveCrawlViewForm();
                        break;
                    case PnlForms.Credentials:
                        frmOpt = view.GetCredentialsForm();
                        break;
                    case PnlForms.ThresholdsHtmlSugg:
                        frmOpt = view.GetThresholdsHtmlSuggForm();
                        break;
                    case PnlForms.ThresholdsUrlSugg:
                        frmOpt = view.GetThresholdsUrlSuggForm();
                        break;
                    case PnlForms.ThresholdsPerfSugg:
                        frmOpt = view.GetThresholdsPerfSuggForm();
                        break;
                    case PnlForms.GridsCustomizations:
                        frmOpt = view.GetGridCustomizationForm();
                        break;
                    case PnlForms.Telemetry:
                        frmOpt = view.GetTelemetryForm();
                        break;
                    case PnlForms.Proxy:
                        frmOpt = view.GetProxySettingsOptionsForm();
                        break;
                    case PnlForms.Mozscape:
                        frmOpt = view.GetMozscapeOptionsForm();
                        break;
                    case PnlForms.BwtKey:
                        frmOpt = view.GetBwtOptionsForm();
                        break;
                    default:
                        return null;
                }
                // Records whatever the view returned, each time a name is resolved, even for a
                // name asked for before.
                pnlForms.Add(frmOpt);
            }
            return frmOpt;
        }

        public void btnOK_Click()
        {
            AppState appState = TheApp.Instance.AppState;
            // Saves only when at least one page changed.
            if (IsDirty(appState))
            {
                appState.Save();
            }
        }

        public bool IsDirty(AppState appState)
        {
            bool isDirty = false;
            // Visits every form rather than stopping at the first dirty one, because each dirty
            // form must write its changes into appState before the save.
            foreach (IOptionsForm p in pnlForms)
            {
                if (p != null && p.IsDirty)
                {
                    isDirty = true;
                    p.UpdateState(appState);
                }
            }
            return isDirty;
        }
    }
}
