/*
 * Base contract shared by the tabbed forms. It covers the UI SynchronizationContext, load and
 * localization hooks, a split progress view with its created, disposed and collapse state, cursor
 * switching, the tab title, abort, and flags for surviving a project change and for auto-hiding
 * side panes.
 */
using System.Threading;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
    public interface ITabFormView
    {
        SynchronizationContext UIContext { get; }

        void OnTabFormLoad();

        void RefreshLocalizedContent();

        ISplitProgressView GetTextProgressBarView();

        bool IsFormHandleCreated { get; }

        void SetSplitterVisible(bool visible);

        bool IsSplitProgressCreated { get; }

        bool IsSplitProgressDisposed { get; }

        bool IsSplitProgressPanel2Collapsed { set; }

        void SetWaitCursor();

        void SetDefaultCursor();

        string TabTitle { get; set; }

        void Abort();

        bool ShouldIBeActivated(object parameter);

        bool CanSurvivePrjChange { get; }

        bool AutoHideRightPanes { get; }

        bool AutoHideBottomPanes { get; }

        void ProgressBarGone();
    }
}
