using BrameVel.WinFormGui.Forms;

namespace BrameVel.WinFormGui.FrameworkForms
{
    /// <summary>
    /// The dialog choosing the project to work with; its controller registers itself through
    /// Controller.
    /// </summary>
    public interface IStartProjectFormView : IView
    {
    }
}
