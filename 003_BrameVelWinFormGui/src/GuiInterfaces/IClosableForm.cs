/*
 * Lets a form report through OnFormClosed that it has closed.
 */
namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface IClosableForm
	{
		void OnFormClosed();
	}
}
