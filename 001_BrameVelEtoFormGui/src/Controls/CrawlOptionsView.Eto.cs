/*
 * Shows the settings of a crawling session as a two-column key/value grid bound to an observable
 * collection. A CrawlOptionsController is created with this view. Callers request population
 * through PopulateFieldsThreadSafe, which posts the work to the synchronization context captured
 * in the constructor, so it runs on the UI thread. There the UI culture is matched to the Eto
 * language, and then each setting is written into the collection by key, which the grid shows in
 * place.
 */
using Eto.Forms;
using GridColumn = Eto.Forms.GridColumn;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.Controls
{
    using Resources = BrameVel.WinFormGui.Resources;

    public class CrawlOptionsView : Panel, ICrawlOptionsView
    {
        #region Variables

        CrawlOptionsController controller;

        // Eto GUI
        GridView dgvCrawlOptions = new GridView();

        private ObservableCollection<DataItemSession> model;

        #endregion // Variables

        #region Construction
        /// <summary>
        /// Captured at construction, so the view has to be created on the UI thread for later
        /// posted updates to run there.
        /// </summary>
        private SynchronizationContext uiContext;

        public CrawlOptionsView()
        {
            // Remember the UI Thread
            uiContext = SynchronizationContext.Current;

            // Rows live in this collection, which is the grid's data store, so changing it updates
            // the grid.
            model = new ObservableCollection<DataItemSession>();
            dgvCrawlOptions.DataStore = model;

            // Header texts set here are replaced by Translate at the end of the constructor.
            dgvCrawlOptions.Columns.Add(new GridColumn
            {
                DataCell = new TextBoxCell { Binding = Binding.Property<DataItemSession, string>(r => r.Key) },
                HeaderText = "Key",
                Resizable = true,
                AutoSize = false,
                Width = 200
            });
            dgvCrawlOptions.Columns.Add(new GridColumn
            {
                DataCell = new TextBoxCell { Binding = Binding.Property<DataItemSession, string>(r => r.Value) },
                HeaderText = "Value"
            });

            InitializeComponent();

            controller = new CrawlOptionsController(this);

            Translate();
        }
        #endregion // Construction (+ Form Constructor)

        #region Events
        /// <summary>
        /// Re-reads the header texts for the new language, then hides and shows the header so the
        /// grid draws the new texts.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            Translate();

            // force column reordering
            dgvCrawlOptions.ShowHeader = false;
            dgvCrawlOptions.ShowHeader = true;
        }
        #endregion // Events

        #region Helper methods

        /// <summary>
        /// Header texts come from the resources of the WinForms custom filters editor, under the
        /// lblProperty and lblValue keys, in the current UI culture.
        /// </summary>
        private void Translate()
        {
            ComponentResourceManager resourceMgr = new ComponentResourceManager(typeof(WinFormGui.Controls.CustomFiltersEditor));

            dgvCrawlOptions.Columns[0].HeaderText = resourceMgr.GetString("lblProperty.Text");
            dgvCrawlOptions.Columns[1].HeaderText = resourceMgr.GetString("lblValue.Text");
        }

        /// <summary>
        /// Rows are keyed by localized label text, so the displayed keys follow the UI culture in
        /// effect when this runs. NavigateOutsideStartFolder shows the negation of
        /// NavigateWithinStartFolder, and the three HTTP authentication method rows are written
        /// only for SpecificAuth.
        /// </summary>
        private void UpdateDataStore(CrawlingSession crawlSession)
        {
            dgvCrawlOptions.SuspendLayout();
            UpdateDataStore(Resources.Strings.CaseSensitive, crawlSession.CaseSensitive.ToString());
            UpdateDataStore(Resources.Strings.OverrideCrawlDelay, crawlSession.OverrideCrawlDelay.ToString());
            UpdateDataStore(Resources.Strings.ForcedCrawlDelay, crawlSession.ForcedCrawlDelay.ToString());
            UpdateDataStore(Resources.Strings.MaxCrawlDepth, crawlSession.MaximumCrawlDepth.ToString());
            UpdateDataStore(Resources.Strings.MaximumNumberOfUrls, crawlSession.MaximumNumberOfUrls.ToString());
            UpdateDataStore(Resources.Strings.MaximumDownloadSizePerUrl, crawlSession.MaximumDownloadSizePerUrl.ToString());
            UpdateDataStore(Resources.Strings.MaximumNumberOfRedirectsToFollow, crawlSession.MaximumNumberOfRedirectsToFollow.ToString());
            UpdateDataStore(Resources.Strings.UseCompression, crawlSession.UseCompression.ToString());
            UpdateDataStore(Resources.Strings.UseCookies, crawlSession.UseCookies.ToString());
            UpdateDataStore(Resources.Strings.AddReferrer, crawlSession.AddReferrer.ToString());
            UpdateDataStore(Resources.Strings.CrawlOptionsDownloadNonOKContent, crawlSession.DownloadNonOKContent.ToString());
            UpdateDataStore(Resources.Strings.CrawlOptionsCrossProtocol, crawlSession.CrossProtocol.ToString());
            UpdateDataStore(Resources.Strings.CrawlSubDomains, crawlSession.CrawlSubDomains.ToString());
            UpdateDataStore(Resources.Strings.NavigateOutsideStartFolder, (!crawlSession.NavigateWithinStartFolder).ToString());
            UpdateDataStore(Resources.Strings.CrawlOptions_CrawlImages, crawlSession.CrawlImages.ToString());
            UpdateDataStore(Resources.Strings.CrawlOptions_StoreImages, crawlSession.StoreImages.ToString());
            UpdateDataStore(Resources.Strings.CrawlOptionsTreatRobotsTxt4xxAs404, crawlSession.TreatRobotsTxt4xxAs404.ToString());
            UpdateDataStore(Resources.Strings.CrawlOptionsTreatRobotsTxtRed2RootAs404, crawlSession.TreatRobotsTxtRed2RootAs404.ToString());
            UpdateDataStore(Resources.Strings.CrawlOptionsTreatRobotsTxtRedCrossAs404, crawlSession.TreatRobotsTxtRedCrossAs404.ToString());
            UpdateDataStore("User Agent", crawlSession.UserAgent);
            UpdateDataStore(Resources.Strings.IgnoreDisallow, crawlSession.IgnoreDisallow.ToString());
            UpdateDataStore(Resources.Strings.IgnoreMetaNoFollow, crawlSession.IgnoreMetaNoFollow.ToString());
            UpdateDataStore(Resources.Strings.IgnoreRelNoFollow, crawlSession.IgnoreRelNoFollow.ToString());
            UpdateDataStore(Resources.Strings.CustomDisallowCrawlOption, crawlSession.SpiderTrapPath);
            UpdateDataStore(Resources.Strings.AcceptLanguage, crawlSession.AcceptLanguage);
            UpdateDataStore(Resources.Strings.HttpAuthentication, crawlSession.AuthenticationUsage.ToString());
            if (crawlSession.AuthenticationUsage == Spider.HttpAuthenticationUsage.SpecificAuth)
            {
                UpdateDataStore(Resources.Strings.HttpAuthBasic, crawlSession.UseBasicAuth.ToString());
                UpdateDataStore(Resources.Strings.HttpAuthDigest, crawlSession.UseDigestAuth.ToString());
                UpdateDataStore(Resources.Strings.HttpAuthNegotiate, crawlSession.UseNegotiate.ToString());
            }
            // Only the host of the parsed URI is shown; a null or empty DomainLinkedTo passes
            // null, which UpdateDataStore stores as an empty cell.
            string presetHost = !string.IsNullOrEmpty(crawlSession.DomainLinkedTo) ? new Uri(crawlSession.DomainLinkedTo).Host : null;
            UpdateDataStore(Resources.Strings.CrawlOptionsDomainLinkedTo, presetHost);
            UpdateDataStore(Resources.Strings.CrawlOptionsMaxThreads, crawlSession.MaxThreads.ToString());
            dgvCrawlOptions.ResumeLayout();
        }
        /// <summary>
        /// Replaces or appends one row. An existing key with a different value is removed, and a
        /// new row is inserted at the same index, keeping the order. An existing key with an equal
        /// value is left alone. An unknown key is appended at the end. A null value is stored as an
        /// empty string.
        /// </summary>
        private void UpdateDataStore(string key, string value)
        {
            try
            {
                int idx = -1;
                var v = model.Where(x => x.Key == key).FirstOrDefault();
                if (v != null && v.Value != value)
                {
                    idx = model.IndexOf(v);
                    model.RemoveAt(idx);
                }

                // Reached both for a new key and after a removal; idx is then the end of the list
                // or the removed row's old position.
                if (v == null || v.Value != value)
                {
                    if (v == null)
                    {
                        idx = model.Count;
                    }
                    model.Insert(idx, new DataItemSession(key, (value ?? string.Empty)));
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion // Helper methods

        #region ICrawlOptionsView Implementation
        public void ClearFields()
        {
            model.Clear();
        }
        /// <summary>
        /// Can be called from any thread; it only queues the update on the captured UI context and
        /// returns before the grid changes.
        /// </summary>
        public void PopulateFieldsThreadSafe(CrawlingSession crawlSession)
        {
            uiContext.Post(PopulateFieldsThreadSafeInternal, crawlSession);
        }
        bool ICrawlOptionsView.IsSomethingDisposed()
        {
            return false;
        }
        #endregion // ICrawlOptionsView Implementation

        #region Private methods
        /// <summary>
        /// Used to populate various fields on the UI thread
        /// </summary>
        /// <param name="state"></param>
        private void PopulateFieldsThreadSafeInternal(object state)
        {
            CrawlingSession crawlSession = state as CrawlingSession;

            // When an Eto language is set and differs from the current language, the posted
            // thread's UI culture is switched to it, so the resource labels used as keys come out
            // in that language.
            if (TheApp.Instance.CurrentLanguageEto != null && TheApp.Instance.CurrentLanguage != TheApp.Instance.CurrentLanguageEto)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = TheApp.Instance.CurrentLanguageEto;
            }

            // A null state, or one that is not a CrawlingSession, empties the grid.
            if (crawlSession == null)
            {
                model.Clear();
                return;
            }

            UpdateDataStore(crawlSession);
        }
        #endregion // Private methods

        private void InitializeComponent()
        {
            Content = dgvCrawlOptions;
        }

        /// <summary>
        /// One grid row; the key is fixed after construction and the value can be changed.
        /// </summary>
        public class DataItemSession
        {
            public string Key { get; private set; }
            public string Value { get; set; }
            public DataItemSession(string key, string value)
            {
                this.Key = key;
                this.Value = value;
            }
        }
    }
}
