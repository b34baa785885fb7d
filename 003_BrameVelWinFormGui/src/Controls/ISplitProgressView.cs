/*
 * Progress view with a settable controller and style, a maximum and current value, a percentage
 * display, a stop option, and access to the inner text progress bar.
 */
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Controls {
    public interface ISplitProgressView {
        SplitProgressController Controller { get; set;}
        void SetProgressStyle(SplitProgressController.ProgressStyle progressStyle);

        #region properties
        bool CanStopProcessing { get; set; }
        /// <summary>
        /// Percentage is a double, while SetMaximum and SetValue take ints.
        /// </summary>
        double Percentage { get; set; }
        bool ShowPercentageOnly { get; set; }
        #endregion

        void SetMaximum(int total);
        void SetValue(int current);
        void Hide();
        bool IsFormDisposed { get; }
        ITextProgressBarView GetTextProgerssBarView();
    }
}
