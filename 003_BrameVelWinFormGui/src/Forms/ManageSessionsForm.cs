/*
 * Shows crawling sessions in a grid and lets the user act on the selected session through a
 * context menu and a toolbar that mirrors that menu. The constructor copies each context-menu item
 * onto the toolbar and creates the controller, which handles user actions and calls back into the
 * view through the IManageSessionsFormView members. LoadSessions binds the grid to the
 * application's session collection. The collection's add, remove and clear events, and the
 * deletion-start event, update the session count and post enable-state and progress-bar changes to
 * the captured synchronization context. SetButtonsStatus decides which menu items are enabled, and
 * the mirrored toolbar buttons follow their menu items.
 */
namespace BrameVel.WinFormGui.Forms {
    using SynchronizationContextTrait = BrameVel.EtoFormGui.SafeEtoGui;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using BrameVel.Spider.DB;
    using BrameVel.Spider.DB.Entities;
    using BrameVel.WinFormGui.ObjectModel;
    using BrameVel.Spider;
    using System.Globalization;
    using BrameVel.WinFormGui.Resources;
    using BrameVel.Spider.DB.Entities.Core;
    using BrameVel.WinFormGui.Helpers;
    using BrameVel.WinFormGui.Tools;
    using BrameVel.WinFormGui.Controls;
    using BrameVel.WinFormGui.GuiInterfaces;

    /// <summary>
    /// Tab view whose toolbar, grid and empty-grid helper are all wired in the constructor, after
    /// the designer code has built the controls.
    /// </summary>
    public class ManageSessionsForm : TabFormView , IManageSessionsFormView, ICloseView
    {
        #region Variables

        private ManageSessionsFormController controller;

        /// <summary>
        /// Rename state: set in grid_CellBeginEdit for the session-name column and cleared in
        /// grid_CellEndEdit after the old and new names are compared.
        /// </summary>
        private bool crawlingSessionOldNameSet = false;
        private string crawlingSessionOldName;

        /// <summary>
        /// Synchronization context current when the form was constructed; the collection and
        /// deletion handlers post their menu and progress-bar changes through it instead of
        /// touching the controls directly.
        /// </summary>
        private System.Threading.SynchronizationContext syncCtx;

        /// <summary>
        /// Shows a message and a link over the grid when it has no rows; the link raises
        /// AddTheFirstItem, handled below.
        /// </summary>
        private EmptyControlC2A<DataGridView> emptySessionsGridC2A;

        #endregion

        #region Constructors and Initialization

        public ManageSessionsForm() : base() {
            // Call designer generated code
            InitializeComponent();
            //Make teel strip dynamically contain all the old context v iew context menu options 
            toolStrip.SuspendLayout();
            // Each context-menu item gets a toolbar counterpart, in the same order: separators
            // become toolbar separators and every other item becomes an image-only button.
            foreach (ToolStripItem menuItem in contextMenuGrid.Items)
            {
                if (menuItem.GetType() == typeof(ToolStripSeparator))
                {
                    var seperator = new  ToolStripSeparator();
                    seperator.Size = new System.Drawing.Size(6, 25);
                    this.toolStrip.Items.Add(seperator);
                }
                else
                {
                    var btn = new ToolStripButton();
                    btn.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    btn.Image = menuItem.Image;
                    btn.ImageTransparentColor = System.Drawing.Color.Magenta;
                    btn.Size = new System.Drawing.Size(23, 22);
                    btn.Text = menuItem.Text;
                    btn.Enabled = menuItem.Enabled;
                    btn.Name = menuItem.Name;
                    // btn_Click reads the source menu item back from Tag to forward the click.
                    btn.Tag = menuItem;
                    btn.Click += new EventHandler(btn_Click);

                    this.toolStrip.Items.Add(btn);
                    // Keeps the button's Enabled in step with its menu item, so code that only
                    // changes menu items (SetButtonsStatus, instance_editionChanged) also drives
                    // the toolbar.
                    menuItem.EnabledChanged += new EventHandler((s,e)=>{
                        btn.Enabled = menuItem.Enabled;
                    });
                }
            }
            // Layout is resumed without an immediate pass, and a single PerformLayout then lays
            // out all the added items at once.
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout(); 
            grid.MandatoryColumns = new List<object>() { this.colId, this.colSessionName, this.colBaseUri };
            // With auto-generation off, only the designer-defined columns are shown when
            // LoadSessions later replaces the DataSource with the session collection.
            grid.AutoGenerateColumns = false;

            this.syncCtx = System.Threading.SynchronizationContext.Current;

            // The controller must exist before the empty-grid helper, which receives it; the same
            // instance is also handed to the base class through Controller.
            controller = new ManageSessionsFormController(this);
            Controller = controller;

            //sets data grid empty control               
            emptySessionsGridC2A = new EmptyControlC2A<DataGridView>(new RowDataGridViewWrapper(this.grid), this.controller);
            emptySessionsGridC2A.LabelMessage = Resources.Strings.EmptySessionGridLabelMessage;
            emptySessionsGridC2A.LinkMessage = Resources.Strings.EmptyGridLinkMessage;
            // Removing before adding ensures the handler is attached only once; removing a
            // delegate that is not attached has no effect.
            emptySessionsGridC2A.AddTheFirstItem -= new EventHandler<EventArgs>(emptySessionsGridC2A_AddTheFirstItem);
            emptySessionsGridC2A.AddTheFirstItem += new EventHandler<EventArgs>(emptySessionsGridC2A_AddTheFirstItem);
        }
        /// <summary>
        /// Applies the edition's capabilities straight to the nine gated menu items, so it can
        /// enable them as well as disable them. When the event carries no mediator, it falls back
        /// to the one from IocContainer.
        /// </summary>
        public void instance_editionChanged(object sender, BrameVel.Spider.ItemEventArgs<EditionMediators.IEditionMediator> e)
        {

            EditionMediators.IEditionMediator edition = (e != null && e.Item != null) ? e.Item : IocContainer.GetEditionMediator();
            miUrlSuggestions.Enabled = edition.CanLaunchUrlSugg;
            miGASuggestions.Enabled = edition.CanLaunchGaSugg;
            miPerformanceSuggestions.Enabled = edition.CanLaunchPerfSugg;
            miReadabilitySuggestions.Enabled = edition.CanLaunchReadSugg;
            miInternationalSuggestions.Enabled = edition.CanLaunchIntSugg;
            miCustomFilter.Enabled = edition.CanUseCustomFilters;
            miDataExtraction.Enabled = edition.CanExtractData;
            miLinksInspection.Enabled = edition.CanLaunchLinksInspector;
            miImagesInspection.Enabled = edition.CanLaunchImagesInspector;
        }

        /// <summary>
        /// Runs the NewCrawl command in LoadProject start mode, passing the remaining arguments as
        /// null or -1 just as written.
        /// </summary>
        private void emptySessionsGridC2A_AddTheFirstItem(object sender, EventArgs e)
        {
            BrameVel.WinFormGui.ObjectModel.TheApp.Instance.Commands.Invoke(CommandType.NewCrawl, null, null,
                BrameVel.WinFormGui.FrameworkForms.StartProjectFormController.StartMode.LoadProject, null, null, null, -1, null);
        }

        /// <summary>
        /// Disables every context-menu item and shows the progress bar on the captured context. The
        /// bar is hidden again by the ItemAdded, ItemRemoved or ItemsCleared handlers.
        /// </summary>
        public void sessionDeletionHelper_DeletionStarted(object sender, System.EventArgs e)
        {
            SynchronizationContextTrait.SafePost(syncCtx, (state) =>
                   {
                       SetButtonsStatus(contextMenuGrid.Items, false);
                       progressBar.Show();
                   }, null);
        }

        /// <summary>
        /// A form opened while a deletion is already running starts with its items disabled and the
        /// progress bar visible, matching what DeletionStarted would have done.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            bool deleting = TheApp.Instance.SessionDeletionHelper.Deleting;
            SetButtonsStatus(contextMenuGrid.Items, !deleting);

            if (deleting)
                progressBar.Show();
        }

        #endregion

        #region Form properties

        /// <summary>
        /// Accepts activation for any parameter.
        /// </summary>
        public override bool ShouldIBeActivated(object parameter)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// btnNewCrawl lives on the toolbar, not in the menu, so it is enabled regardless of the
        /// enable argument. For each menu item, a gated item is forced off when the edition lacks
        /// its capability; every other non-separator item, including a gated one the edition
        /// allows, gets the enable value. Example: with enable true and CanLaunchGaSugg false,
        /// miGASuggestions is disabled and the rest are enabled.
        /// </summary>
        private void SetButtonsStatus(ToolStripItemCollection items, bool enable)
        {
            btnNewCrawl.Enabled = true;

            EditionMediators.IEditionMediator edition = IocContainer.GetEditionMediator();

            foreach (ToolStripItem menuItem in items)
            {
                // The else-if chain stops at the first match, so a gated item that the edition
                // allows falls through to the final branch.
                if (this.miUrlSuggestions.Equals(menuItem) && !edition.CanLaunchUrlSugg)
                        this.miUrlSuggestions.Enabled = false;
                
                else if (this.miGASuggestions.Equals(menuItem) && !edition.CanLaunchGaSugg)
                        this.miGASuggestions.Enabled = false;

                else if (this.miPerformanceSuggestions.Equals(menuItem) && !edition.CanLaunchPerfSugg)
                        this.miPerformanceSuggestions.Enabled = false;

                else if (this.miReadabilitySuggestions.Equals(menuItem) && !edition.CanLaunchReadSugg)
                        this.miReadabilitySuggestions.Enabled = false;

                else if (this.miInternationalSuggestions.Equals(menuItem) && !edition.CanLaunchIntSugg)
                        this.miInternationalSuggestions.Enabled = false;

                else if (this.miCustomFilter.Equals(menuItem) && !edition.CanUseCustomFilters)
                       this.miCustomFilter.Enabled = false;

                else if (this.miDataExtraction.Equals(menuItem) && !edition.CanExtractData)
                        this.miDataExtraction.Enabled = false;

                else if (this.miLinksInspection.Equals(menuItem) && !edition.CanLaunchLinksInspector)
                    this.miLinksInspection.Enabled = false;

                else if (this.miImagesInspection.Equals(menuItem) && !edition.CanLaunchImagesInspector)
                    this.miImagesInspection.Enabled = false;

                else if (menuItem.GetType() != typeof(ToolStripSeparator))
                    menuItem.Enabled = enable;
            }
        }
        /// <summary>
        /// Handles the mirrored toolbar buttons. It returns silently if the sender is not a
        /// ToolStripItem or its Tag holds no menu item, and otherwise replays the click on the menu
        /// item so its own Click handler, such as miCrawlAgain_Click, runs.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            var toolStripButton = sender as ToolStripItem;
            if (toolStripButton == null)
                return;

            var menuStripbutton = toolStripButton.Tag as ToolStripItem;
            if (menuStripbutton == null)
                return;
            FireEvent(menuStripbutton, "Click", new EventArgs());
        }

        /// <summary>
        /// Builds the method name "On" + eventName and finds a non-public instance method of that
        /// name on the target's runtime type, including inherited protected ones. For "Click" on a
        /// menu item this resolves to OnClick, which raises the Click event. Throws
        /// ArgumentException when no such method exists.
        /// </summary>
        public static void FireEvent(object targetObject, string eventName, EventArgs e)
        {
            string onEventName = "On" + eventName;
            MethodInfo fireEventMethod = targetObject.GetType().GetMethod(onEventName,
                BindingFlags.NonPublic | BindingFlags.Instance);

            if (fireEventMethod == null)
            {
                throw new ArgumentException("Cannot find event thrower named " + onEventName);
            }
            fireEventMethod.Invoke(targetObject, new object[] { e });
        }

        private void btnNewCrawl_Click(object sender, EventArgs e)
        {
            controller.NewCrawl();
        }

        /// <summary>
        /// The base close handling runs before the controller is told that the form closed.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            controller.OnFormClosed();
        }

        #region IManageSessionsFormView implementation

        #region ICloseView implementation

        public void CloseForm()
        {
            //not needed
        }

        public void DisposeForm()
        {
            //not needed
        }

        /// <summary>
        /// Reports the WinForms disposed state of this form.
        /// </summary>
        public bool IsFormDisposed
        {
            get { return this.IsDisposed; }
        }

        //not needed
        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion

        #region IManageSessionsFormView implementation

        
        /// <summary>
        /// Binds the grid directly to the application's session collection, replacing the
        /// designer's binding source, and writes the count into the read-only toolbar box. With
        /// zero sessions every menu item is disabled; otherwise enablement is left to grid_RowEnter
        /// and grid_CellMouseDown.
        /// </summary>
        public void LoadSessions() 
        {
            SessionCollection csArray = (ObjectModel.TheApp.Instance.Sessions as SessionCollection);
            grid.DataSource = csArray;

            SafeGui.SetToolStripItemText(this.toolStrip, this.tsTxtTotSessions, csArray.Count.ToString(CultureInfo.CurrentCulture));

            if (csArray.Count == 0)
                SetButtonsStatus(contextMenuGrid.Items, false);
        }

        /// <summary>
        /// The count comes from the grid's row count at the moment of the event. The posted work
        /// then re-enables items (subject to edition limits) and hides the deletion progress bar.
        /// </summary>
        public void Sessions_ItemAdded(object sender, ItemChangedEventArgs<CrawlingSession> e)
        {
            SafeGui.SetToolStripItemText(this.toolStrip, this.tsTxtTotSessions, grid.Rows.Count.ToString(CultureInfo.CurrentCulture));

            SynchronizationContextTrait.SafePost(syncCtx, (obj) =>
            {
                SetButtonsStatus(this.contextMenuGrid.Items, true);
                progressBar.Hide();
            }, null);
        }

        public void Sessions_ItemRemoved(object sender, ItemChangedEventArgs<CrawlingSession> e)
        {
            // The row count is captured once, so the posted lambda uses the same number that the
            // toolbar displays. Example: removing the only session gives 0, so every item is
            // disabled.
            int gridRowsCount = grid.Rows.Count;

            SafeGui.SetToolStripItemText(this.toolStrip, this.tsTxtTotSessions, gridRowsCount.ToString(CultureInfo.CurrentCulture));

            //enabled or disable edit command and menu items
            SynchronizationContextTrait.SafePost(syncCtx, (obj) =>
            {
                SetButtonsStatus(this.contextMenuGrid.Items, gridRowsCount != 0);
                progressBar.Hide();
            }, null);
        }

        public void Sessions_ItemsCleared(object sender, ItemChangedEventArgs<CrawlingSession> e)
        {
            // The count is zero after a clear, formatted in the current culture like the other
            // updates.
            SafeGui.SetToolStripItemText(this.toolStrip, this.tsTxtTotSessions, 0.ToString(CultureInfo.CurrentCulture));

            SynchronizationContextTrait.SafePost(syncCtx, (obj) =>
           {
               SetButtonsStatus(contextMenuGrid.Items, false);
               progressBar.Hide();
           }, null);
        }

        #endregion

        #region Actions

        /// <summary>
        /// Replaces the enum values of the completion-reason and crawl-type columns with text from
        /// the controllers. Setting FormattingApplied stops the grid's own formatting of those
        /// cells. Null values and all other columns keep the default formatting.
        /// </summary>
        private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == this.colCompletionReason.Index && e.Value != null)
            {
                CompletionReason compReason = (CompletionReason)e.Value;
                e.Value = SessionHeadDescriptorController.GetTextualCompletionReason(compReason);
                e.FormattingApplied = true;
            }
            else if (e.ColumnIndex == this.colCrawlType.Index && e.Value != null)
            {
                EnumCrawlType crawlType = (EnumCrawlType)e.Value;
                e.Value = CrawlSessionWindowController.GetTextualCrawlType(crawlType);
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Clicks on headers (index -1) are ignored. Items are enabled only while the clicked
        /// session is neither running nor being saved, and a right click also opens the menu.
        /// </summary>
        private void grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;

            CrawlingSession cs = grid.Rows[e.RowIndex].DataBoundItem as CrawlingSession;
            SetButtonsStatus(this.contextMenuGrid.Items, !cs.StillRunning && !cs.BeingSaved);
            if (e.Button == MouseButtons.Right)
                SetCellContextMenu(e, this.grid, this.contextMenuGrid);
        }
        /// <summary>
        /// The clicked cell is made current first, so GetRowCrawlSession and the commands act on
        /// that row. No menu is shown for unbound columns. The mouse coordinates are relative to
        /// the cell, so a click at (5,3) in a cell displayed at (120,40) shows the menu at (125,43)
        /// in grid coordinates.
        /// </summary>
        private void SetCellContextMenu(DataGridViewCellMouseEventArgs e, DataGridView grid, ContextMenuStrip contextMenu)
        {
            grid.CurrentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (!grid.Columns[e.ColumnIndex].IsDataBound) return;
            Rectangle r = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
            contextMenu.Show(grid, new Point(r.Left + e.X, r.Top + e.Y));
        }

        /// <summary>
        /// Gets the crawl session bound to the current grid row.
        /// </summary>
        /// <returns>
        /// A <see cref="CrawlingSession"/>. Null if no session is selected.
        /// </returns>
        public CrawlingSession GetRowCrawlSession()
        {
            // CurrentRow is null when the grid has no current cell, for example when it has no
            // rows.
            DataGridViewRow row = this.grid.CurrentRow;
            if (row == null) return null;

            return grid.Rows[row.Index].DataBoundItem as CrawlingSession;
        }

        private void miRemoveSession_Click(object sender, EventArgs e)
        {
            controller.RemoveSession();
            
        }

        /// <summary>
        /// This handler and the following mi*_Click handlers only map their menu item to a
        /// CommandType and pass it to controller.LaunchCommand.
        /// </summary>
        private void miViewAsCrawlSession_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.ViewSession);
        }

        private void miViewAsSiteIndex_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.ViewIndex);
        }

        private void miViewTabular_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.ViewTabular);
        }

        private void miViewSessionRobotsTxt_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.ViewStoredRobotsTxt);
        }

        private void miCreateNewSitemap_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.SitemapCreate);
        }

        private void miHtmlSuggestions_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.HtmlSuggestions); 
        }

        private void miUrlSuggestions_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.UrlSuggestions); 
        }

        private void miGASuggestions_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.GASuggestions); 
        }

        private void miReadabilitySuggestions_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.Readability); 
        }

        private void miPerformanceSuggestions_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.PerfSuggestions);
        }

        private void miInternationalSuggestions_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.InternationalSuggestions);
        }

        private void miCustomFilter_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.FilterCustom);       
        }

        private void miDataExtraction_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.DataExtraction);
        }
        private void miImagesInspection_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.ImagesInspection);
        }

        private void miLinksInspection_Click(object sender, EventArgs e)
        {
            controller.LaunchCommand(CommandType.LinksInspection);
        }
        private void miCrawlAgain_Click(object sender, EventArgs e)
        {
            controller.CrawlAgain();
        }
        /// <summary>
        /// Always reports true to the base class.
        /// </summary>
        public override bool CanSurvivePrjChange
        {
            get { return true; }
        }

        private void miRenameSession_Click(object sender, EventArgs e)
        {
            controller.RenameSession();
        }

        /// <summary>
        /// The grid's EditMode is EditProgrammatically, so this is how a name edit starts. The
        /// method moves the current cell to the name column of the current row and opens the editor
        /// with its text selected, which raises grid_CellBeginEdit.
        /// </summary>
        public void DoRenameSession() {
            DataGridViewRow row = this.grid.CurrentRow;
            if (row == null) return;

            DataGridViewCell cell = row.Cells[this.colSessionName.Index];
            if (cell == null) return;

            this.grid.CurrentCell = cell;
            this.grid.BeginEdit(true);
        }

        #endregion

        #region CellBeginEdit and CellEndEdit event handling for grid control

        /// <summary>
        /// Handles the edition of the cell containing the crawl session's name.
        /// </summary>
        private void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            if (e.ColumnIndex != this.colSessionName.Index) return;
            
            CrawlingSession session = this.GetRowCrawlSession();
            if (session == null) return;

            // The name is stored before editing changes it, so CellEndEdit has something to
            // compare against.
            crawlingSessionOldName = session.SessionName;
            crawlingSessionOldNameSet = true;
        }

        /// <summary>
        /// Calls UpdateItem only when the name actually changed, using String.Compare, which is
        /// culture-sensitive and case-sensitive. Renaming "Crawl" to "crawl" therefore counts as a
        /// change. If no old name was recorded, the null sorts before any non-null name, so a
        /// non-null name is treated as changed.
        /// </summary>
        private void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            if (e.ColumnIndex != this.colSessionName.Index) return;

            CrawlingSession session = this.GetRowCrawlSession();
            if (session == null) return;

            if (String.Compare(crawlingSessionOldName, session.SessionName) != 0) 
            {
                controller.UpdateItem(session);
            }

            crawlingSessionOldName = null;
            crawlingSessionOldNameSet = false;
        }

        #endregion

        /// <summary>
        /// The getter returns the session in the current grid row, or null if there is none;
        /// assigned values are ignored.
        /// </summary>
        public CrawlingSession CrawlSession
        {
            set { }
            get
            {
                return GetRowCrawlSession();                
            }
        }

        /// <summary>
        /// Also fires when the current row changes programmatically. It applies the same
        /// running/saving rule as grid_CellMouseDown and then tells the controller which session is
        /// selected.
        /// </summary>
        private void grid_RowEnter(object sender, DataGridViewCellEventArgs e) {
            if(e.RowIndex == -1) return;
            CrawlingSession cs = grid.Rows[e.RowIndex].DataBoundItem as CrawlingSession;
            SetButtonsStatus(this.contextMenuGrid.Items, !cs.StillRunning && !cs.BeingSaved);
            controller.OnSessionChanged(new ItemEventArgs<CrawlingSession>(cs));
        }

        /// <summary>
        /// Re-reads the two empty-grid strings after the base refresh so the message follows the
        /// current UI language.
        /// </summary>
        public override void RefreshLocalizedContent()
        {
            base.RefreshLocalizedContent();

            this.emptySessionsGridC2A.LabelMessage = Resources.Strings.EmptySessionGridLabelMessage;
            this.emptySessionsGridC2A.LinkMessage = Resources.Strings.EmptyGridLinkMessage;
        }

        /// <summary>
        /// The MessageBox call is passed as a delegate to TheApp.ShowMessageBox, with this form as
        /// the owner.
        /// </summary>
        public void ShowWarningMessageBox(string title, string message)
        {
            TheApp.Instance.ShowMessageBox(() =>
            {
                return MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        public void ShowStopMessageBox(string title, string message)
        {
            TheApp.Instance.ShowMessageBox(() =>
            {
                return MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            });
        }

        /// <summary>
        /// The lambda stores the result in the captured dialogResult. Only Yes returns true; if the
        /// delegate has not run by the time ShowMessageBox returns, the initial None value yields
        /// false.
        /// </summary>
        public bool ShowYesNoMessageBox(string title, string message)
        {
            DialogResult dialogResult = DialogResult.None;
            TheApp.Instance.ShowMessageBox(() =>
            {
                return dialogResult = MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            });

            if (DialogResult.Yes == dialogResult)
                return true;

            return false;
        }

      
        #endregion


        #region Dispose

        /// <summary>
        /// Detaches and disposes the empty-grid helper before base disposal. Nulling the fields
        /// makes a repeated Dispose skip them.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                    components = null;
                }
                if (emptySessionsGridC2A != null)
                {
                    emptySessionsGridC2A.AddTheFirstItem -= new EventHandler<EventArgs>(emptySessionsGridC2A_AddTheFirstItem);
                    emptySessionsGridC2A.Dispose();
                    emptySessionsGridC2A = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private DataGridViewEx grid;
        private System.Windows.Forms.ToolStripMenuItem miRemoveSession;
        private System.Windows.Forms.ContextMenuStrip contextMenuGrid;
        /// <summary>
        /// Designer data source typed on CrawlingSession; LoadSessions replaces the grid's
        /// DataSource with the session collection.
        /// </summary>
        private System.Windows.Forms.BindingSource crawlingSessionBindingSource;
        private System.Windows.Forms.ToolStripMenuItem miViewAsCrawlSession;
        private System.Windows.Forms.ToolStripMenuItem miViewAsSiteIndex;
        private System.Windows.Forms.ToolStripMenuItem miViewSessionRobotsTxt;
        private System.Windows.Forms.ToolStripSeparator miSeparator1;
        private System.Windows.Forms.ToolStripMenuItem miHtmlSuggestions;
        private System.Windows.Forms.ToolStripSeparator miSeparator2;
        private System.Windows.Forms.ToolStripMenuItem miUrlSuggestions;
        private System.Windows.Forms.ToolStripMenuItem miViewTabular;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem miCreateNewSitemap;
        private System.Windows.Forms.Label lblExplaination;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnNewCrawl;
        private System.Windows.Forms.ToolStripSeparator vSep;
        private System.Windows.Forms.ToolStripMenuItem miGASuggestions;
        private System.Windows.Forms.ToolStripMenuItem miCustomFilter;
        private System.Windows.Forms.ToolStripMenuItem miCrawlAgain;
        private System.Windows.Forms.ToolStripSeparator miSeparator0;
        private System.Windows.Forms.ToolStripMenuItem miRenameSession;
        /// <summary>
        /// Marquee bar, shown while a session deletion is in progress.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ToolStripMenuItem miPerformanceSuggestions;
        private System.Windows.Forms.ToolStripMenuItem miReadabilitySuggestions;
        private System.Windows.Forms.ToolStripMenuItem miDataExtraction;
        private System.Windows.Forms.ToolStripMenuItem miInternationalSuggestions;
        private System.Windows.Forms.ToolStripMenuItem miLinksInspection;
        private System.Windows.Forms.ToolStripLabel tsLblTotSessions;
        /// <summary>
        /// Read-only box that the session-count updates write into through SafeGui.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox tsTxtTotSessions;
        private System.Windows.Forms.ToolStripSeparator vSep2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSessionName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBaseUri;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCrawlType;
        private System.Windows.Forms.DataGridViewTextBoxColumn FetchedUrls;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStartDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn EndDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCrawlDuration;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCompletionReason;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDomain;
        private System.Windows.Forms.ToolStripMenuItem miImagesInspection;

        /// <summary>
        /// Must run before the constructor's mirroring loop, because the order of contextMenuGrid
        /// items set here becomes the toolbar button order. It also sets EditProgrammatically, so
        /// only DoRenameSession opens an editor, makes colId and colCrawlDuration read-only, and
        /// attaches the grid and menu handlers defined above.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageSessionsForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grid = new DataGridViewEx();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSessionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBaseUri = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCrawlType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FetchedUrls = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStartDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EndDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCrawlDuration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCompletionReason = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDomain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.crawlingSessionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.miRemoveSession = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miCrawlAgain = new System.Windows.Forms.ToolStripMenuItem();
            this.miSeparator0 = new System.Windows.Forms.ToolStripSeparator();
            this.miViewAsCrawlSession = new System.Windows.Forms.ToolStripMenuItem();
            this.miViewAsSiteIndex = new System.Windows.Forms.ToolStripMenuItem();
            this.miViewTabular = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miHtmlSuggestions = new System.Windows.Forms.ToolStripMenuItem();
            this.miUrlSuggestions = new System.Windows.Forms.ToolStripMenuItem();
            this.miImagesInspection = new System.Windows.Forms.ToolStripMenuItem();
            this.miLinksInspection = new System.Windows.Forms.ToolStripMenuItem();
            this.miPerformanceSuggestions = new System.Windows.Forms.ToolStripMenuItem();
            this.miInternationalSuggestions = new System.Windows.Forms.ToolStripMenuItem();
            this.miGASuggestions = new System.Windows.Forms.ToolStripMenuItem();
            this.miReadabilitySuggestions = new System.Windows.Forms.ToolStripMenuItem();
            this.miDataExtraction = new System.Windows.Forms.ToolStripMenuItem();
            this.miCustomFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.miSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miCreateNewSitemap = new System.Windows.Forms.ToolStripMenuItem();
            this.miViewSessionRobotsTxt = new System.Windows.Forms.ToolStripMenuItem();
            this.miSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miRenameSession = new System.Windows.Forms.ToolStripMenuItem();
            this.lblExplaination = new System.Windows.Forms.Label();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsLblTotSessions = new System.Windows.Forms.ToolStripLabel();
            this.tsTxtTotSessions = new System.Windows.Forms.ToolStripTextBox();
            this.vSep = new System.Windows.Forms.ToolStripSeparator();
            this.btnNewCrawl = new System.Windows.Forms.ToolStripButton();
            this.vSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.crawlingSessionBindingSource)).BeginInit();
            this.contextMenuGrid.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.grid, "grid");
            this.grid.AutoGenerateColumns = false;
            this.grid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colId,
            this.colSessionName,
            this.colBaseUri,
            this.colCrawlType,
            this.FetchedUrls,
            this.colStartDate,
            this.EndDate,
            this.colCrawlDuration,
            this.colCompletionReason,
            this.colDomain});
            this.grid.DataSource = this.crawlingSessionBindingSource;
            this.grid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grid.EnableColumnsSelection = true;
            this.grid.MandatoryColumns = null;
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.RowContextMenu = null;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grid.ShowRowNumbers = true;
            this.grid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grid_CellBeginEdit);
            this.grid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellEndEdit);
            this.grid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grid_CellFormatting);
            this.grid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grid_CellMouseDown);
            this.grid.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_RowEnter);
            // 
            // colId
            // 
            this.colId.DataPropertyName = "Id";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colId.DefaultCellStyle = dataGridViewCellStyle1;
            this.colId.FillWeight = 50F;
            resources.ApplyResources(this.colId, "colId");
            this.colId.Name = "colId";
            this.colId.ReadOnly = true;
            // 
            // colSessionName
            // 
            this.colSessionName.DataPropertyName = "SessionName";
            resources.ApplyResources(this.colSessionName, "colSessionName");
            this.colSessionName.Name = "colSessionName";
            // 
            // colBaseUri
            // 
            this.colBaseUri.DataPropertyName = "BaseUri";
            this.colBaseUri.FillWeight = 200F;
            resources.ApplyResources(this.colBaseUri, "colBaseUri");
            this.colBaseUri.Name = "colBaseUri";
            // 
            // colCrawlType
            // 
            this.colCrawlType.DataPropertyName = "CrawlType";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colCrawlType.DefaultCellStyle = dataGridViewCellStyle2;
            this.colCrawlType.FillWeight = 200F;
            resources.ApplyResources(this.colCrawlType, "colCrawlType");
            this.colCrawlType.Name = "colCrawlType";
            // 
            // FetchedUrls
            // 
            this.FetchedUrls.DataPropertyName = "FetchedUrls";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.FetchedUrls.DefaultCellStyle = dataGridViewCellStyle3;
            this.FetchedUrls.FillWeight = 50F;
            resources.ApplyResources(this.FetchedUrls, "FetchedUrls");
            this.FetchedUrls.Name = "FetchedUrls";
            // 
            // colStartDate
            // 
            this.colStartDate.DataPropertyName = "StartDate";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colStartDate.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.colStartDate, "colStartDate");
            this.colStartDate.Name = "colStartDate";
            // 
            // EndDate
            // 
            this.EndDate.DataPropertyName = "EndDate";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.EndDate.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.EndDate, "EndDate");
            this.EndDate.Name = "EndDate";
            // 
            // colCrawlDuration
            // 
            this.colCrawlDuration.DataPropertyName = "CrawlDuration";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.colCrawlDuration.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.colCrawlDuration, "colCrawlDuration");
            this.colCrawlDuration.Name = "colCrawlDuration";
            this.colCrawlDuration.ReadOnly = true;
            // 
            // colCompletionReason
            // 
            this.colCompletionReason.DataPropertyName = "CompletionReason";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colCompletionReason.DefaultCellStyle = dataGridViewCellStyle7;
            this.colCompletionReason.FillWeight = 200F;
            resources.ApplyResources(this.colCompletionReason, "colCompletionReason");
            this.colCompletionReason.Name = "colCompletionReason";
            // 
            // colDomain
            // 
            this.colDomain.DataPropertyName = "Domain";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colDomain.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.colDomain, "colDomain");
            this.colDomain.Name = "colDomain";
            // 
            // crawlingSessionBindingSource
            // 
            this.crawlingSessionBindingSource.DataSource = typeof(CrawlingSession);
            // 
            // miRemoveSession
            // 
            resources.ApplyResources(this.miRemoveSession, "miRemoveSession");
            this.miRemoveSession.Name = "miRemoveSession";
            this.miRemoveSession.Click += new System.EventHandler(this.miRemoveSession_Click);
            // 
            // contextMenuGrid
            // 
            this.contextMenuGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCrawlAgain,
            this.miSeparator0,
            this.miViewAsCrawlSession,
            this.miViewAsSiteIndex,
            this.miViewTabular,
            this.toolStripSeparator1,
            this.miHtmlSuggestions,
            this.miUrlSuggestions,
            this.miImagesInspection,
            this.miLinksInspection,
            this.miPerformanceSuggestions,
            this.miInternationalSuggestions,
            this.miGASuggestions,
            this.miReadabilitySuggestions,
            this.miDataExtraction,
            this.miCustomFilter,
            this.miSeparator1,
            this.miCreateNewSitemap,
            this.miViewSessionRobotsTxt,
            this.miSeparator2,
            this.miRenameSession,
            this.miRemoveSession});
            this.contextMenuGrid.Name = "contextMenuGrid";
            resources.ApplyResources(this.contextMenuGrid, "contextMenuGrid");
            // 
            // miCrawlAgain
            // 
            this.miCrawlAgain.Image = Properties.Resources.CrawlAgain;
            this.miCrawlAgain.Name = "miCrawlAgain";
            resources.ApplyResources(this.miCrawlAgain, "miCrawlAgain");
            this.miCrawlAgain.Click += new System.EventHandler(this.miCrawlAgain_Click);
            // 
            // miSeparator0
            // 
            this.miSeparator0.Name = "miSeparator0";
            resources.ApplyResources(this.miSeparator0, "miSeparator0");
            // 
            // miViewAsCrawlSession
            // 
            this.miViewAsCrawlSession.Image = Properties.Resources.OrgChartHS;
            this.miViewAsCrawlSession.Name = "miViewAsCrawlSession";
            resources.ApplyResources(this.miViewAsCrawlSession, "miViewAsCrawlSession");
            this.miViewAsCrawlSession.Click += new System.EventHandler(this.miViewAsCrawlSession_Click);
            // 
            // miViewAsSiteIndex
            // 
            this.miViewAsSiteIndex.Image = Properties.Resources.Control_TreeView;
            this.miViewAsSiteIndex.Name = "miViewAsSiteIndex";
            resources.ApplyResources(this.miViewAsSiteIndex, "miViewAsSiteIndex");
            this.miViewAsSiteIndex.Click += new System.EventHandler(this.miViewAsSiteIndex_Click);
            // 
            // miViewTabular
            // 
            this.miViewTabular.Image = Properties.Resources.TableHS;
            this.miViewTabular.Name = "miViewTabular";
            resources.ApplyResources(this.miViewTabular, "miViewTabular");
            this.miViewTabular.Click += new System.EventHandler(this.miViewTabular_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // miHtmlSuggestions
            // 
            this.miHtmlSuggestions.Image = Properties.Resources.XmlFile;
            this.miHtmlSuggestions.Name = "miHtmlSuggestions";
            resources.ApplyResources(this.miHtmlSuggestions, "miHtmlSuggestions");
            this.miHtmlSuggestions.Click += new System.EventHandler(this.miHtmlSuggestions_Click);
            // 
            // miUrlSuggestions
            // 
            this.miUrlSuggestions.Image = Properties.Resources.Navpath;
            this.miUrlSuggestions.Name = "miUrlSuggestions";
            resources.ApplyResources(this.miUrlSuggestions, "miUrlSuggestions");
            this.miUrlSuggestions.Click += new System.EventHandler(this.miUrlSuggestions_Click);
            // 
            // miImagesInspection
            // 
            this.miImagesInspection.Image = Images.ImgResources.Resource_Bitmap_16x16;
            this.miImagesInspection.Name = "miImagesInspection";
            resources.ApplyResources(this.miImagesInspection, "miImagesInspection");
            this.miImagesInspection.Click += new System.EventHandler(this.miImagesInspection_Click);
            // 
            // miLinksInspection
            // 
            this.miLinksInspection.Image = Images.ImgResources.link_inspector_16_img;
            this.miLinksInspection.Name = "miLinksInspection";
            resources.ApplyResources(this.miLinksInspection, "miLinksInspection");
            this.miLinksInspection.Click += new System.EventHandler(this.miLinksInspection_Click);
            // 
            // miPerformanceSuggestions
            // 
            this.miPerformanceSuggestions.Image = Images.ImgResources._1522_stop_watch_16x16;
            this.miPerformanceSuggestions.Name = "miPerformanceSuggestions";
            resources.ApplyResources(this.miPerformanceSuggestions, "miPerformanceSuggestions");
            this.miPerformanceSuggestions.Click += new System.EventHandler(this.miPerformanceSuggestions_Click);
            // 
            // miInternationalSuggestions
            // 
            this.miInternationalSuggestions.Image = Images.ImgResources.intsugg_16;
            this.miInternationalSuggestions.Name = "miInternationalSuggestions";
            resources.ApplyResources(this.miInternationalSuggestions, "miInternationalSuggestions");
            this.miInternationalSuggestions.Click += new System.EventHandler(this.miInternationalSuggestions_Click);
            // 
            // miGASuggestions
            // 
            this.miGASuggestions.Image = Properties.Resources.GAimg;
            this.miGASuggestions.Name = "miGASuggestions";
            resources.ApplyResources(this.miGASuggestions, "miGASuggestions");
            this.miGASuggestions.Click += new System.EventHandler(this.miGASuggestions_Click);
            // 
            // miReadabilitySuggestions
            // 
            this.miReadabilitySuggestions.Image = Images.ImgResources.spectacles_16_img;
            this.miReadabilitySuggestions.Name = "miReadabilitySuggestions";
            resources.ApplyResources(this.miReadabilitySuggestions, "miReadabilitySuggestions");
            this.miReadabilitySuggestions.Click += new System.EventHandler(this.miReadabilitySuggestions_Click);
            // 
            // miDataExtraction
            // 
            this.miDataExtraction.Image = Properties.Resources.PickAxe16;
            this.miDataExtraction.Name = "miDataExtraction";
            resources.ApplyResources(this.miDataExtraction, "miDataExtraction");
            this.miDataExtraction.Click += new System.EventHandler(this.miDataExtraction_Click);
            // 
            // miCustomFilter
            // 
            this.miCustomFilter.Image = Properties.Resources.Filter16;
            this.miCustomFilter.Name = "miCustomFilter";
            resources.ApplyResources(this.miCustomFilter, "miCustomFilter");
            this.miCustomFilter.Click += new System.EventHandler(this.miCustomFilter_Click);
            // 
            // miSeparator1
            // 
            this.miSeparator1.Name = "miSeparator1";
            resources.ApplyResources(this.miSeparator1, "miSeparator1");
            // 
            // miCreateNewSitemap
            // 
            this.miCreateNewSitemap.Image = Properties.Resources.SitemapNew;
            this.miCreateNewSitemap.Name = "miCreateNewSitemap";
            resources.ApplyResources(this.miCreateNewSitemap, "miCreateNewSitemap");
            this.miCreateNewSitemap.Click += new System.EventHandler(this.miCreateNewSitemap_Click);
            // 
            // miViewSessionRobotsTxt
            // 
            this.miViewSessionRobotsTxt.Image = Properties.Resources.Robby_Stored_16;
            this.miViewSessionRobotsTxt.Name = "miViewSessionRobotsTxt";
            resources.ApplyResources(this.miViewSessionRobotsTxt, "miViewSessionRobotsTxt");
            this.miViewSessionRobotsTxt.Click += new System.EventHandler(this.miViewSessionRobotsTxt_Click);
            // 
            // miSeparator2
            // 
            this.miSeparator2.Name = "miSeparator2";
            resources.ApplyResources(this.miSeparator2, "miSeparator2");
            // 
            // miRenameSession
            // 
            this.miRenameSession.Image = Images.ImgResources.PencilTool_16x16;
            this.miRenameSession.Name = "miRenameSession";
            resources.ApplyResources(this.miRenameSession, "miRenameSession");
            this.miRenameSession.Click += new System.EventHandler(this.miRenameSession_Click);
            // 
            // lblExplaination
            // 
            resources.ApplyResources(this.lblExplaination, "lblExplaination");
            this.lblExplaination.Name = "lblExplaination";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLblTotSessions,
            this.tsTxtTotSessions,
            this.vSep,
            this.btnNewCrawl,
            this.vSep2});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // tsLblTotSessions
            // 
            this.tsLblTotSessions.Margin = new System.Windows.Forms.Padding(12, 1, 0, 2);
            this.tsLblTotSessions.Name = "tsLblTotSessions";
            resources.ApplyResources(this.tsLblTotSessions, "tsLblTotSessions");
            // 
            // tsTxtTotSessions
            // 
            this.tsTxtTotSessions.Name = "tsTxtTotSessions";
            this.tsTxtTotSessions.ReadOnly = true;
            resources.ApplyResources(this.tsTxtTotSessions, "tsTxtTotSessions");
            // 
            // vSep
            // 
            this.vSep.Name = "vSep";
            resources.ApplyResources(this.vSep, "vSep");
            // 
            // btnNewCrawl
            // 
            this.btnNewCrawl.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNewCrawl.Image = Properties.Resources.PlayHS;
            resources.ApplyResources(this.btnNewCrawl, "btnNewCrawl");
            this.btnNewCrawl.Name = "btnNewCrawl";
            this.btnNewCrawl.Click += new System.EventHandler(this.btnNewCrawl_Click);
            // 
            // vSep2
            // 
            this.vSep2.Name = "vSep2";
            resources.ApplyResources(this.vSep2, "vSep2");
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.MarqueeAnimationSpeed = 10;
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // ManageSessionsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.lblExplaination);
            this.Controls.Add(this.grid);
            this.Name = "ManageSessionsForm";
            this.Controls.SetChildIndex(this.grid, 0);
            this.Controls.SetChildIndex(this.lblExplaination, 0);
            this.Controls.SetChildIndex(this.toolStrip, 0);
            this.Controls.SetChildIndex(this.progressBar, 0);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.crawlingSessionBindingSource)).EndInit();
            this.contextMenuGrid.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
