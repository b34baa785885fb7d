/*
 * Options page that lists saved Grid customizations. The presenter adds grids to the list's data
 * source, reads them by index or by selection, and removes them. It also rebinds the list, toggles
 * the restore-default button and shows a centered label when the list is empty.
 */
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IGridCustomizationFormView : IOptionsForm
	{
		bool LabelEmptyGridsVisible { get; set; }

		void ListBoxGridsCustomizationsDataSourceAdd(Grid grid);
		void BindData();
		int ListBoxGridsCustomizationsCount();
		Grid GetListBoxGridsCustomizationsGrid(int index);
		Grid GetListBoxGridsCustomizationsSelectedItem();
		bool ListBoxGridsCustomizationsDataSourceRemove(Grid grid);
		bool ButtonRestoreDefaultEnabled { get; set; }
		bool IsDisposed { get; }
		void CenterXNoCustomizationsLabel();
	}
}
