/*
 * Index tab form contract that adds access to its session header, view switcher and site tree
 * sub-views.
 */
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
    public interface IViewIndexFormView : ITabFormView, IView, GuiInterfaces.ICloseView
    {
        ISessionHeadDescriptorView GetSessionHeadDescriptorView();
        IViewSwitcher GetViewSwitcherView();
        ISiteTreeView GetSiteTreeView();
    }
}
