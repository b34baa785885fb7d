/*
 * Shows crawl counters and timings in a two-column table, with each row holding a caption label
 * beside a read-only text box. The constructor builds the table, creates a controller bound to
 * this view and applies the captions. The layout must exist first, because the constructor reads a
 * text box color from it. Callers on any thread call SafeInvalidate, which posts the refresh to
 * the UI context. The refresh pulls a TimeDescriptor from the controller, derives a simulated time
 * from it and writes every box.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.Controls;
using Resources = BrameVel.WinFormGui.Resources;
namespace BrameVel.EtoFormGui.Controls
{
    public class OverlayTimerView : Panel, IOverlayTimerView
    {
        OverlayTimerController controller;
        Color foreColor;
        Color alertColor;
        #region auto-generated code
        Label lblQueuedUrls;
        TextBox lblQueuedUrlsValue;
        Label lblTotalHttpRequests;
        TextBox lblTotalHttpRequestsValue;
        Label lblVisitedPages;
        TextBox lblVisitedPagesValue;
        Label lblMaxRequestsNr;
        TextBox lblMaxRequestsNrValue;
        Label lblElapsedTime;
        TextBox lblElapsedTimeValue;
        Label lblSimulatedGTime;
        TextBox lblSimulatedGTimeValue;
        Label lblCrawlDelay;
        TextBox lblCrawlDelayValue;
        Label lblGCrawlDelay;
        TextBox lblGCrawlDelayValue;
        #endregion

        #region convert

        public OverlayTimerView()
        {
            this.InitializeComponent();

            this.controller = new OverlayTimerController(this);
            // Read after InitializeComponent, so it holds the color the layout gave the box; it is
            // put back whenever the crawl delay returns to zero.
            this.foreColor = lblCrawlDelayValue.TextColor;
            this.alertColor = Colors.Red;

            this.Translate();
        }

        public OverlayTimerController Controller
        {
            get { return this.controller; }
            set { this.controller = value; }
        }

        public void SafeInvalidate()
        {
            // Post queues the refresh and returns at once, so the text boxes are written on the UI
            // context's thread rather than the caller's.
            SafeEtoGui.UIContext.Post(SafeInvalidateInternal, null);
        }

        private void SafeInvalidateInternal(object state)
        {
            // With no controller, the boxes show a freshly constructed TimeDescriptor.
            TimeDescriptor td = new TimeDescriptor();
            if (this.controller != null)
                td = this.controller.GetTime();

            long ticks;
            // Simulated time scales real elapsed time by simulated delay over real delay: a 2 s
            // delay simulated as 10 s gives a multiplier of 5, so 60 s of real time shows as
            // 00:05:00.
            if (td.CrawlDelay != TimeSpan.Zero)
            {
                double ticksMultiplier = (double)td.SimulatedCrawlDelay.Ticks / (double)td.CrawlDelay.Ticks;
                ticks = (long)(td.RealTime.Ticks * ticksMultiplier);
            }
            else
            {
                // With no real delay, simulated time is the simulated delay for each fetched page,
                // e.g. 10 s times 30 pages gives 00:05:00.
                ticks = td.SimulatedCrawlDelay.Ticks * td.FetchedPages;
            }

            TimeSpan gTime = TimeSpan.FromTicks(ticks);

            lblQueuedUrlsValue.Text = td.QueuedUrls.ToString(System.Globalization.CultureInfo.CurrentCulture);

            lblTotalHttpRequestsValue.Text = td.TotalHttpRequests.ToString(System.Globalization.CultureInfo.CurrentCulture);
            lblVisitedPagesValue.Text = td.FetchedPages.ToString(System.Globalization.CultureInfo.CurrentCulture);
            lblMaxRequestsNrValue.Text = td.MaxRequests.ToString(System.Globalization.CultureInfo.CurrentCulture);
            lblElapsedTimeValue.Text = GetTimeSpanText(td.RealTime);
            lblSimulatedGTimeValue.Text = GetTimeSpanText(gTime);
            lblCrawlDelayValue.Text = GetTimeSpanText(td.CrawlDelay);
            lblGCrawlDelayValue.Text = GetTimeSpanText(td.SimulatedCrawlDelay);

            // Any non-zero crawl delay is shown in the alert color.
            lblCrawlDelayValue.TextColor = td.CrawlDelay == TimeSpan.Zero ? this.foreColor : this.alertColor;
        }

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            Translate();
        }

        /// <summary>
        /// Each caption is its resource string followed by a colon, the same text
        /// InitializeComponent sets.
        /// </summary>
        private void Translate()
        {
            lblQueuedUrls.Text = (string.Format("{0}:", Resources.Strings.OverlayTimerQueuedUrls));
            lblTotalHttpRequests.Text = (string.Format("{0}:", Resources.Strings.OverlayTimerHttpRequests));
            lblVisitedPages.Text = (string.Format("{0}:", Resources.Strings.OverlayTimerVisitedPages));
            lblMaxRequestsNr.Text = (string.Format("{0}:", Resources.Strings.OverlayTimerMaxRequestsNr));
            lblElapsedTime.Text = (string.Format("{0}:", Resources.Strings.OverlayTimerElapsedTime));
            lblSimulatedGTime.Text = (string.Format("{0}:", Resources.Strings.OverlayTimerSimulatedGTime));
            lblCrawlDelay.Text = (string.Format("{0}:", Resources.Strings.OverlayTimerCrawlDelay));
            lblGCrawlDelay.Text = (string.Format("{0}:", Resources.Strings.OverlayTimerGCrawlDelay));
        }

        /// <summary>
        /// Days appear only when non-zero: 1 day 2 h 3 min 4 s gives "1.02:03:04", while 90 minutes
        /// gives "01:30:00".
        /// </summary>
        private static string GetTimeSpanText(TimeSpan ts)
        {
            string format = ts.Days != 0 ? @"d\.hh\:mm\:ss" : @"hh\:mm\:ss";
            return ts.ToString(format);
        }
        #endregion

        /// <summary>
        /// Builds eight rows. The caption cell scales to take spare width, and each right-aligned
        /// blue box starts as three spaces for counts or 00:00:00 for times. Fields are assigned
        /// inside the initializers, so this must run before anything reads them.
        /// </summary>
        private void InitializeComponent()
        {
            this.Content = new TableLayout()
            {
                Width = 200,
                Rows =
                {
                new TableRow(
                    new TableCell(this.lblQueuedUrls = new Label()
                    {
                        Text = string.Format("{0}:", Resources.Strings.OverlayTimerQueuedUrls),
                        Wrap = WrapMode.None,
                    },true),
                   new TableCell( this.lblQueuedUrlsValue = new TextBox()
                    {
                    Text = "   ",
                    TextColor = Colors.Blue,
                        TextAlignment = TextAlignment.Right,ReadOnly=true
                    })),
                new TableRow(
                    new TableCell(this.lblTotalHttpRequests = new Label()
                    {
                        Text = string.Format("{0}:", Resources.Strings.OverlayTimerHttpRequests),
                        Wrap = WrapMode.None,
                    },true),
                   new TableCell( this.lblTotalHttpRequestsValue = new TextBox(){
                    Text = "   ",
                    TextColor = Colors.Blue,
                        TextAlignment = TextAlignment.Right,ReadOnly=true})),
                new TableRow(
                    new TableCell(this.lblVisitedPages = new Label()
                    {
                        Text = string.Format("{0}:", Resources.Strings.OverlayTimerVisitedPages),
                        Wrap = WrapMode.None,
                    },true),
                   new TableCell( this.lblVisitedPagesValue = new TextBox()
                    {
                    Text = "   ",
                    TextColor = Colors.Blue,
                        TextAlignment = TextAlignment.Right,ReadOnly=true})),
                new TableRow(
                    new TableCell(this.lblMaxRequestsNr = new Label()
                    {
                        Text = string.Format("{0}:", Resources.Strings.OverlayTimerMaxRequestsNr),
                        Wrap = WrapMode.None,
                    },true),
                   new TableCell( this.lblMaxRequestsNrValue = new TextBox()
                    {
                    Text = "   ",
                    TextColor = Colors.Blue,
                        TextAlignment = TextAlignment.Right,ReadOnly=true})),
                new TableRow(
                    new TableCell(this.lblElapsedTime = new Label()
                    {
                        Text = string.Format("{0}:", Resources.Strings.OverlayTimerElapsedTime),
                        Wrap = WrapMode.None,
                    },true),
                   new TableCell( this.lblElapsedTimeValue = new TextBox()
                    {
                    Text = "00:00:00",
                    TextColor = Colors.Blue,
                        TextAlignment = TextAlignment.Right,ReadOnly=true})),
                new TableRow(
                    new TableCell(this.lblSimulatedGTime = new Label()
                    {
                        Text = string.Format("{0}:", Resources.Strings.OverlayTimerSimulatedGTime),
                        Wrap = WrapMode.None,
                    },true),
                   new TableCell( this.lblSimulatedGTimeValue = new TextBox()
                    {
                    Text = "00:00:00",
                    TextColor = Colors.Blue,
                        TextAlignment = TextAlignment.Right,ReadOnly=true})),
                new TableRow(
                    new TableCell(this.lblCrawlDelay = new Label()
                    {
                        Text = string.Format("{0}:", Resources.Strings.OverlayTimerCrawlDelay),
                        Wrap = WrapMode.None,
                    },true),
                   new TableCell( this.lblCrawlDelayValue = new TextBox()
                    {
                    Text = "00:00:00",
                    TextColor = Colors.Blue,
                        TextAlignment = TextAlignment.Right,ReadOnly=true})),
                new TableRow(
                    new TableCell(this.lblGCrawlDelay = new Label()
                    {
                        Text = string.Format("{0}:", Resources.Strings.OverlayTimerGCrawlDelay),
                        Wrap = WrapMode.None,
                    },true),
                   new TableCell( this.lblGCrawlDelayValue = new TextBox()
                    {
                    Text = "00:00:00",
                    TextColor = Colors.Blue,
                        TextAlignment = TextAlignment.Right,ReadOnly=true}))
                }
            };
        }
    }
}
