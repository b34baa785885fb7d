/*
 * View side of closing: close or dispose the form, and ask whether it, or something it holds, is
 * disposed.
 */
namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface ICloseView
	{
		void CloseForm();
		void DisposeForm();
		bool IsFormDisposed { get; }
		bool IsSomethingDisposed();
	}
}
