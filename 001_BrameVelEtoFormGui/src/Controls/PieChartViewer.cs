/*
 * Wraps a pie chart control, chosen as 3D or flat at construction, in a panel that forwards its
 * chart settings and turns mouse input into chart changes. A primary-button drag rotates the chart
 * one degree per event and direction, and a Shift drag changes the chart's border distances.
 * MouseDown stores the drag origin that MouseMove compares against and then updates. A right click
 * relabels a context menu and shows it; the menu copies the rendered chart image to the clipboard
 * or saves it as a PNG file.
 */
using System;
using Eto.Forms;
using Eto.Drawing;
using System.IO;
using BrameVel.WinFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.EtoFormGui.Controls
{
    public class PieChartViewer : Panel
    {
        /// <summary>
        /// Last pointer position in chart coordinates; MouseDown sets it and each primary-button
        /// MouseMove overwrites it, so deltas are always per event.
        /// </summary>
        private PointF prevLocation;
        /// <summary>
        /// Read by InitializeComponent to pick the chart implementation, so it must be assigned
        /// before that call.
        /// </summary>
        private bool _3d;
        /// <summary>
        /// Created in InitializeComponent; every forwarding member below dereferences it.
        /// </summary>
        private IPieChart pieChart1;
        private ContextMenu contextMenuStrip1;
        private MenuItem tsmiCopyImage;
        private MenuItem tsmiPrintImage;
        private MenuItem tsmiSaveImageAs;

        public IPieChart PieChart
        {
            get { return pieChart1; }
        }

        public PieChartViewer(bool _3d = true)
        {
            this._3d = _3d;
            // Must run before any use of pieChart1 below, because it is what creates the chart.
            this.InitializeComponent();

            this.contextMenuStrip1 = new ContextMenu();
            this.contextMenuStrip1.Items.Add(tsmiCopyImage = new ButtonMenuItem());

            this.contextMenuStrip1.Items.Add(tsmiSaveImageAs = new ButtonMenuItem());

            tsmiCopyImage.Click += tsmiCopyImage_Click;
            tsmiSaveImageAs.Click += tsmiSaveImageAs_Click;

            // Starting rotation, which the drag handler then moves one degree per step.
            pieChart1.InitialAngle = -45;

            pieChart1.MouseDown += pieChart1_MouseDown;
            pieChart1.MouseMove += pieChart1_MouseMove;
            pieChart1.MouseUp += pieChart1_MouseUp;
            pieChart1.ToolTip = string.Format("{0}, {1}.",
                                           BrameVel.WinFormGui.Resources.Strings.DragToRotate,
                                           BrameVel.WinFormGui.Resources.Strings.UseShiftToZoom);
        }

        /// <summary>
        /// Write-only and forwards straight to the chart.
        /// </summary>
        public float SliceRelativeHeight
        {
            set
            {
                pieChart1.SliceRelativeHeight = value;
            }
        }

        public LegendPositionEnum LegendPosition
        {
            get
            {
                return pieChart1.LegendPosition;
            }

            set
            {
                pieChart1.LegendPosition = value;
            }
        }

        public void Clear()
        {
            pieChart1.Clear();
        }

        public int MinDistanceFromBorder
        {
            get
            {
                return pieChart1.MinDistanceFromBorder;
            }

            set
            {
                pieChart1.MinDistanceFromBorder = value;
            }
        }

        public float NormalizedDistanceFromBorder
        {
            get
            {
                return pieChart1.NormalizedDistanceFromBorder;
            }

            set
            {
                pieChart1.NormalizedDistanceFromBorder = value;
            }
        }

        public bool ConnectLabels
        {
            get
            {
                return pieChart1.ConnectLabels;
            }

            set
            {
                pieChart1.ConnectLabels = value;
            }
        }

        public bool VerticallyAlignLabels
        {
            get
            {
                return pieChart1.VerticallyAlignLabels;
            }

            set
            {
                pieChart1.VerticallyAlignLabels = value;
            }
        }

        public bool DoNotOverlapLabels
        {
            get
            {
                return pieChart1.DoNotOverlapLabels;
            }

            set
            {
                pieChart1.DoNotOverlapLabels = value;
            }
        }

        public bool UseValues
        {
            get
            {
                return pieChart1.UseValues;
            }

            set
            {
                pieChart1.UseValues = value;
            }
        }

        /// <summary>
        /// Hides the panel's Refresh with new, so callers typed as Panel or Control do not reach
        /// this redraw of the chart.
        /// </summary>
        public new void Refresh()
        {
            pieChart1.Refresh();
        }

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            pieChart1.ToolTip = string.Format("{0}, {1}.",
                                           BrameVel.WinFormGui.Resources.Strings.DragToRotate,
                                           BrameVel.WinFormGui.Resources.Strings.UseShiftToZoom);
        }

        private void pieChart1_MouseUp(object sender, MouseEventArgs e)
        {
            this.pieChart1.Cursor = Eto.Forms.Cursors.Default;
        }

        /// <summary>
        /// Splits the chart at its centre into four quadrants and uses a different sign table in
        /// each, so a drag around the centre turns consistently. Only the sign of each delta
        /// counts: every axis that moved adds or subtracts exactly 1, so a diagonal move can change
        /// the angle by 2 or cancel out. Example, upper-right quadrant, move of (+3, +2): angle +1
        /// +1 = +2; the same move in the lower-right gives -1 +1 = 0.
        /// </summary>
        private void pieChart1_MouseMove(object sender, MouseEventArgs e)
        {
            // Exact match, so a drag with the primary plus another button is ignored and
            // prevLocation is not updated.
            if (e.Buttons == MouseButtons.Primary)
            {
                float x = e.Location.X;
                float y = e.Location.Y;

                float deltaX = x - this.prevLocation.X;
                float deltaY = y - this.prevLocation.Y;

                // The cast comes before the division, so the split is an integer: a width of 301
                // gives 150.
                int halfPieChartWidth = (int)pieChart1.Width / 2;
                int halfPieChartHeight = (int)pieChart1.Height / 2;

                // Exact equality, so Shift combined with Ctrl or Alt falls into the rotate branch
                // instead.
                bool shift = e.Modifiers == Keys.Shift;                      

                // Upper-right, since y grows downward. With Shift, a move left or down raises both
                // border distances, and otherwise a move right or up lowers them; the first
                // matching test wins and a zero move changes nothing.
                if ((x >= halfPieChartWidth) && (y < halfPieChartHeight))
                {
                    if (shift)
                    {
                        // Goes through this class's properties, so each step changes
                        // MinDistanceFromBorder by 1 and NormalizedDistanceFromBorder by 0.01
                        // together.
                        if (deltaX < 0 || deltaY > 0)
                        {
                            this.MinDistanceFromBorder++;
                            this.NormalizedDistanceFromBorder += 0.01f;
                        }
                        else if (deltaX > 0 || deltaY < 0)
                        {
                            this.MinDistanceFromBorder--;
                            this.NormalizedDistanceFromBorder -= 0.01f;
                        }
                    }
                    else
                    {
                        if (deltaX > 0)
                        {
                            pieChart1.InitialAngle += 1;
                        }
                        if (deltaX < 0)
                        {
                            pieChart1.InitialAngle -= 1;
                        }
                        if (deltaY > 0)
                        {
                            pieChart1.InitialAngle += 1;
                        }
                        if (deltaY < 0)
                        {
                            pieChart1.InitialAngle -= 1;
                        }
                    }
                }
                else if ((x >= halfPieChartWidth) && (y >= halfPieChartHeight))
                {
                    if (shift)
                    {
                        if (deltaX < 0 || deltaY < 0)
                        {
                            this.MinDistanceFromBorder++;
                            this.NormalizedDistanceFromBorder += 0.01f;
                        }
                        else if (deltaX > 0 || deltaY > 0)
                        {
                            this.MinDistanceFromBorder--;
                            this.NormalizedDistanceFromBorder -= 0.01f;
                        }
                    }
                    else
                    {
                        if (deltaX > 0)
                        {
                            pieChart1.InitialAngle -= 1;
                        }
                        if (deltaX < 0)
                        {
                            pieChart1.InitialAngle += 1;
                        }
                        if (deltaY > 0)
                        {
                            pieChart1.InitialAngle += 1;
                        }
                        if (deltaY < 0)
                        {
                            pieChart1.InitialAngle -= 1;
                        }
                    }
                }
                else if (x < halfPieChartWidth && y >= halfPieChartHeight)
                {
                    if (shift)
                    {
                        if (deltaX > 0 || deltaY < 0)
                        {
                            this.MinDistanceFromBorder++;
                            this.NormalizedDistanceFromBorder += 0.01f;
                        }
                        else if (deltaX < 0 || deltaY > 0)
                        {
                            this.MinDistanceFromBorder--;
                            this.NormalizedDistanceFromBorder -= 0.01f;
                        }
                    }
                    else
                    {
                        if (deltaX > 0)
                        {
                            pieChart1.InitialAngle -= 1;
                        }
                        if (deltaX < 0)
                        {
                            pieChart1.InitialAngle += 1;
                        }
                        if (deltaY > 0)
                        {
                            pieChart1.InitialAngle -= 1;
                        }
                        if (deltaY < 0)
                        {
                            pieChart1.InitialAngle += 1;
                        }
                    }
                }
                else if (x < halfPieChartWidth && y < halfPieChartHeight)
                {
                    if (shift)
                    {
                        if (deltaX > 0 || deltaY > 0)
                        {
                            this.MinDistanceFromBorder++;
                            this.NormalizedDistanceFromBorder += 0.01f;
                        }
                        else if (deltaX < 0 || deltaY < 0)
                        {
                            this.MinDistanceFromBorder--;
                            this.NormalizedDistanceFromBorder -= 0.01f;
                        }
                    }
                    else
                    {
                        if (deltaX > 0)
                        {
                            pieChart1.InitialAngle += 1;
                        }
                        if (deltaX < 0)
                        {
                            pieChart1.InitialAngle -= 1;
                        }
                        if (deltaY > 0)
                        {
                            pieChart1.InitialAngle -= 1;
                        }
                        if (deltaY < 0)
                        {
                            pieChart1.InitialAngle += 1;
                        }
                    }
                }

                // Saved after the quadrant logic so the next event compares against this one.
                this.prevLocation = e.Location;

                // Property changes above are not assumed to repaint on their own; this asks the
                // chart to redraw once per event.
                pieChart1.Invalidate();
            }
        }

        private void pieChart1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Buttons == MouseButtons.Alternate)
            {
                // Menu captions are only filled in here, right before each showing, so they follow
                // the current resource strings.
                this.Translate();
                contextMenuStrip1.Show(this);
            }

            if (e.Buttons == MouseButtons.Primary)
            {
                // Sets the drag origin; without it, the first move would be measured from the end
                // of the last drag.
                this.prevLocation = e.Location;
                this.pieChart1.Cursor = Eto.Forms.Cursors.Move;
            }
        }

        public void AddPieSlice(float value, Color color, string label)
        {
            pieChart1.AddPieSlice(value, color, label);
        }

        public Font TitleFont
        {
            get
            {
                return pieChart1.TitleFont;
            }

            set
            {
                pieChart1.TitleFont = value;
            }
        }

        public Font LabelFont
        {
            get
            {
                return pieChart1.LabelFont;
            }

            set
            {
                pieChart1.LabelFont = value;
            }
        }

        public bool ShowTotal
        {
            get
            {
                return pieChart1.ShowTotal;
            }

            set
            {
                pieChart1.ShowTotal = value;
            }
        }

        public string Title
        {
            get
            {
                return pieChart1.Title;
            }

            set
            {
                pieChart1.Title = value;
            }
        }

        public bool ShowLegend
        {
            get
            {
                return pieChart1.ShowLegend;
            }

            set
            {
                pieChart1.ShowLegend = value;
            }
        }

        /// <summary>
        /// Fills the captions of the two menu items that have click handlers.
        /// </summary>
        private void Translate()
        {
            this.tsmiCopyImage.Text = BrameVel.WinFormGui.Resources.Strings.BreakDownPieGraph_CopyChart;
            this.tsmiSaveImageAs.Text = BrameVel.WinFormGui.Resources.Strings.SaveImageAs;
        }

        /// <summary>
        /// Renders the chart to an image before the dialog opens, asks for a path, and returns if
        /// none is given.
        /// </summary>
        private void tsmiSaveImageAs_Click(object sender, EventArgs e)
        {
            var image = pieChart1.GetImage();

            ExportParams p = new ExportParams()
            {
                Title = BrameVel.WinFormGui.Resources.Strings.SaveImageAs,
                DefaultExt = "*.png",
                Filter = "XML Files|*.png",
                Filters = new string[] { "PNG Files|.png" },
                DefaultFilterIndex = 0,
                FileName = "image.png"
            };

            var file = CommonUIHelper.Instance.ShowSaveFileDialog(p);
            if (string.IsNullOrEmpty(file))
                return;

            try
            {
                // An existing file is deleted first and then written as PNG whatever the chosen
                // extension.
                if (System.IO.File.Exists(file))
                    System.IO.File.Delete(file);

                image.Save(file, Eto.Drawing.ImageFormat.Png);
            }
            catch (IOException)
            {

            }
            catch (UnauthorizedAccessException)
            {

            }
        }

        /// <summary>
        /// Copies the rendered chart as an image, not as chart data.
        /// </summary>
        private void tsmiCopyImage_Click(object sender, EventArgs e)
        {
            var image = pieChart1.GetImage();
            Clipboard.Instance.Image = image;
        }

        /// <summary>
        /// The chart is cast to Control, so both implementations must be Controls. The single item
        /// expands and stretches in both directions, so the chart fills the panel.
        /// </summary>
        private void InitializeComponent()
        {
            if (_3d)
                pieChart1 = new PieChart3D();
            else
                pieChart1 = new PieChart();

            this.Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Items = { new StackLayoutItem((Control)pieChart1, true) }
            };
        }
    }
}
