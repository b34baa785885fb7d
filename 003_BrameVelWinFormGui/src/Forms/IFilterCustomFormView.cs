/*
 * Defines a custom-filter editor. The controller adds and removes filters, replaces one by index,
 * binds the chosen filter to the controls and validates the name field. It inherits the tab, view
 * and close contracts.
 */
using System;
using System.Collections;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Forms
{
	public interface IFilterCustomFormView : ITabFormView, IView, GuiInterfaces.ICloseView
	{
		void RemoveFilter(CustomFilter filter);
		void AddFilter(CustomFilter filter);
		int FiltersCount();
		string FormText { get; set; }
		void EnableDisableButtons();
		void ShowMessageBoxError(string message, string title);
		void ShowMessageBoxWarning(string message, string title);
		Nullable<bool> ShowShowMessageBoxYesNoCancel(string message, string title);
		void SetTxtFilterNameErrorProvider(string message);
		void ValidateForm();
		void BindCustomFilterToUI(CustomFilter customFilter);
		bool ProcessEvents { set; }
		IList CustomFilters { get; set; }
		string ApplyFilterButtonText { get; }
		void SetCustomFilter(int idx, CustomFilter filter);

		/// <summary>
		/// Returns the chosen filter and its index through out parameters.
		/// </summary>
		bool ShowCustomFilterPicker(out CustomFilter selectedCustomFilter, out int selectedCustomFilterIndex);
		Controls.CustomFiltersEditorController GetcustomFiltersEditorController();
	}
}
