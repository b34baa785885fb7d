using System;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Forms;
using BrameVel.Spider;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Tools;
using System.ComponentModel;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.EtoFormGui.Tools {
    /// <summary>
    /// This is the panel for displaying the crawl progress
    /// </summary>
    public class CrawlProgressWindow : Eto.Forms.Panel, ICrawlProgressWindowView, ITabFormRef, ILocalizedTitle {

        CrawlProgressWindowController controller;
        ITabForm _tabForm;

        #region inner vars --------------------------------
        private OverlayTimerView overlayTimer;
        /// <summary>
        /// Starts at -1 so the first progress report, even with a total of zero, refreshes the
        /// summary.
        /// </summary>
        private int prevTot = -1;
        private SessionVisualSummaryView sessionVisualSummary = new SessionVisualSummaryView();

        
        #endregion

        public CrawlProgressWindow() {
            // The timer view must exist before InitializeComponent, which adds it to the layout.
            this.overlayTimer = new OverlayTimerView();
            
            InitializeComponent();
            
            // make the window localizable
            Instance_LanguageChanged(this, System.EventArgs.Empty);
        }

        private void InitializeComponent() {
            StackLayout mainLayout = new StackLayout() {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = 6,
                Spacing = 6
            };
            mainLayout.Items.Add(this.overlayTimer);
            mainLayout.Items.Add(new StackLayoutItem(this.sessionVisualSummary, VerticalAlignment.Stretch, true));

            this.Content = mainLayout;
        }

        protected override void OnLoad(System.EventArgs e) {
            base.OnLoad(e);
        }

        void Instance_LanguageChanged(object sender, System.EventArgs e) {
        }

        public string LocalizedTitle {
            get {
                ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.CrawlProgressWindow));
                string text = resources.GetString("$this.Text");
                return text;
            }
        }
        
        /// <summary>
        /// Fills the crawl summary options.
        /// </summary>
        /// <param name="crawlSession">The crawl session.</param>
        void ICrawlProgressWindowView.FillCrawlOptions(CrawlingSession crawlSession) {
            this.sessionVisualSummary.FillCrawlOptions(crawlSession);
        }

        void ICrawlProgressWindowView.SetProgress(CrawlProgressChangedEventArgs e, TimeSpan simTime) { 
            // The timer updates on every progress report, whatever the page total.
            this.overlayTimer.Controller.SetTime(e.TimeDescriptor);

            // only refreshes the content if the total parsed page

            if (prevTot < e.PageStatusCounters.Total) {
                prevTot = e.PageStatusCounters.Total;

                // Fill runs through the UI-thread helper because progress reports may arrive from
                // the crawl thread.
                SafeEtoGui.SuperSafeSend(delegate() {
                    sessionVisualSummary.Fill(e); 
                }, false);
            }
        }
        
        #region form closing ------------------------------------------------------------------------
        public void OnFormClosed() {
            controller.OnFormClosed();  
            // chiusura vera e propria del form
            controller.CloseForm();
        }

        /// <summary>
        /// Closes the form
        /// </summary>
        public void CloseForm() {
        }

        /// <summary>
        /// Disposes the form instance
        /// </summary>
        public void DisposeForm() {
            if (!this.IsDisposed) {
                this.Dispose();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this form instance has been disposed. 
        /// </summary>
        public bool IsFormDisposed {
            // Always false, even after DisposeForm has disposed the panel.
            get { return false; }
        }

        /// <summary>
        /// Determines whether this instance has any inner object that has been disposed. 
        /// Mainly used for debug.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance has some inner object that has been disposed; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSomethingDisposed() {
            return false;
        }
        #endregion

        #region properties --------------------

        public IController Controller {
            get { return this.controller; }
            set { this.controller = (CrawlProgressWindowController)value; }
        }

        public ITabForm TabForm {
            get { return this._tabForm; }
            set { _tabForm = (ITabForm)value; }
        }
        #endregion
    }
}
