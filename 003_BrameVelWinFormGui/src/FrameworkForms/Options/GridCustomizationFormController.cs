/*
 * Lists the saved grid customizations in the view's list box and lets the user remove them one at
 * a time. UpdateState writes back whatever is left in the list, so a removed grid loses its
 * customization when UpdateState runs.
 */
using System.Collections.Generic;
using System.Linq;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The grids whose columns the user customized (AppState.Grids); restoring one's default
    /// drops its customization.
    /// </summary>
    public class GridCustomizationFormController
    {
        private readonly IGridCustomizationFormView view;

        public GridCustomizationFormController(IGridCustomizationFormView view)
        {
            this.view = view;
        }

        public bool IsDirty { get; private set; }

        public void OnLoad()
        {
            // A null Grids list is read as no customizations, which leaves the list empty and
            // shows the empty label.
            foreach (Grid grid in TheApp.Instance.AppState.Grids ?? new List<Grid>())
            {
                view.ListBoxGridsCustomizationsDataSourceAdd(grid);
            }
            view.BindData();
            view.LabelEmptyGridsVisible = view.ListBoxGridsCustomizationsCount() == 0;
            view.ButtonRestoreDefaultEnabled = false;
        }

        public void ListBoxGridsCustomizations_SelectedIndexChanged()
        {
            view.ButtonRestoreDefaultEnabled = view.GetListBoxGridsCustomizationsSelectedItem() != null;
        }

        public void RestoreDefault()
        {
            Grid grid = view.GetListBoxGridsCustomizationsSelectedItem();
            // The page becomes dirty only if the view really removed the item. The button then
            // stays off until the next selection change.
            if (grid != null && view.ListBoxGridsCustomizationsDataSourceRemove(grid))
            {
                IsDirty = true;
                view.ButtonRestoreDefaultEnabled = false;
            }
        }

        public void UpdateState(AppState appState)
        {
            // The list is rebuilt from the view by index, so the stored order follows the list
            // box. For example, three grids with one removed store two.
            appState.Grids = Enumerable.Range(0, view.ListBoxGridsCustomizationsCount()).Select(view.GetListBoxGridsCustomizationsGrid).ToList();
        }
    }
}
