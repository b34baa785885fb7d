/*
 * Crawl dialog contract. The pause, resume and stop buttons are enabled separately. Sub-views are
 * handed out for the session header, site tree, progress bar, recording status overlay and view
 * switcher. GiveMeMorePower takes an Action to run.
 */
using BrameVel.WinFormGui.Controls;
using System;

namespace BrameVel.WinFormGui.Forms
{
    public interface ISiteFetcherDialogView : IView, GuiInterfaces.ICloseView
    {
        void SetEnableButtonPause(bool value);
        void SetEnableButtonResume(bool value);
        void SetEnableButtonStop(bool value);
        void ShowWarningMessageBox(string caption, string message);
        void ShowHandMessageBox(string caption, string message);
        ISessionHeadDescriptorView GetSessionHeadDescriptorView();
        ISiteTreeView GetSiteTreeView();
        ITextProgressBarView GetCrawlTextProgressBarView();
        IOverlayRecStatusView GetOverlayRecStatusView();
        IViewSwitcher GetViewSwitcherView();
        bool ViewSwitcherEnabled { set; }

        bool ShowCrawlLimitReachedForm();

        void GiveMeMorePower(Action action);
    }
}
