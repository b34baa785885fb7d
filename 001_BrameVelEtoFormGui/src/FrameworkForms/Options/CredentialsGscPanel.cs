/*
 * Shows the GSC tokens in a five-column grid and lets the user add, rename, delete and activate
 * them. The constructor builds the layout, creates the controller, adds the columns, creates the
 * context menu and sets localized texts, and only then wires the events. A primary click on the
 * pencil column starts in-place editing of the display name, which gridGsc_CellEdited ends and
 * saves. A primary click on the delete column asks for confirmation, removes the token and saves
 * AppState. A right click selects the row and offers a set-as-active menu, and BindData points the
 * grid at the token collection.
 */
#undef htmx

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Text;
    using Eto.Drawing;
    using Eto.Forms;
    using GridColumn = Eto.Forms.GridColumn;
    using BrameVel.EtoFormGui.Forms;
    using BrameVel.WinFormGui.FrameworkForms.Options;
    using BrameVel.WinFormGui.ObjectModel;
    using BrameVel.WinFormGui.Resources;

    public class CredentialsGscPanel : Panel, ICredentialsGscPanelView
    {
        #region Private fields ---------------------------------------------------------------------

        private CredentialsGscPanelController? controller;
        private readonly ContextMenu contextMenuStrip;
        private readonly ButtonMenuItem miSetAsActive;
        private readonly Command cmdSetAsActive;

        /// <summary>
        /// Holds the display name captured when editing starts, with null stored as an empty
        /// string. gridGsc_CellEdited compares the edited name against it and then resets it to
        /// null.
        /// </summary>
        private string? editedCellGscDisplayNameOldValue;
        private bool loaded;
        /// <summary>
        /// Holds the row being edited. It is kept in a field because EditDisplayName reads it
        /// inside a deferred callback.
        /// </summary>
        private int rowIndex;

        private GridView gridGsc = null!;
        private GridColumn colGscEMail = null!;
        private GridColumn colGscSelected = null!;
        private GridColumn colGscDisplayName = null!;
        private GridColumn colGscEdit = null!;
        private GridColumn colGscDelete = null!;
        private LinkButton lnkAddAccount = null!;
        #endregion Private fields ------------------------------------------------------------------

        #region Resources - Bitmaps ----------------------------------------------------------------

        /// <summary>
        /// These bitmaps are loaded once and shared by every instance of the panel. The Selected
        /// column shows imgSelected for a token whose Selected flag is set and imgEmpty for the
        /// others.
        /// </summary>
        private static readonly Bitmap imgSelected = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Default.png");
        private static readonly Bitmap imgEmpty = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");
        private static readonly Bitmap imgRename = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PencilTool.png");
        private static readonly Bitmap imgDelete = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete.png");

        #endregion Resources - Bitmaps

        #region Constructor and initialization -----------------------------------------------------

        public CredentialsGscPanel()
        {
            // InitializeComponent must run first, because it creates gridGsc and lnkAddAccount,
            // which the column setup, Translate and the event wiring below all dereference.
            InitializeComponent();
            this.controller = new CredentialsGscPanelController(this);

            // Header texts come from the resources registered for the WinForms CredentialsGscPanel
            // type. The order in which the columns are added fixes their indices: 0 e-mail, 1
            // marker, 2 display name, 3 edit, 4 delete. BeginEdit and SetCellContextMenu rely on
            // these indices.
            var resource = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.CredentialsGscPanel));
            //
            // colGscEMail
            //
            gridGsc.Columns.Add(colGscEMail = new GridColumn()
            {
                DataCell = new TextBoxCell("EMail"),
                HeaderText = resource.GetString("colGscEMail.HeaderText")!,
                Resizable = true,
                Editable = false,
                Width = 180
            });
            //
            // colGscSelected
            //
            gridGsc.Columns.Add(colGscSelected = new GridColumn()
            {
                DataCell = new ImageViewCell()
                {
                    Binding = Binding.Property<GscTokenHolder, Image?>(r => r.Selected ? imgSelected : imgEmpty),
                },
                HeaderText = resource.GetString("colGscSelected.HeaderText")!,
                Resizable = true,
                Editable = false,
                Width = 20
            });
            //
            // colGscDisplayName
            //
            gridGsc.Columns.Add(colGscDisplayName = new GridColumn()
            {
                DataCell = new TextBoxCell("DisplayName"),
                HeaderText = resource.GetString("colGscDisplayName.HeaderText")!,
                Resizable = true,
                Editable = false,
                Width = 180
            });
            //
            // colGscEdit
            //
            gridGsc.Columns.Add(colGscEdit = new GridColumn()
            {
                DataCell = new ImageViewCell()
                {
                    ImageInterpolation = ImageInterpolation.None,
                    Binding = Binding.Property<GscTokenHolder, Image?>(r => r.Selected ? imgRename : imgRename),
                },
                HeaderText = resource.GetString("colGscEdit.HeaderText")!,
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 20
            });
            //
            // colGscDelete
            //
            gridGsc.Columns.Add(colGscDelete = new GridColumn()
            {
                DataCell = new ImageViewCell()
                {
                    ImageInterpolation = ImageInterpolation.None,
                    Binding = Binding.Property<GscTokenHolder, Image?>(r => r.Selected ? imgDelete : imgDelete),
                },
                HeaderText = resource.GetString("colGscDelete.HeaderText")!,
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 20
            });

            this.cmdSetAsActive = new Command();
            this.contextMenuStrip = new ContextMenu();
            // The menu item runs through cmdSetAsActive, so Translate sets the text on both, and
            // clicks arrive through the command's Executed event.
            this.miSetAsActive = new ButtonMenuItem() { Command = this.cmdSetAsActive };
            

            // Translate must come after miSetAsActive and cmdSetAsActive are created above,
            // because it writes their texts.
            Translate();

            this.lnkAddAccount.Click += lnkAddAccount_LinkClicked;
            // CellClick is routed to gridGsc_CellMouseDown, which handles both the primary and the
            // alternate mouse button.
            this.gridGsc.CellClick += gridGsc_CellMouseDown;
            this.gridGsc.CellEdited += gridGsc_CellEdited;
            cmdSetAsActive.Executed += miSetAsActive_Click;
        }

        /// <summary>
        /// Places the add-account link, right-aligned and not stretched, above the grid, and the
        /// grid takes the remaining height.
        /// </summary>
        private void InitializeComponent()
        {
            this.Content = new StackLayout()
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(this.lnkAddAccount = new LinkButton(), HorizontalAlignment.Right, false),
                    new StackLayoutItem(this.gridGsc = new GridView(), true)
                }
            };
        }

        /// <summary>
        /// Ends an in-place rename. The display name column is made read-only again before the
        /// commit, and AppState is saved only when the new name differs from the captured old
        /// value, ignoring case. For example, old "Work" and new "work" compare equal, so nothing
        /// is saved. A null old value (stored as empty) and a null new name (read as empty) also
        /// skip the save.
        /// </summary>
        private void gridGsc_CellEdited(object? sender, GridViewCellEventArgs e)
        {
            colGscDisplayName.Editable = false;
            this.gridGsc.CommitEdit();

            var newDisplayName = ((GscTokenHolder)this.gridGsc.SelectedItem).DisplayName ?? String.Empty;
            if (String.Compare(this.editedCellGscDisplayNameOldValue, newDisplayName, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                TheApp.Instance.AppState.Save();
            }
            this.editedCellGscDisplayNameOldValue = null;
        }

        private void Translate()
        {
            var resource = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.CredentialsGscPanel));
            this.lnkAddAccount.Text = resource.GetString("lnkAddAccount.Text")!;
            this.miSetAsActive.Text = cmdSetAsActive.MenuText = resource.GetString("miSetAsActive.Text")!;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // controller.OnLoad runs only on the first load, even if the panel is loaded again
            // later.
            if (!this.loaded)
            {
                this.controller!.OnLoad();

                this.loaded = true;
            }
        }

        #endregion Constructor and initialization --------------------------------------------------

        #region Control Events ---------------------------------------------------------------------

        /// <summary>
        /// Adding an account is handed entirely to GwtOAuthForm.GetGwtAccessToken, and this handler
        /// does not refresh the grid itself.
        /// </summary>
        private void lnkAddAccount_LinkClicked(object? sender, EventArgs e)
        {
            GwtOAuthForm.GetGwtAccessToken(this, true);
        }

        private void gridGsc_CellMouseDown(object? sender, GridCellMouseEventArgs e)
        {
            // Negative row or column indices are ignored, so GetItemAt below is never called with
            // a negative row from this handler.
            if (e.Row < 0 || e.Column < 0)
            {
                return;
            }
            if (e.Buttons == MouseButtons.Primary)
            {

                // Columns are identified by reference to the column objects. A primary click on
                // any other column does nothing.
                bool displayNameIsEditable = Object.ReferenceEquals(e.GridColumn, this.colGscEdit);
                bool isActionColumnDelete = Object.ReferenceEquals(e.GridColumn, this.colGscDelete);

                if (displayNameIsEditable)
                {
                    EditDisplayName(e);
                }
                else if (isActionColumnDelete)
                {
                    DeleteRow(e);
                }
            }
            // secondary -> right click
            if (e.Buttons == MouseButtons.Alternate)
            {
                // The row is taken from the mouse location and selected first, so the
                // right-clicked row becomes the grid selection before the menu opens.
                int clickedRowIx = this.gridGsc.GetCellAt(e.Location).RowIndex;
                this.gridGsc.SelectRow(clickedRowIx);
                SetCellContextMenu(e, this.gridGsc, this.contextMenuStrip);
            }
        }

        /// <summary>
        /// Editing starts inside an AsyncInvoke callback rather than directly in the click handler.
        /// Column 2 is the display name column. The old value is read from the grid's selected
        /// item, not from rowIndex.
        /// </summary>
        private void EditDisplayName(GridCellMouseEventArgs e)
        {
            this.rowIndex = e.Row;
            Application.Instance.AsyncInvoke(() =>
            {
                this.colGscDisplayName.Editable = true;
                this.gridGsc.BeginEdit(rowIndex, 2);
                var newDisplayName = ((GscTokenHolder)this.gridGsc.SelectedItem).DisplayName;
                this.editedCellGscDisplayNameOldValue = newDisplayName;
                if (this.editedCellGscDisplayNameOldValue == null)
                {
                    this.editedCellGscDisplayNameOldValue = String.Empty;
                }
            });
        }

        /// <summary>
        /// Deletes the clicked token after a Yes/No warning whose default button is No. If the
        /// removed token was the active one and tokens remain, the token now at index 0 becomes
        /// active and the grid is redrawn to move the marker. For example, deleting the active
        /// second token of three activates the first. AppState is saved whenever the user confirms.
        /// </summary>
        private void DeleteRow(GridCellMouseEventArgs e)
        {
            GscTokenHolder? item = GetItemAt(e.Row);
            if (item == null) return;

            string message = String.Format(CultureInfo.CurrentCulture, Strings.OptionsConfirmGscAccountDeletion, item.EMail);
            // dialogResult starts as None and is set inside the callback. Any result other than
            // Yes, including None left by a callback that never ran, aborts the deletion.
            var dialogResult = DialogResult.None;
            EtoApp.Instance.ShowMessageBox(() => dialogResult = MessageBox.Show(this, message, Strings.MessageTitleWarning, MessageBoxButtons.YesNo, MessageBoxType.Warning, MessageBoxDefaultButton.No));

            if (dialogResult != DialogResult.Yes)
            {
                return;
            }

            var selected = item.Selected;

            var apiKeys = TheApp.Instance.AppState.ApiKeys;
            // The cast throws InvalidCastException if GscTokens is not an ObservableCollection.
            // Count is read after RemoveGscToken has run.
            var gscTokens = (ObservableCollection<GscTokenHolder>)apiKeys.GscTokens;
            apiKeys.RemoveGscToken(item);
            if (selected && gscTokens.Count > 0)
            {
                apiKeys.SetSelectedToken(gscTokens[0]);
                this.gridGsc.Invalidate();
            }

            TheApp.Instance.AppState.Save();
        }

        /// <summary>
        /// The menu is shown only for columns 0 to 2 (e-mail, marker and display name), so right
        /// clicks on the edit or delete column open nothing. The menu items are cleared and added
        /// again on every right click.
        /// </summary>
        protected void SetCellContextMenu(GridCellMouseEventArgs e, GridView grid, ContextMenu contextMenu)
        {
            if (e.Column > 2) return;

            GscTokenHolder? item = GetItemAt(e.Row);
            if (item == null) return;


            contextMenu.Items.Clear();
            var itemsForMenu = ChoseMenuItemsForItem(item);

            if (itemsForMenu.Count == 0)
            {
                return;
            }
            foreach (var button in itemsForMenu)
            {
                contextMenu.Items.Add(button);
            }

            contextMenu.Show(this);
        }

        /// <summary>
        /// Returns the set-as-active item, disabled when the token is already active, so the menu
        /// cannot re-activate the current token.
        /// </summary>
        private List<MenuItem> ChoseMenuItemsForItem(GscTokenHolder tok)
        {
            var itemsForMenu = new List<MenuItem>();

            itemsForMenu.Add(this.miSetAsActive);
            miSetAsActive.Enabled = !tok.Selected;

            return itemsForMenu;
        }

        /// <summary>
        /// Invalidate redraws the rows, so the Selected column's binding reads
        /// GscTokenHolder.Selected again and moves the marker image.
        /// </summary>
        private void miSetAsActive_Click(object sender, EventArgs e)
        {
            this.controller!.SetAsActive();
            this.gridGsc.Invalidate();
        }

        #endregion Control Events ------------------------------------------------------------------

        #region ICredentialsGscPanelView interface methods -----------------------------------------

        /// <summary>
        /// The grid is bound directly to the token collection. GetItemAt's cast to
        /// ObservableCollection holds only if GscTokens is one.
        /// </summary>
        public void BindData(ApiKeyHolder apiKeys)
        {
            gridGsc.DataStore = apiKeys.GscTokens;
        }

        public void RefreshGrid() => this.gridGsc.Invalidate();

        public GscTokenHolder? GetSelectedItem() => this.gridGsc.SelectedItem as GscTokenHolder;

        /// <summary>
        /// There is no range check here. An out-of-range index throws ArgumentOutOfRangeException
        /// from the collection, and a null DataStore (before BindData) throws on indexing.
        /// </summary>
        public GscTokenHolder? GetItemAt(int index) => ((ObservableCollection<GscTokenHolder>)this.gridGsc.DataStore)[index];

        /// <summary>
        /// Returns true only when the user chose Yes. None, left by a callback that did not run,
        /// counts as No.
        /// </summary>
        public bool ShowDeleteAccountConfirmation(string message, string title)
        {
            var dialogResult = DialogResult.None;
            EtoApp.Instance.ShowMessageBox(() => dialogResult = MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxType.Warning, MessageBoxDefaultButton.No));
            return dialogResult == DialogResult.Yes ? true : false;
        }

        #endregion ICredentialsGscPanelView interface methods --------------------------------------
    }
}
