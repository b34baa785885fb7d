/*
 * Controller side of closing: a request to close the form and a notification once it has closed.
 */
namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface ICloseController
	{
		void CloseForm();
		void OnFormClosed();
	}
}
