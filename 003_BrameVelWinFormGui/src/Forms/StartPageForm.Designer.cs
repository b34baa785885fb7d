namespace BrameVel.WinFormGui.Forms
{
    partial class StartPageForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                controller.OnDispose();
                if (emptySessionsGridC2A != null)
                {
                    emptySessionsGridC2A.AddTheFirstItem -= controller.EmptySessionsGridC2A_AddTheFirstItem;
                    emptySessionsGridC2A.Dispose();
                    emptySessionsGridC2A = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPageForm));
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
            this.lblCurrentProject = new System.Windows.Forms.Label();
            this.txtCurrentProject = new System.Windows.Forms.TextBox();
            this.lblRecentProjects = new System.Windows.Forms.Label();
            this.lnkFennodexHP = new System.Windows.Forms.LinkLabel();
            this.lnkGettingStarted = new System.Windows.Forms.LinkLabel();
            this.btnAdministeredSites = new System.Windows.Forms.Button();
            this.linkStartNewProject = new System.Windows.Forms.LinkLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblExplainAdmSites = new System.Windows.Forms.Label();
            this.gridAdministeredSites = new BrameVel.WinFormGui.Controls.AdministeredSitesGridView();
            this.colBaseUrl = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValid = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colNotes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastVerifiedWith = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExpire = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblProductName = new System.Windows.Forms.Label();
            this.grpProjects = new System.Windows.Forms.GroupBox();
            this.lblExplainProjects = new System.Windows.Forms.Label();
            this.recentProjectsGridView = new BrameVel.WinFormGui.Controls.RecentProjectsGridView();
            this.grpSessions = new System.Windows.Forms.GroupBox();
            this.lblExplainSessions = new System.Windows.Forms.Label();
            this.gridSessions = new BrameVel.WinFormGui.Controls.DataGridViewEx();
            this.crawlingSessionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnOpenSessionMng = new System.Windows.Forms.Button();
            this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSessionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBaseUri = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCrawlType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFetchedUrls = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStartDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEndDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCrawlDuration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCompletionReason = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDomain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            this.grpProjects.SuspendLayout();
            this.grpSessions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSessions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.crawlingSessionBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCurrentProject
            // 
            resources.ApplyResources(this.lblCurrentProject, "lblCurrentProject");
            this.lblCurrentProject.Name = "lblCurrentProject";
            // 
            // txtCurrentProject
            // 
            resources.ApplyResources(this.txtCurrentProject, "txtCurrentProject");
            this.txtCurrentProject.Name = "txtCurrentProject";
            this.txtCurrentProject.ReadOnly = true;
            // 
            // lblRecentProjects
            // 
            resources.ApplyResources(this.lblRecentProjects, "lblRecentProjects");
            this.lblRecentProjects.Name = "lblRecentProjects";
            // 
            // lnkFennodexHP
            // 
            resources.ApplyResources(this.lnkFennodexHP, "lnkFennodexHP");
            this.lnkFennodexHP.Name = "lnkFennodexHP";
            this.lnkFennodexHP.TabStop = true;
            this.lnkFennodexHP.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFennodexHP_LinkClicked);
            // 
            // lnkGettingStarted
            // 
            resources.ApplyResources(this.lnkGettingStarted, "lnkGettingStarted");
            this.lnkGettingStarted.Name = "lnkGettingStarted";
            this.lnkGettingStarted.TabStop = true;
            this.lnkGettingStarted.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGettingStarted_LinkClicked);
            // 
            // btnAdministeredSites
            // 
            resources.ApplyResources(this.btnAdministeredSites, "btnAdministeredSites");
            this.btnAdministeredSites.Image = BrameVel.WinFormGui.Properties.Resources.verified_sites_16;
            this.btnAdministeredSites.Name = "btnAdministeredSites";
            this.btnAdministeredSites.UseVisualStyleBackColor = true;
            this.btnAdministeredSites.Click += new System.EventHandler(this.btnAdministeredSites_Click);
            // 
            // linkStartNewProject
            // 
            resources.ApplyResources(this.linkStartNewProject, "linkStartNewProject");
            this.linkStartNewProject.Name = "linkStartNewProject";
            this.linkStartNewProject.TabStop = true;
            this.linkStartNewProject.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkStartNewProject_LinkClicked);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lblExplainAdmSites);
            this.groupBox1.Controls.Add(this.gridAdministeredSites);
            this.groupBox1.Controls.Add(this.btnAdministeredSites);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblExplainAdmSites
            // 
            resources.ApplyResources(this.lblExplainAdmSites, "lblExplainAdmSites");
            this.lblExplainAdmSites.Name = "lblExplainAdmSites";
            // 
            // gridAdministeredSites
            // 
            resources.ApplyResources(this.gridAdministeredSites, "gridAdministeredSites");
            this.gridAdministeredSites.Name = "gridAdministeredSites";
            // 
            // colBaseUrl
            // 
            this.colBaseUrl.DataPropertyName = "BaseUrl";
            this.colBaseUrl.Name = "colBaseUrl";
            this.colBaseUrl.ReadOnly = true;
            // 
            // colValid
            // 
            this.colValid.DataPropertyName = "NotExpired";
            this.colValid.Name = "colValid";
            this.colValid.ReadOnly = true;
            this.colValid.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // colNotes
            // 
            this.colNotes.DataPropertyName = "Notes";
            this.colNotes.Name = "colNotes";
            // 
            // colLastVerifiedWith
            // 
            this.colLastVerifiedWith.DataPropertyName = "LastVerifiedWith";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colLastVerifiedWith.DefaultCellStyle = dataGridViewCellStyle1;
            this.colLastVerifiedWith.Name = "colLastVerifiedWith";
            this.colLastVerifiedWith.ReadOnly = true;
            // 
            // colExpire
            // 
            this.colExpire.DataPropertyName = "Expire";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.Format = "dd MMM yyyy";
            this.colExpire.DefaultCellStyle = dataGridViewCellStyle2;
            this.colExpire.Name = "colExpire";
            // 
            // lblProductName
            // 
            resources.ApplyResources(this.lblProductName, "lblProductName");
            this.lblProductName.Name = "lblProductName";
            // 
            // grpProjects
            // 
            resources.ApplyResources(this.grpProjects, "grpProjects");
            this.grpProjects.Controls.Add(this.lblExplainProjects);
            this.grpProjects.Controls.Add(this.lblRecentProjects);
            this.grpProjects.Controls.Add(this.recentProjectsGridView);
            this.grpProjects.Controls.Add(this.linkStartNewProject);
            this.grpProjects.Controls.Add(this.lblCurrentProject);
            this.grpProjects.Controls.Add(this.txtCurrentProject);
            this.grpProjects.Name = "grpProjects";
            this.grpProjects.TabStop = false;
            // 
            // lblExplainProjects
            // 
            resources.ApplyResources(this.lblExplainProjects, "lblExplainProjects");
            this.lblExplainProjects.Name = "lblExplainProjects";
            // 
            // recentProjectsGridView
            // 
            resources.ApplyResources(this.recentProjectsGridView, "recentProjectsGridView");
            this.recentProjectsGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.None;
            this.recentProjectsGridView.Name = "recentProjectsGridView";
            // 
            // grpSessions
            // 
            resources.ApplyResources(this.grpSessions, "grpSessions");
            this.grpSessions.Controls.Add(this.lblExplainSessions);
            this.grpSessions.Controls.Add(this.gridSessions);
            this.grpSessions.Controls.Add(this.btnOpenSessionMng);
            this.grpSessions.Name = "grpSessions";
            this.grpSessions.TabStop = false;
            // 
            // lblExplainSessions
            // 
            resources.ApplyResources(this.lblExplainSessions, "lblExplainSessions");
            this.lblExplainSessions.Name = "lblExplainSessions";
            // 
            // gridSessions
            // 
            this.gridSessions.AllowUserToAddRows = false;
            this.gridSessions.AllowUserToDeleteRows = false;
            this.gridSessions.AllowUserToOrderColumns = true;
            this.gridSessions.AllowUserToResizeRows = false;
            resources.ApplyResources(this.gridSessions, "gridSessions");
            this.gridSessions.AutoGenerateColumns = false;
            this.gridSessions.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridSessions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSessions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colID,
            this.colSessionName,
            this.colBaseUri,
            this.colCrawlType,
            this.colFetchedUrls,
            this.colStartDate,
            this.colEndDate,
            this.colCrawlDuration,
            this.colCompletionReason,
            this.colDomain});
            this.gridSessions.DataSource = this.crawlingSessionBindingSource;
            this.gridSessions.EnableColumnsSelection = true;
            this.gridSessions.MandatoryColumns = null;
            this.gridSessions.MultiSelect = false;
            this.gridSessions.Name = "gridSessions";
            this.gridSessions.ReadOnly = true;
            this.gridSessions.RowContextMenu = null;
            this.gridSessions.ShowRowNumbers = true;
            this.gridSessions.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridSessions_CellDoubleClick);
            this.gridSessions.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridSessions_CellFormatting);
            // 
            // crawlingSessionBindingSource
            // 
            this.crawlingSessionBindingSource.DataSource = typeof(BrameVel.Spider.DB.Entities.CrawlingSession);
            // 
            // btnOpenSessionMng
            // 
            resources.ApplyResources(this.btnOpenSessionMng, "btnOpenSessionMng");
            this.btnOpenSessionMng.Image = BrameVel.WinFormGui.Properties.Resources.paste;
            this.btnOpenSessionMng.Name = "btnOpenSessionMng";
            this.btnOpenSessionMng.UseVisualStyleBackColor = true;
            this.btnOpenSessionMng.Click += new System.EventHandler(this.btnOpenSessionMng_Click);
            // 
            // colID
            // 
            this.colID.DataPropertyName = "Id";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colID.DefaultCellStyle = dataGridViewCellStyle3;
            this.colID.FillWeight = 10F;
            resources.ApplyResources(this.colID, "colID");
            this.colID.Name = "colID";
            this.colID.ReadOnly = true;
            // 
            // colSessionName
            // 
            this.colSessionName.DataPropertyName = "SessionName";
            this.colSessionName.FillWeight = 30F;
            resources.ApplyResources(this.colSessionName, "colSessionName");
            this.colSessionName.Name = "colSessionName";
            this.colSessionName.ReadOnly = true;
            // 
            // colBaseUri
            // 
            this.colBaseUri.DataPropertyName = "BaseUri";
            this.colBaseUri.FillWeight = 70F;
            resources.ApplyResources(this.colBaseUri, "colBaseUri");
            this.colBaseUri.Name = "colBaseUri";
            this.colBaseUri.ReadOnly = true;
            // 
            // colCrawlType
            // 
            this.colCrawlType.DataPropertyName = "CrawlType";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colCrawlType.DefaultCellStyle = dataGridViewCellStyle4;
            this.colCrawlType.FillWeight = 200F;
            resources.ApplyResources(this.colCrawlType, "colCrawlType");
            this.colCrawlType.Name = "colCrawlType";
            this.colCrawlType.ReadOnly = true;
            // 
            // colFetchedUrls
            // 
            this.colFetchedUrls.DataPropertyName = "FetchedUrls";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.colFetchedUrls.DefaultCellStyle = dataGridViewCellStyle5;
            this.colFetchedUrls.FillWeight = 10F;
            resources.ApplyResources(this.colFetchedUrls, "colFetchedUrls");
            this.colFetchedUrls.Name = "colFetchedUrls";
            this.colFetchedUrls.ReadOnly = true;
            // 
            // colStartDate
            // 
            this.colStartDate.DataPropertyName = "StartDate";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colStartDate.DefaultCellStyle = dataGridViewCellStyle6;
            this.colStartDate.FillWeight = 30F;
            resources.ApplyResources(this.colStartDate, "colStartDate");
            this.colStartDate.Name = "colStartDate";
            this.colStartDate.ReadOnly = true;
            // 
            // colEndDate
            // 
            this.colEndDate.DataPropertyName = "EndDate";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colEndDate.DefaultCellStyle = dataGridViewCellStyle7;
            this.colEndDate.FillWeight = 10F;
            resources.ApplyResources(this.colEndDate, "colEndDate");
            this.colEndDate.Name = "colEndDate";
            this.colEndDate.ReadOnly = true;
            // 
            // colCrawlDuration
            // 
            this.colCrawlDuration.DataPropertyName = "CrawlDuration";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.colCrawlDuration.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.colCrawlDuration, "colCrawlDuration");
            this.colCrawlDuration.Name = "colCrawlDuration";
            this.colCrawlDuration.ReadOnly = true;
            // 
            // colCompletionReason
            // 
            this.colCompletionReason.DataPropertyName = "CompletionReason";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colCompletionReason.DefaultCellStyle = dataGridViewCellStyle9;
            this.colCompletionReason.FillWeight = 70F;
            resources.ApplyResources(this.colCompletionReason, "colCompletionReason");
            this.colCompletionReason.Name = "colCompletionReason";
            this.colCompletionReason.ReadOnly = true;
            // 
            // colDomain
            // 
            this.colDomain.DataPropertyName = "Domain";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colDomain.DefaultCellStyle = dataGridViewCellStyle10;
            resources.ApplyResources(this.colDomain, "colDomain");
            this.colDomain.Name = "colDomain";
            this.colDomain.ReadOnly = true;
            // 
            // StartPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpSessions);
            this.Controls.Add(this.grpProjects);
            this.Controls.Add(this.lblProductName);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lnkGettingStarted);
            this.Controls.Add(this.lnkFennodexHP);
            this.Name = "StartPageForm";
            this.Controls.SetChildIndex(this.lnkFennodexHP, 0);
            this.Controls.SetChildIndex(this.lnkGettingStarted, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.lblProductName, 0);
            this.Controls.SetChildIndex(this.grpProjects, 0);
            this.Controls.SetChildIndex(this.grpSessions, 0);
            this.groupBox1.ResumeLayout(false);
            this.grpProjects.ResumeLayout(false);
            this.grpProjects.PerformLayout();
            this.grpSessions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSessions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.crawlingSessionBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblCurrentProject;
        private BrameVel.WinFormGui.Controls.AdministeredSitesGridView gridAdministeredSites;
        private System.Windows.Forms.TextBox txtCurrentProject;
        private BrameVel.WinFormGui.Controls.RecentProjectsGridView recentProjectsGridView;
        private System.Windows.Forms.Label lblRecentProjects;
        private System.Windows.Forms.LinkLabel lnkFennodexHP;
        private System.Windows.Forms.LinkLabel lnkGettingStarted;
        private System.Windows.Forms.Button btnAdministeredSites;
        private System.Windows.Forms.LinkLabel linkStartNewProject;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblExplainAdmSites;
        private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.GroupBox grpProjects;
        private System.Windows.Forms.Label lblExplainProjects;
        private System.Windows.Forms.GroupBox grpSessions;
        private System.Windows.Forms.Label lblExplainSessions;
        private BrameVel.WinFormGui.Controls.DataGridViewEx gridSessions;
        private System.Windows.Forms.BindingSource crawlingSessionBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBaseUrl;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colValid;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNotes;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastVerifiedWith;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExpire;
        private System.Windows.Forms.Button btnOpenSessionMng;
        private System.Windows.Forms.DataGridViewTextBoxColumn colID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSessionName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBaseUri;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCrawlType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFetchedUrls;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStartDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEndDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCrawlDuration;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCompletionReason;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDomain;
    }
}
