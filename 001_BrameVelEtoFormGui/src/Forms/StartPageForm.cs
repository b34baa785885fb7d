/*
 * Builds the start page tab, which has a projects panel, a grid of crawling sessions with an
 * overlay for when it is empty, and an administered-sites grid. The constructor lays out the
 * controls and creates a StartPageFormController that fills them through the view methods
 * (LoadSessions, SetAdministeredSitesData, SetCurrentProjectText, SetProductNameText). It
 * registers each session column with a display binding and a raw getValue, and subscribes to
 * application-wide events. All texts are read from the resources of the WinForms StartPageForm
 * type. The controller is loaded once in OnLoad, and the event handlers are detached in
 * OnFormClosed and CloseForm.
 */
using System;
using System.Collections.Generic;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL.Sites;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.Tools;
using WinFormsStartPageForm = BrameVel.WinFormGui.Forms.StartPageForm;

namespace BrameVel.EtoFormGui.Forms {
    /// <summary>
    /// The view half of a view/controller pair: user actions are forwarded to the controller, and
    /// the controller pushes data back through the public Set/Load methods.
    /// </summary>
    public class StartPageForm : TabFormView, IStartPageFormView, ILocalizedTitle {
        private StartPageFormController controller;
        /// <summary>
        /// Static, so the two button images are read from embedded resources once and shared by
        /// every instance of the form.
        /// </summary>
        private static readonly Bitmap imgOpenSessionMng = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Paste.png");
        private static readonly Bitmap imgAdministeredSites = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_VerifiedSites.png");
        /// <summary>
        /// Set at the end of the first OnLoad so that the controller load and the recent-projects
        /// load are not repeated if OnLoad is raised again.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Column references are kept in fields so MandatoryColumns can list them after they are
        /// registered.
        /// </summary>
        private GridColumnEx colID;
        private GridColumnEx colSessionName;
        private GridColumnEx colDomain;
        private GridColumnEx colBaseUri;
        private GridColumnEx colCrawlType;
        private GridColumnEx colFetchedUrls;
        private GridColumnEx colStartDate;
        private GridColumnEx colEndDate;
        private GridColumnEx colCrawlDuration;
        private GridColumnEx colCompletionReason;
        private ContextMenu contextMenu;
        private Label lblProductName;
        private GroupBox grpProjects;
        private Label lblExplainProjects;
        private Label lblCurrentProject;
        private TextBox txtCurrentProject;
        private LinkButton linkStartNewProject;
        private Label lblRecentProjects;
        private RecentProjectsGridView recentProjectsGridView;
        private LinkButton lnkFennodexHP;
        private LinkButton lnkGettingStarted;
        private GroupBox grpSessions;
        private Label lblExplainSessions;
        private DataGridViewExView gridSessions;
        private Button btnOpenSessionMng;
        private GroupBox groupBox1;
        private Label lblExplainAdmSites;
        private AdministeredSitesGridView gridAdministeredSites;
        private Button btnAdministeredSites;
        private PixelLayout plSessions;
        /// <summary>
        /// Overlay placed over gridSessions inside plSessions; it gets its messages from
        /// Instance_LanguageChanged and its collection hookup from LoadSessions.
        /// </summary>
        private EmptyControlC2A emptyGridC2A;

        /// <summary>
        /// InitializeComponent must run first, because every following line reads a control it
        /// creates, including the emptyGridC2A that receives the controller as DataProcessor.
        /// </summary>
        public StartPageForm() {
            InitializeComponent();
            controller = new StartPageFormController(this);
            Controller = controller;
            emptyGridC2A.DataProcessor = controller;
            emptyGridC2A.LinkClicked += EmptyGridC2A_LinkClicked;

            contextMenu = new ContextMenu();

            // Each AddPickColumn call pairs a display cell with getValue and destType. Here the
            // cell shows Id as a string, while getValue hands back the int, so the grid gets the
            // typed value rather than the text.
            gridSessions.AddPickColumn<CrawlingSession>(colID = new GridColumnEx<CrawlingSession>() {
                Name = "colID",
                DataCell = new TextBoxCell {
                    Binding = Binding.Property((CrawlingSession r) => r.Id).Convert(s => s.ToString(), null),
                    TextAlignment = TextAlignment.Center
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 43
            }, typeof(WinFormsStartPageForm), isMandatory: true, isEditable: true, isSortable: true, getValue: x => (object)x.Id, destType: typeof(int), canSearch: true, cellAlignment: TextAlignment.Center);

            gridSessions.AddPickColumn<CrawlingSession>(colSessionName = new GridColumnEx<CrawlingSession>() {
                Name = "colSessionName",
                DataCell = new TextBoxCell { Binding = Binding.Property((CrawlingSession r) => r.SessionName) },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 150
            }, typeof(WinFormsStartPageForm), isMandatory: true, isEditable: true, isSortable: true, getValue: x => x.SessionName, destType: typeof(string), canSearch: true);

            gridSessions.AddPickColumn<CrawlingSession>(colBaseUri = new GridColumnEx<CrawlingSession>() {
                Name = "colBaseUri",
                DataCell = new TextBoxCell {
                    Binding = Binding.Property((CrawlingSession r) => r.BaseUri),
                    TextAlignment = TextAlignment.Left
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 150
            }, typeof(WinFormsStartPageForm), isMandatory: true, isEditable: true, isSortable: true, getValue: x => (object)x.BaseUri, destType: typeof(string), canSearch: true, cellAlignment: TextAlignment.Center);

            // Built as a non-generic GridColumnEx. The cell and getValue both use the textual
            // crawl type, so the grid is given the localized text, not the enum value.
            gridSessions.AddPickColumn<CrawlingSession>(colCrawlType = new GridColumnEx() {
                Name = "colCrawlType",
                DataCell = new TextBoxCell {
                    Binding = Binding.Property((CrawlingSession r) => CrawlSessionWindowController.GetTextualCrawlType(r.CrawlType)),
                    TextAlignment = TextAlignment.Center
                },
                Resizable = true,
                Editable = false,
                Sortable = true,
                Width = 85
            }, typeof(WinFormsStartPageForm), isMandatory: true, isEditable: false, isSortable: true, getValue: x => (object)CrawlSessionWindowController.GetTextualCrawlType(x.CrawlType), destType: typeof(string), canSearch: true, cellAlignment: TextAlignment.Center);

            // Right-aligned count; the cell shows the string, while getValue gives the int to the
            // grid.
            gridSessions.AddPickColumn<CrawlingSession>(colFetchedUrls = new GridColumnEx<CrawlingSession>() {
                Name = "colFetchedUrls",
                DataCell = new TextBoxCell {
                    Binding = Binding.Property((CrawlingSession r) => r.FetchedUrls).Convert(s => s.ToString(), null),
                    TextAlignment = TextAlignment.Right
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 66
            }, typeof(WinFormsStartPageForm), isMandatory: true, isEditable: true, isSortable: true, getValue: x => (object)x.FetchedUrls, destType: typeof(int), canSearch: true, cellAlignment: TextAlignment.Right);


            // The cell shows a short formatted date, but getValue returns the DateTime itself with
            // destType DateTime.
            gridSessions.AddPickColumn<CrawlingSession>(colStartDate = new GridColumnEx<CrawlingSession>() {
                Name = "colStartDate",
                DataCell = new TextBoxCell { Binding = Binding.Property((CrawlingSession r) => FormatHelper.GetShortDateTimeString(r.StartDate)), TextAlignment = TextAlignment.Center },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            }, typeof(WinFormsStartPageForm), isMandatory: true, isEditable: true, isSortable: true, getValue: x => (object)x.StartDate, destType: typeof(DateTime), canSearch: true, cellAlignment: TextAlignment.Center);

            // Same pattern as the start date: formatted text in the cell, raw DateTime from
            // getValue.
            gridSessions.AddPickColumn<CrawlingSession>(colEndDate = new GridColumnEx<CrawlingSession>() {
                Name = "colEndDate",
                DataCell = new TextBoxCell { Binding = Binding.Property((CrawlingSession r) => FormatHelper.GetShortDateTimeString(r.EndDate)), TextAlignment = TextAlignment.Center },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            }, typeof(WinFormsStartPageForm), isMandatory: true, isEditable: true, isSortable: false, getValue: x => (object)x.EndDate, destType: typeof(DateTime), canSearch: true, cellAlignment: TextAlignment.Center);

            // Built step by step rather than with an initializer. Both the cell and getValue go
            // through FormatDuration, so the grid is handed strings such as "01:02:03", and null
            // for sessions with no duration.
            var col = new GridColumnEx();
            col.DataCell = new TextBoxCell { Binding = Binding.Property((CrawlingSession r) => FormatDuration(r.CrawlDuration)), TextAlignment = TextAlignment.Right };
            col.Name = "colCrawlDuration";
            col.Resizable = true;
            col.Editable = false;
            col.Sortable = true;
            col.Width = 100;
            gridSessions.AddPickColumn<CrawlingSession>(colCrawlDuration = col, typeof(WinFormsStartPageForm), isMandatory: true, isEditable: false, isSortable: true, getValue: x => FormatDuration(x.CrawlDuration), destType: typeof(string), canSearch: true, cellAlignment: TextAlignment.Right);

            // Cell and getValue both map the enum through GetCompletionReason, so the grid gets
            // the text shown.
            gridSessions.AddPickColumn<CrawlingSession>(colCompletionReason = new GridColumnEx<CrawlingSession>() {
                Name = "colCompletionReason",
                DataCell = new TextBoxCell { Binding = Binding.Property((CrawlingSession r) => GetCompletionReason(r.CompletionReason)), TextAlignment = TextAlignment.Center },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 120
            }, typeof(WinFormsStartPageForm), isMandatory: true, isEditable: true, isSortable: true, getValue: x => GetCompletionReason(x.CompletionReason), destType: typeof(string), canSearch: true, cellAlignment: TextAlignment.Center);

            gridSessions.AddPickColumn<CrawlingSession>(colDomain = new GridColumnEx<CrawlingSession>() {
                Name = "colDomain",
                DataCell = new TextBoxCell { Binding = Binding.Property((CrawlingSession r) => r.Domain), TextAlignment = TextAlignment.Center },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 68
            }, typeof(WinFormsStartPageForm), isMandatory: true, isEditable: true, isSortable: false, getValue: x => (object)x.Domain, destType: typeof(string), canSearch: true, cellAlignment: TextAlignment.Center);


            // Identifier, name and base URI are the columns named as mandatory.
            gridSessions.MandatoryColumns = new List<object>() {colID, colSessionName, colBaseUri};
            // Double-click opens the session manager; a right click builds a fresh context menu.
            gridSessions.MouseDoubleClick += gridSessions_MouseDoubleClick;
            gridSessions.RightMouseButtonClicked += gridSessions_RightMouseButtonClicked;


            btnOpenSessionMng.Image = imgOpenSessionMng;
            btnAdministeredSites.Image = imgAdministeredSites;

            this.lnkFennodexHP.Click += this.lnkFennodexHP_LinkClicked;
            this.lnkGettingStarted.Click += this.lnkGettingStarted_LinkClicked;
            this.linkStartNewProject.Click += this.linkStartNewProject_LinkClicked;
            btnAdministeredSites.Click += this.btnAdministeredSites_Click;
            btnOpenSessionMng.Click += this.btnOpenSessionMng_Click;
            // These two subscriptions are on application-wide instances and are removed only in
            // CloseForm.
            EtoApp.Instance.SessionRenamed += this.Instance_SessionRenamed;
            TheApp.Instance.CrawledPageNumberHasChanged += this.Instance_CrawledPageNumberHasChanged;
            // Applies the localized texts once at construction; this file calls the method
            // directly and subscribes it to no event.
            this.Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The overlay's link asks the controller to add the first session.
        /// </summary>
        private void EmptyGridC2A_LinkClicked(object sender, EventArgs e) {
            controller.EmptySessionsGridC2A_AddTheFirstItem(this, EventArgs.Empty);
        }

        /// <summary>
        /// Looks up the row by session Id; -1 means the session is not in the grid and nothing is
        /// done. Unlike the rename handler, the reload is posted through SafeEtoGui.SafePost rather
        /// than run inline.
        /// </summary>
        private void Instance_CrawledPageNumberHasChanged(object sender, TheApp.CrawledPageNumberHasChangedEventArgs e) {
            var row = gridSessions.GetRowIndex<CrawlingSession>(e.CrawlSession.Id, r => r.Id);
            if (row != -1) {
                SafeEtoGui.SafePost(() => gridSessions.ReloadData(row));
            }
        }

        /// <summary>
        /// Matches the row by session name, not Id, and reloads it directly when found.
        /// </summary>
        private void Instance_SessionRenamed(object sender, EtoApp.SessionEventArgs e) {
            var num = gridSessions.GetRowIndex<CrawlingSession>(e.CrawlSession.SessionName, r => r.SessionName);
            if (num != -1) {
                gridSessions.ReloadData(num);
            }
        }


        /// <summary>
        /// Null stays null, so the cell is blank. Otherwise the default TimeSpan format is used: 1
        /// h 2 min 3 s gives "01:02:03", and 1 day 2 h gives "1.02:00:00".
        /// </summary>
        public static string FormatDuration(TimeSpan? timeSpan) {
            if (timeSpan == null) {
                return null;
            }
            return timeSpan.Value.ToString();
        }



        /// <summary>
        /// The menu is cleared and refilled on every right click, so it always reflects what
        /// GetContextMenuItems returns now. A null entry becomes a separator, so [A, null, B]
        /// yields A, separator, B.
        /// </summary>
        private void gridSessions_RightMouseButtonClicked(object sender, EventArgs e) {
            contextMenu.Items.Clear();

            var contextMenuItems = gridSessions.GetContextMenuItems();
            foreach (var item in contextMenuItems) {
                if (item == null) {
                    contextMenu.Items.AddSeparator();
                    continue;
                }
                contextMenu.Items.Add(item);
            }
            contextMenu.Show(this);
        }

        /// <summary>
        /// The base handler always runs; only the controller load and recent-projects load are
        /// guarded by the flag.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if (loaded) {
                return;
            }

            controller.OnLoad();
            recentProjectsGridView.LoadProjectsGroup();
            loaded = true;
        }

        /// <summary>
        /// The controller is torn down first. Then the overlay is detached from the sessions
        /// collection and its link handler removed, undoing LoadSessions and the constructor.
        /// </summary>
        public void OnFormClosed() {
            controller.OnFormClosed();
            controller.CloseForm();
            this.emptyGridC2A.UnregisterCollection();
            emptyGridC2A.LinkClicked -= EmptyGridC2A_LinkClicked;
        }



        /// <summary>
        /// Removes the app-wide handlers added in the constructor, so the application instances no
        /// longer call into this form.
        /// </summary>
        public void CloseForm() {
            EtoApp.Instance.SessionRenamed -= this.Instance_SessionRenamed;
            TheApp.Instance.CrawledPageNumberHasChanged -= this.Instance_CrawledPageNumberHasChanged;
        }

        /// <summary>
        /// Checks IsDisposed first so a second call does nothing.
        /// </summary>
        public void DisposeForm() {
            if (!IsDisposed) {
                Dispose();
            }
        }

        public bool IsFormDisposed {
            get {
                return IsDisposed;
            }
        }

        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool IsSomethingDisposed() {
            return false;
        }

        /// <summary>
        /// GetCellAt maps the mouse position to a cell. A RowIndex of -1 (no row under the pointer)
        /// is ignored. Otherwise this does the same as the Open Session button.
        /// </summary>
        private void gridSessions_MouseDoubleClick(object sender, MouseEventArgs e) {
            var cell = gridSessions.GetCellAt(e.Location);
            var rowIndex = cell.RowIndex;
            if (rowIndex == -1) {
                return;
            }
            controller.OpenSessionMng_Click();
        }

        /// <summary>
        /// Every text is looked up in the WinForms form's resources under "controlName.Text" keys.
        /// The rows are then reloaded so that computed cells, such as crawl type and completion
        /// reason, are re-evaluated. The reload is skipped when no DataStore is set yet, which is
        /// the case during the constructor call.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e) {
            var resource = new System.ComponentModel.ComponentResourceManager(typeof(WinFormsStartPageForm));
            grpProjects.Text = resource.GetString("grpProjects.Text");
            lblExplainProjects.Text = resource.GetString("lblExplainProjects.Text");
            lblCurrentProject.Text = resource.GetString("lblCurrentProject.Text");
            linkStartNewProject.Text = resource.GetString("linkStartNewProject.Text");
            lblRecentProjects.Text = resource.GetString("lblRecentProjects.Text");
            lnkFennodexHP.Text = resource.GetString("lnkFennodexHP.Text");
            lnkGettingStarted.Text = resource.GetString("lnkGettingStarted.Text");
            grpSessions.Text = resource.GetString("grpSessions.Text");
            lblExplainSessions.Text = resource.GetString("lblExplainSessions.Text");
            btnOpenSessionMng.Text = resource.GetString("btnOpenSessionMng.Text");
            groupBox1.Text = resource.GetString("groupBox1.Text");
            lblExplainAdmSites.Text = resource.GetString("lblExplainAdmSites.Text");
            btnAdministeredSites.Text = resource.GetString("btnAdministeredSites.Text");

            if (gridSessions.DataStore != null) {
                var numRows = gridSessions.GetNumRows();
                for (var row = 0; row < numRows; row++) {
                    gridSessions.ReloadData(row);
                }
            }

            // The overlay texts come from the Strings resources, not from the form's resource
            // file.
            emptyGridC2A.LabelMessage = Strings.EmptySessionGridLabelMessage;
            emptyGridC2A.LinkMessage = Strings.EmptyGridLinkMessage;
        }

        /// <summary>
        /// Instance access to the static title below.
        /// </summary>
        public string LocalizedTitle {
            get {
                return LocalizedTitle2;
            }
        }

        /// <summary>
        /// Static so the title can be read without creating the form; "$this.Text" is the key for
        /// the form's own text in the WinForms resources.
        /// </summary>
        public static string LocalizedTitle2 {
            get {
                var resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormsStartPageForm));
                var localizedText = resources.GetString("$this.Text");
                return localizedText;
            }
        }


        /// <summary>
        /// Delegates to the shared static mapping, so this grid shows the same text as the session
        /// header view.
        /// </summary>
        private string GetCompletionReason(CompletionReason reason) {
            return SessionHeadDescriptorController.GetTextualCompletionReason(reason);
        }

        /// <summary>
        /// The list is cast with "as", so only a SessionCollection ends up in DataStore; any other
        /// implementation sets it to null. The overlay registers only after DataStore is assigned,
        /// so it watches the new collection.
        /// </summary>
        public void LoadSessions(ISessionCollection<CrawlingSession> sessionsList) {
            gridSessions.DataStore = sessionsList as SessionCollection;
            emptyGridC2A.RegisterCollection();
        }

        /// <summary>
        /// Passed straight to the administered-sites grid.
        /// </summary>
        public void SetAdministeredSitesData(IAdministeredSiteCollection<AdministeredSite> data) {
            this.gridAdministeredSites.SetDataSource(data);
        }

        public void SetCurrentProjectText(string text) {
            txtCurrentProject.Text = text;
        }

        public void SetProductNameText(string text) {
            lblProductName.Text = text;
        }


        public void RefreshLocalizedContent() {

        }

        /// <summary>
        /// Disables the recent-projects list while a project loads, so no second load can be
        /// started from it.
        /// </summary>
        public void Instance_BeforeProjectLoaded() {
            recentProjectsGridView.Enabled = false;
        }

        /// <summary>
        /// Re-enables the list, shows the last project from the application state, and reloads the
        /// list, which may have changed.
        /// </summary>
        public void Instance_ProjectLoaded() {
            recentProjectsGridView.Enabled = true;
            txtCurrentProject.Text = TheApp.Instance.AppState.LastProject;
            recentProjectsGridView.LoadProjectsGroup();
        }

        public void InitSessionsGrid(StartPageFormController controller) {

        }

        /// <summary>
        /// Returns null when nothing is selected or the selection is not a CrawlingSession.
        /// </summary>
        public CrawlingSession GetCurrentSession() {
            return gridSessions.SelectedItem as CrawlingSession;
        }

        /// <summary>
        /// The form's native handle goes to the controller together with the click.
        /// </summary>
        private void lnkFennodexHP_LinkClicked(object sender, EventArgs e) {
            controller.FennodexHP_LinkClicked(this.NativeHandle);
        }

        private void lnkGettingStarted_LinkClicked(object sender, EventArgs e) {
            controller.GettingStarted_LinkClicked(this.NativeHandle);
        }

        private void linkStartNewProject_LinkClicked(object sender, EventArgs e) {
            controller.StartNewProject_LinkClicked();
        }



        private void btnAdministeredSites_Click(object sender, EventArgs e) {
            controller.AdministeredSites_Click();
        }

        private void btnOpenSessionMng_Click(object sender, EventArgs e) {
            controller.OpenSessionMng_Click();
        }

        /// <summary>
        /// The start page accepts activation for any parameter.
        /// </summary>
        public override bool ShouldIBeActivated(object parameter) {
            return true;
        }

        /// <summary>
        /// The tab stays open when the project changes; Instance_ProjectLoaded updates its contents
        /// instead.
        /// </summary>
        public override bool CanSurvivePrjChange {
            get {
                return true;
            }
        }

        /// <summary>
        /// The grid and the overlay are both added at (0,0) in a PixelLayout, so the overlay, added
        /// second, sits over the grid. SizeChanged stretches the grid to the layout and centres the
        /// 300-wide overlay horizontally at a quarter of the height: for a 700×400 area it goes to
        /// (200, 100). A width of -1 means not yet measured and is skipped.
        /// </summary>
        private void InitializeComponent() {
            this.plSessions = new PixelLayout();
            this.gridSessions = new DataGridViewExView();
            var emptyGridC2AWidth = 300;
            this.emptyGridC2A = new EmptyControlC2A(this.gridSessions) { Width = emptyGridC2AWidth };
            this.plSessions.Add(this.gridSessions, 0, 0);
            this.plSessions.Add(this.emptyGridC2A, 0, 0);
            this.plSessions.SizeChanged += (sender, e) => {
                if (this.plSessions.Width == -1) {
                    return;
                }
                this.gridSessions.Size = new Size(this.plSessions.Width, this.plSessions.Height);
                this.plSessions.Move(this.emptyGridC2A, (this.plSessions.Width - emptyGridC2AWidth) / 2, this.plSessions.Height / 4);
            };

            var lblControlsWidth = 321;

            this.Content = new StackLayout {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 12,
                Items = {
                    new StackLayout { // title
                        Orientation = Orientation.Horizontal,
                        Spacing = 6,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Items = {
                            new StackLayoutItem(this.lblProductName = new Label { Font = SystemFonts.Label(24), Width = lblControlsWidth}),
                            new StackLayout { Orientation = Orientation.Horizontal,Items = {
                                new StackLayoutItem(lnkFennodexHP = new LinkButton()),
                                new Label { Width = 64},
                                new StackLayoutItem(lnkGettingStarted = new LinkButton())}
                            }
                        }
                    },
                    new StackLayoutItem(new StackLayout { // main body
                        Orientation = Orientation.Horizontal,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Stretch,
                        Spacing = 6,
                        Items = {
                            new StackLayout { // left side
                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                VerticalContentAlignment = VerticalAlignment.Stretch,

                                Items = {
                                    new StackLayoutItem(
                                        this.grpProjects = new GroupBox {
                                            Width = lblControlsWidth,
                                            Content = new StackLayout { // projects
                                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                VerticalContentAlignment = VerticalAlignment.Stretch,
                                                Spacing = 6,
                                                Items = {
                                                    new StackLayoutItem(this.lblExplainProjects = new Label { Wrap = WrapMode.Word, Height = 102}, false),
                                                    new StackLayoutItem(this.lblCurrentProject = new Label {}, false),
                                                    new StackLayoutItem(this.txtCurrentProject = new TextBox {
                                                            ReadOnly = true,
                                                            BackgroundColor = SystemColors.Control,
                                                            Font = SystemFonts.Bold(10),
                                                            TextAlignment = TextAlignment.Center
                                                    }, false),
                                                    new StackLayoutItem(this.linkStartNewProject = new LinkButton(), false),
                                                    new StackLayoutItem(this.lblRecentProjects = new Label {}, false),
                                                    new StackLayoutItem(this.recentProjectsGridView = new RecentProjectsGridView(), VerticalAlignment.Stretch, true)
                                                }
                                            }
                                        }, VerticalAlignment.Stretch, true
                                    ),

                                }
                            },
                            new StackLayoutItem(new StackLayout { // right side
                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                VerticalContentAlignment = VerticalAlignment.Stretch,
                                Items = {
                                    new StackLayoutItem(this.grpSessions = new GroupBox { // sessions
                                        Content = new StackLayout {
                                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                            VerticalContentAlignment = VerticalAlignment.Stretch,
                                            Spacing = 6,
                                            Items = {
                                                new StackLayout {
                                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                    Items = {
                                                        new StackLayoutItem(this.lblExplainSessions = new Label { Wrap = WrapMode.Word}, true),
                                                    }
                                                },
                                                new StackLayoutItem(new StackLayout { //grid container
                                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                    VerticalContentAlignment = VerticalAlignment.Stretch,
                                                    Items = {
                                                        new StackLayoutItem(this.plSessions, VerticalAlignment.Stretch, true)
                                                    }
                                                }, true),
                                                new StackLayout {
                                                    Items = {
                                                        new StackLayoutItem(this.btnOpenSessionMng = new Button { Width = 240}, false),
                                                    }
                                                },
                                            }
                                        }
                                    }, VerticalAlignment.Stretch, true),
                                    new StackLayoutItem(this.groupBox1 = new GroupBox {
                                        Content = new StackLayout { // administered sites
                                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                            Items = {
                                                new StackLayout {
                                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                    Spacing = 6,
                                                    Items = {
                                                        new StackLayoutItem(this.lblExplainAdmSites = new Label {
                                                            Wrap = WrapMode.Word,
                                                        }),
                                                        new StackLayoutItem(this.gridAdministeredSites = new AdministeredSitesGridView {
                                                            Height = 113,
                                                        }, true),
                                                    }
                                                },
                                                new StackLayout {
                                                    Padding = new Padding(0, 6, 0, 0),
                                                    Items = {
                                                        new StackLayoutItem(this.btnAdministeredSites = new Button { Width = 240}),
                                                    }
                                                }
                                            },
                                        }
                                    }, false)
                                }
                            }, true)
                        }
                    }, true)
                }
            };
        }
    }
}
