/*
 * Summarises a crawl session in four tabs: a pie chart of HTTP status-class counts, crawl-depth
 * and download-time histograms each with mean and median boxes, and a crawl options view. Fill
 * takes one progress snapshot and passes its status counters and two histogram bucket collections
 * to the matching tabs. FillCrawlOptions hands a session to the options view. The layout is built
 * and translated first, and the SessionVisualSummaryController is created last with this view.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL;
using BrameVel.BL.Histogram;
using BrameVel.EtoFormGui.Tools;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Controls
{
    public class SessionVisualSummaryView : Panel, ISessionVisualSummaryView
    {
        private SessionVisualSummaryController controller;
        private CustomTabControl tabControl;
        private CustomTabPage tabStatusCodes;
        private PieChartViewer pie;
        
        private CustomTabPage tabCrawlDepth;
        private HistogramGraphWrapper histoGraphDepth;
        private TextBox txtMedianDepth;
        private Label lblMedianDepth;
        private TextBox txtMeanDepth;
        private Label lblMeanDepth;
        
        private CustomTabPage tabDownloadTime;
        private HistogramGraphWrapper histoGraphTime;
        private TextBox txtMedianTime;
        private Label lblMedianTime;
        private TextBox txtMeanTime;
        private Label lblMeanTime;

        private CustomTabPage tabCrawlOptions;
        /// <summary>
        /// Created at field initialization, so it already exists when InitializeComponent wraps it
        /// in the options tab.
        /// </summary>
        private CrawlOptionsView crawlOptionsView = new CrawlOptionsView();

        public SessionVisualSummaryView()
        {
            InitializeComponent();
            // Set after InitializeComponent, because that is where the pie is created.
            pie.VerticallyAlignLabels = false;

            // Created only after the layout is built, so every control field is assigned by the
            // time the controller holds this view.
            controller = new SessionVisualSummaryController(this);
        }

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            Translate();
        }

        /// <summary>
        /// Reads the tab titles and footer label texts from the resources of the named control type
        /// for the current UI culture.
        /// </summary>
        private void Translate()
        {
            var componentResourceManager = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Controls.SessionVisualSummaryView));
            tabStatusCodes.TabTitle = componentResourceManager.GetString("tabStatusCodes.Text");
            tabCrawlDepth.TabTitle = componentResourceManager.GetString("tabCrawlDepth.Text");
            tabDownloadTime.TabTitle = componentResourceManager.GetString("tabDownloadTime.Text");
            tabCrawlOptions.TabTitle = componentResourceManager.GetString("tabCrawlOptions.Text");
            lblMeanDepth.Text = componentResourceManager.GetString("tsLblMeanDepth.Text");
            lblMeanTime.Text = componentResourceManager.GetString("tsLblMeanTime.Text");
            lblMedianDepth.Text = componentResourceManager.GetString("tsLblMedianDepth.Text");
            lblMedianTime.Text = componentResourceManager.GetString("tsLblMedianTime.Text");
        }

        /// <summary>
        /// Adds a labelled slice for one status class. The "%" custom format multiplies by 100, so
        /// a fraction of 0.75 with value 30 renders as "label: 30 (75%)".
        /// </summary>
        private static void AddSlice(PieChartViewer pie, int value, Color color1, string label, int total)
        {
            // Zero or negative counts are skipped, so an empty status class gets no slice and no
            // label.
            if (value <= 0) return;
            decimal perc = SuggestionsHelper.GetPerc(value, total);
            string text =
                String.Format(CultureInfo.CurrentCulture, "{0}: {1} ({2:0.##%})",
                              label,
                              value,
                              perc);

            pie.AddPieSlice(value, color1, text);
        }

        #region ISessionVisualSummaryView Members

        public void Fill(CrawlProgressChangedEventArgs status)
        {
            FillChart(status.PageStatusCounters);
            FillHistoDepth(status.HistoBucketCollectionDepth);
            FillHistoTime(status.HistoBucketCollectionTime);
        }

        /// <summary>
        /// Makes the pie visible first. When the total is zero it only refreshes, so no slice
        /// percentages are computed against a zero total.
        /// </summary>
        private void FillChart(PageStatusCounters psc)
        {
            pie.Visible = true;
            if (psc.Total == 0)
            {
                pie.Refresh();
                return;
            }
            // The slice order and colours are fixed: 2xx green, 3xx blue, 4xx red, 5xx orange,
            // others gray.
            AddSlice(pie, psc.Status2xx, Colors.Green, Strings.StatusCounters_2xx, psc.Total);
            AddSlice(pie, psc.Status3xx, Colors.Blue, Strings.StatusCounters_3xx, psc.Total);
            AddSlice(pie, psc.Status4xx, Colors.Red, Strings.StatusCounters_4xx, psc.Total);
            AddSlice(pie, psc.Status5xx, Colors.Orange, Strings.StatusCounters_5xx, psc.Total);
            AddSlice(pie, psc.Other, Colors.Gray, Strings.StatusCounters_Others, psc.Total);

            pie.Refresh();
        }

        private void FillHistoDepth(HistoBucketCollection<CrawledPage> histoBucketCollectionDepth)
        {
            FillHisto(histoGraphDepth, txtMeanDepth, txtMedianDepth, histoBucketCollectionDepth);
        }

        private void FillHistoTime(HistoBucketCollection<CrawledPage> histoBucketCollectionTime)
        {
            FillHisto(histoGraphTime, txtMeanTime, txtMedianTime, histoBucketCollectionTime);
        }
        
        /// <summary>
        /// Shared by both histogram tabs. Mean and median are shown with one decimal and group
        /// separators in the current culture, so 1234.56 becomes "1,234.6" under en-US.
        /// </summary>
        private static void FillHisto(HistogramGraphWrapper histogramGraph, TextBox txtMean, TextBox txtMedian, HistoBucketCollection<CrawledPage> histoBucketCollection)
        {
            histogramGraph.DisplayData(histoBucketCollection);
            txtMean.Text = histoBucketCollection.Mean.ToString("N1", CultureInfo.CurrentCulture);
            txtMedian.Text = histoBucketCollection.Median.ToString("N1", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The call goes through the ICrawlOptionsView interface, so it reaches the interface
        /// implementation even if that implementation is explicit.
        /// </summary>
        public void FillCrawlOptions(CrawlingSession crawlSession)
        {
            ((ICrawlOptionsView)crawlOptionsView).PopulateFieldsThreadSafe(crawlSession);
        }

        #endregion

        /// <summary>
        /// Builds the pie with a legend, then two histogram pages. In each page the graph stretches
        /// and a footer row holds the mean and median pairs, separated by a 12-pixel-wide empty
        /// label.
        /// </summary>
        private void InitializeComponent()
        {
            this.pie = new PieChartViewer(true) { MinDistanceFromBorder = 90 };
            this.pie.ShowLegend = true;

            // 
            // tabStatusCodes
            // 
            this.tabStatusCodes = new CustomTabPage(new DummyView(pie));
            
            // 
            // tabCrawlDepth
            // 
            var content1 = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch, 
                Spacing = 12
            };

            content1.Items.Add(new StackLayoutItem(histoGraphDepth = new HistogramGraphWrapper(), true));

            var graphFooter1 = new StackLayout
            {
                Orientation = Orientation.Horizontal, 
                VerticalContentAlignment = VerticalAlignment.Center,
                Spacing = 6
            };

            graphFooter1.Items.Add(new StackLayoutItem(lblMeanDepth = new Label(), false));
            graphFooter1.Items.Add(new StackLayoutItem(txtMeanDepth = new TextBox() { ReadOnly = true, TextAlignment = TextAlignment.Center }, false));
            graphFooter1.Items.Add(new Label() { Width = 12 });
            graphFooter1.Items.Add(new StackLayoutItem(lblMedianDepth = new Label(), false));
            graphFooter1.Items.Add(new StackLayoutItem(txtMedianDepth = new TextBox() { ReadOnly = true, TextAlignment = TextAlignment.Center}, false));

            content1.Items.Add(graphFooter1);

            this.tabCrawlDepth = new CustomTabPage(new DummyView(content1));

            // 
            // tabDownloadTime
            // 
            var content2 = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch, 
                Spacing = 12
            };

            content2.Items.Add(new StackLayoutItem(histoGraphTime = new HistogramGraphWrapper(), true));

            var graphFooter2 = new StackLayout
            {
                Orientation = Orientation.Horizontal, 
                VerticalContentAlignment = VerticalAlignment.Center,
                Spacing = 6
            };

            graphFooter2.Items.Add(new StackLayoutItem(lblMeanTime = new Label(), false));
            graphFooter2.Items.Add(new StackLayoutItem(txtMeanTime = new TextBox() { ReadOnly = true, TextAlignment = TextAlignment.Center}, false));
            graphFooter2.Items.Add(new Label() { Width = 12 });
            graphFooter2.Items.Add(new StackLayoutItem(lblMedianTime = new Label(), false));
            graphFooter2.Items.Add(new StackLayoutItem(txtMedianTime = new TextBox() { ReadOnly = true, TextAlignment = TextAlignment.Center }, false));
            
            content2.Items.Add(graphFooter2);

            this.tabDownloadTime = new CustomTabPage(new DummyView(content2));

            // 
            // tabCrawlOptions
            // 
            this.tabCrawlOptions = new CustomTabPage(new DummyView(crawlOptionsView));
            
            // 
            // tabControl
            // 
            this.tabControl = new CustomTabControl(null, DockPosition.Top, 18, 200, 18);

            Translate();

            // CustomTabControl controls are added after Translate(), because Translate() changes the page titles
            this.tabControl.AddPage(tabStatusCodes, true);
            this.tabControl.AddPage(tabCrawlDepth);
            this.tabControl.AddPage(tabDownloadTime);
            // add this tab after all the remaining are added, so the tabOptions is aligned to the right border
            this.tabControl.AddPage(tabCrawlOptions, false, true);

            // 
            // PanelStatus
            // 
            this.Content = this.tabControl;
        }
    }
}
