namespace BrameVel.WinFormGui.Forms
{
    using System;
    using System.Windows.Forms;
    using Controls;

    /// <summary>
    /// Form representing tabular view
    /// </summary>
    public partial class ViewTabularForm
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewTabularForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGrid = new BrameVel.WinFormGui.Controls.DataGridViewEx();
            this.btnFind = new Button();
            this.sessionHeadDescriptor = new BrameVel.WinFormGui.Controls.SessionHeadDescriptor();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.miGoToReferrer = new ToolStripMenuItem();
            this.miCopyFullUrl = new ToolStripMenuItem();
            this.miBrowseUrl = new ToolStripMenuItem();
            this.miTakeScreenshot = new ToolStripMenuItem();
            this.miScreenshotHistory = new ToolStripMenuItem();
            this.miFindPagesLinkingToURL = new ToolStripMenuItem();
            this.miFindAllLinksToURL = new ToolStripMenuItem();
            this.miFindReferrerLink = new ToolStripMenuItem();
            this.legend = new Legend();
            this.viewSwitcher = new ViewSwitcher();
            this.tsTools = new ToolStrip();
            this.tsLblFilter = new ToolStripLabel();
            this.tsTxtFilter = new ToolStripTextBox();
            this.tsSepFilter = new ToolStripSeparator();
            this.tsBtnShowHideColumns = new ToolStripButton();
            this.tsBtnFindValueInGrid = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tsBtnAddSA = new ToolStripButton();
            this.tsBtnAddBwt = new ToolStripButton();
            this.tsBtnAddMoz = new ToolStripButton();
            this.tsSepAdd = new ToolStripSeparator();
            this.tsbtnExportToExcel = new ToolStripButton();
            this.tsBtnExportToCvs = new ToolStripButton();
            this.tsBtnExportToSitemap = new ToolStripButton();
            this.colIcon = new DataGridViewImageColumn();
            this.colCrawlingDepth = new DataGridViewTextBoxColumn();
            this.colCrawlingProgressive = new DataGridViewTextBoxColumn();
            this.colUriLeftPart = new DataGridViewTextBoxColumn();
            this.colAuthority = new DataGridViewTextBoxColumn();
            this.colPath = new DataGridViewTextBoxColumn();
            this.colPathDecoded = new DataGridViewTextBoxColumn();
            this.colPageType = new DataGridViewImageColumn();
            this.colUrl = new DataGridViewTextBoxColumn();
            this.colStatusCodeInt = new DataGridViewTextBoxColumn();
            this.colStatusCode = new DataGridViewTextBoxColumn();
            this.colCrawlStatus = new DataGridViewTextBoxColumn();
            this.colTitle = new DataGridViewTextBoxColumn();
            this.colContentType = new DataGridViewTextBoxColumn();
            this.colCharacterSet = new DataGridViewTextBoxColumn();
            this.colCanonicalUrl = new DataGridViewTextBoxColumn();
            this.colCanonicalPath = new DataGridViewTextBoxColumn();
            this.colCanonicalPathDecoded = new DataGridViewTextBoxColumn();
            this.colLocation = new DataGridViewTextBoxColumn();
            this.colLocationDecoded = new DataGridViewTextBoxColumn();
            this.colMetaDescription = new DataGridViewTextBoxColumn();
            this.colFirstH1 = new DataGridViewTextBoxColumn();
            this.colH1Nr = new DataGridViewTextBoxColumn();
            this.colMetaRobots = new DataGridViewTextBoxColumn();
            this.colMetaUARobots = new DataGridViewTextBoxColumn();
            this.colXRobotsTag = new DataGridViewTextBoxColumn();
            this.colXRobotsUATag = new DataGridViewTextBoxColumn();
            this.colIndex = new DataGridViewImageColumn();
            this.colFollow = new DataGridViewImageColumn();
            this.colMetaKeywords = new DataGridViewTextBoxColumn();
            this.colMetaRefresh = new DataGridViewTextBoxColumn();
            this.colReferrerPath = new DataGridViewTextBoxColumn();
            this.colReferrerPathDecoded = new DataGridViewTextBoxColumn();
            this.colTTFB = new DataGridViewTextBoxColumn();
            this.colFetchTime = new DataGridViewTextBoxColumn();
            this.colFetchDate = new DataGridViewTextBoxColumn();
            this.colContentLength = new DataGridViewTextBoxColumn();
            this.colTruncated = new DataGridViewImageColumn();
            this.colBytes = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.tsTools.SuspendLayout();
            this.SuspendLayout();

            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.AllowUserToOrderColumns = true;
            this.dataGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.colIcon,
            this.colCrawlingDepth,
            this.colCrawlingProgressive,
            this.colUriLeftPart,
            this.colAuthority,
            this.colPath,
			this.colPathDecoded,
            this.colPageType,
            this.colUrl,
            this.colStatusCodeInt,
            this.colStatusCode,
            this.colCrawlStatus,
            this.colTitle,
            this.colContentType,
            this.colCharacterSet,
            this.colCanonicalUrl,
            this.colCanonicalPath,
			this.colCanonicalPathDecoded,
            this.colLocation,
			this.colLocationDecoded,
            this.colMetaDescription,
            this.colFirstH1,
            this.colH1Nr,
            this.colMetaRobots,
            this.colMetaUARobots,
            this.colXRobotsTag,
            this.colXRobotsUATag,
            this.colIndex,
            this.colFollow,
            this.colMetaKeywords,
            this.colMetaRefresh,
            this.colReferrerPath,
			this.colReferrerPathDecoded,
            this.colTTFB,
            this.colFetchTime,
            this.colFetchDate,
            this.colContentLength,
            this.colTruncated,
            this.colBytes});

            this.dataGrid.EnableColumnsSelection = true;
            this.dataGrid.MandatoryColumns = null;
            this.dataGrid.MultiSelect = false;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.RowContextMenu = null;
            this.dataGrid.ShowRowNumbers = true;
            this.dataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEnter);
            this.dataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGrid_CellMouseDown);
            
            this.btnFind.Image = global::BrameVel.WinFormGui.Properties.Resources.FindHS;
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            
            resources.ApplyResources(this.sessionHeadDescriptor, "sessionHeadDescriptor");
            this.sessionHeadDescriptor.Name = "sessionHeadDescriptor";

			this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.miGoToReferrer,
            this.miCopyFullUrl,
            this.miBrowseUrl,
            this.miTakeScreenshot,
            this.miScreenshotHistory,
            this.miFindPagesLinkingToURL,
            this.miFindAllLinksToURL,
            this.miFindReferrerLink});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");

			this.miGoToReferrer.Name = "miGoToReferrer";
			resources.ApplyResources(this.miGoToReferrer, "miGoToReferrer");
			this.miGoToReferrer.Click += new EventHandler(this.miGoToReferrer_Click);

			this.miCopyFullUrl.Name = "miCopyFullUrl";
			resources.ApplyResources(this.miCopyFullUrl, "miCopyFullUrl");
			this.miCopyFullUrl.Click += new EventHandler(this.miCopyFullUrl_Click);

			this.miBrowseUrl.Name = "miBrowseUrl";
			resources.ApplyResources(this.miBrowseUrl, "miBrowseUrl");
			this.miBrowseUrl.Click += new EventHandler(this.miBrowseUrl_Click);

			resources.ApplyResources(this.miTakeScreenshot, "miTakeScreenshot");
			this.miTakeScreenshot.Name = "miTakeScreenshot";
			this.miTakeScreenshot.Click += new EventHandler(this.miTakeScreenshot_Click);

			this.miScreenshotHistory.Name = "miScreenshotHistory";
			resources.ApplyResources(this.miScreenshotHistory, "miScreenshotHistory");
			this.miScreenshotHistory.Click += new EventHandler(this.miScreenshotHistory_Click);

			this.miFindPagesLinkingToURL.Name = "miFindPagesLinkingToURL";
			resources.ApplyResources(this.miFindPagesLinkingToURL, "miFindPagesLinkingToURL");
			this.miFindPagesLinkingToURL.Click += new EventHandler(this.miFindPagesLinkingToURL_Click);
		
			this.miFindAllLinksToURL.Name = "miFindAllLinksToURL";
			resources.ApplyResources(this.miFindAllLinksToURL, "miFindAllLinksToURL");
			this.miFindAllLinksToURL.Click += new EventHandler(this.miFindAllLinksToURL_Click);
		
			this.miFindReferrerLink.Name = "miFindReferrerLink";
			resources.ApplyResources(this.miFindReferrerLink, "miFindReferrerLink");
			this.miFindReferrerLink.Click += new System.EventHandler(miFindReferrer_Click);

			resources.ApplyResources(this.legend, "legend");
			this.legend.Name = "legend";

			resources.ApplyResources(this.viewSwitcher, "viewSwitcher");
			this.viewSwitcher.Name = "viewSwitcher";
			this.viewSwitcher.View = ViewSwitcherController.Views.Tabular;

			resources.ApplyResources(this.tsTools, "tsTools");
			this.tsTools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLblFilter,
            this.tsTxtFilter,
            this.tsSepFilter,
            this.tsBtnShowHideColumns,
            this.tsBtnFindValueInGrid,
            this.toolStripSeparator1,
            this.tsBtnAddSA,
            this.tsBtnAddBwt,
            this.tsBtnAddMoz,
            this.tsSepAdd,
            this.tsbtnExportToExcel,
            this.tsBtnExportToCvs,
            this.tsBtnExportToSitemap});

			this.tsTools.Name = "tsTools";

			this.tsLblFilter.Name = "tsLblFilter";
			resources.ApplyResources(this.tsLblFilter, "tsLblFilter");
			
			resources.ApplyResources(this.tsTxtFilter, "tsTxtFilter");
			this.tsTxtFilter.Name = "tsTxtFilter";
			this.tsTxtFilter.ReadOnly = true;

			this.tsSepFilter.Name = "tsSepFilter";
			resources.ApplyResources(this.tsSepFilter, "tsSepFilter");
			
			this.tsBtnShowHideColumns.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsBtnShowHideColumns.Image = global::BrameVel.WinFormGui.Properties.Resources.add_remove_columns;
			resources.ApplyResources(this.tsBtnShowHideColumns, "tsBtnShowHideColumns");
			this.tsBtnShowHideColumns.Name = "tsBtnShowHideColumns";
			this.tsBtnShowHideColumns.Click += new System.EventHandler(this.tsBtnShowHideColumns_Click);

			this.tsBtnFindValueInGrid.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsBtnFindValueInGrid.Image = global::BrameVel.WinFormGui.Properties.Resources.find_in_grid;
			resources.ApplyResources(this.tsBtnFindValueInGrid, "tsBtnFindValueInGrid");
			this.tsBtnFindValueInGrid.Name = "tsBtnFindValueInGrid";
			this.tsBtnFindValueInGrid.Click += new System.EventHandler(this.tsBtnFindValueInGrid_Click);
			
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");

			this.tsBtnAddSA.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsBtnAddSA.Image = global::BrameVel.WinFormGui.Properties.Resources.gwt_search_analytics_16;
			resources.ApplyResources(this.tsBtnAddSA, "tsBtnAddSA");
			this.tsBtnAddSA.Name = "tsBtnAddSA";
			this.tsBtnAddSA.Click += new System.EventHandler(this.tsBtnAddSA_Click);
			
			this.tsBtnAddBwt.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsBtnAddBwt.Image = global::BrameVel.WinFormGui.Properties.Resources.bwt16;
			resources.ApplyResources(this.tsBtnAddBwt, "tsBtnAddBwt");
			this.tsBtnAddBwt.Name = "tsBtnAddBwt";
			this.tsBtnAddBwt.Click += new System.EventHandler(this.tsBtnAddBwt_Click);
			
			this.tsBtnAddMoz.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsBtnAddMoz.Image = global::BrameVel.WinFormGui.Properties.Resources.mozscape16;
			resources.ApplyResources(this.tsBtnAddMoz, "tsBtnAddMoz");
			this.tsBtnAddMoz.Name = "tsBtnAddMoz";
			this.tsBtnAddMoz.Click += new System.EventHandler(this.tsBtnAddMoz_Click);

			this.tsSepAdd.Name = "tsSepAdd";
			resources.ApplyResources(this.tsSepAdd, "tsSepAdd");
			
			this.tsbtnExportToExcel.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsbtnExportToExcel.Image = global::BrameVel.WinFormGui.Properties.Resources.Export2Excel;
			resources.ApplyResources(this.tsbtnExportToExcel, "tsbtnExportToExcel");
			this.tsbtnExportToExcel.Name = "tsbtnExportToExcel";
			this.tsbtnExportToExcel.Click += new System.EventHandler(this.btnExportToExcel_Click);
			
			this.tsBtnExportToCvs.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsBtnExportToCvs.Image = BrameVel.WinFormGui.Properties.Resources.Export2CSV;
			resources.ApplyResources(this.tsBtnExportToCvs, "tsBtnExportToCvs");
			this.tsBtnExportToCvs.Name = "tsBtnExportToCvs";
			this.tsBtnExportToCvs.Click += new System.EventHandler(this.btnExportToCvs_Click);
			
			this.tsBtnExportToSitemap.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsBtnExportToSitemap.Image = BrameVel.WinFormGui.Properties.Resources.SitemapBase;
			resources.ApplyResources(this.tsBtnExportToSitemap, "tsBtnExportToSitemap");
			this.tsBtnExportToSitemap.Name = "tsBtnExportToSitemap";
			this.tsBtnExportToSitemap.Click += new System.EventHandler(this.btnExportToSitemap_Click);
			
			this.colIcon.DataPropertyName = "StatusCode";
			resources.ApplyResources(this.colIcon, "colIcon");
			this.colIcon.Name = "colIcon";
			this.colIcon.ReadOnly = true;

			this.colCrawlingDepth.DataPropertyName = "CrawlingDepth";
			dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.colCrawlingDepth.DefaultCellStyle = dataGridViewCellStyle11;
			resources.ApplyResources(this.colCrawlingDepth, "colCrawlingDepth");
			this.colCrawlingDepth.Name = "colCrawlingDepth";
			this.colCrawlingDepth.ReadOnly = true;

			this.colCrawlingProgressive.DataPropertyName = "CrawlingProgressive";
			dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.colCrawlingProgressive.DefaultCellStyle = dataGridViewCellStyle12;
			resources.ApplyResources(this.colCrawlingProgressive, "colCrawlingProgressive");
			this.colCrawlingProgressive.Name = "colCrawlingProgressive";
			this.colCrawlingProgressive.ReadOnly = true;

			this.colUriLeftPart.DataPropertyName = "UriLeftPart";
			dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.colUriLeftPart.DefaultCellStyle = dataGridViewCellStyle13;
			resources.ApplyResources(this.colUriLeftPart, "colUriLeftPart");
			this.colUriLeftPart.Name = "colUriLeftPart";
			this.colUriLeftPart.ReadOnly = true;

			this.colAuthority.DataPropertyName = "Authority";
			dataGridViewCellStyle14.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.colAuthority.DefaultCellStyle = dataGridViewCellStyle14;
			resources.ApplyResources(this.colAuthority, "colAuthority");
			this.colAuthority.Name = "colAuthority";
			this.colAuthority.ReadOnly = true;

			this.colPath.DataPropertyName = "Path";
			resources.ApplyResources(this.colPath, "colPath");
			this.colPath.Name = "colPath";
			this.colPath.ReadOnly = true;

            this.colPathDecoded.DataPropertyName = "PathDecodedBeautified";
            resources.ApplyResources(this.colPathDecoded, "colPathDecoded");
            this.colPathDecoded.Name = "colPathDecoded";
            this.colPathDecoded.ReadOnly = true;

            this.colPageType.DataPropertyName = "PageType";
            resources.ApplyResources(this.colPageType, "colPageType");
            this.colPageType.Name = "colPageType";
            this.colPageType.ReadOnly = true;

            this.colUrl.DataPropertyName = "Url";
            resources.ApplyResources(this.colUrl, "colUrl");
            this.colUrl.Name = "colUrl";
            this.colUrl.ReadOnly = true;
            
            this.colStatusCodeInt.DataPropertyName = "StatusCodeInt";
            dataGridViewCellStyle15.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colStatusCodeInt.DefaultCellStyle = dataGridViewCellStyle15;
            resources.ApplyResources(this.colStatusCodeInt, "colStatusCodeInt");
            this.colStatusCodeInt.Name = "colStatusCodeInt";
            this.colStatusCodeInt.ReadOnly = true;

            this.colStatusCode.DataPropertyName = "StatusCodeText";
            dataGridViewCellStyle16.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colStatusCode.DefaultCellStyle = dataGridViewCellStyle16;
            resources.ApplyResources(this.colStatusCode, "colStatusCode");
            this.colStatusCode.Name = "colStatusCode";
            this.colStatusCode.ReadOnly = true;

            this.colCrawlStatus.DataPropertyName = "CrawlStatus";
            dataGridViewCellStyle17.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colCrawlStatus.DefaultCellStyle = dataGridViewCellStyle17;
            resources.ApplyResources(this.colCrawlStatus, "colCrawlStatus");
            this.colCrawlStatus.Name = "colCrawlStatus";
            this.colCrawlStatus.ReadOnly = true;

            this.colTitle.DataPropertyName = "Title";
            resources.ApplyResources(this.colTitle, "colTitle");
            this.colTitle.Name = "colTitle";
            this.colTitle.ReadOnly = true;

            this.colContentType.DataPropertyName = "ContentType";
            dataGridViewCellStyle18.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colContentType.DefaultCellStyle = dataGridViewCellStyle18;
            resources.ApplyResources(this.colContentType, "colContentType");
            this.colContentType.Name = "colContentType";
            this.colContentType.ReadOnly = true;

            this.colCharacterSet.DataPropertyName = "CharacterSet";
            dataGridViewCellStyle19.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colCharacterSet.DefaultCellStyle = dataGridViewCellStyle19;
            resources.ApplyResources(this.colCharacterSet, "colCharacterSet");
            this.colCharacterSet.Name = "colCharacterSet";
            this.colCharacterSet.ReadOnly = true;

            this.colCanonicalUrl.DataPropertyName = "CanonicalUrl";
            resources.ApplyResources(this.colCanonicalUrl, "colCanonicalUrl");
            this.colCanonicalUrl.Name = "colCanonicalUrl";
            this.colCanonicalUrl.ReadOnly = true;

            this.colCanonicalPath.DataPropertyName = "CanonicalPath";
            resources.ApplyResources(this.colCanonicalPath, "colCanonicalPath");
            this.colCanonicalPath.Name = "colCanonicalPath";
            this.colCanonicalPath.ReadOnly = true;

            this.colCanonicalPathDecoded.DataPropertyName = "CanonicalPathDecoded";
            resources.ApplyResources(this.colCanonicalPathDecoded, "colCanonicalPathDecoded");
            this.colCanonicalPathDecoded.Name = "colCanonicalPathDecoded";
            this.colCanonicalPathDecoded.ReadOnly = true;

            this.colLocation.DataPropertyName = "Location";
            resources.ApplyResources(this.colLocation, "colLocation");
            this.colLocation.Name = "colLocation";
            this.colLocation.ReadOnly = true;

            this.colLocationDecoded.DataPropertyName = "LocationDecoded";
            resources.ApplyResources(this.colLocationDecoded, "colLocationDecoded");
            this.colLocationDecoded.Name = "colLocationDecoded";
            this.colLocationDecoded.ReadOnly = true;

            this.colMetaDescription.DataPropertyName = "MetaDescription";
            resources.ApplyResources(this.colMetaDescription, "colMetaDescription");
            this.colMetaDescription.Name = "colMetaDescription";
            this.colMetaDescription.ReadOnly = true;

            this.colFirstH1.DataPropertyName = "FirstH1";
            resources.ApplyResources(this.colFirstH1, "colFirstH1");
            this.colFirstH1.Name = "colFirstH1";
            this.colFirstH1.ReadOnly = true;
            
            this.colH1Nr.DataPropertyName = "H1Nr";
            dataGridViewCellStyle20.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colH1Nr.DefaultCellStyle = dataGridViewCellStyle20;
            resources.ApplyResources(this.colH1Nr, "colH1Nr");
            this.colH1Nr.Name = "colH1Nr";
            this.colH1Nr.ReadOnly = true;

            this.colMetaRobots.DataPropertyName = "MetaRobots";
            dataGridViewCellStyle21.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colMetaRobots.DefaultCellStyle = dataGridViewCellStyle21;
            resources.ApplyResources(this.colMetaRobots, "colMetaRobots");
            this.colMetaRobots.Name = "colMetaRobots";
            this.colMetaRobots.ReadOnly = true;

            this.colMetaUARobots.DataPropertyName = "MetaUARobots";
            resources.ApplyResources(this.colMetaUARobots, "colMetaUARobots");
            this.colMetaUARobots.Name = "colMetaUARobots";
            this.colMetaUARobots.ReadOnly = true;

            this.colXRobotsTag.DataPropertyName = "XRobotsTag";
            resources.ApplyResources(this.colXRobotsTag, "colXRobotsTag");
            this.colXRobotsTag.Name = "colXRobotsTag";
            this.colXRobotsTag.ReadOnly = true;

            this.colXRobotsUATag.DataPropertyName = "XRobotsUATag";
            resources.ApplyResources(this.colXRobotsUATag, "colXRobotsUATag");
            this.colXRobotsUATag.Name = "colXRobotsUATag";
            this.colXRobotsUATag.ReadOnly = true;

            this.colIndex.DataPropertyName = "Index";
            resources.ApplyResources(this.colIndex, "colIndex");
            this.colIndex.Name = "colIndex";
            this.colIndex.ReadOnly = true;

            this.colFollow.DataPropertyName = "Follow";
            resources.ApplyResources(this.colFollow, "colFollow");
            this.colFollow.Name = "colFollow";
            this.colFollow.ReadOnly = true;

            this.colMetaKeywords.DataPropertyName = "MetaKeywords";
            resources.ApplyResources(this.colMetaKeywords, "colMetaKeywords");
            this.colMetaKeywords.Name = "colMetaKeywords";
            this.colMetaKeywords.ReadOnly = true;

            this.colMetaRefresh.DataPropertyName = "MetaRefresh";
            resources.ApplyResources(this.colMetaRefresh, "colMetaRefresh");
            this.colMetaRefresh.Name = "colMetaRefresh";
            this.colMetaRefresh.ReadOnly = true;

            this.colReferrerPath.DataPropertyName = "ReferrerPath";
            resources.ApplyResources(this.colReferrerPath, "colReferrerPath");
            this.colReferrerPath.Name = "colReferrerPath";
            this.colReferrerPath.ReadOnly = true;

            this.colReferrerPathDecoded.DataPropertyName = "ReferrerPathDecoded";
            resources.ApplyResources(this.colReferrerPathDecoded, "colReferrerPathDecoded");
            this.colReferrerPathDecoded.Name = "colReferrerPathDecoded";
            this.colReferrerPathDecoded.ReadOnly = true;

            this.colTTFB.DataPropertyName = "TTFBms";
            dataGridViewCellStyle22.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colTTFB.DefaultCellStyle = dataGridViewCellStyle22;
            resources.ApplyResources(this.colTTFB, "colTTFB");
            this.colTTFB.Name = "colTTFB";
            this.colTTFB.ReadOnly = true;

            this.colFetchTime.DataPropertyName = "FetchTimeMS";
            dataGridViewCellStyle23.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colFetchTime.DefaultCellStyle = dataGridViewCellStyle23;
            resources.ApplyResources(this.colFetchTime, "colFetchTime");
            this.colFetchTime.Name = "colFetchTime";
            this.colFetchTime.ReadOnly = true;

            this.colFetchDate.DataPropertyName = "FetchDate";
            dataGridViewCellStyle24.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colFetchDate.DefaultCellStyle = dataGridViewCellStyle24;
            resources.ApplyResources(this.colFetchDate, "colFetchDate");
            this.colFetchDate.Name = "colFetchDate";
            this.colFetchDate.ReadOnly = true;

            this.colContentLength.DataPropertyName = "ContentLength";
            dataGridViewCellStyle25.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colContentLength.DefaultCellStyle = dataGridViewCellStyle25;
            resources.ApplyResources(this.colContentLength, "colContentLength");
            this.colContentLength.Name = "colContentLength";
            this.colContentLength.ReadOnly = true;

            this.colTruncated.DataPropertyName = "Truncated";
            resources.ApplyResources(this.colTruncated, "colTruncated");
            this.colTruncated.Name = "colTruncated";
            this.colTruncated.ReadOnly = true;
            this.colTruncated.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colTruncated.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;

            this.colBytes.DataPropertyName = "Bytes";
            dataGridViewCellStyle26.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colBytes.DefaultCellStyle = dataGridViewCellStyle26;
            resources.ApplyResources(this.colBytes, "colBytes");
            this.colBytes.Name = "colBytes";
            this.colBytes.ReadOnly = true;

            resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.tsTools);
            this.Controls.Add(this.viewSwitcher);
            this.Controls.Add(this.legend);
			this.Controls.Add(this.sessionHeadDescriptor);
			this.Controls.Add(this.btnFind);
			this.Name = "ViewTabularForm";
			this.Controls.SetChildIndex(this.btnFind, 0);
			this.Controls.SetChildIndex(this.sessionHeadDescriptor, 0);
			this.Controls.SetChildIndex(this.legend, 0);
			this.Controls.SetChildIndex(this.viewSwitcher, 0);
			this.Controls.SetChildIndex(this.tsTools, 0);
			this.Controls.SetChildIndex(this.dataGrid, 0);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
            this.tsTools.ResumeLayout(false);
            this.tsTools.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
