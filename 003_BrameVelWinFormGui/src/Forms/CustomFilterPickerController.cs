using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Picks a saved custom filter: the list and the filter to preselect are kept until the view
    /// loads, and OK is enabled only while a filter is selected.
    /// </summary>
    public class CustomFilterPickerController
    {
        private readonly ICustomFilterPickerView view;
        private IList<CustomFilter> customFilters;
        private CustomFilter selectedCustomFilter;

        public CustomFilterPickerController(ICustomFilterPickerView view)
        {
            this.view = view;
        }

        public void SetCustomFilters(IList<CustomFilter> customFilters)
        {
            this.customFilters = customFilters;
        }

        public void SetSelectedCustomFilter(CustomFilter customFilter)
        {
            selectedCustomFilter = customFilter;
        }

        public void OnLoad()
        {
            view.SetCustomFiltersInt(customFilters);
            if (selectedCustomFilter != null)
            {
                view.SelectedCustomFilter = selectedCustomFilter;
            }
            else
            {
                view.ClearSelection();
            }
            CustomFilterSelectionChanged();
        }

        public void CustomFilterSelectionChanged()
        {
            view.BtnOKEnabled = view.SelectedCustomFilter != null;
        }
    }
}
