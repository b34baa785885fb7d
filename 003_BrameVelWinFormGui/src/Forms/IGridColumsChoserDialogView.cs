/*
 * Defines a dialog that binds a grid's columns so the user can choose among them.
 */
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
	public interface IGridColumsChoserDialogView : IView
	{
		void BindSource(IDataGridViewExView colGrid);
	}
}
