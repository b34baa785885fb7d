using System;
using System.Globalization;
using System.Linq;
using System.Web;
using Eto.Forms;
using BrameVel.WinFormGui.FrameworkForms.Options;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;
using FilterCollection =  Eto.Forms.FilterCollection<BrameVel.WinFormGui.FrameworkForms.Options.IgnoreParametersFormController.UrlParameterDescriptor>;

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The Ignore URL Parameters form.
    /// </summary>
    public class IgnoreParametersForm : Panel, IIgnoreParametersFormView
    {
        /// <summary>
        /// The three collections are the single source of data for the grids. Adds, deletes and the
        /// controller's reads all go through them once BindData has assigned them as DataStores.
        /// </summary>
        private FilterCollection urlTags = new FilterCollection();
        private FilterCollection sessionIDs = new FilterCollection();
        /// <summary>
        /// This list holds the entries shown on the Miscellaneous tab.
        /// </summary>
        private FilterCollection userParameters = new FilterCollection();
        private IgnoreParametersFormController controller;
        /// <summary>
        /// Records whether OnLoad has already run for this panel.
        /// </summary>
        private bool loaded;

        private Label lblIgnoreParameters;
        private TabControl tabControl;
        private TabPage tabSessionIDs;
        private GridView dgvDefaultSessionIDs;
        private Label lblAddNewSessionID;
        private TextBox txtAddNewSessionID;
        private Button btnAddNewSessionID;
        private ContextMenu sessionIDsContextMenuStrip;
        private ButtonMenuItem deleteSessionIdToolStripMenuItem;
        private TabPage tabTagParameters;
        private GridView dgvDefaultTags;
        private Label lblAddNewTag;
        private TextBox txtNewTag;
        private Button btnNewTag;
        private ContextMenu tagsContextMenuStrip;
        private ButtonMenuItem deleteTagToolStripMenuItem;
        private TabPage tabMiscellaneous;
        private GridView dgvMisc;
        private Label lblAddNewMisc;
        private TextBox txtAddNewMisc;
        private Button btnAddNewMisc;
        private ContextMenu parametersContextMenuStrip;
        private ButtonMenuItem deleteParameterToolStripMenuItem;

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public IgnoreParametersForm()
        {
            InitializeComponent();
            // The controller is created after the controls exist and is handed this panel as its
            // view. It reads and fills the lists through the IIgnoreParametersFormView members
            // below.
            this.controller = new IgnoreParametersFormController(this);
            
            // Each grid has one read-only "Name" column. Entries can change only through the add
            // box and the Delete menu, never by editing a cell.
            dgvDefaultSessionIDs.Columns.Add(new GridColumn { DataCell = new TextBoxCell("Name"), Resizable = false, Editable = false});
            dgvDefaultTags.Columns.Add(new GridColumn { DataCell = new TextBoxCell("Name"), Resizable = false, Editable = false });
            dgvMisc.Columns.Add(new GridColumn { DataCell = new TextBoxCell("Name"), Resizable = false, Editable = false });

            this.sessionIDsContextMenuStrip = new ContextMenu();
            this.tagsContextMenuStrip = new ContextMenu();
            this.parametersContextMenuStrip = new ContextMenu();

            this.deleteSessionIdToolStripMenuItem = new ButtonMenuItem();
            this.deleteTagToolStripMenuItem = new ButtonMenuItem();
            this.deleteParameterToolStripMenuItem = new ButtonMenuItem();

            sessionIDsContextMenuStrip.Items.Add(deleteSessionIdToolStripMenuItem);
            tagsContextMenuStrip.Items.Add(deleteTagToolStripMenuItem);
            parametersContextMenuStrip.Items.Add(deleteParameterToolStripMenuItem);

            // Translate must run after the menu items are created, because it sets their Text.
            // Called any earlier, it would dereference null fields.
            Translate();

            // Formatting is hooked on the session ID and tag grids so that their built-in entries
            // are greyed.
            dgvDefaultSessionIDs.CellFormatting += DgvCellFormatting;
            dgvDefaultSessionIDs.CellClick += DgvDefaultSessionIDsCellMouseDown;
            dgvDefaultTags.CellFormatting += DgvCellFormatting;
            dgvDefaultTags.CellClick += DgvDefaultTagsCellMouseDown;
            dgvMisc.CellClick += DgvMiscCellMouseDown;
            btnAddNewSessionID.Click += BtnAddNewSessionIDClick;
            btnNewTag.Click += BtnNewTagClick;
            btnAddNewMisc.Click += BtnAddNewMiscClick;
            txtAddNewSessionID.TextChanged += TxtNewSessionIDTextChanged;
            txtNewTag.TextChanged += TxtNewTagTextChanged;
            txtAddNewMisc.TextChanged += TxtAddNewMiscTextChanged;
            sessionIDsContextMenuStrip.Opening += SessionIDsContextMenuStripOpening;
            tagsContextMenuStrip.Opening += TagsContextMenuStripOpening;
            parametersContextMenuStrip.Opening += ParametersContextMenuStripOpening;
            deleteSessionIdToolStripMenuItem.Click += DeleteSessionIdToolStripMenuItemClick;
            deleteTagToolStripMenuItem.Click += DeleteTagToolStripMenuItemClick;
            deleteParameterToolStripMenuItem.Click += DeleteParameterToolStripMenuItemClick;
        }
        #endregion

        /// <summary>
        /// Gets the title of the Form.
        /// </summary>
        public string Text { get; private set; }

        private void Translate()
        {
            // Strings are read from the resources of the WinForms form type of the same name. The
            // keys used here must therefore match that form's resource names, including
            // "$this.Text" for the title.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.IgnoreParametersForm));
            this.Text = resources.GetString("$this.Text");
            this.lblIgnoreParameters.Text = resources.GetString("lblIgnoreParameters.Text");
            this.tabSessionIDs.Text = resources.GetString("tabSessionIDs.Text");
            this.tabTagParameters.Text = resources.GetString("tabTagParameters.Text");
            this.tabMiscellaneous.Text = resources.GetString("tabMiscellaneous.Text");
            this.lblAddNewSessionID.Text = resources.GetString("lblAddNewSessionID.Text");
            this.lblAddNewTag.Text = resources.GetString("lblAddNewTag.Text");
            this.lblAddNewMisc.Text = resources.GetString("lblAddNewMisc.Text");
            this.deleteSessionIdToolStripMenuItem.Text = resources.GetString("deleteSessionIdToolStripMenuItem.Text");
            this.deleteTagToolStripMenuItem.Text = resources.GetString("deleteTagToolStripMenuItem.Text");
            this.deleteParameterToolStripMenuItem.Text = resources.GetString("deleteParameterToolStripMenuItem.Text");
            this.btnAddNewSessionID.Text = resources.GetString("btnAddNewSessionID.Text");
            this.btnNewTag.Text = resources.GetString("btnNewTag.Text");
            this.btnAddNewMisc.Text = resources.GetString("btnAddNewMisc.Text");
        }

        /// <summary>
        /// Builds the layout of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabSessionIDs = new TabPage
            {
                Content = new StackLayout
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Stretch,
                    Spacing = 6,
                    Items =
                    {
                        new StackLayoutItem(new StackLayout
                        {
                            Items =
                            {
                                new StackLayoutItem(this.dgvDefaultSessionIDs = new GridView { ShowHeader = false, Width = 315 }, true)
                            }
                        }, false),
                        new StackLayoutItem(new StackLayout
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            Spacing = 6,
                            Items =
                            {
                                new StackLayoutItem(new StackLayout
                                {
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    Items =
                                    {
                                        new StackLayoutItem(this.lblAddNewSessionID = new Label(), false),
                                        new StackLayoutItem(this.txtAddNewSessionID = new TextBox(), true)
                                    }
                                }, false),
                                new StackLayoutItem(this.btnAddNewSessionID = new Button(), HorizontalAlignment.Right, false)
                            }
                        }, true)
                    }
                }
            };

            this.tabTagParameters = new TabPage
            {
                Content = new StackLayout
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Stretch,
                    Spacing = 6,
                    Items =
                    {
                        new StackLayoutItem(new StackLayout
                        {
                            Items =
                            {
                                new StackLayoutItem(this.dgvDefaultTags = new GridView { ShowHeader = false, Width = 315 }, true)
                            }
                        }, false),
                        new StackLayoutItem(new StackLayout
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            Spacing = 6,
                            Items =
                            {
                                new StackLayoutItem(new StackLayout
                                {
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    Items =
                                    {
                                        new StackLayoutItem(this.lblAddNewTag = new Label(), false),
                                        new StackLayoutItem(this.txtNewTag = new TextBox(), true)
                                    }
                                }, false),
                                new StackLayoutItem(this.btnNewTag = new Button(), HorizontalAlignment.Right, false)
                            }
                        }, true)
                    }
                }
            };

            this.tabMiscellaneous = new TabPage
            {
                Content = new StackLayout
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Stretch,
                    Spacing = 6,
                    Items =
                    {
                        new StackLayoutItem(new StackLayout
                        {
                            Items =
                            {
                                new StackLayoutItem(this.dgvMisc = new GridView { ShowHeader = false, Width = 315 }, true)
                            }
                        }, false),
                        new StackLayoutItem(new StackLayout
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            Spacing = 6,
                            Items =
                            {
                                new StackLayoutItem(new StackLayout
                                {
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    Items =
                                    {
                                        new StackLayoutItem(this.lblAddNewMisc = new Label(), false),
                                        new StackLayoutItem(this.txtAddNewMisc = new TextBox(), true)
                                    }
                                }, false),
                                new StackLayoutItem(this.btnAddNewMisc = new Button(), HorizontalAlignment.Right, false)
                            }
                        }, true)
                    }
                }
            };

            this.Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(this.lblIgnoreParameters = new Label(), false),
                    new StackLayoutItem(this.tabControl = new TabControl
                    {
                        Pages = { this.tabSessionIDs, this.tabTagParameters, this.tabMiscellaneous }
                    }, true)
                }
            };
        }

        #region BaseControl Override Methods
        /// <summary>
        /// Event triggered when the Form is loaded.
        /// </summary>
        /// <param name="e">The standard EventArgs class.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The controller's load step runs only on the first load. A later load of the same
            // panel does not call it again, so the lists are not filled a second time.
            if (!this.loaded)
            {
                this.controller.OnLoad();
            }
            // The flag is set after the controller call, so every load after the first one skips
            // it.
            this.loaded = true;
        }


        #endregion

        #region IView Implementation
        #region IIgnoreParametersFormView Members

        /// <summary>
        /// Adds a session ID to the form control.
        /// </summary>
        /// <param name="sessionID">The session ID to add.</param>
        public void AddSessionID(IgnoreParametersFormController.UrlParameterDescriptor sessionID)
        {            
            // Appends the entry to the end of the list. Entries added by the user through the form
            // go to the top instead.
            sessionIDs.Add(sessionID);
        }

        /// <summary>
        /// Gets the number of session IDs.
        /// </summary>
        /// <returns></returns>
        public int CountSessionIDs()
        {
            return sessionIDs.Count;
        }

        /// <summary>
        /// Gets the session ID at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public IgnoreParametersFormController.UrlParameterDescriptor GetSessionID(int index)
        {
            // The index must be between 0 and CountSessionIDs() - 1.
            return sessionIDs[index];
        }

        /// <summary>
        /// Adds the URL tag to the form control.
        /// </summary>
        /// <param name="urlTag">The URL tag to add.</param>
        public void AddUrlTag(IgnoreParametersFormController.UrlParameterDescriptor urlTag)
        {            
            urlTags.Add(urlTag);
        }

        /// <summary>
        /// Gets the number of URL tags.
        /// </summary>
        /// <returns></returns>
        public int CountUrlTags()
        {
            return urlTags.Count;
        }

        /// <summary>
        /// Gets the URL tag at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public IgnoreParametersFormController.UrlParameterDescriptor GetUrlTag(int index)
        {
            // The index must be between 0 and CountUrlTags() - 1.
            return urlTags[index];
        }

        /// <summary>
        /// Adds a user parameter to the form control.
        /// </summary>
        /// <param name="userParameter">The user parameter to add.</param>
        public void AddUserParameter(IgnoreParametersFormController.UrlParameterDescriptor userParameter)
        {            
            userParameters.Add(userParameter);
        }

        /// <summary>
        /// Gets the number of user parameters.
        /// </summary>
        /// <returns></returns>
        public int CountUserParameters()
        {
            return userParameters.Count;
        }

        /// <summary>
        /// Gets the user parameter at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public IgnoreParametersFormController.UrlParameterDescriptor GetUserParameter(int index)
        {
            // The index must be between 0 and CountUserParameters() - 1.
            return userParameters[index];
        }

        /// <summary>
        /// Bind the data to the form control.
        /// </summary>
        public void BindData()
        {
            // Each grid is bound to its own collection. Later inserts and removals on these
            // collections show in the grids without rebinding.
            this.dgvDefaultSessionIDs.DataStore = sessionIDs;
            this.dgvDefaultTags.DataStore = urlTags;
            this.dgvMisc.DataStore = userParameters;
        }

        #endregion

        #region IOptionsForm Members

        /// <summary>
        /// Gets whether there is data on the form that hasn't yet been saved.
        /// </summary>
        public bool IsDirty
        {
            // The dirty state is kept by the controller. This panel sets it after each add and
            // delete.
            get { return this.controller.IsDirty; }
        }

        #endregion

        #endregion

        #region IPersistable Implementation

        /// <summary>
        /// Updates the <see cref="IgnoreParametersForm"/>'s data elements in the application state.
        /// </summary>
        /// <param name="appState">The ApplicationState to be updated.</param>
        public void UpdateState(AppState appState)
        {
            // Saving is delegated to the controller, which reads the current lists through the
            // view methods.
            this.controller.UpdateState(appState);
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Handles the TextChanged event of the txtNewTag control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void TxtNewTagTextChanged(object sender, EventArgs e)
        {
            this.TxtTextChanged(sender, e, txtNewTag, btnNewTag);
        }

        /// <summary>
        /// Handles the TextChanged event of the txtAddNewSessionID control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void TxtNewSessionIDTextChanged(object sender, EventArgs e)
        {
            this.TxtTextChanged(sender, e, txtAddNewSessionID, btnAddNewSessionID);
        }

        /// <summary>
        /// Handles the TextChanged event of the txtAddNewMisc control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void TxtAddNewMiscTextChanged(object sender, EventArgs e)
        {
            this.TxtTextChanged(sender, e, txtAddNewMisc, btnAddNewMisc);            
        }

        /// <summary>
        /// Common text change handler.  Disables the "Add New" button if the textbox is empty.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="textbox"></param>
        /// <param name="button"></param>
        private void TxtTextChanged(object sender, EventArgs e, TextBox textbox, Button button)
        {            
            // The Add button is enabled whenever the box holds any character, including spaces
            // only. BtnAddNewClick rejects blank text separately.
            button.Enabled = textbox.Text.Length > 0;
        }

        /// <summary>
        /// Handles the Click event of the btnNewTag control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void BtnNewTagClick(object sender, EventArgs e)
        {
            this.BtnAddNewClick(txtNewTag, urlTags);
        }

        /// <summary>
        /// Handles the Click event of the btnAddNewSessionID control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void BtnAddNewSessionIDClick(object sender, EventArgs e)
        {
            this.BtnAddNewClick(txtAddNewSessionID, sessionIDs);
        }

        /// <summary>
        /// Handles the Click event of the btnAddNewMisc control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void BtnAddNewMiscClick(object sender, EventArgs e)
        {
            this.BtnAddNewClick(txtAddNewMisc, userParameters);
        }

        /// <summary>
        /// Common add event handler.  Check to see if the new parameter is already in the list.
        /// If it isn't, add it and clear the new text box.  If it is, give the user
        /// an error message.
        /// </summary>
        /// <param name="textbox">The textbox.</param>
        /// <param name="workingList">The grid's bound collection.</param>
        private void BtnAddNewClick(TextBox textbox, FilterCollection workingList)
        {
            string paramValue = textbox.Text;
            // Whitespace-only input enables the button, because the check in TxtTextChanged counts
            // raw length. This guard then makes the click do nothing, with no message and without
            // changing the dirty flag.
            if (paramValue == null || paramValue.Trim().Length == 0)
            {
                return;
            }
            // The text is path-encoded before the duplicate checks, so all comparisons use the
            // encoded form. For example, "my param" is stored and compared as "my%20param", and it
            // would clash with an existing "my%20param".
            IgnoreParametersFormController.UrlParameterDescriptor desc = new IgnoreParametersFormController.UrlParameterDescriptor(HttpUtility.UrlPathEncode(paramValue), true);
            // All three lists are searched whichever tab the entry is being added to, so a
            // parameter name can appear in only one list. The checks run in this order, and the
            // first match decides which tab the error message names.
            if (userParameters.Contains(desc))
            {
                var txt = string.Format(CultureInfo.CurrentCulture,Strings.ParameterAlreadyPresent, tabMiscellaneous.Text);
                // The message box is shown through EtoApp.Instance.ShowMessageBox, with this panel
                // as its owner.
                EtoApp.Instance.ShowMessageBox(() => MessageBox.Show(this, txt, MessageBoxType.Error));
            }
            else if (sessionIDs.Contains(desc))
            {                
                var txt = string.Format(CultureInfo.CurrentCulture,Strings.ParameterAlreadyPresent, tabSessionIDs.Text);
                EtoApp.Instance.ShowMessageBox(() => MessageBox.Show(this, txt, MessageBoxType.Error));
            }
            else if (urlTags.Contains(desc))
            {                
                var txt = string.Format(CultureInfo.CurrentCulture,Strings.ParameterAlreadyPresent, tabTagParameters.Text);
                EtoApp.Instance.ShowMessageBox(() => MessageBox.Show(this, txt, MessageBoxType.Error));
            }
            else
            {                
                // Inserting at index 0 puts the new entry at the top of the grid, where the user
                // can see it straight away.
                workingList.Insert(0, desc);
                textbox.Text = string.Empty;
                // Only a successful add marks the form dirty. A refused duplicate or an empty
                // entry leaves the flag as it was.
                this.controller.IsDirty = true;
            }
            // Focus goes back to the text box on every path, so after an error the user can
            // correct the text without clicking into it again.
            textbox.Focus();
        }

        /// <summary>
        /// Handles the Opening event of the parametersContextMenuStrip control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void ParametersContextMenuStripOpening(object sender, EventArgs e)
        {
            ContextMenuOpening(sender, e, dgvMisc, deleteParameterToolStripMenuItem);
        }

        /// <summary>
        /// Handles the Opening event of the sessionIDsContextMenuStrip control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void SessionIDsContextMenuStripOpening(object sender, EventArgs e)
        {
            ContextMenuOpening(sender, e, dgvDefaultSessionIDs, this.deleteSessionIdToolStripMenuItem);
        }

        /// <summary>
        /// Handles the Opening event of the tagsContextMenuStrip control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void TagsContextMenuStripOpening(object sender, EventArgs e)
        {
            ContextMenuOpening(sender, e, dgvDefaultTags, this.deleteTagToolStripMenuItem);
        }

        /// <summary>
        /// Handles the Click event of the deleteParameterToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void DeleteParameterToolStripMenuItemClick(object sender, EventArgs e)
        {
            DeleteToolStripMenuItemClick(sender, e, dgvMisc, deleteParameterToolStripMenuItem, this.userParameters);
            // The form is marked dirty after the delete handler returns, whichever way that
            // handler ended.
            this.controller.IsDirty = true;
        }

        /// <summary>
        /// Handles the Click event of the deleteTagToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void DeleteTagToolStripMenuItemClick(object sender, EventArgs e)
        {
            DeleteToolStripMenuItemClick(sender, e, dgvDefaultTags, this.deleteTagToolStripMenuItem, this.urlTags);
            this.controller.IsDirty = true;
        }

        /// <summary>
        /// Handles the Click event of the deleteSessionIdToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void DeleteSessionIdToolStripMenuItemClick(object sender, EventArgs e)
        {
            DeleteToolStripMenuItemClick(sender, e, dgvDefaultSessionIDs, this.deleteSessionIdToolStripMenuItem, this.sessionIDs);
            this.controller.IsDirty = true;
        }

        /// <summary>
        /// Common Delete event handler.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        /// <param name="dgv">The data grid view control.</param>
        /// <param name="toolStripMenuItem">The toolStripMenuItem that was clicked.</param>
        /// <param name="workingList">The data grid view control's bound collection.</param>
        private static void DeleteToolStripMenuItemClick(object sender, EventArgs e, GridView dgv, ButtonMenuItem toolStripMenuItem, FilterCollection workingList)
        {
            var item = dgv.SelectedItem;
            // The null and type checks mirror ContextMenuOpening. The item is disabled and nothing
            // is removed when the selection is empty or of another type.
            if (item == null)
            {
                toolStripMenuItem.Enabled = false;
                return;
            }
            var menu = item as IgnoreParametersFormController.UrlParameterDescriptor;
            if (menu == null)
            {
                toolStripMenuItem.Enabled = false;
                return;
            }
            
            // Removes the selected descriptor from the list bound to this grid. The grid refreshes
            // from that same collection, so the row disappears without rebinding.
            workingList.Remove(menu);
        }

        /// <summary>
        /// Common Opening event handler.  Grey-out the "Delete" button if a 
        /// non-delete-able item is selected.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        /// <param name="dgv">The data grid view control.</param>
        /// <param name="toolStripMenuItem">The toolStripMenuItem to enable or disable.</param>
        private static void ContextMenuOpening(object sender, EventArgs e, GridView dgv, ButtonMenuItem toolStripMenuItem)
        {
            var item = dgv.SelectedItem;
            // With no selection, or a selection that isn't a parameter descriptor, the Delete item
            // is disabled so the menu cannot act on nothing.
            if (item == null)
            {
                toolStripMenuItem.Enabled = false;
                return;
            }
            var menu = item as IgnoreParametersFormController.UrlParameterDescriptor;
            if (menu == null)
            {
                toolStripMenuItem.Enabled = false;
                return;
            }
            // Delete is offered only for user-added parameters. Built-in entries keep the item
            // disabled, matching the grey text set in DgvCellFormatting.
            toolStripMenuItem.Enabled = menu.IsUserParameter;
        }

        /// <summary>
        /// Some items in the collection aren't to be deleted: the never-delete-able items
        /// that built into the program.  They are greyed-out so as to indicate they can't be
        /// removed.  Set their ForeColor to grey.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The GridCellFormatEventArgs class.</param>
        private void DgvCellFormatting(object sender, GridCellFormatEventArgs e)
        {
            var item = e.Item as IgnoreParametersFormController.UrlParameterDescriptor;
            if (item == null)
            {
                return;
            }
            if (!item.IsUserParameter)
            {
                // Built-in entries are drawn dark grey so users can see they cannot be deleted.
                // User entries keep the grid's default colour.
                e.ForegroundColor = Eto.Drawing.Colors.DarkGray;
            }
        }

        /// <summary>
        /// Handles the CellMouseDown event of the dgvDefaultSessionIDs control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void DgvDefaultSessionIDsCellMouseDown(object sender, GridCellMouseEventArgs e)
        {
            DgvCellMouseDown(sender, e, this.sessionIDsContextMenuStrip);
        }

        /// <summary>
        /// Handles the CellMouseDown event of the dgvDefaultTags control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void DgvDefaultTagsCellMouseDown(object sender, GridCellMouseEventArgs e)
        {
            DgvCellMouseDown(sender, e, this.tagsContextMenuStrip);
        }

        /// <summary>
        /// Handles the CellMouseDown event of the dgvMisc control.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>
        private void DgvMiscCellMouseDown(object sender, GridCellMouseEventArgs e)
        {
            DgvCellMouseDown(sender, e, this.parametersContextMenuStrip);
        }

        /// <summary>
        /// If the right-button on the mouse is clicked, show the context menu.
        /// </summary>
        /// <param name="sender">The standard sender class.</param>
        /// <param name="e">The standard EventArgs class.</param>        
        /// <param name="menu">The ContextMenuStrip control.</param>        
        private void DgvCellMouseDown(object sender, GridCellMouseEventArgs e, ContextMenu menu)
        {
            // The handler is shared by all three grids, so the grid is taken from the sender and
            // the matching menu is passed in.
            var dgv = sender as GridView;
            if (dgv == null)
            {
                return;
            }
            // Only a right-click on a real cell opens the menu. A negative row or column means the
            // click was outside a data cell. The row is selected before the menu is shown, because
            // the Opening and Delete handlers act on the grid's selected item rather than on the
            // clicked row.
            if (e.Buttons == MouseButtons.Alternate && e.Row >= 0 && e.Column >= 0)
            {
                dgv.SelectRow(e.Row);                
                menu.Show(this);
            }
        }
        #endregion
    }
}
