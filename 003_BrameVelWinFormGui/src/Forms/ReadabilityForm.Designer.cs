namespace BrameVel.WinFormGui.Forms
{
	partial class ReadabilityForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadabilityForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.lnkCrawlOptions = new System.Windows.Forms.LinkLabel();
			this.btnCompute = new System.Windows.Forms.Button();
			this.txtXPath = new System.Windows.Forms.TextBox();
			this.lblXPath = new System.Windows.Forms.Label();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.cmbLanguage = new System.Windows.Forms.ComboBox();
			this.grid = new BrameVel.WinFormGui.Controls.DataGridViewEx();
			this.colURL = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDetectedLanguage = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colIT_FleschVaccaFranchina1972 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colIT_FleschVaccaFranchina1986 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colIT_Gulpease = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFR_KandelMoles = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFR_Szigriszt = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colES_Huerta = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colES_Szigriszt = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFRE = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFleschKincaid = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFog = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSmog = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colARI = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCLI = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAvgReadLev = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colWords = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSentences = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colLetters = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pnlMiddle = new System.Windows.Forms.Panel();
			this.chkColorize = new System.Windows.Forms.CheckBox();
			this.nudSkipLessSentencesThan = new BrameVel.WinFormGui.Controls.NumericPicker();
			this.nudSkipLessWordsThan = new BrameVel.WinFormGui.Controls.NumericPicker();
			this.chkSkipLessSentencesThan = new System.Windows.Forms.CheckBox();
			this.chkSkipLessWordsThan = new System.Windows.Forms.CheckBox();
			this.lblPathFilterSyntaxType = new System.Windows.Forms.Label();
			this.chkSkipNonCanonical = new System.Windows.Forms.CheckBox();
			this.cmbPathFilterSyntaxType = new System.Windows.Forms.ComboBox();
			this.chkSkipEmptyElements = new System.Windows.Forms.CheckBox();
			this.chkSkipNoIndex = new System.Windows.Forms.CheckBox();
			this.txtPathFilter = new System.Windows.Forms.TextBox();
			this.lblPathFilter = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miCopyURL = new System.Windows.Forms.ToolStripMenuItem();
			this.miBrowseURL = new System.Windows.Forms.ToolStripMenuItem();
			this.tableLayoutPanel.SuspendLayout();
			this.pnlTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.pnlMiddle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSkipLessSentencesThan)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSkipLessWordsThan)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel
			// 
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Controls.Add(this.pnlTop, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.grid, 0, 2);
			this.tableLayoutPanel.Controls.Add(this.pnlMiddle, 0, 1);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.lnkCrawlOptions);
			this.pnlTop.Controls.Add(this.btnCompute);
			this.pnlTop.Controls.Add(this.txtXPath);
			this.pnlTop.Controls.Add(this.lblXPath);
			this.pnlTop.Controls.Add(this.lblLanguage);
			this.pnlTop.Controls.Add(this.cmbLanguage);
			resources.ApplyResources(this.pnlTop, "pnlTop");
			this.pnlTop.Name = "pnlTop";
			// 
			// lnkCrawlOptions
			// 
			resources.ApplyResources(this.lnkCrawlOptions, "lnkCrawlOptions");
			this.lnkCrawlOptions.Name = "lnkCrawlOptions";
			this.lnkCrawlOptions.TabStop = true;
			this.lnkCrawlOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCrawlOptions_LinkClicked);
			// 
			// btnCompute
			// 
			this.btnCompute.BackColor = System.Drawing.Color.Lime;
			resources.ApplyResources(this.btnCompute, "btnCompute");
			this.btnCompute.Image = BrameVel.WinFormGui.Images.ImgResources.spectacles_16_img;
			this.btnCompute.Name = "btnCompute";
			this.btnCompute.UseVisualStyleBackColor = false;
			this.btnCompute.Click += new System.EventHandler(this.btnCompute_Click);
			// 
			// txtXPath
			// 
			resources.ApplyResources(this.txtXPath, "txtXPath");
			this.txtXPath.Name = "txtXPath";
			this.txtXPath.TextChanged += new System.EventHandler(this.txtXPath_TextChanged);
			// 
			// lblXPath
			// 
			resources.ApplyResources(this.lblXPath, "lblXPath");
			this.lblXPath.Name = "lblXPath";
			// 
			// lblLanguage
			// 
			resources.ApplyResources(this.lblLanguage, "lblLanguage");
			this.lblLanguage.Name = "lblLanguage";
			// 
			// cmbLanguage
			// 
			this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLanguage.DropDownWidth = 170;
			this.cmbLanguage.FormattingEnabled = true;
			resources.ApplyResources(this.cmbLanguage, "cmbLanguage");
			this.cmbLanguage.Name = "cmbLanguage";
			this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.AllowUserToOrderColumns = true;
			this.grid.AllowUserToResizeRows = false;
			this.grid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colURL,
            this.colDetectedLanguage,
            this.colIT_FleschVaccaFranchina1972,
            this.colIT_FleschVaccaFranchina1986,
            this.colIT_Gulpease,
            this.colFR_KandelMoles,
            this.colFR_Szigriszt,
            this.colES_Huerta,
            this.colES_Szigriszt,
            this.colFRE,
            this.colFleschKincaid,
            this.colFog,
            this.colSmog,
            this.colARI,
            this.colCLI,
            this.colAvgReadLev,
            this.colWords,
            this.colSentences,
            this.colLetters,
            this.colTitle});
			resources.ApplyResources(this.grid, "grid");
			this.grid.EnableColumnsSelection = true;
			this.grid.MandatoryColumns = null;
			this.grid.MultiSelect = false;
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			this.grid.RowContextMenu = null;
			this.grid.ShowRowNumbers = true;
			this.grid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grid_CellFormatting);
			this.grid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grid_CellMouseDown);
			// 
			// colURL
			// 
			resources.ApplyResources(this.colURL, "colURL");
			this.colURL.Name = "colURL";
			this.colURL.ReadOnly = true;
			// 
			// colDetectedLanguage
			// 
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colDetectedLanguage.DefaultCellStyle = dataGridViewCellStyle1;
			resources.ApplyResources(this.colDetectedLanguage, "colDetectedLanguage");
			this.colDetectedLanguage.Name = "colDetectedLanguage";
			this.colDetectedLanguage.ReadOnly = true;
			// 
			// colIT_FleschVaccaFranchina1972
			// 
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colIT_FleschVaccaFranchina1972.DefaultCellStyle = dataGridViewCellStyle2;
			resources.ApplyResources(this.colIT_FleschVaccaFranchina1972, "colIT_FleschVaccaFranchina1972");
			this.colIT_FleschVaccaFranchina1972.Name = "colIT_FleschVaccaFranchina1972";
			this.colIT_FleschVaccaFranchina1972.ReadOnly = true;
			// 
			// colIT_FleschVaccaFranchina1986
			// 
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colIT_FleschVaccaFranchina1986.DefaultCellStyle = dataGridViewCellStyle3;
			resources.ApplyResources(this.colIT_FleschVaccaFranchina1986, "colIT_FleschVaccaFranchina1986");
			this.colIT_FleschVaccaFranchina1986.Name = "colIT_FleschVaccaFranchina1986";
			this.colIT_FleschVaccaFranchina1986.ReadOnly = true;
			// 
			// colIT_Gulpease
			// 
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colIT_Gulpease.DefaultCellStyle = dataGridViewCellStyle4;
			resources.ApplyResources(this.colIT_Gulpease, "colIT_Gulpease");
			this.colIT_Gulpease.Name = "colIT_Gulpease";
			this.colIT_Gulpease.ReadOnly = true;
			// 
			// colFR_KandelMoles
			// 
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colFR_KandelMoles.DefaultCellStyle = dataGridViewCellStyle5;
			resources.ApplyResources(this.colFR_KandelMoles, "colFR_KandelMoles");
			this.colFR_KandelMoles.Name = "colFR_KandelMoles";
			this.colFR_KandelMoles.ReadOnly = true;
			// 
			// colFR_Szigriszt
			// 
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colFR_Szigriszt.DefaultCellStyle = dataGridViewCellStyle6;
			resources.ApplyResources(this.colFR_Szigriszt, "colFR_Szigriszt");
			this.colFR_Szigriszt.Name = "colFR_Szigriszt";
			this.colFR_Szigriszt.ReadOnly = true;
			// 
			// colES_Huerta
			// 
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colES_Huerta.DefaultCellStyle = dataGridViewCellStyle7;
			resources.ApplyResources(this.colES_Huerta, "colES_Huerta");
			this.colES_Huerta.Name = "colES_Huerta";
			this.colES_Huerta.ReadOnly = true;
			// 
			// colES_Szigriszt
			// 
			dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colES_Szigriszt.DefaultCellStyle = dataGridViewCellStyle8;
			resources.ApplyResources(this.colES_Szigriszt, "colES_Szigriszt");
			this.colES_Szigriszt.Name = "colES_Szigriszt";
			this.colES_Szigriszt.ReadOnly = true;
			// 
			// colFRE
			// 
			dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colFRE.DefaultCellStyle = dataGridViewCellStyle9;
			resources.ApplyResources(this.colFRE, "colFRE");
			this.colFRE.Name = "colFRE";
			this.colFRE.ReadOnly = true;
			// 
			// colFleschKincaid
			// 
			dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colFleschKincaid.DefaultCellStyle = dataGridViewCellStyle10;
			resources.ApplyResources(this.colFleschKincaid, "colFleschKincaid");
			this.colFleschKincaid.Name = "colFleschKincaid";
			this.colFleschKincaid.ReadOnly = true;
			// 
			// colFog
			// 
			dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colFog.DefaultCellStyle = dataGridViewCellStyle11;
			resources.ApplyResources(this.colFog, "colFog");
			this.colFog.Name = "colFog";
			this.colFog.ReadOnly = true;
			// 
			// colSmog
			// 
			dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colSmog.DefaultCellStyle = dataGridViewCellStyle12;
			resources.ApplyResources(this.colSmog, "colSmog");
			this.colSmog.Name = "colSmog";
			this.colSmog.ReadOnly = true;
			// 
			// colARI
			// 
			dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colARI.DefaultCellStyle = dataGridViewCellStyle13;
			resources.ApplyResources(this.colARI, "colARI");
			this.colARI.Name = "colARI";
			this.colARI.ReadOnly = true;
			// 
			// colCLI
			// 
			dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colCLI.DefaultCellStyle = dataGridViewCellStyle14;
			resources.ApplyResources(this.colCLI, "colCLI");
			this.colCLI.Name = "colCLI";
			this.colCLI.ReadOnly = true;
			// 
			// colAvgReadLev
			// 
			dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colAvgReadLev.DefaultCellStyle = dataGridViewCellStyle15;
			resources.ApplyResources(this.colAvgReadLev, "colAvgReadLev");
			this.colAvgReadLev.Name = "colAvgReadLev";
			this.colAvgReadLev.ReadOnly = true;
			// 
			// colWords
			// 
			dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colWords.DefaultCellStyle = dataGridViewCellStyle16;
			resources.ApplyResources(this.colWords, "colWords");
			this.colWords.Name = "colWords";
			this.colWords.ReadOnly = true;
			// 
			// colSentences
			// 
			dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colSentences.DefaultCellStyle = dataGridViewCellStyle17;
			resources.ApplyResources(this.colSentences, "colSentences");
			this.colSentences.Name = "colSentences";
			this.colSentences.ReadOnly = true;
			// 
			// colLetters
			// 
			dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colLetters.DefaultCellStyle = dataGridViewCellStyle18;
			resources.ApplyResources(this.colLetters, "colLetters");
			this.colLetters.Name = "colLetters";
			this.colLetters.ReadOnly = true;
			// 
			// colTitle
			// 
			resources.ApplyResources(this.colTitle, "colTitle");
			this.colTitle.Name = "colTitle";
			this.colTitle.ReadOnly = true;
			// 
			// pnlMiddle
			// 
			resources.ApplyResources(this.pnlMiddle, "pnlMiddle");
			this.pnlMiddle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlMiddle.Controls.Add(this.chkColorize);
			this.pnlMiddle.Controls.Add(this.nudSkipLessSentencesThan);
			this.pnlMiddle.Controls.Add(this.nudSkipLessWordsThan);
			this.pnlMiddle.Controls.Add(this.chkSkipLessSentencesThan);
			this.pnlMiddle.Controls.Add(this.chkSkipLessWordsThan);
			this.pnlMiddle.Controls.Add(this.lblPathFilterSyntaxType);
			this.pnlMiddle.Controls.Add(this.chkSkipNonCanonical);
			this.pnlMiddle.Controls.Add(this.cmbPathFilterSyntaxType);
			this.pnlMiddle.Controls.Add(this.chkSkipEmptyElements);
			this.pnlMiddle.Controls.Add(this.chkSkipNoIndex);
			this.pnlMiddle.Controls.Add(this.txtPathFilter);
			this.pnlMiddle.Controls.Add(this.lblPathFilter);
			this.pnlMiddle.Name = "pnlMiddle";
			// 
			// chkColorize
			// 
			resources.ApplyResources(this.chkColorize, "chkColorize");
			this.chkColorize.Checked = true;
			this.chkColorize.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkColorize.Name = "chkColorize";
			this.chkColorize.UseVisualStyleBackColor = true;
			this.chkColorize.CheckedChanged += new System.EventHandler(this.chkColorize_CheckedChanged);
			// 
			// nudSkipLessSentencesThan
			// 
			this.nudSkipLessSentencesThan.DecimalPlaces = 0;
			resources.ApplyResources(this.nudSkipLessSentencesThan, "nudSkipLessSentencesThan");
			this.nudSkipLessSentencesThan.Increment = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.nudSkipLessSentencesThan.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.nudSkipLessSentencesThan.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudSkipLessSentencesThan.Name = "nudSkipLessSentencesThan";
			this.nudSkipLessSentencesThan.SliderBackColor = System.Drawing.SystemColors.Control;
			this.nudSkipLessSentencesThan.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			// 
			// nudSkipLessWordsThan
			// 
			this.nudSkipLessWordsThan.DecimalPlaces = 0;
			resources.ApplyResources(this.nudSkipLessWordsThan, "nudSkipLessWordsThan");
			this.nudSkipLessWordsThan.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudSkipLessWordsThan.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.nudSkipLessWordsThan.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudSkipLessWordsThan.Name = "nudSkipLessWordsThan";
			this.nudSkipLessWordsThan.SliderBackColor = System.Drawing.SystemColors.Control;
			this.nudSkipLessWordsThan.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// chkSkipLessSentencesThan
			// 
			resources.ApplyResources(this.chkSkipLessSentencesThan, "chkSkipLessSentencesThan");
			this.chkSkipLessSentencesThan.Name = "chkSkipLessSentencesThan";
			this.chkSkipLessSentencesThan.UseVisualStyleBackColor = true;
			this.chkSkipLessSentencesThan.CheckedChanged += new System.EventHandler(this.chkSkipLessSentencesThan_CheckedChanged);
			// 
			// chkSkipLessWordsThan
			// 
			resources.ApplyResources(this.chkSkipLessWordsThan, "chkSkipLessWordsThan");
			this.chkSkipLessWordsThan.Name = "chkSkipLessWordsThan";
			this.chkSkipLessWordsThan.UseVisualStyleBackColor = true;
			this.chkSkipLessWordsThan.CheckedChanged += new System.EventHandler(this.chkSkipLessWordsThan_CheckedChanged);
			// 
			// lblPathFilterSyntaxType
			// 
			resources.ApplyResources(this.lblPathFilterSyntaxType, "lblPathFilterSyntaxType");
			this.lblPathFilterSyntaxType.Name = "lblPathFilterSyntaxType";
			// 
			// chkSkipNonCanonical
			// 
			resources.ApplyResources(this.chkSkipNonCanonical, "chkSkipNonCanonical");
			this.chkSkipNonCanonical.Checked = true;
			this.chkSkipNonCanonical.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSkipNonCanonical.Name = "chkSkipNonCanonical";
			this.chkSkipNonCanonical.UseVisualStyleBackColor = true;
			// 
			// cmbPathFilterSyntaxType
			// 
			this.cmbPathFilterSyntaxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPathFilterSyntaxType.DropDownWidth = 314;
			this.cmbPathFilterSyntaxType.FormattingEnabled = true;
			resources.ApplyResources(this.cmbPathFilterSyntaxType, "cmbPathFilterSyntaxType");
			this.cmbPathFilterSyntaxType.Name = "cmbPathFilterSyntaxType";
			// 
			// chkSkipEmptyElements
			// 
			resources.ApplyResources(this.chkSkipEmptyElements, "chkSkipEmptyElements");
			this.chkSkipEmptyElements.Checked = true;
			this.chkSkipEmptyElements.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSkipEmptyElements.Name = "chkSkipEmptyElements";
			this.chkSkipEmptyElements.UseVisualStyleBackColor = true;
			// 
			// chkSkipNoIndex
			// 
			resources.ApplyResources(this.chkSkipNoIndex, "chkSkipNoIndex");
			this.chkSkipNoIndex.Checked = true;
			this.chkSkipNoIndex.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSkipNoIndex.Name = "chkSkipNoIndex";
			this.chkSkipNoIndex.UseVisualStyleBackColor = true;
			// 
			// txtPathFilter
			// 
			resources.ApplyResources(this.txtPathFilter, "txtPathFilter");
			this.txtPathFilter.Name = "txtPathFilter";
			// 
			// lblPathFilter
			// 
			resources.ApplyResources(this.lblPathFilter, "lblPathFilter");
			this.lblPathFilter.Name = "lblPathFilter";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCopyURL,
            this.miBrowseURL});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// miCopyURL
			// 
			this.miCopyURL.Name = "miCopyURL";
			resources.ApplyResources(this.miCopyURL, "miCopyURL");
			this.miCopyURL.Click += new System.EventHandler(this.miCopyURL_Click);
			// 
			// miBrowseURL
			// 
			this.miBrowseURL.Name = "miBrowseURL";
			resources.ApplyResources(this.miBrowseURL, "miBrowseURL");
			this.miBrowseURL.Click += new System.EventHandler(this.miBrowseURL_Click);
			// 
			// ReadabilityForm
			// 
			this.AcceptButton = this.btnCompute;
			this.AutoHideRightPanes = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel);
			this.Name = "ReadabilityForm";
			this.Controls.SetChildIndex(this.tableLayoutPanel, 0);
			this.tableLayoutPanel.ResumeLayout(false);
			this.pnlTop.ResumeLayout(false);
			this.pnlTop.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.pnlMiddle.ResumeLayout(false);
			this.pnlMiddle.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSkipLessSentencesThan)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSkipLessWordsThan)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Label lblLanguage;
		private System.Windows.Forms.ComboBox cmbLanguage;
		private System.Windows.Forms.TextBox txtPathFilter;
		private System.Windows.Forms.Label lblPathFilter;
		private System.Windows.Forms.TextBox txtXPath;
		private System.Windows.Forms.Label lblXPath;
		private BrameVel.WinFormGui.Controls.DataGridViewEx grid;
		private System.Windows.Forms.Button btnCompute;
		private System.Windows.Forms.CheckBox chkSkipNoIndex;
		private System.Windows.Forms.CheckBox chkSkipNonCanonical;
		private System.Windows.Forms.CheckBox chkSkipEmptyElements;
		private System.Windows.Forms.Panel pnlMiddle;
		private System.Windows.Forms.LinkLabel lnkCrawlOptions;
		private System.Windows.Forms.Label lblPathFilterSyntaxType;
		private System.Windows.Forms.ComboBox cmbPathFilterSyntaxType;
		private System.Windows.Forms.CheckBox chkSkipLessSentencesThan;
		private System.Windows.Forms.CheckBox chkSkipLessWordsThan;
		private BrameVel.WinFormGui.Controls.NumericPicker nudSkipLessSentencesThan;
		private BrameVel.WinFormGui.Controls.NumericPicker nudSkipLessWordsThan;
		private System.Windows.Forms.CheckBox chkColorize;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem miCopyURL;
		private System.Windows.Forms.ToolStripMenuItem miBrowseURL;
		private System.Windows.Forms.DataGridViewTextBoxColumn colURL;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDetectedLanguage;
		private System.Windows.Forms.DataGridViewTextBoxColumn colIT_FleschVaccaFranchina1972;
		private System.Windows.Forms.DataGridViewTextBoxColumn colIT_FleschVaccaFranchina1986;
		private System.Windows.Forms.DataGridViewTextBoxColumn colIT_Gulpease;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFR_KandelMoles;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFR_Szigriszt;
		private System.Windows.Forms.DataGridViewTextBoxColumn colES_Huerta;
		private System.Windows.Forms.DataGridViewTextBoxColumn colES_Szigriszt;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFRE;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFleschKincaid;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFog;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSmog;
		private System.Windows.Forms.DataGridViewTextBoxColumn colARI;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCLI;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAvgReadLev;
		private System.Windows.Forms.DataGridViewTextBoxColumn colWords;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSentences;
		private System.Windows.Forms.DataGridViewTextBoxColumn colLetters;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTitle;
	}
}
