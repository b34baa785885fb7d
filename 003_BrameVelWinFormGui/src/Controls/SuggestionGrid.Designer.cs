namespace BrameVel.WinFormGui.Controls
{
    partial class SuggestionGrid
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	this.components = new System.ComponentModel.Container();
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SuggestionGrid));
        	System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        	System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        	System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        	System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
        	this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
        	this.miCopyFullUrl = new System.Windows.Forms.ToolStripMenuItem();
        	this.miBrowseUrl = new System.Windows.Forms.ToolStripMenuItem();
        	this.splitContainer = new System.Windows.Forms.SplitContainer();
        	this.toolStrip = new System.Windows.Forms.ToolStrip();
        	this.tsTxtCount = new System.Windows.Forms.ToolStripTextBox();
        	this.tsLblDescr = new System.Windows.Forms.ToolStripLabel();
        	this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        	this.tsLblCriteria = new System.Windows.Forms.ToolStripLabel();
        	this.tsTxtCriteria = new System.Windows.Forms.ToolStripTextBox();
        	this.tsBtnTabularView = new System.Windows.Forms.ToolStripButton();
        	this.tsBtnExportToExcel = new System.Windows.Forms.ToolStripButton();
        	this.tsBtnExportToCvs = new System.Windows.Forms.ToolStripButton();
        	this.tsLblSpring = new BrameVel.WinFormGui.Controls.ToolStripSpringLabel();
        	this.grid = new BrameVel.WinFormGui.Controls.DataGridViewEx();
        	this.colUriLeftPart = new System.Windows.Forms.DataGridViewTextBoxColumn();
        	this.colUrl = new System.Windows.Forms.DataGridViewTextBoxColumn();
        	this.colPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
        	this.colPathDecoded = new System.Windows.Forms.DataGridViewTextBoxColumn();
        	this.colCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
        	this.colTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
        	this.colCanonicalUrl = new System.Windows.Forms.DataGridViewTextBoxColumn();
        	this.colCanonicalPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
        	this.colCanonicalPathDecoded = new System.Windows.Forms.DataGridViewTextBoxColumn();
        	this.contextMenuStrip.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
        	this.splitContainer.Panel1.SuspendLayout();
        	this.splitContainer.Panel2.SuspendLayout();
        	this.splitContainer.SuspendLayout();
        	this.toolStrip.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// contextMenuStrip
        	// 
        	this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miCopyFullUrl,
			this.miBrowseUrl});
        	this.contextMenuStrip.Name = "contextMenuStrip";
        	resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
        	// 
        	// miCopyFullUrl
        	// 
        	this.miCopyFullUrl.Name = "miCopyFullUrl";
        	resources.ApplyResources(this.miCopyFullUrl, "miCopyFullUrl");
        	this.miCopyFullUrl.Click += new System.EventHandler(this.miCopyFullUrl_Click);
        	// 
        	// miBrowseUrl
        	// 
        	this.miBrowseUrl.Name = "miBrowseUrl";
        	resources.ApplyResources(this.miBrowseUrl, "miBrowseUrl");
        	this.miBrowseUrl.Click += new System.EventHandler(this.miBrowseUrl_Click);
        	// 
        	// splitContainer
        	// 
        	resources.ApplyResources(this.splitContainer, "splitContainer");
        	this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
        	this.splitContainer.Name = "splitContainer";
        	// 
        	// splitContainer.Panel1
        	// 
        	this.splitContainer.Panel1.Controls.Add(this.toolStrip);
        	// 
        	// splitContainer.Panel2
        	// 
        	this.splitContainer.Panel2.Controls.Add(this.grid);
        	// 
        	// toolStrip
        	// 
        	this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        	this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsLblCriteria,
			this.tsTxtCriteria,
			this.toolStripSeparator1,
			this.tsLblDescr,
			this.tsTxtCount,
			this.tsLblSpring,
			this.tsBtnTabularView,
			this.tsBtnExportToExcel,
			this.tsBtnExportToCvs});
        	resources.ApplyResources(this.toolStrip, "toolStrip");
        	this.toolStrip.Name = "toolStrip";
        	// 
        	// tsTxtCount
        	// 
        	this.tsTxtCount.Name = "tsTxtCount";
        	this.tsTxtCount.ReadOnly = true;
        	resources.ApplyResources(this.tsTxtCount, "tsTxtCount");
        	// 
        	// tsLblDescr
        	// 
        	this.tsLblDescr.Name = "tsLblDescr";
        	resources.ApplyResources(this.tsLblDescr, "tsLblDescr");
        	// 
        	// toolStripSeparator1
        	// 
        	this.toolStripSeparator1.Name = "toolStripSeparator1";
        	resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
        	// 
        	// tsLblCriteria
        	// 
        	this.tsLblCriteria.Name = "tsLblCriteria";
        	resources.ApplyResources(this.tsLblCriteria, "tsLblCriteria");
        	// 
        	// tsTxtCriteria
        	// 
        	this.tsTxtCriteria.Name = "tsTxtCriteria";
        	this.tsTxtCriteria.ReadOnly = true;
        	resources.ApplyResources(this.tsTxtCriteria, "tsTxtCriteria");
        	// 
        	// tsBtnTabularView
        	// 
        	this.tsBtnTabularView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsBtnTabularView.Image = global::BrameVel.WinFormGui.Properties.Resources.TableHS;
        	resources.ApplyResources(this.tsBtnTabularView, "tsBtnTabularView");
        	this.tsBtnTabularView.Name = "tsBtnTabularView";
        	this.tsBtnTabularView.Click += new System.EventHandler(this.tsBtnTabularView_Click);
        	// 
        	// tsBtnExportToExcel
        	// 
        	this.tsBtnExportToExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsBtnExportToExcel.Image = global::BrameVel.WinFormGui.Properties.Resources.Export2Excel;
        	resources.ApplyResources(this.tsBtnExportToExcel, "tsBtnExportToExcel");
        	this.tsBtnExportToExcel.Name = "tsBtnExportToExcel";
        	this.tsBtnExportToExcel.Click += new System.EventHandler(this.tsBtnExportToExcel_Click);
        	// 
        	// tsBtnExportToCvs
        	// 
        	this.tsBtnExportToCvs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsBtnExportToCvs.Image = global::BrameVel.WinFormGui.Properties.Resources.Export2CSV;
        	resources.ApplyResources(this.tsBtnExportToCvs, "tsBtnExportToCvs");
        	this.tsBtnExportToCvs.Name = "tsBtnExportToCvs";
        	this.tsBtnExportToCvs.Click += new System.EventHandler(this.tsBtnExportToCvs_Click);
        	// 
        	// tsLblSpring
        	// 
        	this.tsLblSpring.Name = "tsLblSpring";
        	resources.ApplyResources(this.tsLblSpring, "tsLblSpring");
        	// 
        	// grid
        	// 
        	this.grid.AllowUserToAddRows = false;
        	this.grid.AllowUserToDeleteRows = false;
        	this.grid.AllowUserToOrderColumns = true;
        	this.grid.AllowUserToResizeRows = false;
        	dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        	dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
        	dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        	dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
        	dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        	dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        	dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        	this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        	this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        	this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colUriLeftPart,
			this.colUrl,
			this.colPath,
			this.colPathDecoded,
			this.colCount,
			this.colTitle,
			this.colCanonicalUrl,
			this.colCanonicalPath,
			this.colCanonicalPathDecoded});
        	dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        	dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
        	dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        	dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
        	dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        	dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        	dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        	this.grid.DefaultCellStyle = dataGridViewCellStyle2;
        	resources.ApplyResources(this.grid, "grid");
        	this.grid.EnableColumnsSelection = true;
        	this.grid.MandatoryColumns = null;
        	this.grid.MultiSelect = false;
        	this.grid.Name = "grid";
        	this.grid.ReadOnly = true;
        	this.grid.RowContextMenu = null;
        	this.grid.ShowRowNumbers = true;
        	this.grid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grid_CellMouseDown);
        	this.grid.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_RowEnter);
        	// 
        	// colUriLeftPart
        	// 
        	this.colUriLeftPart.DataPropertyName = "UriLeftPart";
        	dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        	this.colUriLeftPart.DefaultCellStyle = dataGridViewCellStyle3;
        	resources.ApplyResources(this.colUriLeftPart, "colUriLeftPart");
        	this.colUriLeftPart.Name = "colUriLeftPart";
        	this.colUriLeftPart.ReadOnly = true;
        	// 
        	// colUrl
        	// 
        	this.colUrl.DataPropertyName = "Url";
        	resources.ApplyResources(this.colUrl, "colUrl");
        	this.colUrl.Name = "colUrl";
        	this.colUrl.ReadOnly = true;
        	// 
        	// colPath
        	// 
        	this.colPath.DataPropertyName = "Path";
        	resources.ApplyResources(this.colPath, "colPath");
        	this.colPath.Name = "colPath";
        	this.colPath.ReadOnly = true;
        	// 
        	// colPathDecoded
        	// 
        	this.colPathDecoded.DataPropertyName = "PathDecoded";
        	resources.ApplyResources(this.colPathDecoded, "colPathDecoded");
        	this.colPathDecoded.Name = "colPathDecoded";
        	this.colPathDecoded.ReadOnly = true;
        	// 
        	// colCount
        	// 
        	this.colCount.DataPropertyName = "Count";
        	dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        	this.colCount.DefaultCellStyle = dataGridViewCellStyle4;
        	resources.ApplyResources(this.colCount, "colCount");
        	this.colCount.Name = "colCount";
        	this.colCount.ReadOnly = true;
        	// 
        	// colTitle
        	// 
        	this.colTitle.DataPropertyName = "Title";
        	resources.ApplyResources(this.colTitle, "colTitle");
        	this.colTitle.Name = "colTitle";
        	this.colTitle.ReadOnly = true;
        	// 
        	// colCanonicalUrl
        	// 
        	this.colCanonicalUrl.DataPropertyName = "CanonicalUrl";
        	resources.ApplyResources(this.colCanonicalUrl, "colCanonicalUrl");
        	this.colCanonicalUrl.Name = "colCanonicalUrl";
        	this.colCanonicalUrl.ReadOnly = true;
        	// 
        	// colCanonicalPath
        	// 
        	this.colCanonicalPath.DataPropertyName = "CanonicalPath";
        	resources.ApplyResources(this.colCanonicalPath, "colCanonicalPath");
        	this.colCanonicalPath.Name = "colCanonicalPath";
        	this.colCanonicalPath.ReadOnly = true;
        	// 
        	// colCanonicalPathDecoded
        	// 
        	this.colCanonicalPathDecoded.DataPropertyName = "CanonicalPathDecoded";
        	resources.ApplyResources(this.colCanonicalPathDecoded, "colCanonicalPathDecoded");
        	this.colCanonicalPathDecoded.Name = "colCanonicalPathDecoded";
        	this.colCanonicalPathDecoded.ReadOnly = true;
        	// 
        	// $this
        	// 
        	resources.ApplyResources(this, "$this");
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.Controls.Add(this.splitContainer);
        	this.Name = "SuggestionGrid";
        	this.contextMenuStrip.ResumeLayout(false);
        	this.splitContainer.Panel1.ResumeLayout(false);
        	this.splitContainer.Panel1.PerformLayout();
        	this.splitContainer.Panel2.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
        	this.splitContainer.ResumeLayout(false);
        	this.toolStrip.ResumeLayout(false);
        	this.toolStrip.PerformLayout();
        	((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
        	this.ResumeLayout(false);
        }
        
        private BrameVel.WinFormGui.Controls.DataGridViewEx grid;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem miCopyFullUrl;
        private System.Windows.Forms.ToolStripMenuItem miBrowseUrl;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUriLeftPart;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUrl;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPathDecoded;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCanonicalUrl;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCanonicalPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCanonicalPathDecoded;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripTextBox tsTxtCount;
        private System.Windows.Forms.ToolStripLabel tsLblDescr;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel tsLblCriteria;
        private System.Windows.Forms.ToolStripTextBox tsTxtCriteria;
        private BrameVel.WinFormGui.Controls.ToolStripSpringLabel tsLblSpring;
        private System.Windows.Forms.ToolStripButton tsBtnTabularView;
        private System.Windows.Forms.ToolStripButton tsBtnExportToExcel;
        private System.Windows.Forms.ToolStripButton tsBtnExportToCvs;

        #endregion
    }
}
