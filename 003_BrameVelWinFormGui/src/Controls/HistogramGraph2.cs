using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BrameVel.BL.Histogram;
using System.Drawing.Drawing2D;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// This class is a .NET user control that renders graphics with GDI+ using the 
    /// features of System.Drawing.Graphics
    /// </summary>
    public class HistogramGraph2 : UserControl
    {

        #region Member Variables
        
        /// <summary>
        /// Constants for fonts sizes used to draw the title and the labels of the axis
        /// </summary>
        private const int minTitleHeight = 8;
        private const int maxTitleHeight = 20;
        private const int minLabelHeight = 7;
        private const int maxLabelHeight = 12;

        /// <summary>
        /// Fontf used to draw the title and the labels
        /// </summary>
        private Font titleFont;
        private Font labelsFont;
        private Font minLabelsFont;
        private Boolean forceMinLabelsFont = false;

        /// <summary>
        /// The Histogram title
        /// </summary>
        string title;

        /// <summary>
        /// This member variable stores the 1 dimensional series to graph
        /// </summary>
        List<float> values;

        /// <summary>
        /// This member stores the x axis labels for the graph
        /// </summary>
        List<string> xLabels;

        /// <summary>
        /// Indexes of buckets defining thesholds. If nulkl, no thresholds are defined
        /// </summary>
        Nullable<Int32> upperThresholdBucketIndex;
        Nullable<Int32> lowerThresholdBucketIndex;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Mouse events variables

        Boolean mouseDown;
        PointF pointStart;
        PointF pointEnd;
        PointF previousPointEnd;
        RectangleF graphArea;
        public enum MouseMode { 
            /// Rectangle selection - Zoom control
            Zoom,
            /// Move the graphic, uses OffsetFactor fields
            Move,
        }

        #endregion
        #endregion
        
        #region Properties

        /// <summary>
        /// Space on the left and on the right of the Y axis labels
        /// </summary>
        private Int32 Spacing { get; set; }

        /// <summary>
        /// Message displayed when there is no data available.
        /// </summary>
        public String NoGraphAvailable { get; set; }

        #region Graph Zoom variables

        /// <summary>
        /// Current zoom factor. X axis.
        /// </summary>
        public Single ZoomFactorX { get; set; }

        /// <summary>
        /// Current zoom Factor. Y axis
        /// </summary>
        public Single ZoomFactorY { get; set; }

        /// <summary>
        /// Current offset. X axis
        /// </summary>
        public Single OffsetFactorX { get; set; }
        
        /// <summary>
        /// Current offset. Y axis
        /// </summary>
        public Single OffsetFactorY { get; set; }

        /// <summary>
        /// Current mouse mode
        /// </summary>
        public MouseMode Mode { get; set; }

        #endregion
        
        #region Graph Colors

        /// <summary>
        /// Color of the background of the graph
        /// </summary>
        public Color BackgroundGraphColor { get; set; }

        /// <summary>
        /// Color of the borders
        /// </summary>
        public Color BorderColor { get; set; }

        /// <summary>
        /// Color of the bars
        /// </summary>
        public Color BarColor { get; set; }

        /// <summary>
        /// Color of the bars for the exceed
        /// </summary>
        public Color BarColorExceed { get; set; }

        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Builds a HistogramGraph2 control
        /// </summary>
        public HistogramGraph2()
        {
            // These styles make the control paint everything in OnPaint into an off-screen buffer,
            // which avoids flicker while panning and dragging a zoom rectangle. ResizeRedraw
            // matters because graphArea and the font sizes are all derived from the current size.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);   // Forces redraw when control resizes


            InitializeComponent();

            // Inits
            values = new List<float>();
            xLabels = new List<string>();
            this.Spacing = 3;

            // The zoom and offset factors must start at identity (1 and 0), since DrawHistogram
            // multiplies and adds them into every bar position.
            Reset();
        }
#endregion

        #region Zoom control
        /// <summary>
        /// Method to start zoom parameters to 1
        /// </summary>
        public void Reset()
        {
            ZoomFactorX = 1f;
            ZoomFactorY = 1f;
            OffsetFactorX = 0f;
            OffsetFactorY = 0f;
        }

        /// <summary>
        /// This method fills the series to represent and forces it to be drawn in the panel
        /// </summary>
        /// <param name="bucketCollection"></param>
        public void DisplayData<T>(HistoBucketCollection<T> bucketCollection)
        {
            // Create graph
            CreateGraph(bucketCollection);
            // Refresh graph
            this.Invalidate();
        }

        #endregion
        
        #region Graph calculations

        /// <summary>
        /// This method fills the member variables to reflect the contents of the bucket collection
        /// </summary>
        /// <param name="bucketCollection">Bucket from which the histogram is to be drawn</param>
        private void CreateGraph<T>(HistoBucketCollection<T> bucketCollection)
        {
            // Set title, values and thresholds
            this.title = bucketCollection.Title;
            // values and xLabels are filled in parallel, one entry per bucket, so index i of one
            // always matches index i of the other. DrawHistogram relies on that when it reads
            // xLabels[scaleCounter].
            this.values.Clear();
            this.xLabels.Clear();
            // A null index means that side has no threshold. Both are copied from the collection
            // on every call, so thresholds from an earlier data set never survive.
            this.upperThresholdBucketIndex = bucketCollection.UpperThresholdBucketIndex;
            this.lowerThresholdBucketIndex = bucketCollection.LowerThresholdBucketIndex;

            // Fill values (one per bucket) and their x axis labels
            foreach (var bucket in bucketCollection.Buckets)
            {
                // Fill values
                this.values.Add(bucket.List.Count);

                // Fill x label currentBucket
                this.xLabels.Add(bucket.Name);

            }

            // Default color
            this.BackgroundGraphColor = Color.White;
            // These assignments run on every DisplayData call, so colours set through the public
            // properties before that call are overwritten.
            this.BorderColor = Color.Black;
            this.BarColor = Color.Green;
            this.BarColorExceed = Color.Red;


        }

        /// <summary>
        /// This method tells the control that there is no histogram available (eg: no values available to show)
        /// </summary>
        public void NoHistogramAvailable()
        {
            // Empty values, so no graph is displayed
            this.values.Clear();
            // With values empty, DrawHistogram shows the NoGraphAvailable text instead of bars.
            // The thresholds are cleared so they cannot apply to a later data set. xLabels is left
            // as is, but CreateGraph clears it before refilling.
            this.upperThresholdBucketIndex = null;
            this.lowerThresholdBucketIndex = null;

            // Refresh graph
            this.Invalidate();
        }

        #endregion

        #region Save image

        public Bitmap GetImage()
        {
            // The export uses the full control size rather than a paint clip rectangle, so the
            // image always holds the whole chart on a white background.
            Bitmap result = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(result))
            {
                RectangleF r = new RectangleF(0.0f, 0.0f, Width, Height);
                g.FillRectangle(Brushes.White, r);
                DrawHistogram(g, r);
            }

            return result;
        }
        #endregion

        #region Mouse events handling: selection of rectangle to draw zoom and move control

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                switch (Mode)
                {
                    case MouseMode.Move:
                        // Panning only starts when the press lands inside graphArea. graphArea is
                        // the layout from the last paint, so hit tests match what is on screen.
                        if (IsOutsideRectangle(e.Location, graphArea)) { return; }
                        this.previousPointEnd = e.Location;
                        break;

                    case MouseMode.Zoom:
                    default:
                        pointStart = e.Location;
                        // An X of -1 marks "no drag movement yet". The selection rectangle is only
                        // drawn once OnMouseMove has set a real end point.
                        pointEnd.X = -1;
                        pointEnd.Y = -1;
                        previousPointEnd.X = -1;
                        previousPointEnd.Y = -1;
                        break;
                }
                this.mouseDown = true;
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Boolean outside = IsOutsideRectangle(e.Location, graphArea);

            if (outside && Mode == MouseMode.Move)
            {
                Cursor = Cursors.Default;
                return;
            }

            if (outside)
            {
                Cursor = Cursors.Default;
            }
            else
            {
                // Inside area
                switch (Mode)
                {
                    case MouseMode.Move: Cursor = Cursors.Hand; break;
                    default: Cursor = Cursors.Cross; break;
                }
            }

            // Mouse move is only allowed if there is a previous click on the control
            if (this.mouseDown && Mode == MouseMode.Zoom)
            {
                // Final point is the actual location
                pointEnd = new PointF(e.Location.X, e.Location.Y);

                // This drops selections lying entirely on one side of the graph area, so a drag
                // that stays outside never triggers a redraw.
                if (IsValidSelection(pointStart, pointEnd, graphArea) == false) { return; }

                // Do not allow selection outside graph
                if (pointEnd.X > graphArea.X + graphArea.Width) { pointEnd.X = graphArea.X + graphArea.Width; }
                // The end point is clamped to graphArea, so the zoom ratio computed on mouse up
                // never uses a rectangle larger than the plot.
                if (pointEnd.X < graphArea.X) { pointEnd.X = graphArea.X; }
                if (pointEnd.Y > graphArea.Y + graphArea.Height) { pointEnd.Y = graphArea.Y + graphArea.Height; }
                if (pointEnd.Y < graphArea.Y) { pointEnd.Y = graphArea.Y; }

                // Refresh in order to draw selection area
                if (previousPointEnd.X != pointStart.X || previousPointEnd.Y != pointStart.Y)
                {
                    Invalidate();
                }
            }

            // If mouse button down and mode is move, Offset is calculated
            if (this.mouseDown && Mode == MouseMode.Move)
            {
                // New OffsetFactorX
                if (previousPointEnd.X != e.Location.X)
                {
                    // The pixel delta is stored as a fraction of the unzoomed graph width.
                    // Dividing by the zoom keeps the bars under the cursor. Example: width 400,
                    // zoom 2, a 40 px drag adds 0.05, and the bars then shift by 400*2*0.05 = 40
                    // px.
                    OffsetFactorX += (e.Location.X - previousPointEnd.X) / graphArea.Width / ZoomFactorX;
                }

                // New OffsetFactorY
                if (previousPointEnd.Y != e.Location.Y)
                {
                    // The vertical offset is also a fraction of the graph height. A positive value
                    // moves the baseline downward in the drawing formula.
                    OffsetFactorY += (e.Location.Y - previousPointEnd.Y) / graphArea.Height / ZoomFactorY;

                    // Bottom of the graph cannot be higher than highest marks
                    if (OffsetFactorY < 0) { OffsetFactorY = 0; }
                }

                // Storing the current point makes each move add only the delta since the last
                // event, rather than the total distance since the press.
                previousPointEnd = e.Location;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                this.mouseDown = false;

                if (this.Mode == MouseMode.Zoom)
                {
                   
                    // Depends on option
                    switch (Mode)
                    {
                        case MouseMode.Zoom:
                            if (pointStart != e.Location)
                            {
                                if (IsValidSelection(pointStart, pointEnd, graphArea))
                                {

                                    // New ZoomFactor
                                    Single zoom = graphArea.Width / Math.Abs(pointEnd.X - pointStart.X);
                                    // The zoom is the ratio of the graph size to the selection
                                    // size, multiplied onto the current zoom. Example: width 400
                                    // and a selection 100 px wide give a factor of 4. A zero-width
                                    // selection divides by zero; that yields infinity, which is
                                    // reset to 1.
                                    Single oldZoomX = ZoomFactorX;
                                    ZoomFactorX *= zoom;
                                    if (Single.IsInfinity(ZoomFactorX)) { ZoomFactorX = 1f; }

                                    zoom = graphArea.Height / Math.Abs(pointEnd.Y - pointStart.Y);
                                    Single oldZoomY = ZoomFactorY;
                                    ZoomFactorY *= zoom;
                                    if (Single.IsInfinity(ZoomFactorY)) { ZoomFactorY = 1f; }

                                    // New OffsetFactor X
                                    float deltaX = pointStart.X + (pointEnd.X - pointStart.X) / 2;
                                    float centerX = graphArea.X + graphArea.Width / 2;
                                    this.OffsetFactorX += (centerX - deltaX) / graphArea.Width / oldZoomX;

                                    // New OffsetFactor Y
                                    float maximum = pointEnd.Y > pointStart.Y ? pointEnd.Y : pointStart.Y;
                                    this.OffsetFactorY += ((graphArea.Y + graphArea.Height) - maximum) / graphArea.Height / oldZoomY;

                                }
                            }
                            break;
                    }
                }

                Invalidate();
            }

        }

        #endregion

        #region Draw
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Draw background
            e.Graphics.FillRectangle(Brushes.White, e.ClipRectangle);
            using (Pen p = new Pen(BorderColor))
            {
                e.Graphics.DrawRectangle(p, ClientRectangle.X, ClientRectangle.Y,
                    ClientRectangle.Width - 1, ClientRectangle.Height - 1);
            }

            // Check size
            if (this.Width < HistogramGraph2.maxTitleHeight ||
                this.Height < HistogramGraph2.maxTitleHeight) { return; } // Control too small

            // Draw
            DrawHistogram(e.Graphics, ClientRectangle);


        }
#endregion
       
        
        #region Histogram drawing

        /// <summary>
        /// Draws the contents of the graph in the specified graphic, for the
        /// specified rectangle
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        private void DrawHistogram(Graphics g, RectangleF rect)
        {
            // Min font: default system font family
            minLabelsFont = new Font(SystemFonts.DefaultFont.FontFamily, 7);

            // Calculate Graph area. Borders (relative to the control's dimension)
            graphArea = new RectangleF(rect.Width * 0.025f, rect.Height * 0.12f, rect.Width * 0.95f, rect.Height * 0.75f);

            if (values == null || values.Count == 0)
            {
                // No graph available, use NoGraphAvailable
                if (String.IsNullOrEmpty(NoGraphAvailable)) { return; }

                // Max 18, min 4
                Int32 sizeForText = (Int32)(graphArea.Height / 3);
                if (sizeForText > 18) { sizeForText = 18; }
                if (sizeForText < 4) { sizeForText = 4; }

                // Has to fit in the graph area
                Font font = new Font(SystemFonts.DefaultFont.FontFamily, sizeForText);
                SizeF sizeText = g.MeasureString(NoGraphAvailable, font);

                // Centered, in GRAY
                g.DrawString(NoGraphAvailable, font, Brushes.Gray,
                    graphArea.X + (graphArea.Width - sizeText.Width) / 2,
                    graphArea.Y + (graphArea.Height - sizeText.Height) / 2);
                return;
            }

            // This flag is reset on every paint, so a small-font decision from an earlier,
            // narrower layout does not persist.
            forceMinLabelsFont = false;

            // Y axis max and width in pixels, needed to calculate the graph itself
            double max = values.Max();
            int majorY = GetYScaleMajor(max);
            // The top y label is max rounded up to a multiple of the major step. Example: max 37
            // gives step 5 and a label of 40; max 3 gives step 1, and 3 is not above 1... so the
            // label is ceil(3/1)*1 = 3. This widest label is measured to size the y label column.
            double dMaxLabel = (max > majorY) ? (int)Math.Ceiling(max / majorY) * majorY : max;
            // Given the font, we calculate the size
            SizeF sMaxWidth = g.MeasureString(dMaxLabel.ToString(), minLabelsFont);
            float yLabelWidth = sMaxWidth.Width + this.Spacing * 2;

            // If not enough space for Y labels, adjust
            if ((graphArea.X < yLabelWidth) && ((graphArea.X + graphArea.Width) > (yLabelWidth * 5)))
            {
                Single yLabelShift = yLabelWidth - graphArea.X;
                // Actions
                // - Shift the graph by yLabelShift.
                // - Reduce the graph's width by yLabelShift.
                // - Use minLabelsFont
                graphArea.X += yLabelShift;
                graphArea.Width -= yLabelShift;
                forceMinLabelsFont = true;
            }

            
            // Graph background
            LinearGradientBrush backFillBrush = new LinearGradientBrush(new PointF(0, 0), new PointF(rect.Width, rect.Height), Color.White, BackgroundGraphColor);
            g.FillRectangle(backFillBrush, graphArea);
            using (Pen p = new Pen(Color.Black))
            {
                g.DrawRectangle(p, graphArea.X, graphArea.Y, graphArea.Width, graphArea.Height);
            }
            // Fonts depending on height
            int titleHeight = (int)(((rect.Height * 0.1f) - (this.Spacing * 2)) * 0.7f);
            if (titleHeight < HistogramGraph2.minTitleHeight) { titleHeight = HistogramGraph2.minTitleHeight; }
            if (titleHeight > HistogramGraph2.maxTitleHeight) { titleHeight = HistogramGraph2.maxTitleHeight; }
                titleFont = new Font(SystemFonts.DefaultFont.FontFamily, titleHeight);

            if (forceMinLabelsFont)
            {
                labelsFont = minLabelsFont;
            }
            else
            {
                // The label font is 2% of the height, clamped to 7..12. Example: a height of 400
                // gives 8.
                float labelHeight = (rect.Height * 0.1f) / 5;
                if (labelHeight < HistogramGraph2.minLabelHeight) { labelHeight = HistogramGraph2.minLabelHeight; }
                if (labelHeight > HistogramGraph2.maxLabelHeight) { labelHeight = HistogramGraph2.maxLabelHeight; }

                if (labelHeight == HistogramGraph2.minLabelHeight)
                {
                    labelsFont = minLabelsFont;
                }
                else
                {
                    // Show labels with the regular font size, if possible. Otherwise use minimum font
                    float labelWidthWithRegularFont = yLabelWidth * labelHeight / HistogramGraph2.minLabelHeight;
                    if (graphArea.X < labelWidthWithRegularFont) { labelsFont = minLabelsFont; }
                    else { labelsFont = new Font(SystemFonts.DefaultFont.FontFamily, labelHeight); }
                }
            }



            DrawHistogram(max, g, Color.White, rect);


        }

        /// <summary>
        /// This method draws the series on the passed surface
        /// </summary>
        /// <param name="max"></param>
        /// <param name="gr"></param>
        /// <param name="back_color"></param>
        /// <param name="drawingArea"></param>
        private void DrawHistogram(double max, Graphics gr, Color back_color, RectangleF drawingArea)
        {
            // Title
            if (!String.IsNullOrEmpty(this.title))
            {
                SizeF sizeString = gr.MeasureString(this.title, titleFont);
                // The title is centred vertically in the band between the top of the drawing area
                // and the top of the graph area.
                Single titleY = (graphArea.Y - drawingArea.Y - sizeString.Height) / 2;
                gr.DrawString(this.title, titleFont, Brushes.Black,
                    drawingArea.X + (drawingArea.Width - sizeString.Width) / 2, titleY);
            }

            // Horitzontal scale relative values
            Single barAndSpace = graphArea.Width / this.values.Count;
            // At zoom 1, barX is 0 and the bar body is the middle half of its slot: width
            // barWidth/2, starting a quarter slot in. Zooming widens both the slot spacing and the
            // bar.
            Single barWidth = barAndSpace * this.ZoomFactorX;
            Single barX = (barWidth - barAndSpace) / 2;
            Single barScaledWidth = barWidth / 2;
            Single offsetXScale = (barWidth - barScaledWidth) / 2;


            // Vertical scale factor depending on the mouse Zoom control 
            double vcoeff = (graphArea.Height / Math.Max(max, 1) * 0.9f) * this.ZoomFactorY;

            // Odd or even number of bars
            //	odd=1: extra bar must be drawed to the left so that border
            // center the graph and no more bars are drawed to the right
            int odd = this.values.Count % 2;
            int cnt = this.values.Count / 2;

            // X axis position for the zero value
            Single zeroScalePosition = graphArea.Y + graphArea.Height;


            // Check if the bar is exceeding threshold limits
            Boolean exceedsLowerThreshold;
            Boolean exceedsUpperThreshold;
            Boolean exceedsThreshold;

            // Bars
            for (Int32 scaleCounter = 0; scaleCounter < this.values.Count; scaleCounter++)
            {
                // Bar's height depends on the scale (eg: max height has to be 90% of the heigth area)
                Single barHeight = (Single)(vcoeff * (Single)this.values[scaleCounter]);
                // Limits of the point. Does not mind about the mouse controlZoom
                Single barX1 = graphArea.X + barAndSpace * scaleCounter + barX * ((scaleCounter - cnt) * 2 - odd) +
                    graphArea.Width * ZoomFactorX * OffsetFactorX;
                Single barX2 = barX1 + offsetXScale;
                Single barY1 = zeroScalePosition + (graphArea.Height * ZoomFactorY * OffsetFactorY) - barHeight;
                // Bar width for cx and barHeight Scaling
                Single barWidthScaling = barScaledWidth;
                Single barHeightScaling = barHeight;

                // A bucket is drawn in the warning colour if its index is at or above the upper
                // threshold index, or strictly below the lower one. Both checks are skipped when
                // the index is null.
                exceedsUpperThreshold = this.upperThresholdBucketIndex.HasValue &&
                    scaleCounter >= this.upperThresholdBucketIndex.Value;
                exceedsLowerThreshold = this.lowerThresholdBucketIndex.HasValue &&
                    scaleCounter < this.lowerThresholdBucketIndex.Value;
                exceedsThreshold = exceedsLowerThreshold || exceedsUpperThreshold;

                Color barColor;
                barColor = exceedsThreshold == true ? BarColorExceed : BarColor;
                LinearGradientBrush gradBrush = new LinearGradientBrush(new PointF(barX2, barY1 + barHeightScaling / 2),
                    new PointF(barX2 + barWidthScaling, barY1 + barHeightScaling / 2),
                    Color.White, barColor);

                // Check if bar is in visible rectangle
                if ((barX1 + barWidth) >= graphArea.X && barX1 <= (graphArea.X + graphArea.Width))
                {


                    // Paint only if visible
                    if ((barX2 + barWidthScaling) > graphArea.X && barX2 < (graphArea.X + graphArea.Width) &&
                        (barY1 + barHeightScaling) > graphArea.Y && barY1 < (graphArea.Y + graphArea.Height))
                    {


                        // Cannot be outside the area
                        if (barX2 < graphArea.X)
                        {
                            barWidthScaling -= graphArea.X - barX2;
                            barX2 = graphArea.X;
                        }
                        if ((barX2 + barWidthScaling) > (graphArea.X + graphArea.Width))
                        {
                            barWidthScaling = (graphArea.X + graphArea.Width) - barX2;
                        }
                        if (barY1 < graphArea.Y) { barY1 = graphArea.Y; }
                        if ((barY1 + barHeightScaling) > (graphArea.Y + graphArea.Height))
                        {
                            barHeightScaling = (graphArea.Y + graphArea.Height) - barY1;
                        }

                        // While the mouse is down only the bar outlines are drawn, which keeps
                        // repaints light during a drag.
                        if (!this.mouseDown)
                        {
                            gr.FillRectangle(gradBrush, barX2, barY1, barWidthScaling, barHeightScaling);
                        }
                        // Border
                        using (Pen p = new Pen(Color.Black))
                        {
                            gr.DrawRectangle(p, barX2, barY1, barWidthScaling, barHeightScaling);
                        }
                    }
                    /***************************
                         * X SCALE x axis
                         * 
                         * *** MARKER ***
                         * 
                         *************************/
                    if (barX1 >= graphArea.X && barX1 <= (graphArea.X + graphArea.Width))
                    {
                        using (Pen p = new Pen(Color.Black))
                        {
                            gr.DrawLine(p, barX1, zeroScalePosition - 3, barX1, zeroScalePosition + 3);

                        }
                    }

                    /************************
                         * X SCALE x axis
                         * 
                         * *** LABELS ***
                         * 
                         ************************/


                    SizeF sSizeText = gr.MeasureString(this.xLabels[scaleCounter], labelsFont);
                    Single stringPosx2 = barX1 + (barWidth - sSizeText.Height) / 2;
                    Single stringPosx = barX1 + (barWidth - sSizeText.Width) / 2;

                    Single comparison = stringPosx2;
                    Boolean isHorizontalText = true;
                    // isHorizontalText stays true when the label is wider than the slot; such
                    // labels are drawn rotated. Wider slots get an unrotated label centred under
                    // the bar.
                    if (barWidth > sSizeText.Width)
                    {
                        isHorizontalText = false;   // Text is drawn vertically
                        comparison = stringPosx;
                    }

                    // Labels whose start falls left of the graph area are skipped so they do not
                    // overlap the y labels.
                    if (comparison >= (graphArea.X - 1))
                    {
                        if (isHorizontalText)
                        {
                            // Horizontal text
                            // Label rotated 90 degrees. 
                            // Invisible rectangle needed to center the text and equal it to the bar.
                            Single pSizeWidth = -(sSizeText.Width + this.Spacing);
                            Single pSizeHeight = 0;

                            // Horizontally, X axis cannot exceed limits
                            if ((stringPosx2 + sSizeText.Height) <= (graphArea.X + graphArea.Width))
                            {
                                // Check if there is space left below the x axis
                                if ((zeroScalePosition - pSizeWidth) <= drawingArea.Height)
                                {
                                    // After rotating by -90 around the baseline point, a negative
                                    // x lies below the axis. The label ends one spacing below the
                                    // axis and reads bottom to top.
                                    gr.TranslateTransform(stringPosx2, zeroScalePosition);
                                    gr.RotateTransform(-90);
                                    gr.DrawString(this.xLabels[scaleCounter], labelsFont, Brushes.Black, pSizeWidth, pSizeHeight);
                                    gr.ResetTransform();
                                }
                                else
                                {
                                    Console.WriteLine("");// We leave Y label space

                                }
                            }
                        }
                        else
                        {
                            // Vertical Text (no RotateTransform needed)
                            // Check horizontal limits
                            if ((stringPosx + sSizeText.Width) <= (graphArea.X + graphArea.Width))
                            {
                                Single pos1 = stringPosx;
                                Single pos2 = zeroScalePosition + this.Spacing;
                                gr.DrawString(this.xLabels[scaleCounter], labelsFont, Brushes.Black, pos1, pos2);

                            }
                        }

                        // Y values labels (rotated)
                        gr.TranslateTransform(stringPosx2, zeroScalePosition);
                        gr.RotateTransform(-90);
                        SizeF sSizeValue = gr.MeasureString(this.values[scaleCounter].ToString(), labelsFont);

                        if ((barY1 - this.Spacing - sSizeValue.Width) >= graphArea.Y &&
                                    barY1 <= zeroScalePosition)
                        {
                            gr.DrawString(this.values[scaleCounter].ToString(), labelsFont, Brushes.Black, zeroScalePosition - barY1 + this.Spacing, 0);
                        }
                        gr.ResetTransform();
                    }
                }

            }

            // This must match the step used for dMaxLabel, so the y labels line up with the
            // measured label width.
            int intYScaleMajor = GetYScaleMajor(max);

            // Draw lines only if they are on the area
            Single yscalepos = graphArea.Y + graphArea.Height + (graphArea.Height * ZoomFactorY * OffsetFactorY);

            // Minor ticks fall every step/10 (or step/5 when the step is 5), with a minimum of 1.
            // Example: step 50 gives minor ticks every 5, and step 200 gives ticks every 20.
            int intStep = 1;
            if (intYScaleMajor == 1) { intStep = 1; }
            else if (intYScaleMajor == 5) { intStep = intYScaleMajor / 5; }
            else { intStep = intYScaleMajor / 10; }
            if (intStep == 0) { intStep = 1; }

            Int32 iterations = 0;
            Int32 currentYStep = intYScaleMajor;
            // Ticks below the visible bottom are walked but not drawn, so after panning downward
            // the labels still count from zero at the true baseline.
            while (yscalepos > graphArea.Y)
            {
                // Draw mark, if possible
                if (yscalepos <= (graphArea.Y + graphArea.Height))
                {
                    // currentYStep counts down by intStep and is reset to the major step at zero.
                    // Only major positions get a 3 px tick and a label.
                    Int32 heightPixels = (currentYStep == intYScaleMajor) ? 3 : 1; // Bigger mark for Y labels
                    using (Pen p = new Pen(Color.Black))
                    {
                        gr.DrawLine(p, graphArea.X - heightPixels, yscalepos, graphArea.X + heightPixels, yscalepos);
                    }
                }

            /***********************
             * Y SCALE
             * *** LABELS ***
             * In y axis at the left of the graph area
             *************************/
            if (currentYStep == intYScaleMajor)
            {
                if (yscalepos <= (graphArea.Y + graphArea.Height))
                {
                    // The label value is the major step times the number of major positions
                    // passed. Example: step 50 gives 0, 50, 100 and so on.
                    String strText = (intYScaleMajor * iterations).ToString();
                    SizeF sSizeText = gr.MeasureString(strText, labelsFont);
                    // Left of the axis, with the center at yscalepos
                    gr.DrawString(strText, labelsFont, Brushes.Black, graphArea.X - this.Spacing - sSizeText.Width,
                        yscalepos - sSizeText.Height / 2);
                }
                iterations++;
            }

            // Next label for Y scale
            yscalepos -= (Single)(vcoeff * intStep);
            currentYStep -= intStep;
            if (currentYStep == 0) { currentYStep = intYScaleMajor; }


            } // Graph lines

            // Rectangle selection -Zoom mode- only if (X, Y) inside the drawing area
            // Notes: Mouse may have been moved outside of the drawing area, so point must be checked.
            if (this.mouseDown && Mode == MouseMode.Zoom && pointEnd.X != -1)
            {
                this.DrawSelectionRectangle(gr, pointStart, pointEnd, graphArea);
            }

        }

        #endregion

        #region Graph Y scale calculation

        /// <summary>
        /// Gets the best measure unit for Y axis
        /// </summary>
        /// <param name="max"></param>
        /// <returns></returns>
        private static Int32 GetYScaleMajor(double max)
        {
            int majorY = 0;
            if (max < 10)
            {
                majorY = 1;
            }
            else if (max < 50)
            {
                majorY = 5;
            }
            else if (max < 100)
            {
                majorY = 10;
            }
            else if (max < 500)
            {
                majorY = 50;
            }
            else
            {
                // For max 500 and above, the step is about 15% of max, rounded to one significant
                // digit. Example: max 1234 gives 185.1, truncated to 185; that has 3 digits, so
                // the power is 100, and 1.85 rounds to 2, giving a step of 200.
                float minOfMajorYAxis = (int)(((float)max / 10f) * 1.5f); // We want these bars to fit on a graph of 0-15
                string strMinOf = minOfMajorYAxis.ToString();
                int nthDigit = strMinOf.Length - 1;
                double power = Math.Pow(10, nthDigit);
                majorY = (int)(Math.Round((minOfMajorYAxis / power), 0) * power);
                if (majorY == 0) { majorY = 10; }
            }
            return majorY;
        }
        #endregion
        #region Histogram mouse events helpers
        /// <summary>
        /// Helper method to determine if a point is outside a rectangle
        /// </summary>
        /// <param name="location"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        private bool IsOutsideRectangle(PointF location, RectangleF rect)
        {
            // The edges count as inside, so a click exactly on the border of the graph area still
            // starts a pan.
            return location.X < rect.X || location.X > rect.X + rect.Width || location.Y < rect.Y || location.Y > rect.Y + rect.Height;
        }
        /// <summary>
        /// Helper method to determine when a selection is valid to start a zoom
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="drawingArea"></param>
        /// <returns></returns>
        private Boolean IsValidSelection(PointF p1, PointF p2, RectangleF drawingArea)
        {
            Single minX = drawingArea.X;
            Single maxX = drawingArea.X + drawingArea.Width;
            Single minY = drawingArea.Y;
            Single maxY = drawingArea.Y + drawingArea.Height;

            // A selection is rejected only when both points lie beyond the same edge. A rectangle
            // that merely crosses an edge is accepted and clamped later.
            if ((p1.X < minX && p2.X < minX) ||
                (p1.Y < minY && p2.Y < minY) ||
                (p1.X > maxX && p2.X > maxX) ||
                (p1.Y > maxY && p2.Y > maxY)) { return false; }

            return true;
        }
        /// <summary>
        /// Helper method to draw the selection rectangle in the Zoom method
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="drawingArea"></param>
        private void DrawSelectionRectangle(Graphics gr, PointF p1, PointF p2, RectangleF drawingArea)
        {

            Single minX = drawingArea.X;
            Single maxX = drawingArea.X + drawingArea.Width;
            Single minY = drawingArea.Y;
            Single maxY = drawingArea.Y + drawingArea.Height;

            // All coordinates cannot be outside drawing area
            if ((p1.X < minX && p2.X < minX) ||
                (p1.Y < minY && p2.Y < minY) ||
                (p1.X > maxX && p2.X > maxX) ||
                (p1.Y > maxY && p2.Y > maxY)) { return; }

            // The clamping works on copies of the points, so the stored pointStart and pointEnd
            // are left unchanged.
            if (p1.X < minX) { p1.X = minX; }
            if (p1.X > maxX) { p1.X = maxX; }
            if (p1.Y < minY) { p1.Y = minY; }
            if (p1.Y > maxY) { p1.Y = maxY; }

            if (p2.X < minX) { p2.X = minX; }
            if (p2.X > maxX) { p2.X = maxX; }
            if (p2.Y < minY) { p2.Y = minY; }
            if (p2.Y > maxY) { p2.Y = maxY; }


            // Rectangle to draw
            RectangleF sel = new RectangleF();
            // The rectangle is normalised so that a drag in any direction yields a positive width
            // and height.
            if (p1.X < p2.X)
            {
                sel.X = p1.X;
                sel.Width = p2.X - p1.X;
            }
            else
            {
                sel.X = p2.X;
                sel.Width = p1.X - p2.X;
            }
            if (p1.Y < p2.Y)
            {
                sel.Y = p1.Y;
                sel.Height = p2.Y - p1.Y;
            }
            else
            {
                sel.Y = p2.Y;
                sel.Height = p1.Y - p2.Y;
            }

            Single lineBorderWidth = 1f;
            Pen p = new Pen(Color.Black, lineBorderWidth);
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            gr.DrawLine(p, sel.X, sel.Y, sel.X + sel.Width, sel.Y);
            gr.DrawLine(p, sel.X, sel.Y, sel.X, sel.Y + sel.Height);
            gr.DrawLine(p, sel.X, sel.Y + sel.Height, sel.X + sel.Width, sel.Y + sel.Height);
            gr.DrawLine(p, sel.X + sel.Width, sel.Y, sel.X + sel.Width, sel.Y + sel.Height);

        }

      
        #endregion

        #region Resize
        private void HistogramGraph2_SizeChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (titleFont != null)
            {
                titleFont.Dispose();
                titleFont = null;
            }
            Boolean sameFont = false;
            if (labelsFont != null)
            {
                // labelsFont may be the very same object as minLabelsFont. In that case it is
                // disposed only once, through labelsFont.
                sameFont = (labelsFont == minLabelsFont);
                labelsFont.Dispose();
                labelsFont = null;
            }
            if (minLabelsFont != null && sameFont == false)
            {
                minLabelsFont.Dispose();
                minLabelsFont = null;
            }

            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HistogramGraph2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "HistogramGraph2";
            this.SizeChanged += new System.EventHandler(this.HistogramGraph2_SizeChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
