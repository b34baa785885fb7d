/*
 * Text progress bar view: the maximum is write-only, the value is set and read through methods,
 * and the action text is settable.
 */
using System;

namespace BrameVel.WinFormGui.Controls {
    public interface ITextProgressBarView {
        TextProgressBarController Controller { get; set; }
        int Maximum { set; }
        void SetValue(int fetched);
        int GetValue();
        bool ShowPercentageOnly { get; }
        bool IsFormDisposed { get; }
        String ActionText { get; set; }
    }
}
