using BrameVel.WinFormGui.Forms;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;

namespace BrameVel.EtoFormGui.Forms
{
    public partial class NewCrawlFormView : Dialog, INewCrawlFormView
	{
        private Label lblUrl;
        private ComboBox cmbAddress;
        private Label lblSessionName;
        private TextBox txtSessionName;
        private LinkButton lnkCrawlOptions;
        private TabControl tabControl;
        private TabPage tabCrawlSettings;
        private Label lblMaxCrawlDepth;
        private NumericPicker nudMaxCrawlDepth;
        private Label lblMaxUrlNumber;
        private NumericPicker nudMaxUrlNumber;
        private Label lblMaxDownloadSize;
        private NumericPicker nudMaxDownloadSize;
        private Label lblMaxRedirects;
        private NumericPicker nudMaxRedirects;
        private CheckBox chkCrossProtocol;
        private CheckBox chkCrawlSubDomains;
        private CheckBox chkCrawlOutsideOfStartFolder;
        private CheckBox chkCrawlImages;
        private CheckBox chkStoreImages;
        private Label lblAcceptLanguage;
        private DropDown cmbAcceptLanguage;
        private TabPage tabCrawlSpeed;
        private CheckBox chkOverrideCrawlRate;
        private NumericPicker nudCrawlRate;
        private Label lblExplainCourtesyDelay;
        private Label lblMaxThreads;
        private NumericPicker nudMaxThreads;
        private Label lblMaxThreadExplain;
        private TabPage tabAdvSettings;
        private Label lblAdditionalDisallowPaths;
        private TextArea txtAdditionalDisallowPaths;
        private CheckBox chkUseCompression;
        private CheckBox chkCaseInsensitive;
        private CheckBox chkUseCookies;
        private CheckBox chkAddReferrer;
        private CheckBox chkDownloadNon200Contents;
        private CheckBox chkTreatRobotsTxt4xxAs404;
        private CheckBox chkTreatRobotsTxtRed2RootAs404;
        private CheckBox chkTreatRobotsTxtRedCrossAs404;
        private TabPage tabAdminOnly;
        private Label lblLocalOrAdmSites;
        private Button btnAdministeredSites;
        private CheckBox chkIgnoreDisallow;
        private CheckBox chkIgnoreNoFollow;
        private CheckBox chkIgnoreRelNoFollow;
        private Label lblUserAgent;
        private DropDown cmbUserAgent;
        private TabPage tabAuthentication;

		private void InitializeComponent()
		{
            this.Title = "Crawl a Site";

            this.Size = new Size(730, this.Platform.IsWpf ? 565 : 580);

            // DefaultButton
            var defaultButton = new Button();
            defaultButton.Text = "OK";
            defaultButton.Image = bmpNewCrawl;
            defaultButton.ImagePosition = ButtonImagePosition.Right;
            defaultButton.Size = new Size(100, this.Platform.IsWpf ? 30 : 35);

            this.DefaultButton = defaultButton;

            // AbortButton
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.Size = new Size(100, this.Platform.IsWpf ? 30 : 35);
            this.AbortButton = btnCancel;
            this.AbortButton.Click += (sender, e) => this.Close();

            // ButtonsPanel
            var buttonsPanel = new StackLayout { Orientation = Orientation.Horizontal, Padding = new Padding(0, 12, 0, 0), Items = { (StackLayoutItem)AbortButton, new Label { Width = 12 }, (StackLayoutItem)DefaultButton } };

            // ========= TabCrawlSettings ==========
            this.tabCrawlSettings = new TabPage { Text = "Crawl Settings" };
			var tabCrawlSettingsPanel = new StackLayout();

            tabCrawlSettingsPanel.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            tabCrawlSettingsPanel.Spacing = 15;

			var tableLayout26 = new TableLayout();
			tableLayout26.Padding = new Padding(5,15);
            tableLayout26.Spacing = new Size(5, 2);

			tableLayout26.Rows.Add(new TableRow(
				new TableCell(this.lblMaxCrawlDepth = new Label { Text = "Maximum Crawl Depth:", VerticalAlignment = VerticalAlignment.Center }, true),
				new TableCell(this.nudMaxCrawlDepth = new NumericPicker() { Width = 285, Minimum = 1, Maximum = 500, Value = 5 }, false)
			));

			tableLayout26.Rows.Add(new TableRow(
				new TableCell(this.lblMaxUrlNumber = new Label { Text = "Maximum number of pages:" , VerticalAlignment = VerticalAlignment.Center}, true),
				new TableCell(this.nudMaxUrlNumber = new NumericPicker() { Width = 285, Minimum = 1, Maximum = 500, Value = 500 }, false)
			));

			tableLayout26.Rows.Add(new TableRow(
				new TableCell(this.lblMaxDownloadSize = new Label { Text = "Maximum Download Size per URLs (KB):" , VerticalAlignment = VerticalAlignment.Center}, true),
				new TableCell(this.nudMaxDownloadSize = new NumericPicker() { Width = 285, Minimum = 50, Maximum = 2000, Value = 200 }, false)
			));

			tableLayout26.Rows.Add(new TableRow(
				new TableCell(this.lblMaxRedirects = new Label { Text = "Maximum Number of Redirects to Follow:", VerticalAlignment = VerticalAlignment.Center}, true),
				new TableCell(this.nudMaxRedirects = new NumericPicker() { Width = 285, Minimum = 1, Maximum = 5, Value = 5 }, false)
			));

			tableLayout26.Rows.Add(new TableRow(
				new TableCell(new Label(), false),
				new TableCell(), 
				new TableCell()));
			
			tableLayout26.Rows.Add(new TableRow(
				new TableCell(this.chkCrossProtocol = new CheckBox { Text = "Cross HTTP/HTTPS boundaries", Checked = true }, true), 
				new TableCell()
			));
            
			tableLayout26.Rows.Add(new TableRow(
				new TableCell(this.chkCrawlSubDomains = new CheckBox { Text = "Crawl sub-domains", Checked = true }, true), 
				new TableCell(this.chkCrawlImages = new CheckBox { Text = "Crawl images", Checked = true },  false)));

			tableLayout26.Rows.Add(new TableRow(
				new TableCell(new StackLayout(){Orientation=Orientation.Horizontal, Items = { new StackLayoutItem(new Label{Width = 18}, false), new StackLayoutItem(this.chkCrawlOutsideOfStartFolder = new CheckBox { Text = "Crawl also outside of Start Folder", Checked = true, Enabled = false }, false)}}, true), 
				new TableCell(new StackLayout { Orientation = Orientation.Horizontal, Items = { new StackLayoutItem(new Label { Width = 18 }, false), new StackLayoutItem(this.chkStoreImages = new CheckBox { Text = "Save images" }, false) } }, false)));

			tabCrawlSettingsPanel.Items.Add(tableLayout26);
			
			var tlPanel27 = new TableLayout();
			tlPanel27.Padding = new Padding(5, 0,5,0);
			tlPanel27.Rows.Add(new TableRow(
				new TableCell(this.lblAcceptLanguage = new Label { Text = "Use this Accept-Language HTTP header:", VerticalAlignment = VerticalAlignment.Center}, true), 
				new TableCell(this.cmbAcceptLanguage = new DropDown { Width = 290 }, false)));

			tabCrawlSettingsPanel.Items.Add(tlPanel27);

            this.tabCrawlSettings.Content = tabCrawlSettingsPanel;

			// ========= TabCrawlSpeed ==========
            this.tabCrawlSpeed = new TabPage { Text = "Crawl Speed" };
			var tabCrawlSpeedPanel = new StackLayout();
            tabCrawlSpeedPanel.HorizontalContentAlignment = HorizontalAlignment.Stretch;

			var tableLayout = new TableLayout();
			tableLayout.Padding = new Padding(5,15);
            tableLayout.Spacing = new Size(5, 0);
            tableLayout.Rows.Add(new TableRow(
				new TableCell(this.chkOverrideCrawlRate = new CheckBox { Text = "Force a Courtesy-Delay (secs):" }, true), 
				new TableCell(this.nudCrawlRate = new NumericPicker() { Width = 285, Minimum = 0, Maximum = 30, Value = 0, Increment = 0.1M, MaximumDecimalPlaces = 1, Enabled = false}, false)
			));

			tabCrawlSpeedPanel.Items.Add(tableLayout);

            var slPanel27 = new StackLayout { Padding = new Padding(5) };
            slPanel27.Items.Add(new StackLayoutItem(this.lblExplainCourtesyDelay = new Label { Text = "Default value is 0 seconds." }, false));
		
            tabCrawlSpeedPanel.Items.Add(slPanel27);
			
            tabCrawlSpeedPanel.Items.Add(new Label());
            tabCrawlSpeedPanel.Items.Add(new GroupBox { Height = 5 });
            tabCrawlSpeedPanel.Items.Add(new Label());

            var tableLayout2 = new TableLayout();
			tableLayout2.Padding = new Padding(5);
            tableLayout2.Spacing = new Size(5, 0);
            tableLayout2.Rows.Add(new TableRow(
				new TableCell(this.lblMaxThreads = new Label { Text = "Maximum number of concurrent connections:" }, true), 
				new TableCell(this.nudMaxThreads = new NumericPicker() { Width = 285, Minimum = 1, Maximum = 32, Value = 0, Increment = 1, MaximumDecimalPlaces = 0 }, false)
			));

			tabCrawlSpeedPanel.Items.Add(tableLayout2);
			var pnlMiddleMid10 = new StackLayout { Padding = new Padding(5) };
            pnlMiddleMid10.Items.Add(new StackLayoutItem(this.lblMaxThreadExplain = new Label { Text = "For verified sites you can..." }, false));
            tabCrawlSpeedPanel.Items.Add(pnlMiddleMid10);

            this.tabCrawlSpeed.Content = tabCrawlSpeedPanel;

			// ========= TabAdvSettings ======
            this.tabAdvSettings = new TabPage { Text = "Advanced Setting" };
			var tabAdvSettingsPanel = new StackLayout();
            tabAdvSettingsPanel.HorizontalContentAlignment = HorizontalAlignment.Stretch;

			var tabAdvSettingsTLP = new TableLayout();
			tabAdvSettingsTLP.Padding = new Padding(5);
            tabAdvSettingsTLP.Spacing = new Size(5, 0);
            tabAdvSettingsTLP.Rows.Add(new TableRow(
				new TableCell(this.lblAdditionalDisallowPaths = new Label { Text = "Custom 'Disallow' paths (e.g. /not-here/):", VerticalAlignment = VerticalAlignment.Top}, true), 
				new TableCell(this.txtAdditionalDisallowPaths = new TextArea { Width = 350 }, false)
			));

            tabAdvSettingsPanel.Items.Add(tabAdvSettingsTLP);

			tabAdvSettingsPanel.Items.Add(new Label());
            var tabAdvSettingsSLP = new StackLayout { Padding = new Padding(5), Spacing = 5 };
            tabAdvSettingsSLP.Items.Add(new StackLayoutItem(this.chkUseCompression = new CheckBox { Text = "Use HTTP compression if available" , Checked = true }, false));
            tabAdvSettingsSLP.Items.Add(new StackLayoutItem(this.chkCaseInsensitive = new CheckBox { Text = "Ignore upper/lower case differences in URLs" }, false));
            tabAdvSettingsSLP.Items.Add(new StackLayoutItem(this.chkUseCookies = new CheckBox { Text = "Accept session Cookies", Checked = true }, false));
            tabAdvSettingsSLP.Items.Add(new StackLayoutItem(this.chkAddReferrer = new CheckBox { Text = "Add 'Referrer' HTTP header", Checked = true }, false));
            tabAdvSettingsSLP.Items.Add(new StackLayoutItem(this.chkDownloadNon200Contents = new CheckBox { Text = "Dowload content of pages with HTTP error codes", Checked = true },false));
            tabAdvSettingsSLP.Items.Add(new StackLayoutItem(this.chkTreatRobotsTxt4xxAs404 = new CheckBox { Text = "For robots.txt file, treat all HTTP 4xx status codes as \"full allow\"" }, false));
            tabAdvSettingsSLP.Items.Add(new StackLayoutItem(this.chkTreatRobotsTxtRed2RootAs404 = new CheckBox { Text = "For robots.txt file, treat a redirection to / as \"full allow\"" }, false));
            tabAdvSettingsSLP.Items.Add(new StackLayoutItem(this.chkTreatRobotsTxtRedCrossAs404 = new CheckBox { Text = "For robots.txt file, treat a redirection to [other domain]/robots.txt as \"full allow\"", Checked = true }, false));

            tabAdvSettingsPanel.Items.Add(tabAdvSettingsSLP);

            this.tabAdvSettings.Content = tabAdvSettingsPanel;
			
			// ======== TabAdminOnly =========
            this.tabAdminOnly = new TabPage { Text = "Administered Sites"};
			var tabAdminOnlySLP = new StackLayout { Padding = new Padding(5), HorizontalContentAlignment = HorizontalAlignment.Stretch };
            tabAdminOnlySLP.Items.Add(new StackLayoutItem(this.lblLocalOrAdmSites = new Label { Text = "These options are enabled for localhost or administered sites only." }, false));
			
			var pnlTabAdmOnlyButton = new StackLayout { Padding = new Padding(0, 20), HorizontalContentAlignment = HorizontalAlignment.Center };
			
			pnlTabAdmOnlyButton.Items.Add(new StackLayoutItem(
				this.btnAdministeredSites = new Button 
				{ 
					Text = "Administered Sites list...",
					Width = 230,
					Image = bmpAdminSites
				}, false));

			tabAdminOnlySLP.Items.Add(pnlTabAdmOnlyButton);

            var pnlAdminLocalOnlyOptions = new StackLayout { Padding = new Padding(0), Spacing = 5 };
            pnlAdminLocalOnlyOptions.Items.Add(new StackLayoutItem(this.chkIgnoreDisallow = new CheckBox { Text = "Ignore robots.txt 'Disallow' directives", Enabled = false }, false));
            pnlAdminLocalOnlyOptions.Items.Add(new StackLayoutItem(this.chkIgnoreNoFollow = new CheckBox { Text = "Ignore 'nofollow' meta directives", Enabled = false }, false));
            pnlAdminLocalOnlyOptions.Items.Add(new StackLayoutItem(this.chkIgnoreRelNoFollow = new CheckBox { Text = "Ignore rel=\"nofollow\" attributes", Enabled = false }, false));

            tabAdminOnlySLP.Items.Add(pnlAdminLocalOnlyOptions);
			
			var tlPanelAdminLocalOnlyOptions = new TableLayout();
			tlPanelAdminLocalOnlyOptions.Padding = new Padding(0, 15,0,0);
            tlPanelAdminLocalOnlyOptions.Spacing = new Size(5, 0);
            tlPanelAdminLocalOnlyOptions.Rows.Add(new TableRow(
				new TableCell(this.lblUserAgent = new Label { Text = "Use this User-Agent:", VerticalAlignment = VerticalAlignment.Center, Enabled = false }, true), 
				new TableCell(this.cmbUserAgent = new DropDown { Width = 450, Enabled = false }, false)
			));
			
			tabAdminOnlySLP.Items.Add(tlPanelAdminLocalOnlyOptions);
						
			this.tabAdminOnly.Content = tabAdminOnlySLP;

            this.tabAuthentication = new TabPage { Text = "HTTP Authentication", Content = new StackLayout { Padding = new Padding(5, 5, 5, 0), Spacing = 0, HorizontalContentAlignment = HorizontalAlignment.Stretch } };

            // ======== TabControl ============
            this.tabControl = new TabControl { Pages = { this.tabCrawlSettings, this.tabCrawlSpeed, this.tabAdvSettings, this.tabAdminOnly, this.tabAuthentication } };
		

			//====================== MAIN FORM ============================

            var pnlTopMid10 = new StackLayout { HorizontalContentAlignment = HorizontalAlignment.Stretch, Padding = CommonUIHelper.DefaultBorderPadding };

            pnlTopMid10.Items.Add(new StackLayoutItem(this.lblUrl = new Label { Text = "Start URL (e.g. http://www.example.com/):" }, false));
            pnlTopMid10.Items.Add(new StackLayoutItem(this.cmbAddress = new ComboBox { }, HorizontalAlignment.Stretch, false));
            pnlTopMid10.Items.Add(new StackLayoutItem(new Label { Height = 8 }, false));
            pnlTopMid10.Items.Add(new StackLayoutItem(this.lblSessionName = new Label { Text = "Session Name (optional):" }, false));
            pnlTopMid10.Items.Add(new StackLayoutItem(this.txtSessionName = new TextBox { }, HorizontalAlignment.Stretch, false));
            pnlTopMid10.Items.Add(new StackLayoutItem(new Label { Height = 12 }, false));
            pnlTopMid10.Items.Add(new StackLayoutItem(this.lnkCrawlOptions = new LinkButton { Text = "Show options", Width = 400 }, false));
            pnlTopMid10.Items.Add(new StackLayoutItem(new Label { Height = 5 }, false));

            pnlTopMid10.Items.Add(new StackLayoutItem(this.tabControl, true));
			
			pnlTopMid10.Items.Add(new StackLayoutItem(buttonsPanel, HorizontalAlignment.Right, false));

            this.Content = pnlTopMid10;
        }
	}
}
