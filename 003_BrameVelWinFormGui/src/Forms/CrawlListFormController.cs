/*
 * Gathers a list of URLs to crawl from clipboard text or a CSV file, validates an optional
 * destination domain, and turns the dialog's settings into crawl session parameters. Each import
 * creates a UrlImporter on a background thread whose progress events drive the progress bar. The
 * result, or any exception, is handed back through view.InvokeAction and merged into the grid
 * together with the three lookup dictionaries the controller holds for its whole lifetime.
 * btnOK_Click must succeed before GetCrawlParameters is called, because that is where UriList gets
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BrameVel.BL.CSV;
using BrameVel.BL.UrlImport;
using BrameVel.Spider;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using System.Globalization;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Resources;


namespace BrameVel.WinFormGui.Forms
{
    public class CrawlListFormController
    {
        private ICrawlListFormView view;
        private TextProgressBarController pbLoad;

        /// <summary>
        /// Starts out as the edition mediator's MaxThreadsNonAdmSites value and can be changed by
        /// callers afterwards.
        /// </summary>
        public int MaxThreadsMaxScale { get; set; }

        /// <summary>
        /// URL keys are compared case-sensitively, while host and domain keys ignore case. All
        /// three dictionaries are passed to every MergeLists call.
        /// </summary>
        private Dictionary<string, BL.UrlImport.UrlDescriptor> dicUrls = new Dictionary<string, BL.UrlImport.UrlDescriptor>(StringComparer.InvariantCulture);
        private Dictionary<string, BL.UrlImport.NameCounter> dicHosts = new Dictionary<string, BL.UrlImport.NameCounter>(StringComparer.InvariantCultureIgnoreCase);
        private Dictionary<string, BL.UrlImport.NameCounter> dicDomains = new Dictionary<string, BL.UrlImport.NameCounter>(StringComparer.InvariantCultureIgnoreCase);

        public CrawlListFormController(ICrawlListFormView view)
        {
            this.view = view;
            // The controller keeps the view's progress bar controller so that importer progress
            // events can set its percentage directly.
            pbLoad = view.GetTextProgressBarView().Controller;

            IEditionMediator mediator = IocContainer.GetEditionMediator();
            MaxThreadsMaxScale = mediator.MaxThreadsNonAdmSites;
        }

        public void Load()
        {
            // The view builds its context menu from the known CSV providers.
            List<LinksCsvDescriptor> list = LinksCsvDescriptor.GetKnownProviders();
            view.SetContextMenu(list);
        }

        public bool btnOK_Click()
        {
            // When the destination domain box is ticked, its text must parse to a Uri before OK is
            // accepted. Here the error call passes true, while the Validating handler passes
            // false.
            if (view.ChkDestinationDomainChecked && UrlHelper.GetUriFromAddressString(view.TextBoxDestinationDomainText) == null)
            {
                view.DestinationDomainError(-20, Strings.ValidationMessageInvalidUrl, true);
                return false;
            }

            IEnumerable<BL.UrlImport.UrlDescriptor> urlDescriptors = view.GetUrlList();
            List<Uri> list = new List<Uri>();

            // A null list from the view counts as empty, so it ends in the no-URLs grid error.
            if (urlDescriptors != null)
            {
                foreach (BL.UrlImport.UrlDescriptor d in urlDescriptors)
                {
                    list.Add(d.Url);
                }
            }
            if (list.Count == 0)
            {
                view.GridUrlsError(Strings.CrawlUrlListNoUrlsInList);
                return false;
            }

            // UriList is assigned only on this success path, so it stays null until OK has passed
            // validation once.
            UriList = list;
            view.CloseDialog();

            return true;
        }


        public List<Uri> UriList { get; private set; }

        public void AddFromClipboard()
        {
            string text = view.GetFromClipboard();
            // When the clipboard gives no text, the method returns before any progress is shown or
            // any thread is started.
            if (text == null)
            {
                return;
            }

            AppState state = TheApp.Instance.AppState;
            // Session IDs, URL tags and user parameters from the app state are merged into one set
            // of parameters that the importer skips.
            var paramsToSkip = SiteFetcherDialogController.GetMergedParams(new[] { state.SessionIDs, state.UrlTags, state.UserParameters });
            UrlImporter um = new UrlImporter();
            um.PercentageChanged += urlImporter_PercentageChanged;
            view.ShowProgress();
            // The caller's UI culture is captured here and copied onto the worker thread, so work
            // done there uses the same culture.
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;

            // The worker is a background thread, so it does not keep the process alive once the
            // form is gone.
            var thread = new Thread(() =>
                {
                    // Controls stay disabled for the whole import and are enabled again in
                    // PostGetUrlListResultAsynch.
                    view.SetControlsEnabled(false);
                    Thread.CurrentThread.CurrentUICulture = uiCulture;

                    Exception occurredExc = null;
                    UrlListResult urlListResult = null;
                    try
                    {
                        urlListResult = um.GetUrlListFromPlainText(text, UrlHelper.GetUriFromAddressString, paramsToSkip);
                    }
                    catch (Exception ex)
                    {
                        occurredExc = ex;
                    }
                    finally
                    {
                        // If the form is no longer available, the result and any captured
                        // exception are dropped and nothing is marshalled back.
                        if (view.IsFormAvailable)
                        {
                            view.InvokeAction(() => PostGetUrlListResultAsynch(urlListResult, occurredExc));
                        }
                    }
                })
                { IsBackground = true };
            thread.Start();
        }

        public void AddFromCvsFile(BL.UrlImport.LinksCsvDescriptor csvDescriptor)
        {
            string fileName = view.OpenCvsFileDialog();
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            // The view may swap in a different descriptor through the ref argument. A null
            // descriptor or a null row list is treated as a cancel.
            List<CsvRow> csvRows = view.GetCsvUrls(fileName, ref csvDescriptor);
            if (csvDescriptor == null || csvRows == null)
            {
                return;
            }

            AppState state = TheApp.Instance.AppState;
            var paramsToSkip = SiteFetcherDialogController.GetMergedParams(new[] { state.SessionIDs, state.UrlTags, state.UserParameters });
            var urlImporter = new UrlImporter();
            urlImporter.PercentageChanged += urlImporter_PercentageChanged;
            view.ShowProgress();
            CultureInfo uiCulture =Thread.CurrentThread.CurrentUICulture;

            var thread = new Thread(() =>
                {
                    view.SetControlsEnabled(false);
                    Thread.CurrentThread.CurrentUICulture = uiCulture;

                    Exception occurredExc = null;
                    UrlListResult urlListResult = null;
                    try
                    {
                        // The CSV import runs on the worker thread through the static helper. Any
                        // exception it throws is captured and passed to the UI thread, not thrown
                        // here.
                        urlListResult = GetUrlListResultAsynch(csvDescriptor, csvRows, paramsToSkip, urlImporter);
                    }
                    catch (Exception ex)
                    {
                        occurredExc = ex;
                    }
                    finally
                    {
                        if (view.IsFormAvailable)
                        {
                            view.InvokeAction(() => PostGetUrlListResultAsynch(urlListResult, occurredExc));
                        }
                    }
                })
                { IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// Runs on the UI thread. The progress bar is hidden and the controls are enabled again
        /// before any failure is rethrown, so the form is not left locked. The worker's exception
        /// reaches the caller wrapped in GetUrlListException.
        /// </summary>
        private void PostGetUrlListResultAsynch(UrlListResult uriListResult, Exception occurredExc)
        {
            view.HideProgress();
            view.SetControlsEnabled(true);
            if (occurredExc != null)
            {
                throw new GetUrlListException(occurredExc);
            }
            // A null result with no exception ends quietly, without any message box.
            if (uriListResult == null)
            {
                return;
            }

            UpdateUiWithMergedResult(uriListResult);
        }

        private static UrlListResult GetUrlListResultAsynch(LinksCsvDescriptor csvDescriptor, List<CsvRow> csvRows, string[] paramsToSkip, UrlImporter urlImporter)
        {
            UrlListResult urlListResult;
            urlListResult = urlImporter.GetUrlListResult(csvRows, csvDescriptor
                , UrlHelper.GetUriFromAddressString, paramsToSkip);
            return urlListResult;
        }



        private void urlImporter_PercentageChanged(object sender, BL.ProgressionEventArgs e)
        {
            // Called on whichever thread the importer raises progress on, which during an import
            // is the worker thread.
            pbLoad.Percentage = e.Percentage;
        }

        private void UpdateUiWithMergedResult(BL.UrlImport.UrlListResult uriListResult)
        {
            List<BL.UrlImport.UrlDescriptor> urlList = uriListResult.UrlList;
            // When the import returns a null or empty list, nothing is merged and a warning is
            // shown instead.
            if (urlList != null && urlList.Count != 0)
            {
                IEnumerable<BL.UrlImport.UrlDescriptor> currentUrls = view.GetUrlList();
                // The imported URLs are merged with those already in the grid, and the view is
                // replaced with the merged results.
                BL.UrlImport.UrlsMergeResults results = BL.UrlImport.UrlsMergeResults.MergeLists(uriListResult, currentUrls
                                        , dicUrls, dicHosts, dicDomains);
                view.SetData(results);

                StringBuilder sb = new StringBuilder();

                // The first figure is the number of unique imported URLs and the second adds back
                // the duplicates the importer discarded. For example, 8 unique URLs and 2 dropped
                // duplicates give 8 and 10.
                sb.AppendFormat(CultureInfo.CurrentCulture, Strings.CrawlUrlListNrUniqueUrlsOutOf,
                            uriListResult.UrlList.Count,
                            uriListResult.UrlList.Count + uriListResult.DiscardedDupes);

                sb.AppendLine();

                var totalDupesDiscarded = results.DuplicateDiscardedUrls;
                // A second line appears only when the merge with the existing grid threw away
                // duplicates.
                if (totalDupesDiscarded != 0)
                {
                    sb.AppendFormat(CultureInfo.CurrentCulture, Strings.CrawlUrlListDupeUrlsDiscarded,
                        totalDupesDiscarded);
                }
                string msg =  sb.ToString();
                view.ShowInfoMessageBox(msg);
            }
            else
            {
                 view.ShowWarningMessageBox(Strings.CrawlUrlListNoUrlsToAdd);
            }
            // The grid error is cleared on both branches, whether or not any URLs were added.
            view.ResetGridUrlsError();
        }

        public CrawlingSessionParameters GetCrawlParameters()
        {
            Uri destinationHostUri = null;
            // The destination host is parsed only while the box is ticked. Otherwise
            // DomainLinkedTo stays null.
            if (view.ChkDestinationDomainChecked)
            {
                destinationHostUri = UrlHelper.GetUriFromAddressString(view.TxtDestinationDomainText);
            }
            // A generic session is changed into a Custom crawl over UriList, so the list from a
            // successful OK is what gets crawled.
            CrawlingSessionParameters par = CrawlingSessionParameters.CreateGeneric(null);
            par.CrawlType = EnumCrawlType.Custom;
            par.List = UriList;
            par.DomainLinkedTo = destinationHostUri;
            IEditionMediator mediator = IocContainer.GetEditionMediator();
            // The URL limit comes from the edition mediator, not from anything on the form.
            par.MaximumNumberOfUrls = mediator.MaxUrlNumber;
            par.MaxThreads = view.NudMaxThreadsValue;
            par.SessionName = view.TxtSessionNameText.Trim();
            par.DownloadNonOKContent = view.ChkDownloadNon200ContentsChecked;
            par.IgnoreDisallow = view.ChkIgnoreDisallowChecked;
            par.TreatRobotsTxt4xxAs404 = view.ChkTreatRobotsTxt4xxAs404Checked;
            par.TreatRobotsTxtRed2RootAs404 = view.ChkTreatRobotsTxtRed2RootAs404Checked;
            par.TreatRobotsTxtRedCrossAs404 = view.ChkTreatRobotsTxtRedCrossAs404Checked;
            // The proxy is read from the application-wide settings each time parameters are built.
            par.Proxy = TheApp.Instance.AppState.ProxySettings.GetProxy();
            return par;
        }

        public void ChkDestinationDomain_CheckedChanged(bool isChecked)
        {
            view.TxtDestinationDomainEnabled = isChecked;
        }

        /// <summary>
        /// Returns true only when the box is ticked and the text is non-empty but does not parse.
        /// Empty text sets the error indicator with no message and returns false, and every other
        /// case clears the error.
        /// </summary>
        public bool TxtDestinationDomain_Validating()
        {
            if (view.ChkDestinationDomainChecked)
            {
                string txt = view.TxtDestinationDomainText;
                if (string.IsNullOrEmpty(txt))
                {
                    view.DestinationDomainError(-20, null, false);
                    return false;
                }
                if (UrlHelper.GetUriFromAddressString(txt) == null)
                {
                    view.DestinationDomainError(-20, Strings.ValidationMessageInvalidUrl, false);
                    return true;
                }
                view.DestinationDomainError(0, null, false);
            }
            else
            {
                view.DestinationDomainError(0, null, false);
            }
            return false;
        }


        /// <summary>
        /// The link label reads "show" while the options are hidden and "hide" while they are
        /// visible.
        /// </summary>
        public string GetLinkOptionsText(bool visible)
        {
            if (!visible)
                return Strings.CrawlFormShowCrawlOptions;
            else
                return Strings.CrawlFormHideCrawlOptions;
        }

    }
}
