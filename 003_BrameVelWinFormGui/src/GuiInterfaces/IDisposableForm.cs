/*
 * Makes the standard Dispose(bool disposing) pattern method public, so code outside the form can
 * call it.
 */
namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface IDisposableForm
	{
		void Dispose(bool disposing);
	}
}
