/*
 * Defines a custom-filter picker view: a filter list, a selection read as an object or an index,
 * and an OK button the controller toggles.
 */
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Forms
{
	public interface ICustomFilterPickerView
	{
		void SetCustomFiltersInt(IList<CustomFilter> customFilters);
		bool BtnOKEnabled { set; }
		CustomFilter SelectedCustomFilter { get; set; }
		int SelectedCustomFilterIndex { get; }
		void ClearSelection();
	}
}
