/*
 * Exposes a settable view-switcher controller and nothing else.
 */
namespace BrameVel.WinFormGui.Controls
{
    public interface IViewSwitcher
    {
        ViewSwitcherController Controller { get; set; }
    }
}
