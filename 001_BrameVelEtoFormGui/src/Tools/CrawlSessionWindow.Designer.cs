using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;

namespace BrameVel.EtoFormGui.Tools
{
    public partial class CrawlSessionWindow
    {
        private TextBox txtStartURL = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center, Width = 79 };
        private Label lblStartURL = new Label { Text = "Start URL:" };
        private TextBox txtItems = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center, Width = 82 };
        private Label lblItems = new Label { Text = "Items:" };
        private TextBox txtFilter = new TextBox { ReadOnly = true, Enabled = false, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center, Width = 257 };
        private Label lblFilter = new Label { Text = "Shown subset:", Enabled = false };
        private TextBox txtCrawlDuration = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center, Width = 82 };
        private Label lblCrawlDuration = new Label { Text = "Crawl duration:" };
        private TextBox txtEndReason = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center, Width = 170 };
        private Label lblEndReason = new Label { Text = "End reason:" };
        private TextBox txtVisitedPages = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center, Width = 82 };
        private Label lblVisitedPages = new Label { Text = "Pages:" };
        private TextBox txtCrawlingStart = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center };
        private Label lblCrawlingStart = new Label { Text = "Crawl Start:" };
        private TextBox txtHttpRequests = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center, Width = 82 };
        private Label lblHttpRequests = new Label { Text = "HTTP req:" };
        private TextBox txtSessionName = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center };
        private Label lblSessionName = new Label { Text = "Session Name:" };
        private TextBox txtID = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center };
        private Label lblID = new Label { Text = "ID:" };
        private TextBox txtCrawlType = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center };
        private Label lblCrawlType = new Label { Text = "Crawl Type:" };
        private BrameVel.EtoFormGui.Controls.CrawlOptionsView crawlOptionsView = new CrawlOptionsView();
        private LinkButton lnkShowHideCrawlOptions = new LinkButton { Text = "Show crawl options" };
        private BrameVel.EtoFormGui.Controls.SessionVisualSummaryView sessionVisualSummary = new SessionVisualSummaryView();
        private StackLayout sl;
        private StackLayoutItem sliCrawlOptionsView;
        private StackLayoutItem sliSessionVisualSummary;

        private void InitializeComponent()
        {
            this.sliCrawlOptionsView = new StackLayoutItem(this.crawlOptionsView, true);
            this.sliSessionVisualSummary = new StackLayoutItem(this.sessionVisualSummary, true);
            this.sl = new StackLayout {
                Items = {
                    new TableLayout { Spacing = new Size(6,0), Rows = {
                        new TableRow (new TableCell(lblID, false), new TableCell(lblStartURL, true)),
                        new TableRow (this.txtID, this.txtStartURL)
                    } },
                    new TableLayout { Spacing = new Size(6,0), Rows = {
                        new TableRow (new TableCell(lblSessionName, true), new TableCell(lblItems, false), new TableCell(lblVisitedPages, false), new TableCell(lblHttpRequests, false)),
                        new TableRow (this.txtSessionName, this.txtItems, this.txtVisitedPages, txtHttpRequests)
                    } },
                    new TableLayout { Spacing = new Size(6,0), Rows = {
                        new TableRow (new TableCell(lblCrawlingStart, true), new TableCell(lblCrawlDuration, false), new TableCell(lblEndReason, false)),
                        new TableRow (this.txtCrawlingStart, this.txtCrawlDuration, this.txtEndReason)
                    } },
                    new TableLayout { Spacing = new Size(6,0), Rows = {
                        new TableRow (new TableCell(lblCrawlType, true), new TableCell(lblFilter, false)),
                        new TableRow (this.txtCrawlType, this.txtFilter)
                    } },
                    this.lnkShowHideCrawlOptions,
                    this.sliCrawlOptionsView, this.sliSessionVisualSummary
                },
                Spacing = 6,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = 6
            };
            this.Content = this.sl;
        }
    }
}
