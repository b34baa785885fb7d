/*
 * Shows a start-page tab with the current project, recent projects, administered sites and crawl
 * sessions, and hands every user action to a StartPageFormController that the constructor creates
 * with this form as its view. The controller pushes data back through the view methods
 * (LoadSessions, SetAdministeredSitesData, SetCurrentProjectText, SetProductNameText). The
 * emptySessionsGridC2A field is shared state: InitSessionsGrid creates it, RefreshLocalizedContent
 * reads it, and Dispose unhooks and releases it. On load the controller runs first, then the
 * recent-projects grid fills itself.
 */
using System;
using System.Windows.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Tools;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    public partial class StartPageForm : TabFormView, IStartPageFormView, ICloseView
    {
        /// <summary>
        /// Also handed to the base Controller property; Dispose calls its OnDispose.
        /// </summary>
        private StartPageFormController controller;
        /// <summary>
        /// Stays null until InitSessionsGrid runs, and RefreshLocalizedContent uses it without a
        /// null check, so that call must come after InitSessionsGrid.
        /// </summary>
        EmptyControlC2A<DataGridView> emptySessionsGridC2A;
    
        public StartPageForm()
        {
            InitializeComponent();

            controller = new StartPageFormController(this);
            Controller = controller;

            this.Icon = BrameVel.WinFormGui.Images.ImgResources.BrameVelChameleon;
            // Must follow InitializeComponent, which creates these columns and leaves
            // MandatoryColumns null; the list holds the column objects themselves.
            gridSessions.MandatoryColumns = new System.Collections.Generic.List<object> { colID, colSessionName, colBaseUri };
            gridSessions.AutoGenerateColumns = false;
        }

        public void InitSessionsGrid(StartPageFormController controller)
        { 
            emptySessionsGridC2A = new EmptyControlC2A<DataGridView>(new RowDataGridViewWrapper(gridSessions), controller)
            {
                LabelMessage = Strings.EmptySessionGridLabelMessage,
                LinkMessage = Strings.EmptyGridLinkMessage
            };
            // Dispose removes this handler through the form's own controller field, so the
            // controller passed in must be that same instance or the handler stays attached.
            emptySessionsGridC2A.AddTheFirstItem += controller.EmptySessionsGridC2A_AddTheFirstItem;
        }

        public CrawlingSession GetCurrentSession()
        {
            return null;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Base handling runs first, then the controller is notified.
            controller.OnFormClosed();
        }

        #region IStartPageFormView Members

        public void CloseForm()
        {
        }

        public void DisposeForm()
        {
        }

        public bool IsFormDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }
       
        public void LoadSessions(BrameVel.WinFormGui.ObjectModel.ISessionCollection<BrameVel.Spider.DB.Entities.CrawlingSession> sessionsList)
        {
            // Replaces the designer's binding source with the collection; AutoGenerateColumns is
            // false, so only the designer columns appear, matched by DataPropertyName.
            gridSessions.DataSource = sessionsList;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The designer sets None; Fill is switched on only once the form loads.
            recentProjectsGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            controller.OnLoad();
            recentProjectsGridView.LoadProjectsGroup();
        }

        public void SetAdministeredSitesData(BrameVel.WinFormGui.ObjectModel.IAdministeredSiteCollection<BrameVel.BL.Sites.AdministeredSite> data)
        {
            gridAdministeredSites.SetDataSource(data);
        }

        public void SetCurrentProjectText(string text)
        {
            this.txtCurrentProject.Text = text;
        }

        public void SetProductNameText(string text)
        {
            this.lblProductName.Text = text;
        }

        public override void RefreshLocalizedContent()
        {
            base.RefreshLocalizedContent();
            // Re-runs the edition handler with null args so the texts it sets are rebuilt in the
            // new language.
            controller.Instance_EditionChanged(this, null);

            emptySessionsGridC2A.LabelMessage = Strings.EmptySessionGridLabelMessage;
            emptySessionsGridC2A.LinkMessage = Strings.EmptyGridLinkMessage;
        }
        #endregion

        #region Events

        private void lnkFennodexHP_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The window handle is passed along, giving the controller a parent window for
            // whatever it opens.
            controller.FennodexHP_LinkClicked(this.Handle);
        }

        private void lnkGettingStarted_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            controller.GettingStarted_LinkClicked(this.Handle);
        }

        private void linkStartNewProject_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            controller.StartNewProject_LinkClicked();
        }

        private void btnAdministeredSites_Click(object sender, EventArgs e)
        {
            controller.AdministeredSites_Click();
        }

        private void btnOpenSessionMng_Click(object sender, EventArgs e)
        {
            controller.OpenSessionMng_Click();
        }

        public void Instance_BeforeProjectLoaded()
        {
            recentProjectsGridView.Enabled = false;
        }

        public void Instance_ProjectLoaded()
        {
            recentProjectsGridView.Enabled = true;
            // Reads the project name from global app state rather than taking it as a parameter.
            txtCurrentProject.Text = TheApp.Instance.AppState.LastProject;
        }

        #endregion

        #region Control Events

        private void gridSessions_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A null value skips formatting, so the cell shows blank; otherwise the stored enum
            // becomes its display text, and FormattingApplied tells the grid not to format it
            // further.
            if(e.ColumnIndex == colCompletionReason.Index &&  e.Value != null)
            {
                CompletionReason reason = (CompletionReason)e.Value;
                e.Value = SessionHeadDescriptorController.GetTextualCompletionReason(reason);
                e.FormattingApplied = true;

            }else if(e.ColumnIndex == colCrawlType.Index &&  e.Value != null)
            {
                var crawltype = (BrameVel.Spider.EnumCrawlType)e.Value;
                e.Value = CrawlSessionWindowController.GetTextualCrawlType(crawltype);
                e.FormattingApplied = true;
            }
        }

        private void gridSessions_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The cell and row indexes in e are not passed on, so the controller works out which
            // session was chosen by itself.
            controller.GridSessions_CellDoubleClick();
        }

        #endregion

        #region ITabForm

        public override bool ShouldIBeActivated(object parameter)
        {
            // Returns true whatever the parameter is.
            return true;
        }
        public override bool CanSurvivePrjChange
        {
            get
            {
                // The start page stays open when the project changes.
                return true;
            }
        }
        #endregion
    }
}
