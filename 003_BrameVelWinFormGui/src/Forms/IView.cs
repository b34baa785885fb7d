/*
 * Gives a view a settable IController, so a controller and a view can be linked after both exist.
 */
namespace BrameVel.WinFormGui.Forms
{
    public interface IView
    {
        IController Controller { get; set; }
    }
}
