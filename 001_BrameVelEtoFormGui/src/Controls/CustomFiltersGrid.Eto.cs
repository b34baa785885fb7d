/*
 * Wraps a DataGridViewExView that lists custom filters by name. SetCustomFilters binds a list as
 * the grid's data store. Single clicks on data rows raise CustomFilterSelectionChanged and double
 * clicks raise CustomFilterSelected, after which handlers read SelectedCustomFilter or
 * SelectedCustomFilterIndex. Code can also set the selection by matching a filter against the
 * bound rows.
 */
using Eto.Forms;
using System;
using System.Collections.Generic;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
    public class CustomFiltersGrid : Panel
    {
        GridColumnEx colName;
        ContextMenu contextMenu;
        DataGridViewExView dgvCustomFilters;

        internal DataGridViewExView Grid
        {
            get
            {
                return dgvCustomFilters;
            }
        }

        public CustomFiltersGrid()
        {
            // Runs first because it creates dgvCustomFilters, which the column setup and event
            // wiring below use.
            InitializeComponent();
            contextMenu = new ContextMenu();

            #region Grid

            colName = new GridColumnEx<CustomFilter>
            {
                Name = nameof(colName),
                DataCell = new TextBoxCell { Binding = Binding.Property<CustomFilter, string>(r => r.Name), TextAlignment = TextAlignment.Center },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 140
            };
            dgvCustomFilters.AddPickColumn<CustomFilter>(colName,
                               typeof(BrameVel.WinFormGui.Controls.CustomFiltersGrid), true, true, true,
                               x => x.Name, typeof(string), true,
                               TextAlignment.Center);

            #endregion // Grid

            #region Events

            dgvCustomFilters.CellClick += dgvCustomFilters_CellClick;
            dgvCustomFilters.CellDoubleClick += dgvCustomFilters_CellDoubleClick;
            #endregion // Events
        }

        public void ClearSelection()
        { }

        /// <summary>
        /// Returns null when nothing is selected or the selected item is not a CustomFilter.
        /// </summary>
        public CustomFilter SelectedCustomFilter
        {
            get
            {
                object val = dgvCustomFilters.SelectedItem;
                if (val == null)
                {
                    return null;
                }

                return val as CustomFilter;
            }
            // Searches the bound list, which must be an IList<CustomFilter> set through
            // SetCustomFilters, for the first row equal to the value by Equals and selects it;
            // when none matches, the current selection stays.
            set
            {
                int idx = -1;
                CustomFilter cf = null;
                for (int i = 0; i < ((IList<CustomFilter>)dgvCustomFilters.DataStore).Count; i++)
                {
                    cf = dgvCustomFilters.GetRow<CustomFilter>(i);
                    if (cf != null && cf.Equals(value))
                    {
                        idx = i;
                        break;
                    }
                }

                if (idx > -1)
                {
                    dgvCustomFilters.SelectRow(idx);
                }
            }
        }

        public int SelectedCustomFilterIndex
        {
            get
            {
                return dgvCustomFilters.SelectedRow;
            }
        }

        public void SetCustomFilters(IList<CustomFilter> customFilters)
        {
            dgvCustomFilters.DataStore = customFilters;
        }

        #region Events
        /// <summary>
        /// Negative row numbers are not data rows, so no event is raised for them.
        /// </summary>
        void dgvCustomFilters_CellClick(object sender, GridCellMouseEventArgs e)
        {
            if (e.Row < 0)
            {
                return;
            }

            OnCustomFilterSelectionChanged();
        }

        void dgvCustomFilters_CellDoubleClick(object sender, GridCellMouseEventArgs e)
        {
            if (e.Row < 0)
            {
                return;
            }

            OnCustomFilterSelected();
        }
        #endregion // Events

        #region Protected methods
        public event EventHandler<EventArgs> CustomFilterSelected;
        public event EventHandler<EventArgs> CustomFilterSelectionChanged;
        /// <summary>
        /// Both raisers send this control as sender with empty arguments, so handlers must read the
        /// selection from the control itself.
        /// </summary>
        protected virtual void OnCustomFilterSelected()
        {
            if (CustomFilterSelected != null)
            {
                CustomFilterSelected(this, EventArgs.Empty);
            }
        }
        protected virtual void OnCustomFilterSelectionChanged()
        {
            if (CustomFilterSelectionChanged != null)
            {
                CustomFilterSelectionChanged(this, EventArgs.Empty);
            }
        }
        #endregion // Protected methods

        /// <summary>
        /// The grid stretches to fill the panel, with its pick columns hidden.
        /// </summary>
        private void InitializeComponent()
        {
            Content =
                new StackLayout
                {
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Stretch,

                    Items =
                    {
                        new StackLayoutItem
                        {
                            Control = dgvCustomFilters = new DataGridViewExView {ShowPickColumns = false},
                            Expand = true
                        }
                    }
                };
        }
    }
}
