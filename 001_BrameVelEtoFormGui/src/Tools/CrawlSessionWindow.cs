/*
 * Shows one crawling session's header data in read-only text boxes and keeps them current from
 * crawler fetch events, count computations and session property changes. The constructor captures
 * the calling thread's SynchronizationContext and UI culture, binds several boxes to a private
 * CrawlingSession used as DataContext, and then applies localized label texts. A
 * CrawlSessionWindowController assigned through Controller drives the panel: OnLoad calls its
 * OnFormLoad, the options link calls SwitchOptionsVisibility, and several handlers read its
 * Crawler and Session, so Controller must be set before the panel loads or any of those events
 * fire. Control updates go through SafeEtoGui post or send helpers rather than touching controls
 * directly. The crawl options view and the visual summary share the bottom of the stack layout,
 * and setting either visibility property removes the other's layout item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using BrameVel.WinFormGui.Resources;
using BrameVel.EtoFormGui;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Forms;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Tools;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.Forms;
using BrameVel.EtoFormGui.Tools;
using BrameVel.WinFormGui.Helpers;
using System.Globalization;

namespace BrameVel.EtoFormGui.Tools
{
    public partial class CrawlSessionWindow : Panel, ICrawlSessionWindowView, ITabFormRef, ILocalizedTitle
    {
        #region private Fields
        /// <summary>
        /// Cast from IController in the Controller setter and dereferenced without null checks in
        /// OnLoad, the link click, the fetch handler, session_PropertyChanged and OnFormClosed.
        /// </summary>
        private CrawlSessionWindowController controller;
        private ITabForm tabForm;
        /// <summary>
        /// The binding source for the bound text boxes; incoming sessions are copied into this same
        /// object field by field instead of replacing the DataContext.
        /// </summary>
        private CrawlingSession session;
        private SynchronizationContext uiContext;
        /// <summary>
        /// Passed to CultureUIIsland in the event handlers, which may run off the UI thread, so
        /// their updates use the culture of the thread that built the panel.
        /// </summary>
        private CultureInfo uiCulture;

        #endregion

        public CrawlSessionWindow()
        {
            // SynchronizationContext.Current is null if the panel is built on a thread with no
            // context installed.
            this.uiContext = SynchronizationContext.Current; //store for later
            this.uiCulture = CultureInfo.CurrentUICulture; //store for later
            InitializeComponent();

            // Starts hidden; CrawlOptionsVisible changes it later.
            this.crawlOptionsView.Visible = false;

            //data binding
            this.txtStartURL.TextBinding.BindDataContext<CrawlingSession>(s => s.BaseUri);
            // DateTime.ToString() formats with the culture current when the binding converts, not
            // with the stored uiCulture.
            this.txtCrawlingStart.TextBinding.BindDataContext(Binding.Property<CrawlingSession, DateTime>(s => s.StartDate).Convert(s => s.ToString()));
            // CrawlDuration is nullable and is turned into text by the same controller helper that
            // PopulateFieldsThreadSafeInternal uses.
            this.txtCrawlDuration.TextBinding.BindDataContext(Binding.Property<CrawlingSession, TimeSpan?>(s => s.CrawlDuration).Convert(s => CrawlSessionWindowController.GetTimeSpanText(s)));
            this.txtVisitedPages.TextBinding.BindDataContext(Binding.Property<CrawlingSession, int>(s => s.FetchedUrls).Convert(s => s.ToString()));
            this.txtSessionName.TextBinding.BindDataContext(Binding.Property<CrawlingSession, string>(s => s.SessionName));
            this.txtID.TextBinding.BindDataContext(Binding.Property<CrawlingSession, int>(s => s.Id).Convert(s => s.ToString()));


            // Must exist before the language refresh at the end of the constructor, which reads
            // CompletionReason and CrawlType from this object.
            this.session = new CrawlingSession();
            this.DataContext = this.session;

            this.lnkShowHideCrawlOptions.Click += new EventHandler<EventArgs>(lnkShowHideCrawlOptions_LinkClicked);
            //!!!!!!KEEP IT AT THE END!!!!!!!
            Instance_LanguageChanged(this, EventArgs.Empty);
        }
      

        #region ICrawlSessionWindowView

        /// <summary>
        /// Handles a batch of fetch results; a disposed panel, a null list or an empty list is
        /// ignored.
        /// </summary>
        public void crawler_FetchedList(object sender, ItemEventArgs<List<FetchEventArgs>> e)
        {
            if (IsDisposed) {
                return;
            }

            var list = e.Item;
            if (list == null || list.Count == 0)
                return;

            var last = list[list.Count - 1]; //I use it as a driver to update the task for the progress bar (need to do this since the Crawler fires events asynchronously which happen to arrive asynchronously and hence theay might not have a precise order)

            using (new CultureUIIsland(uiCulture))
            {
                var page = last.CrawledPage;
                // The item total comes from the last page's CrawlingProgressive, while requests
                // and pages come from the crawler's running totals rather than from the batch.
                this.SetTotItems(page.CrawlingProgressive);
                this.SetHttpRequests(controller.Crawler.TotalHttpRequests);
                this.SetVisitedPages(controller.Crawler.FetchedPages);
            }
        }

        /// <summary>
        /// Runs the fill through SafeEtoGui.SuperSafeSend so that control writes happen where that
        /// helper schedules them, not on the caller's thread.
        /// </summary>
        public void PopulateFieldsThreadSafe(CrawlingSession crawlSession)
        {
            SafeEtoGui.SuperSafeSend(() =>
            {
                PopulateFieldsThreadSafeInternal(crawlSession);
            }, false);
        }

        private void PopulateFieldsThreadSafeInternal(CrawlingSession crawlSession)
        {
            // When an Eto-specific language is set and differs from CurrentLanguage, the running
            // thread's UI culture is switched to it before the textual helpers build localized
            // strings.
            if (TheApp.Instance.CurrentLanguageEto != null && TheApp.Instance.CurrentLanguage != TheApp.Instance.CurrentLanguageEto)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = TheApp.Instance.CurrentLanguageEto;
            }

            if (crawlSession != null)
            {
                //INFO: Probably it's correct to think that binding automatically must refresh computed data with the help of model's properies (like TimeSpaanhSpan NumericUpDown)
                //but in fact it is worse because Eto binding is not as flexible as we would like (even if it perform some sort of data conversion) and it would take more time to refactore the existing code for conversion.
                this.txtEndReason.Text = SessionHeadDescriptorController.GetTextualCompletionReason(crawlSession.CompletionReason);
                // End reason and crawl type are not bound, so their text is written directly;
                // Instance_LanguageChanged recomputes the same two values from this.session.
                this.txtCrawlType.Text = CrawlSessionWindowController.GetTextualCrawlType(crawlSession.CrawlType);

                // Any exception while copying is swallowed, and the values assigned before the
                // failing line stay in place.
                try
                {
                    this.session.BaseUri = crawlSession.BaseUri;
                    this.session.StartDate = crawlSession.StartDate;
                    this.session.EndDate = crawlSession.EndDate;
                    // CrawlDuration is not copied into the bound session, so its box is also
                    // written directly from the incoming session.
                    this.txtCrawlDuration.Text = CrawlSessionWindowController.GetTimeSpanText(crawlSession.CrawlDuration);
                    this.session.CompletionReason = crawlSession.CompletionReason;
                    this.session.FetchedUrls = crawlSession.FetchedUrls;
                    this.session.SessionName = crawlSession.SessionName;
                    this.session.Id = crawlSession.Id;
                    this.session.CrawlType = crawlSession.CrawlType;
                }
                catch (Exception)
                {

                }
            }
            else
            {
                // A null session blanks only the text boxes; the bound session object keeps its
                // previous values.
                this.txtStartURL.Text = string.Empty;
                this.txtItems.Text = string.Empty;
                this.txtFilter.Text = string.Empty;
                this.txtCrawlingStart.Text = string.Empty;
                this.txtCrawlDuration.Text = string.Empty;
                this.txtEndReason.Text = string.Empty;
                this.txtVisitedPages.Text = string.Empty;
                this.txtHttpRequests.Text = string.Empty;
                this.txtSessionName.Text = string.Empty;
                this.txtID.Text = string.Empty;
                this.txtCrawlType.Text = string.Empty;

                // Returns before the options view is filled, which happens only for a non-null
                // session.
                this.crawlOptionsView.ClearFields();
                return;
            }

            // The options view receives the same session once the header fields are filled.
            this.crawlOptionsView.PopulateFieldsThreadSafe(crawlSession);
        }

        /// <summary>
        /// Applies counts computed elsewhere; the filter text is passed on only when it is
        /// non-null.
        /// </summary>
        public void sessionViewer_CountsComputed(object sender, CrawlCountsEventArgs e)
        {
            using (new CultureUIIsland(uiCulture))
            {
                this.SetTotItems(e.Items);
                this.SetHttpRequests(e.Requests);
                this.SetVisitedPages(e.Pages);
                if (e.FilterText != null)
                    this.SetFilter(e.FilterText);
            }
        }

        public void session_PropertyChanged(object sender, EventArgs e)
        {
            //Get called when a property of the session changes, we have to refresh UI
            if (this.IsDisposed)
            {
                return;
            }
            // Re-reads controller.Session rather than using the sender, so the panel always shows
            // the controller's current session.
            PopulateFieldsThreadSafe(controller.Session);
        }

        #endregion

        /// <summary>
        /// Called when the language has been changed; this function refreshes the UI so that the user sees it changed
        /// </summary>
        /// <param name="sender">the instance from which the event arrives</param>
        /// <param name="e">the paramater of the event</param>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // Looks up resources keyed on the WinFormGui CrawlSessionWindow type, so this panel
            // shares that form's localized strings.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.CrawlSessionWindow));
            this.lblStartURL.Text = resources.GetString("lblStartURL.Text");
            this.lblItems.Text = resources.GetString("lblItems.Text");
            this.lblFilter.Text = resources.GetString("lblFilter.Text");
            this.lblCrawlDuration.Text = resources.GetString("lblCrawlDuration.Text");
            this.lblEndReason.Text = resources.GetString("lblEndReason.Text");
            // Derived texts are recomputed because the helpers return strings in the current
            // language.
            this.txtEndReason.Text = SessionHeadDescriptorController.GetTextualCompletionReason(this.session.CompletionReason);
            this.lblVisitedPages.Text = resources.GetString("lblVisitedPages.Text");
            this.lblCrawlingStart.Text = resources.GetString("lblCrawlingStart.Text");
            this.lblHttpRequests.Text = resources.GetString("lblHttpRequests.Text");
            this.lblSessionName.Text = resources.GetString("lblSessionName.Text");
            this.lblID.Text = resources.GetString("lblID.Text");
            this.lblCrawlType.Text = resources.GetString("lblCrawlType.Text");
            this.txtCrawlType.Text = CrawlSessionWindowController.GetTextualCrawlType(this.session.CrawlType);

            this.lnkShowHideCrawlOptions.Text = resources.GetString("lnkShowHideCrawlOptions.Text");
        }

        #region Implementation of ILocalizedTitle

        public string LocalizedTitle
        {
            get
            {
                // A new resource manager is created on each read of the title.
                return new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.CrawlSessionWindow)).GetString("$this.Text");
            }
        }

        #endregion

        /// <summary>
        /// The number is formatted inside the posted lambda with CultureInfo.CurrentCulture of the
        /// thread that runs it.
        /// </summary>
        private void SetTotItems(int number)
        {
            SafeEtoGui.SafePost(() =>
            {
                this.txtItems.Text = number.ToString(CultureInfo.CurrentCulture);
            });
        }

        private void SetHttpRequests(int number)
        {
            SafeEtoGui.SafePost(() =>
            {
                this.txtHttpRequests.Text = number.ToString(CultureInfo.CurrentCulture);
            });
        }

        private void SetVisitedPages(int number)
        {
            SafeEtoGui.SafePost(() =>
            {
                this.txtVisitedPages.Text = number.ToString(CultureInfo.CurrentCulture);
            });
        }

        private void SetFilter(string filter)
        {
            // A null or empty filter is ignored, so the subset label and box stay disabled until a
            // real filter arrives; nothing shown here disables them again.
            if (string.IsNullOrEmpty(filter))
                return;
            SafeEtoGui.SafePost(() =>
            {
                this.lblFilter.Enabled = true;
                this.txtFilter.Enabled = true;
                this.txtFilter.Text = filter;
            });
        }

        #region Implementation of IClosableForm

        /// <summary>
        /// Forwards to the controller's OnFormClosed and then its CloseForm, in that order.
        /// </summary>
        public void OnFormClosed()
        {
            this.controller.OnFormClosed();
            this.controller.CloseForm();
        }

        public void CloseForm()
        {
            // Detaches the language handler from the app-wide LanguageChanged event.
            TheApp.Instance.LanguageChanged -= new EventHandler(this.Instance_LanguageChanged);
        }

        public void DisposeForm()
        {
            // Guarded so a second call does not dispose twice.
            if (!IsDisposed)
                Dispose();
        }

        public bool IsFormDisposed
        {
            // Returns false whatever the panel's state.
            get { return false; }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Just show or hide the options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkShowHideCrawlOptions_LinkClicked(object sender, EventArgs e)
        {
            this.controller.SwitchOptionsVisibility();
        }

        /// <summary>
        /// Return true if the link for the crawl options is visible (often it isnt
        /// </summary>
        public bool CrawlOptionsLinkVisible
        {
            get
            {
                return this.lnkShowHideCrawlOptions.Visible;
            }
            set
            {
                this.lnkShowHideCrawlOptions.Visible = value;
            }
        }

        /// <summary>
        /// Set the visibility of the control for crawl options
        /// </summary>
        public bool CrawlOptionsVisible
        {
            get
            {
                return this.crawlOptionsView.Visible;
            }
            set
            {
                this.crawlOptionsView.Visible = value;
                // Whatever the value, the setter makes the options item present and the summary
                // item absent; for example, setting false with both items present hides the
                // options view and still drops the summary.
                if (sl.Items.Contains(sliSessionVisualSummary))
                {
                    sl.Items.Remove(sliSessionVisualSummary);
                }
                if (!sl.Items.Contains(sliCrawlOptionsView))
                {
                    sl.Items.Add(sliCrawlOptionsView);
                }
            }
        }

        /// <summary>
        /// Set the visibility of the charts
        /// </summary>
        public bool ChartTabsVisible
        {
            get
            {
                return this.sessionVisualSummary.Visible;
            }
            set
            {
                // Mirrors CrawlOptionsVisible: the summary item is made present and the options
                // item removed, whatever the value.
                sessionVisualSummary.Visible = value;
                if (sl.Items.Contains(sliCrawlOptionsView))
                {
                    sl.Items.Remove(sliCrawlOptionsView);
                }
                if (!sl.Items.Contains(sliSessionVisualSummary))
                {
                    sl.Items.Add(sliSessionVisualSummary);
                }
            }
        }

        /// <summary>
        /// Layout positioning is left to the stack layout, so this does nothing.
        /// </summary>
        public void PositionCrawlOptions()
        {
            /*I can't do positioning*/
        }

        public void SetCrawlOptionLinkText(string text)
        {
            SafeEtoGui.SafePost(() =>
            {
                this.lnkShowHideCrawlOptions.Text = text;
            });
        }

        public void SetComputedSessionData(CrawlProgressChangedEventArgs status, CrawlingSession crawlSession)
        {
            // Posts to SafeEtoGui.UIContext with null state and fills the summary from the
            // progress status and the options from the session.
            SafeEtoGui.SafePost(SafeEtoGui.UIContext, (object obj) =>
            {
                sessionVisualSummary.Fill(status);
                sessionVisualSummary.FillCrawlOptions(crawlSession);
            }, null);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base load runs first, then the controller, which must already be assigned.
            base.OnLoad(e);
            this.controller.OnFormLoad();
        }

        #region Implementation of IView

        public IController Controller
        {
            get
            {
                return controller;
            }
            set
            {
                // A different IController implementation throws InvalidCastException here; null is
                // accepted.
                controller = (CrawlSessionWindowController)value;
            }
        }

        #endregion

        #region Implementation of ITabFormRef

        public ITabForm TabForm
        {
            get
            {
                return this.tabForm;
            }
            set
            {
                this.tabForm = value;
            }
        }

        #endregion
    }
}
