/*
 * Lets the user pick which columns of a DataGridViewExView are shown, in a dialog whose rows match
 * the grid's columns one for one. BindSource fills the observable model from the grid's
 * PickColumns. Each model item's row index is used directly as an index into the grid's Columns,
 * so both must keep the same order. A toggle changes the grid column's Visible at once and then
 * calls the controller's FireColumnVisibilityChanged, so the Controller property must be set
 * before any toggle. On Mac the change comes from each row checkbox's CheckedChanged; elsewhere it
 * comes from a mouse-down on the visibility cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using BrameVel.BL;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Forms
{
    public class GridColumsChoserDialog : Eto.Forms.Dialog, IGridColumsChoserDialogView
    {
        private GridColumsChoserDialogController controller;

        private DataGridViewExView colGrid;

        /// <summary>
        /// Visibility of every grid column when the dialog was built, indexed like colGrid.Columns;
        /// the Undo button writes these values back.
        /// </summary>
        List<bool> initialValues;

        private Eto.Forms.GridColumn colVisible;

        private Eto.Forms.GridView dataGrid;

        private Eto.Forms.Button btnRestoreDefaults;

        /// <summary>
        /// Rows of the dialog's grid; because the collection is observable, the Clear and Add calls
        /// in BindSource update the bound GridView.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<GridColumsChoserDataItem> model = new System.Collections.ObjectModel.ObservableCollection<GridColumsChoserDataItem>();

        public GridColumsChoserDialog(DataGridViewExView colGrid)
        {
            // Must run first, because it creates dataGrid and the three buttons that the rest of
            // the constructor configures and wires.
            InitializeComponent();
            this.colGrid = colGrid;
            this.Icon = Eto.Drawing.Icon.FromResource("BrameVel.EtoFormGui.Images.TableHS.ico");

            // Looks up localized strings under this type's name, so every key read below must
            // exist in the resources for GridColumsChoserDialog.
            ResourceManager resources = new ResourceManager(typeof(GridColumsChoserDialog));
            this.Title = resources.GetString("$this.Text");

           
            // On Mac the stock text cells are used, so rows of mandatory (ReadOnly) columns are
            // grayed here through cell formatting.
            if (Platform.IsMac)
            {
                dataGrid.CellFormatting += (sender, e) =>
                {
                    var itemm = e.Item as GridColumsChoserDataItem;
                    if (itemm.ReadOnly)
                        e.ForegroundColor = Eto.Drawing.Colors.Gray;
                };
            }

            // The visibility column; dataGrid_MouseDown compares against this field to tell clicks
            // on it apart from clicks on the text columns.
            dataGrid.Columns.Add(colVisible = new Eto.Forms.GridColumn()
            {
                DataCell = new CheckBoxCustomCell(colGrid, this),
                HeaderText = resources.GetString("colVisible.HeaderText"),
                Resizable = false,
                Editable = true,
                Width = 50
            });


            // Mac gets a plain TextBoxCell bound by property name; other platforms get a label
            // cell that shows Text because its flag is true.
            dataGrid.Columns.Add(new Eto.Forms.GridColumn()
                {
                    DataCell = Platform.IsMac ? (Eto.Forms.Cell)new Eto.Forms.TextBoxCell("Text") : new TextBoxCustomCell(true),
                    HeaderText = resources.GetString("colText.HeaderText"),
                    Resizable = true,
                });


            dataGrid.Columns.Add(new Eto.Forms.GridColumn()
                {
                    DataCell = Platform.IsMac ? (Eto.Forms.Cell)new Eto.Forms.TextBoxCell("Description") : new TextBoxCustomCell(false),
                    HeaderText = resources.GetString("colDescription.HeaderText"),
                    Resizable = true,
                });

            AbortButton.Text = resources.GetString("btnUndo.Text");
            DefaultButton.Text = resources.GetString("btnOK.Text");
            btnRestoreDefaults.Text = resources.GetString("btnRestoreDefaults.Text");

            // The grid stays empty until BindSource fills the model.
            dataGrid.DataStore = model;

            dataGrid.MouseDown += dataGrid_MouseDown;

            DefaultButton.Click += DefaultButton_Click;
            btnRestoreDefaults.Click += btnRestoreDefaults_Click;
            AbortButton.Click += AbortButton_Click;

            // Snapshot taken once, before any toggle; for example, columns shown, hidden and shown
            // give [true, false, true], which Undo restores.
            initialValues = new List<bool>();
            for (int i = 0; i < colGrid.Columns.Count; i++)
            {
                initialValues.Add(colGrid.Columns[i].Visible);
            }

            this.Load += GridColumsChoserDialog_Load;
        }



        private void GridColumsChoserDialog_Load(object sender, EventArgs e)
        {
            // Stops the user from shrinking the dialog below the size it opened at.
            MinimumSize = Size; 
        }

        private void dataGrid_MouseDown(object sender, Eto.Forms.MouseEventArgs e)
        {
            // On Mac toggling goes through the checkbox's own CheckedChanged handler instead.
            if (Platform.IsMac)
                return;
            Eto.Forms.GridCell cellAt = dataGrid.GetCellAt(e.Location);


            var itemm = cellAt.Item as GridColumsChoserDataItem;

            // Rows of mandatory columns can't be toggled, and a click that hits no row item is
            // ignored.
            if (itemm is null || itemm.ReadOnly)
                return;

            if(cellAt.Column == colVisible)
            {
                ToggleColumn(cellAt.RowIndex);
            }

           
        }

        /// <summary>
        /// Rebuilds the rows from PickColumns. A row is ReadOnly when its column is in
        /// MandatoryColumns, and a null MandatoryColumns leaves every row editable. The argument
        /// must be a DataGridViewExView, because the cast result is used without a check.
        /// </summary>
        public void BindSource(WinFormGui.Controls.IDataGridViewExView colGrid)
        {
            var gridView = colGrid as DataGridViewExView;
            model.Clear();
            foreach (var m in gridView.PickColumns)
            {
                model.Add(new GridColumsChoserDataItem(
                    m.Column.Visible,
                    gridView.MandatoryColumns != null && gridView.MandatoryColumns.Contains(m.Column),
                    m.Text,
                    m.GetToolTip())
                );
             }
        }

        /// <summary>
        /// Stays Cancel unless the OK button sets it to Ok.
        /// </summary>
        private Eto.Forms.DialogResult result = Eto.Forms.DialogResult.Cancel;

        public Eto.Forms.DialogResult DialogResult
        {
            get { return result; }
            set { result = value; }
        }

        private void DefaultButton_Click(object sender, EventArgs e)
        {
            DialogResult = Eto.Forms.DialogResult.Ok;

            Close();
        }


       

        /// <summary>
        /// Restores every grid column's visibility from the snapshot taken in the constructor,
        /// matched by index, then closes.
        /// </summary>
        private void AbortButton_Click(object sender, EventArgs e)
        {

            for (var i = 0; i < colGrid.Columns.Count; i++)
            {              
               colGrid.Columns[i].Visible = initialValues[i];
            }

            DialogResult = Eto.Forms.DialogResult.Ok;

            Close();
        }

        /// <summary>
        /// Shows the grid's column of the row if hidden, hides it if shown: what a click on the
        /// row's visibility cell does.
        /// </summary>
        public void ToggleColumn(int row)
        {
            // Reads the grid column rather than the model, so the toggle follows the grid's
            // current state.
            var newValue = !colGrid.Columns[row].Visible;
            colGrid.Columns[row].Visible = newValue;
            // Only on WPF is the model row updated and redrawn here; the controller is notified on
            // every platform.
            if (Platform.IsWpf)
            {
                model[row].Visible = newValue;
                dataGrid.ReloadData(row);
            }

            controller.FireColumnVisibilityChanged();
        }

        private void btnRestoreDefaults_Click(object sender, EventArgs e)
        {
            // For each column, the code asks the grid for its initial visibility, sets it on both
            // the model row and the grid column, and redraws that row. The controller is notified
            // once, after the loop.
            for (var i = 0; i < colGrid.Columns.Count; i++)
            {
                var newValue = colGrid.InitialColumnVisibility(colGrid.Columns[i]);
                model[i].Visible = newValue;
                colGrid.Columns[i].Visible = newValue;
                dataGrid.ReloadData(i);

            }
            controller.FireColumnVisibilityChanged();
        }



        /// <summary>
        /// The setter casts, so assigning an IController that isn't a
        /// GridColumsChoserDialogController throws InvalidCastException.
        /// </summary>
        public WinFormGui.Forms.IController Controller
        {
            get
            {
                return controller;
            }
            set
            {
                controller = (GridColumsChoserDialogController)value;
            }
        }


            #region UI construction

        /// <summary>
        /// Lays out the grid above a button row: Restore Defaults on the left, then Undo before OK
        /// on Mac and OK before Undo elsewhere, separated by a 12-pixel label.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "";
            Width = 550;
            Height = 300;
            Resizable = true;

            this.DefaultButton = new Eto.Forms.Button();
            this.AbortButton = new Eto.Forms.Button();
            btnRestoreDefaults = new Eto.Forms.Button();

            var buttonsPanel = new Eto.Forms.StackLayout
            {
                Orientation = Eto.Forms.Orientation.Horizontal,
                Padding = new Eto.Drawing.Padding(0, 12, 0, 0),
                Items =
                {
                    btnRestoreDefaults,
                    null,
                    Platform.IsMac ? AbortButton : DefaultButton,
                    new Eto.Forms.Label { Width = 12 },
                    Platform.IsMac ? DefaultButton : AbortButton,
                }
            };

            this.Content = new Eto.Forms.StackLayout
            {
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                Padding = CommonUIHelper.DefaultBorderPadding,
                Items =
                {
                    new Eto.Forms.StackLayoutItem
                    {
                        Control = new Eto.Forms.StackLayout
                        {
                            HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                            Items =
                            {
                                new Eto.Forms.StackLayoutItem
                                {
                                    Control = dataGrid = new Eto.Forms.GridView(),
                                    Expand = true
                                }
                            }
                        },
                        VerticalAlignment = Eto.Forms.VerticalAlignment.Stretch,
                        Expand = true
                    },
                    new Eto.Forms.StackLayoutItem
                    {
                        Control = buttonsPanel,
                        HorizontalAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                        Expand = false
                    }
                }
            };
        }

        #endregion



        /// <summary>
        /// One dialog row. Text, Description and ReadOnly are fixed at construction; only Visible
        /// can change, and it raises PropertyChanged so bound cells can refresh.
        /// </summary>
        public class GridColumsChoserDataItem : System.ComponentModel.INotifyPropertyChanged
        {

            private bool visible;

            public bool ReadOnly { get; private set; }

            public string Text { get; private set; }

            public string Description { get; private set; }

            public GridColumsChoserDataItem(bool visible, bool readOnly, string text, string descr)
            {
                this.visible = visible;
                ReadOnly = readOnly;
                Text = text;
                Description = descr;
            }


            public bool Visible
            {
                get
                {
                    return visible;
                }

                set
                {
                    this.visible = value;
                    OnPropertyChanged("Visible");
                }
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged(string propertyName)
            {
                // Copied to a local so that a handler removed between the null check and the call
                // cannot lead to calling null.
                var handler = PropertyChanged;
                if (handler != null)
                {


                    handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }


        }


        /// <summary>
        /// Checkbox cell for the visibility column; it keeps the target grid and the dialog so that
        /// a checkbox change on Mac can update the grid column and reach the controller.
        /// </summary>
        public class CheckBoxCustomCell : Eto.Forms.CustomCell
        {

            private DataGridViewExView grid;
            private GridColumsChoserDialog gridColumsChoserDialog;
            /// <summary>
            /// False while OnConfigureCell sets Checked from the model, so ShowHideColumn ignores
            /// that programmatic change instead of treating it as a user toggle.
            /// </summary>
            bool processEvents;

            public CheckBoxCustomCell(DataGridViewExView grid, GridColumsChoserDialog gridColumsChoserDialog)
            {
                this.grid = grid;
                this.gridColumsChoserDialog = gridColumsChoserDialog;
            }

            protected override Eto.Forms.Control OnCreateCell(Eto.Forms.CellEventArgs args)
            {
                var chb = new Eto.Forms.CheckBox() { };

                var container = new Eto.Forms.StackLayout()
                {                   
                    HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Center,
                    Items = {

                    new Eto.Forms.StackLayoutItem
                    {
                       Control = chb,
                       Expand = false

                    }
                }
                };
                // Only Mac listens to the checkbox itself; other platforms toggle through the
                // dialog's dataGrid_MouseDown.
                if (Platform.IsMac)
                {
                    chb.CheckedChanged += (sender, e) =>
                    {
                        var cb = (Eto.Forms.CheckBox)sender;
                        ShowHideColumn(cb.Tag is int ? (int)cb.Tag : -1, cb.Checked.HasValue ? cb.Checked.Value : false);
                    };
                }
                return container;
            }


            protected override void OnConfigureCell(Eto.Forms.CellEventArgs args, Eto.Forms.Control control)
            {
                // Called to populate this cell in a table with items (rows) and columns.
                Eto.Forms.StackLayout container = (Eto.Forms.StackLayout)control;
                // The checkbox is the only item of the layout built in OnCreateCell.
                Eto.Forms.CheckBox chb = container.Items[0].Control as Eto.Forms.CheckBox;

                var itemm = args.Item as GridColumsChoserDataItem;

                processEvents = false;
                chb.Checked = itemm.Visible;
                processEvents = true;

                // Mandatory columns get a disabled checkbox.
                chb.Enabled = !itemm.ReadOnly;

                // On Mac the row is kept in Tag for the CheckedChanged handler set in OnCreateCell;
                // a null Checked counts as hidden.
                if (Platform.IsMac)
                {
                    chb.Tag = args.Row;
                }

                base.OnConfigureCell(args, control);
            }

            /// <summary>
            /// Applies a checkbox change. It is ignored during OnConfigureCell, for row -1, or when
            /// the grid column already has that visibility, so re-syncing a cell does not notify
            /// the controller again.
            /// </summary>
            private void ShowHideColumn(int row, bool visible)
            {
                if (!processEvents)
                    return;               

                if (row != -1 &&  grid.Columns[row].Visible != visible)
                {
                   if (Platform.IsWpf)
                    {
                        // dont bother, event generated when registered
                        return;
                    }
                    // The dialog's Controller must already be set, because it is cast and called
                    // right after this.
                    grid.Columns[row].Visible = visible;                  
                    ((GridColumsChoserDialogController)gridColumsChoserDialog.Controller).FireColumnVisibilityChanged();
                }


            }
        }


        /// <summary>
        /// Read-only label cell that shows a row's Text when isTitle is true and its Description
        /// otherwise.
        /// </summary>
        public class TextBoxCustomCell : Eto.Forms.CustomCell
        {

            bool isTitle;
            public TextBoxCustomCell(bool isTitle)
            {
                this.isTitle = isTitle;

            }

            protected override Eto.Forms.Control OnCreateCell(Eto.Forms.CellEventArgs args)
            {
                var tb = new Eto.Forms.Label() { };


                var container = new Eto.Forms.StackLayout()
                {
                    HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Left,
                    Items = {

                    new Eto.Forms.StackLayoutItem
                    {
                        Control = tb,
                         Expand= false
                    }
                }
                };
                return container;
            }

            protected override void OnConfigureCell(Eto.Forms.CellEventArgs args, Eto.Forms.Control control)
            {
                base.OnConfigureCell(args, control);
                // Called to populate this cell in a table with items (rows) and columns.
                Eto.Forms.StackLayout container = (Eto.Forms.StackLayout)control;
                Eto.Forms.Label lbl = container.Items[0].Control as Eto.Forms.Label;

                // The binding is one-way because rows are never edited through this cell.
                lbl.TextBinding.BindDataContext<GridColumsChoserDataItem>((m => isTitle ? m.Text : m.Description), Eto.Forms.DualBindingMode.OneWay);

                // Without an item the enabled state is left unchanged.
                if (args.Item is null)
                    return;

                var itemm = args.Item as GridColumsChoserDataItem;

                var readOnly = itemm.ReadOnly;
                lbl.Enabled = !readOnly;


                if (Platform.IsMac)
                {
                    lbl.TextColor = readOnly ? Eto.Drawing.SystemColors.DisabledText : Eto.Drawing.SystemColors.ControlText;
                }

            }
        }


    }



}
