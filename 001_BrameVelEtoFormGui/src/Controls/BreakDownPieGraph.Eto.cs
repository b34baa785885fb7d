/*
 * Draws a pie chart of a distribution breakdown inside an Eto panel by passing slices to an
 * embedded PieChartViewer. The viewer is created in InitializeComponent, and the public display
 * properties read and write it directly. Callers first supply label and title callbacks through
 * SetParameters. They then hand over data with SetDistributionBreakdown, which stores it and calls
 * GraphBreakDown. That method clears the viewer, sets the title, adds one slice per top item
 * through AddSlice and refreshes, reading the parameters' callbacks as it goes, which is why
 * SetParameters has to come first.
 */
using Eto.Forms;
using System;
using System.Globalization;
using BrameVel.BL.Breakdown;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Controls
{
    public class BreakDownPieGraph<K, T> : Panel
    {
        protected DistributionBreakdown<K, T> breakDown = null;
        protected PieChartParameters<K, T> parameters = null;
        /// <summary>
        /// Slice palette indexed by slice position modulo its length, so with these ten colours the
        /// eleventh slice (index 10) starts again at Blue.
        /// </summary>
        private static Eto.Drawing.Color[] colors = 
        { 
            Eto.Drawing.Colors.Blue, Eto.Drawing.Colors.Red, Eto.Drawing.Colors.Green, Eto.Drawing.Colors.Yellow, Eto.Drawing.Colors.Brown, 
            Eto.Drawing.Colors.Olive, Eto.Drawing.Colors.Orange, Eto.Drawing.Colors.Pink, Eto.Drawing.Colors.Purple, Eto.Drawing.Colors.Gray 
        };
        /// <summary>
        /// Labels longer than maxLen characters are shortened by TruncateIfNeeded to exactly
        /// maxLen, with ell in the middle.
        /// </summary>
        private const int maxLen = 24;
        private const string ell = "...";
        private PieChartViewer zgc;

        /// <summary>
        /// Minimum gap between the pie and the control's edge; the constructor sets it to 30.
        /// </summary>
        public int MinDistanceFromBorder
        {
            get
            {
                return zgc.MinDistanceFromBorder;
            }
            set
            {
                zgc.MinDistanceFromBorder = value;
            }
        }
        public bool ConnectLabels
        {
            get
            {
                return zgc.ConnectLabels;
            }
            set
            {
                zgc.ConnectLabels = value;
            }
        }
        public bool VerticallyAlignLabels
        {
            get
            {
                return zgc.VerticallyAlignLabels;
            }
            set
            {
                zgc.VerticallyAlignLabels = value;
            }
        }
        public bool DoNotOverlapLabels
        {
            get
            {
                return zgc.DoNotOverlapLabels;
            }
            set
            {
                zgc.DoNotOverlapLabels = value;
            }
        }
        public bool UseValues
        {
            get
            {
                return zgc.UseValues;
            }
            set
            {
                zgc.UseValues = value;
            }
        }

        /// <summary>
        /// Keeps the caller's object itself and fills in missing empty-value and others labels on
        /// that same object from the resource strings, so the caller sees those defaults
        /// afterwards. A null argument throws ArgumentNullException.
        /// </summary>
        public void SetParameters(PieChartParameters<K, T> parameters)
        {
            this.parameters = parameters;
            if (this.parameters == null)
            {
                throw new ArgumentNullException();
            }
            if (this.parameters.EmptyLabelFunc == null)
            {
                this.parameters.EmptyLabelFunc = () => Strings.BreakDownPieGraph_NoValue;
            }
            if (this.parameters.OthersLabelFunc == null)
            {
                this.parameters.OthersLabelFunc = () => Strings.BreakDownPieGraph_Others;
            }
        }

        public bool ShowLegend
        {
            get
            {
                return zgc.ShowLegend;
            }
            set
            {
                zgc.ShowLegend = value;
            }
        }
        public LegendPositionEnum LegendPosition
        {
            get
            {
                return zgc.LegendPosition;
            }
            set
            {
                zgc.LegendPosition = value;
            }
        }

        /// <summary>
        /// InitializeComponent must run first because it creates the viewer that the following
        /// settings write to; the label font is 9 points on macOS and 8 elsewhere.
        /// </summary>
        public BreakDownPieGraph()
        {
            InitializeComponent();
            zgc.MinDistanceFromBorder = 30;
            zgc.LabelFont = Eto.Drawing.SystemFonts.Label(base.Platform.IsMac ? 9 : 8);
        }

        public void SetDistributionBreakdown(DistributionBreakdown<K, T> breakDown)
        {
            this.breakDown = breakDown;
            GraphBreakDown();
        }
        /// <summary>
        /// Rebuilds the chart from the current breakDown and parameters; a missing breakdown or one
        /// with no items leaves an empty chart that still carries the title.
        /// </summary>
        public void GraphBreakDown()
        {
            zgc.Clear();
            if (parameters.TitleFunc != null)
            {
                zgc.Title = parameters.TitleFunc();
            }

            if (breakDown == null || breakDown.AllItems.Count == 0)
            {
                zgc.Refresh();
                return;
            }
            // Colour and displacement follow the loop index, so a slice skipped by AddSlice still
            // uses up its colour; only the first top item is pulled out from the pie, by 0.2.
            for (int i = 0; i < breakDown.TopItems.Count; i++)
            {
                DistributionBreakdown<K, T>.AggregatedItem<K, T> item = breakDown.TopItems[i];
                Eto.Drawing.Color col = colors[i % colors.Length];

                double displ = (i == 0) ? 0.2 : 0;

                AddSlice(item, col, displ);
            }
            zgc.Refresh();
        }

        /// <summary>
        /// Slices are sized by the item's count, not its percentage. Percent goes through the
        /// percent format, which multiplies by 100: label Home, count 5 and Percent 0.25 give 'Home
        /// 5 (25%)', and 0.256 gives '25.6%'.
        /// </summary>
        private void AddSlice(DistributionBreakdown<K, T>.AggregatedItem<K, T> item, Eto.Drawing.Color color, double displacement)
        {
            int count = item.Count;
            if (count <= 0)
            {
                return;
            }
            decimal perc = item.Percent;

            string lbl;
            if (item.IsOthers)
            {
                lbl = parameters.OthersLabelFunc();
            }
            else
            {
                string lblx = item.Name;
                if (parameters.LabelFunc != null)
                {
                    lblx = parameters.LabelFunc(item.Key);
                }
                // A custom LabelFunc overrides the item name. A label that ends up null or empty
                // falls back to the empty label.
                lbl = lblx == null ? null : TruncateIfNeeded(lblx);

                if (string.IsNullOrEmpty(lbl))
                {
                    lbl = parameters.EmptyLabelFunc();
                }
            }
            string lb = string.Format(CultureInfo.CurrentCulture, "{0} {1} ({2:0.#%})", lbl, count, perc);
            zgc.AddPieSlice(count, color, lb);
        }

        /// <summary>
        /// Keeps both ends of a long label: par is (24 - 3) / 2 = 10, so a 30-character label
        /// becomes its first 10 characters, '...', and its last 11, 24 characters in all.
        /// </summary>
        private string TruncateIfNeeded(string lbl)
        {
            if (lbl.Length > maxLen)
            {
                int par = (maxLen - ell.Length) / 2;
                return lbl.Substring(0, par) + ell + lbl.Substring(lbl.Length - par - 1);
            }
            return lbl;
        }

        private void InitializeComponent()
        {
            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,

                Items =
                {
                    new StackLayoutItem{ Control = zgc = new PieChartViewer(true), Expand = true }
                }
            };
        }
    }
}
