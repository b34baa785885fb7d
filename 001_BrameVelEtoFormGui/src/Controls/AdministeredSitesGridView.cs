/*
 * Shows the administered sites in a grid panel with columns for base URL, a validity icon, last
 * verification method, expiry date and notes. Two more image columns act as edit and delete
 * buttons. The constructor builds the inner grid through InitializeComponent before it defines the
 * columns, because each column is registered on that grid. A click on the edit column starts
 * editing the notes cell and stores its earlier text in editedCellOldValue. grid_CellEdited
 * compares the edited text with that value and saves the application state only when they differ,
 * while deleting asks for confirmation and removes the site from the application's collection.
 */
using System;
using System.Collections.Generic;
using Eto.Forms;
using GridColumn = Eto.Forms.GridColumn;
using Eto.Drawing;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.BL;
using BrameVel.BL.Sites;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;

namespace BrameVel.EtoFormGui.Controls
{
    public class AdministeredSitesGridView : Panel
    {
        /// <summary>
        /// Static bitmaps are loaded once from embedded resources and shared by every instance. The
        /// image-cell bindings return these same objects for each row.
        /// </summary>
        private static readonly Bitmap imgVerified = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Complete.png");
        private static readonly Bitmap imgNotVerified = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Warning.png");
        private static readonly Bitmap imgEditNotes = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PencilTool.png");
        private static readonly Bitmap imgDeleteRow = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete.png");
        /// <summary>
        /// Holds the Notes text captured when editing starts from the pencil icon. It is cleared
        /// back to null after each notes edit ends.
        /// </summary>
        private string editedCellOldValue;
        private DataGridViewEx.DataGridViewExView grid;

        internal DataGridViewEx.DataGridViewExView Grid
        {
            get { return grid; }
        }

        private DataGridViewEx.GridColumnEx colBaseUrl;
        private DataGridViewEx.GridColumnEx colValid;
        private DataGridViewEx.GridColumnEx colLastVerifiedWith;
        private DataGridViewEx.GridColumnEx colExpire;
        private DataGridViewEx.GridColumnEx colNotes;
        private DataGridViewEx.GridColumnEx colEditNotes;
        private DataGridViewEx.GridColumnEx colDeleteRow;
        /// <summary>
        /// This menu is reused across right-clicks, and its items are rebuilt on each click.
        /// </summary>
        private ContextMenu contextMenu;

        public AdministeredSitesGridView()
        {
            // This must run first: grid is assigned inside InitializeComponent, and every column
            // setup below calls grid.AddPickColumn.
            InitializeComponent();

            #region Setuj kolone
            contextMenu = new ContextMenu();

            // Each column is created and then passed to AddPickColumn together with the WinForms
            // control type, visibility flags, a value getter and a data type.
            colBaseUrl = new GridColumnEx<AdministeredSite>() { Name = "colBaseUrl", DataCell = new TextBoxCell() { Binding = Binding.Property<AdministeredSite, string>(r => r.BaseUrl), TextAlignment = TextAlignment.Left }, Editable = false, AutoSize = false, Sortable = true, Width = 140 };
            grid.AddPickColumn<AdministeredSite>(colBaseUrl, typeof(BrameVel.WinFormGui.Controls.AdministeredSitesGridView), isSelected: true, isVisible: true, showPickControl: true,
                GetDataProperty: x => x.BaseUrl, DataType: typeof(string), numericOrdering: true, alignment: TextAlignment.Left);
            // The validity column shows an icon from GetBitmapForValid instead of text, and it is
            // registered as not visible.
            colValid = new GridColumnEx<AdministeredSite>() { Name = "colValid", DataCell = new ImageViewCell() { Binding = Binding.Property<AdministeredSite, Image>(r => GetBitmapForValid(r)) }, Editable = false, AutoSize = false, Sortable = false, Width = 80 };
            grid.AddPickColumn<AdministeredSite>(colValid, typeof(BrameVel.WinFormGui.Controls.AdministeredSitesGridView), isSelected: true, isVisible: false, showPickControl: true,
                GetDataProperty: x => x.NotExpired(), DataType: typeof(string), numericOrdering: true);
            colLastVerifiedWith = new GridColumnEx<AdministeredSite>() { Name = "colLastVerifiedWith", DataCell = new TextBoxCell() { Binding = Binding.Property<AdministeredSite, string>(r => GetLastVerifiedWith(r)), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 100 };
            grid.AddPickColumn<AdministeredSite>(colLastVerifiedWith, typeof(BrameVel.WinFormGui.Controls.AdministeredSitesGridView), isSelected: true, isVisible: true, showPickControl: true,
                GetDataProperty: x => GetLastVerifiedWith(x), DataType: typeof(string), numericOrdering: true, alignment: TextAlignment.Center);
            // The cell shows the expiry as a short date string, but the pick-column getter passes
            // the raw DateTime with DataType DateTime.
            colExpire = new GridColumnEx<AdministeredSite>() { Name = "colExpire", DataCell = new TextBoxCell() { Binding = Binding.Property<AdministeredSite, string>(r => BrameVel.WinFormGui.Helpers.FormatHelper.GetShortDateString(r.Expire)), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 100 };
            grid.AddPickColumn<AdministeredSite>(colExpire, typeof(BrameVel.WinFormGui.Controls.AdministeredSitesGridView), isSelected: true, isVisible: true, showPickControl: true,
                GetDataProperty: x => x.Expire, DataType: typeof(DateTime), numericOrdering: true, alignment: TextAlignment.Center);
            // This is the only editable column. Edits write into Notes through the binding and are
            // handled in grid_CellEdited.
            colNotes = new GridColumnEx<AdministeredSite>() { Name = "colNotes", DataCell = new TextBoxCell() { Binding = Binding.Property<AdministeredSite, string>(r => r.Notes), TextAlignment = TextAlignment.Left }, Editable = true, AutoSize = false, Sortable = true, Width = 140 }; ;
            grid.AddPickColumn<AdministeredSite>(colNotes, typeof(BrameVel.WinFormGui.Controls.AdministeredSitesGridView), isSelected: true, isVisible: true, showPickControl: true,
                GetDataProperty: x => x.Notes, DataType: typeof(string), numericOrdering: true, alignment: TextAlignment.Left);
            // The edit and delete columns show a fixed icon in every row and work as buttons.
            // grid_CellClick recognises them by comparing references with these fields.
            colEditNotes = new GridColumnEx() { Name = "colEditNotes", DataCell = new ImageViewCell() { Binding = Binding.Property<AdministeredSite, Image>(r => GetBitmapForEditNotes(r)) }, Editable = false, AutoSize = false, Sortable = false, Width = 20 };
            grid.AddPickColumn<AdministeredSite>(colEditNotes, typeof(BrameVel.WinFormGui.Controls.AdministeredSitesGridView), isSelected: false, isVisible: false, showPickControl: true,
                GetDataProperty: x => string.Empty, DataType: typeof(string), numericOrdering: true);
            colDeleteRow = new GridColumnEx() { Name = "colDeleteRow", DataCell = new ImageViewCell() { Binding = Binding.Property<AdministeredSite, Image>(r => GetBitmapForDeleteRow(r)) }, Editable = false, AutoSize = false, Sortable = false, Width = 20 };
            grid.AddPickColumn<AdministeredSite>(colDeleteRow, typeof(BrameVel.WinFormGui.Controls.AdministeredSitesGridView), isSelected: false, isVisible: false, showPickControl: true,
                GetDataProperty: x => string.Empty, DataType: typeof(string), numericOrdering: true);

            // An empty list is assigned, so no column is listed as mandatory.
            grid.MandatoryColumns = new List<object>();
            #endregion

            grid.CellClick += new EventHandler<GridCellMouseEventArgs>(grid_CellClick);
            grid.CellEdited += new EventHandler<GridViewCellEventArgs>(grid_CellEdited);
            grid.CellFormatting += new EventHandler<GridCellFormatEventArgs>(grid_CellFormatting);
            grid.RightMouseButtonClicked += new EventHandler(grid_RightMouseButtonClicked);
        }

        void grid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            // The menu is cleared first so that items from earlier clicks don't pile up. Null
            // entries from GetContextMenuItems become separators.
            contextMenu.Items.Clear();
            foreach (var item in grid.GetContextMenuItems())
            {
                if (item == null)
                {
                    contextMenu.Items.AddSeparator();
                    continue;
                }
                contextMenu.Items.Add(item);
            }

            this.contextMenu.Show(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        private void grid_CellClick(object sender, GridCellMouseEventArgs e)
        {
            // Clicks with a negative row or column index are ignored before any column test.
            if (e.Row < 0) { return; }
            if (e.Column < 0) { return; }

            bool isTheEditColumn = (e.GridColumn == this.colEditNotes);
            bool isTheDeleteColumn = (e.GridColumn == this.colDeleteRow);
            if (isTheEditColumn)
            {
                EditNotes(e);
                return;
            }
            if (isTheDeleteColumn)
            {
                DeleteRow(e);
            }
        }

        /// <summary>
        /// Notes is read before BeginEdit so the old text is captured before any change. A null
        /// value is stored as an empty string, and grid_CellEdited also turns null into empty, so a
        /// null-to-empty edit compares equal and does not save.
        /// </summary>
        private void EditNotes(GridCellMouseEventArgs e)
        {
            var rowItem = e.Item as AdministeredSite;
            string oldValue = rowItem.Notes;
            // The notes column index is looked up at call time, so it follows the current column
            // order.
            grid.BeginEdit(e.Row, grid.Columns.IndexOf(this.colNotes));
            this.editedCellOldValue = oldValue;
            if (this.editedCellOldValue == null)
            {
                this.editedCellOldValue = string.Empty;
            }
        }

        private void DeleteRow(GridCellMouseEventArgs e)
        {
            var rowItem = e.Item as AdministeredSite;
            if (rowItem == null)
            {
                return;
            }
            string message = string.Format(WinFormGui.Resources.Strings.ConfirmAdministeredSiteDeletion, rowItem.BaseUrl);
            DialogResult dialogResult = DialogResult.None;
            // The lambda sets the captured dialogResult. Any result other than Yes, including the
            // initial None, cancels the deletion.
            EtoApp.Instance.ShowMessageBox(() => dialogResult = MessageBox.Show(this, message,
                WinFormGui.Resources.Strings.MessageTitleWarning, MessageBoxButtons.YesNo, MessageBoxType.Warning, MessageBoxDefaultButton.No));
            bool confirmed = DialogResult.Yes == dialogResult;
            if (!confirmed) { return; }

            // The site is removed from the application-wide collection, not from the grid
            // directly.
            WinFormGui.ObjectModel.TheApp.Instance.AdministeredSites.Remove(rowItem);
        }

        private void grid_CellEdited(object sender, GridViewCellEventArgs e)
        {
            // Only completed edits on data cells of the notes column go on to the comparison.
            if ((e.Row < 0) || (e.Column < 0))
            {
                return;
            }

            if (e.GridColumn != this.colNotes) { return; }
            if (e.Item == null) { return; }

            var rowItem = e.Item as AdministeredSite;
            string newValue = rowItem.Notes;
            if (newValue == null) { newValue = string.Empty; }
            // The comparison ignores case under the invariant culture, so changing "abc" to "ABC"
            // gives 0 and nothing is saved. If the edit started without the pencil icon,
            // editedCellOldValue is null, which compares unequal to any string, including an empty
            // one, so the state is saved.
            if (string.Compare(editedCellOldValue, newValue, StringComparison.InvariantCultureIgnoreCase) != 0)
            { // Dacă s-a schimbat textul în celula Notes, salvez datele.
                WinFormGui.ObjectModel.TheApp.Instance.AppState.Save();
            }
            // The baseline is reset so a later edit does not compare against this one.
            this.editedCellOldValue = null;
        }

        void grid_CellFormatting(object sender, GridCellFormatEventArgs e)
        {
            // Row -1 is skipped, so only data rows are coloured.
            if (e.Row == -1) { return; }

            var site = e.Item as AdministeredSite;
            // Expiry is checked against the current local time on each formatting pass, so a row
            // turns red at the first repaint after its Expire time.
            if (site != null && site.IsExpired(System.DateTime.Now))
            {
                e.ForegroundColor = Eto.Drawing.Colors.Red;
            }
        }

        internal void SetDataSource(IAdministeredSiteCollection<AdministeredSite> datasource)
        {
            // The "as" cast leaves DataStore null for any collection that is not an
            // ObjectModel.AdministeredSiteCollection.
            this.grid.DataStore = datasource as ObjectModel.AdministeredSiteCollection;
        }

        private Bitmap GetBitmapForValid(AdministeredSite site)
        {
            // The icon depends only on NotExpired, not on whether a verification happened.
            return site.NotExpired() ? imgVerified : imgNotVerified;
        }
        private Bitmap GetBitmapForEditNotes(AdministeredSite site)
        {
            return imgEditNotes;
        }
        private Bitmap GetBitmapForDeleteRow(AdministeredSite site)
        {
            return imgDeleteRow;
        }

        private string GetLastVerifiedWith(AdministeredSite site)
        {
            // The enum value is wrapped to get its localized description. The same text feeds both
            // the cell binding and the pick-column getter.
            var verifiedWith = new BrameVel.WinFormGui.Helpers.EnumViewModel<VerifiedWith>(site.LastVerifiedWith);
            return verifiedWith.LocalizedDescription;
        }

        /// <summary>
        /// The panel's content is a single grid that stretches to fill it, with pick columns
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.Content = new StackLayout()
            {
                Items =
                {
                    new StackLayoutItem()
                    {
                        Control = this.grid = new DataGridViewEx.DataGridViewExView ()
                        {
                            ShowPickColumns = false,
                        },
                        VerticalAlignment = VerticalAlignment.Stretch,
                        Expand = true
                    }
                },
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch
            };
        }

    }
}
