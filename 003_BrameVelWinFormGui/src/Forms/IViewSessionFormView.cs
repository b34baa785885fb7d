/*
 * Session tab form contract that adds its session header, site tree and view switcher sub-views.
 */
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
    public interface IViewSessionFormView : ITabFormView, IView, GuiInterfaces.ICloseView
    {
        ISessionHeadDescriptorView GetSessionHeadDescriptorView();

        ISiteTreeView GetSiteTreeView();

        IViewSwitcher GetViewSwitcherView();
	}
}
