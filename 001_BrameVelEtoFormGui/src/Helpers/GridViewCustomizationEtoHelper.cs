/*
 * Stores the column layout of a grid view in the application state and restores it. Init attaches
 * at most one helper to each view instance. The helper applies the first saved profile when the
 * hosting panel loads, and rewrites that profile after each change to a column's visibility. Grids
 * are matched by name without regard to case, and the whole app state is saved after each rewrite.
 * Nothing is written until a column's visibility has changed at least once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.WinFormGui.ObjectModel;
using Eto.Forms;
using Grid = BrameVel.WinFormGui.ObjectModel.Grid;
using GridColumn = BrameVel.WinFormGui.ObjectModel.GridColumn;

namespace BrameVel.EtoFormGui.Helpers
{
    /// <summary>
    /// Helps to save settings of grids.
    /// </summary>
    internal class GridViewCustomizationEtoHelper
    {
        private const string CustomProfileName = "Custom";

        /// <summary>
        /// Static and keyed by view instance, so a second Init for the same view keeps the first
        /// helper with its panel and name.
        /// </summary>
        private static readonly IDictionary<DataGridViewExView, GridViewCustomizationEtoHelper> cache =
            new Dictionary<DataGridViewExView, GridViewCustomizationEtoHelper>();

        private Panel form;
        private DataGridViewExView dataGrid;
        private string dataGridName;
        /// <summary>
        /// Only a visibility change sets this; until then SaveGridProfile returns without writing
        /// anything.
        /// </summary>
        private bool gridHasBeenCustomized = false;

        public static void Init(Panel form, DataGridViewExView dataGrid, string dataGridName)
        {
            GridViewCustomizationEtoHelper helper = null;

            if (!cache.TryGetValue(dataGrid, out helper))
            {
                cache.Add(dataGrid, new GridViewCustomizationEtoHelper(form, dataGrid, dataGridName));
            }
        }

        protected GridViewCustomizationEtoHelper(Panel form, DataGridViewExView dataGrid, string dataGridName)
        {
            this.form = form;
            this.dataGrid = dataGrid;
            this.dataGridName = dataGridName;
            RegisterEvents();
        }

        private void RegisterEvents()
        {
            form.Load += form_Load;
            dataGrid.ColumnVisibilityChanged += dataGrid_ColumnVisibilityChanged;
        }

        private void dataGrid_ColumnVisibilityChanged(object sender, EventArgs e)
        {
            gridHasBeenCustomized = true;
            SaveGridProfile();
        }

        private void form_Load(object sender, EventArgs e)
        {
            ApplyGridProfile();
        }
        private void dataGrid_ExtraColumnsAdded(object sender, EventArgs e)
        {
            ApplyGridProfile();
        }
        #region Load...

        /// <summary>
        /// Loads the profile.
        /// </summary>
        protected virtual void ApplyGridProfile()
        {
            var grids = WinFormGui.ObjectModel.TheApp.Instance.AppState.Grids;
            // With no saved grids, the columns keep the layout they were built with.
            if (grids == null || grids.Count == 0)
                return;

            var grid = grids.Where(g => String.Compare(g.GridName, dataGridName, StringComparison.InvariantCultureIgnoreCase) == 0).FirstOrDefault();
            if (grid == null || grid.GridProfiles == null || grid.GridProfiles.Count == 0)
                return;

            // Only the first profile is read, which is the same profile SaveGridProfile writes.
            var gridColumns = grid.GridProfiles[0].GridColumns;

            if (gridColumns == null || gridColumns.Count == 0)
                return;

            foreach (var gridColumn in gridColumns)
            {
                // A saved column is skipped when no view column has exactly that name.
                var dataGridViewColumn = dataGrid.Columns.Where(x => ((GridColumnEx)x).Name == gridColumn.ColumnName).FirstOrDefault() as GridColumnEx;
                if (dataGridViewColumn == null)
                    continue;

                // A saved visible flag is always applied, but a saved hidden flag is ignored for
                // mandatory columns, so a stored profile cannot hide a mandatory column.
                if (gridColumn.IsColumnVisible || (!gridColumn.IsColumnVisible && !dataGrid.MandatoryColumns.Contains(dataGridViewColumn)))
                {
                    dataGridViewColumn.Visible = gridColumn.IsColumnVisible;
                }
                // An out-of-range saved index is ignored: with 5 columns, a stored DisplayIndex of
                // 7 leaves the column where it is, while a stored 3 moves it.
                if (gridColumn.DisplayIndex < dataGrid.Columns.Count)
                {
                    dataGridViewColumn.DisplayIndex = gridColumn.DisplayIndex;
                }
            }
        }

        #endregion

        #region Save...

        /// <summary>
        /// Saves the profile.
        /// </summary>
        protected virtual void SaveGridProfile()
        {
            if (!gridHasBeenCustomized)
                return;

            var appState = WinFormGui.ObjectModel.TheApp.Instance.AppState;
            var grids = appState.Grids;
            var grid = (Grid)null;
            // With no grid list yet, a new list holding a default grid for this name is created.
            // Otherwise the grid is looked up, and if it is missing it is created and appended
            // below.
            if (grids == null)
            {
                appState.Grids = new List<Grid>();
                grid = CreateDefaultGrid();
                appState.Grids.Add(grid);
            }
            else
            {
                grid = grids.Where(g => String.Compare(g.GridName, dataGridName, StringComparison.InvariantCultureIgnoreCase) == 0).FirstOrDefault();
            }
            if (grid == null)
            {
                grid = CreateDefaultGrid();
                appState.Grids.Add(grid);
            }

            // Makes sure a first profile named Custom exists, so the index 0 used below is always
            // present.
            if (grid.GridProfiles == null || grid.GridProfiles.Count == 0)
            {
                grid.GridProfiles = new List<GridProfile>() { new GridProfile() { GridPrifileName = CustomProfileName } };
            }
            var gridColumns = grid.GridProfiles[0].GridColumns;
            if (gridColumns == null)
            {
                gridColumns = new List<GridColumn>();
                grid.GridProfiles[0].GridColumns = gridColumns;
            }

            // Every view column is written: existing entries (matched ignoring case) are updated,
            // new ones are appended, and entries for columns no longer in the view stay in place.
            foreach (GridColumnEx dataGridViewColumn in dataGrid.Columns)
            {
                GridColumn gridColumn = gridColumns.Find(gc => String.Compare(gc.ColumnName, dataGridViewColumn.Name, StringComparison.InvariantCultureIgnoreCase) == 0);
                if (gridColumn == null)
                {
                    gridColumn = new GridColumn();
                    gridColumns.Add(gridColumn);
                }

                gridColumn.IsColumnVisible = dataGridViewColumn.Visible;
                gridColumn.DisplayIndex = dataGridViewColumn.DisplayIndex;
                gridColumn.ColumnName = dataGridViewColumn.Name;
            }
            // Persists the whole app state, not only this grid.
            appState.Save();
        }

        private Grid CreateDefaultGrid()
        {
            return new Grid
                {
                    GridName = dataGridName,
                    GridProfiles = new List<GridProfile>() { new GridProfile() { GridPrifileName = CustomProfileName } }
                };
        }

        #endregion
    }
}
