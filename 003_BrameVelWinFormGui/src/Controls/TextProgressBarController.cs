/*
 * Keeps a progress bar view and its caption in step. The value and maximum are stored here and
 * pushed to the view, either as a fraction through Percentage or as a count through SetValue.
 * BuildText formats them with an optional action prefix.
 */
using System;
using BrameVel.Spider.Events;
using System.Globalization;

namespace BrameVel.WinFormGui.Controls {
    public class TextProgressBarController {
        private ITextProgressBarView view;

        public string ActionText { get; set; }

        /// <summary>
        /// Defaults to 100 until SetMaximum or SetValue raises it.
        /// </summary>
        private int maximum = 100;

        public TextProgressBarController(ITextProgressBarView view) {
            this.view = view;
        }

        public bool ShowPercentageOnly { get; set; }

        public bool ShowDecimalValues { get; set; }

        public void SetMaximum(int top) {
            maximum = top;
            view.Maximum = top;
        }

        public int GetMaximum() {
            return maximum;
        }

        private double percentage = 0;

        public double Percentage {
            get {
                return percentage;
            }

            // The value is a fraction of the maximum. Example: with maximum 200, 0.5 gives 100,
            // while 1.2 gives 240, which is clamped to 200. The fraction itself is stored
            // unclamped, and the cast truncates.
            set {
                double d = value;

                percentage = d;
                int top = GetMaximum();
                int tmpVal = (int)(top * d);
                if (tmpVal > top) {
                    tmpVal = top;
                }

                currValue = tmpVal;
                view.SetValue(tmpVal);
            }
        }

        int currValue = 0;

        public string BuildText() {
            double perc = percentage;

            string actTxt = string.Empty;
            if (!string.IsNullOrEmpty(ActionText)) {
                actTxt = ActionText + " ";
            }

            if (ShowPercentageOnly) {
                // Example: action "Load" at 0.256 gives "Load 26%", or "Load 25.6%" with decimals.
                // Otherwise the text reads "Load 51 / 200 (25.6%)".
                string format180 = ShowDecimalValues ? "{1}{0:0.0%}" : "{1}{0:0%}";
                return string.Format(CultureInfo.CurrentCulture, format180, perc, actTxt);
            } else {
                string format = ShowDecimalValues ? "{3}{0} / {1} ({2:0.##%})" : "{3}{0} / {1} ({2:0.#%})";
                return string.Format(CultureInfo.CurrentCulture, format, currValue, maximum, perc, actTxt);
            }
        }

        /// <summary>
        /// A value above the maximum raises the maximum to match, so the percentage reads 100%. A
        /// zero maximum yields 0 instead of dividing by zero.
        /// </summary>
        public void SetValue(int current) {
            if (GetMaximum() < current) {
                SetMaximum(current);
            }

            currValue = current;
            int top = GetMaximum();
            percentage = top > 0 ? (double)current / top : 0;
            view.SetValue(current);
        }

        #region IDisposed
        public bool IsFormDisposed { get { return view.IsFormDisposed; } }
        #endregion
    }

    /// <summary>
    /// Value type that groups crawl timings with page, request and queue counters.
    /// </summary>
    public struct TimeDescriptor {
        public TimeSpan RealTime { get; set; }
        public TimeSpan CrawlDelay { get; set; }
        public TimeSpan SimulatedCrawlDelay { get; set; }
        public int FetchedPages { get; set; }
        public int TotalHttpRequests { get; set; }
        public int QueuedUrls { get; set; }
        public int MaxRequests { get; set; }
    }
}
