/*
 * Draws a pie chart with an optional title, a legend above or below it, slice separators, an
 * optional centre total and a label beside each slice. Slices are kept in three parallel lists
 * (colour, value, label) that share one index, and colour acts as the key. Refresh, OnPaint and
 * GetImage all render through DrawPie, which works out where the pie goes and passes that to
 * DrawLabeledPieChart. All three draw nothing when there are no slices or when the client area is
 * below 100 in either dimension.
 */
using System.Collections.Generic;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Helpers;
using Math = System.Math;

namespace BrameVel.EtoFormGui.Controls
{
    using BrameVel.WinFormGui.Controls;

    public class PieChart : Drawable, IPieChart
    {
	    private float initialAngle;
	    List<Color> brushes;
	    List<float> values;
	    List<string> labels;
	    Font labelFont;
	    Font titleFont;
	    Color labelBrush;
	    public string Title { get; set; }
	    public bool ShowTotal { get; set; }
	    public bool ShowLegend { get; set; }
	    public LegendPositionEnum LegendPosition{ get; set; }

	    public float InitialAngle
	    {
		    get { return initialAngle; }
		    set { initialAngle = value; }
	    }

	    public int MinDistanceFromBorder
	    {
		    get { return minDistanceFromBorder; }
		    set { minDistanceFromBorder = value; }
	    }

	    public float NormalizedDistanceFromBorder
	    {
		    get { return 0f; }
		    set {  }
	    }

	    bool IPieChart.ConnectLabels { get; set; }

	    bool IPieChart.VerticallyAlignLabels { get; set; }
	    bool IPieChart.DoNotOverlapLabels { get; set; }

	    public bool UseValues { get { return false;} set { } }

	    public float SliceRelativeHeight { set { } }

        /// <summary>
        /// Legend geometry as used below: x and y are the margins of the first swatch, w by h is
        /// the swatch size, and spacing is the gap between rows and between a swatch and its text.
        /// </summary>
        int x = 6, y=6, w = 10, h = 6, spacing = 7;
        private int minDistanceFromBorder = 80;

        public PieChart()
        {
            values = new List<float>();
            brushes = new List<Color>();
            labels = new List<string>();
            initialAngle = -45f;
            labelFont = SystemFonts.Default();
            titleFont = SystemFonts.Bold();
            labelBrush = Colors.Black;
            LegendPosition = LegendPositionEnum.Top;
        }

	    public Font TitleFont
	    {
            get { return titleFont; }
            set { titleFont=value; }
        }

        public Font LabelFont
	    {
		    get { return labelFont; }
            set { labelFont = value; }

	    }

        public void Clear()
        {
           brushes.Clear();
            values.Clear();
                labels.Clear();
        }

        public void AddPieSlice(float value, Color color, string	label)
        {
            // Adding a colour that is already present overwrites that slice's value and label in
            // place, so the colour list never holds duplicates and the three lists stay the same
            // length.
            if (brushes.Contains(color))
            {
                int i = brushes.IndexOf(color);
                values[i] = value;
                labels[i] = label;

            }
            else
            {
                values.Add(value);
                brushes.Add(color);
                labels.Add(label);
            }
            

        }

        public void Refresh()
        {
            // Redraw the chart

            if (values.Count == 0)
            {
                // Do not have nothing to draw
                Invalidate();
                return;
            }
            // Same size threshold as OnPaint, so an immediate draw is never done for a size that
            // painting would skip.
            if (this.ClientSize.Width < 100 || this.ClientSize.Height < 100)
            {
                // Ignore for small sizes, control cant have negative size
                Invalidate();
                return;
            }


            // Create graphics
            if (this.SupportsCreateGraphics)
            {
                // Draws at once onto a graphics object for the control, not waiting for a paint
                // cycle.
                using (Graphics g = CreateGraphics())
                {
                    RectangleF rect1 = new RectangleF(0, 0, Width - 1, Height - 1);

                    DrawPie(g, rect1);


                   
                }
            }
            else
            {
                // Platform doesn't support create graphics, use the slow manner
                Invalidate();
            }
            


        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Draw the chart

            if (values.Count == 0)
            {
                // Do not have nothing to draw
                return;
            }
            if (this.ClientSize.Width < 100 || this.ClientSize.Height < 100)
            {
                // Ignore for small sizes, control cant have negative size
                return;
            }


            // Sized from the whole control, so a partial repaint draws every part at its usual place.
            RectangleF rect1 = new RectangleF(0, 0, Width - 1, Height - 1);

            DrawPie(e.Graphics, rect1);

        }

	    private void DrawPie(Graphics graphics, RectangleF rect1)
	    {

		    graphics.FillRectangle(Colors.White, rect1);
		    // The outer border is light grey on macOS and blue-grey on other platforms.
		    graphics.DrawRectangle(Platform.IsMac? Color.FromRgb( 0xcccccc ):Color.FromRgb( 0x688caf ), rect1);

		    // Vertical space kept for the legend and title. With 3 slices, a title and a line
		    // height of 15, this is (6+7)*3 + 12 = 51. The label text adds 3*15 + 2*7 = 59, so the
		    // total is 110 for a Top legend and -8 for a Bottom one.
		    int legendHeight = ShowLegend ? (h + spacing)*brushes.Count : 0;
		    if (!string.IsNullOrEmpty(Title)) legendHeight += 12;
		    if (ShowLegend)
		    {
			    int labelHeight = brushes.Count*(int) labelFont.LineHeight + (brushes.Count - 1)*spacing;
			    legendHeight = legendHeight + (LegendPosition==LegendPositionEnum.Top ? 1 : -1)*labelHeight;
		    }

		    int width = ClientSize.Width;
		    int height = ClientSize.Height - legendHeight;
		    // The pie is a circle, sized from the smaller of the width and the height left over.
		    // For a 400x500 client area with legendHeight 110, the height is 390, the diameter is
		    // 390 - 80 = 310, and the pie box starts at (45, 150).
		    int diameter = width > height? height:width;
				diameter -= MinDistanceFromBorder;

				Rectangle rect = new Rectangle((width - diameter)/2, (height - diameter)/2+legendHeight, diameter, diameter);

		    DrawLabeledPieChart(graphics, rect1, rect);


	    }

	    private void DrawLabeledPieChart(Graphics gr, RectangleF rectExt, Rectangle rect)
		{
			float cx = rect.X + rect.Width/2;
			float cy = rect.Y + rect.Height/2;

			if(!string.IsNullOrEmpty(Title))
			{
				SizeF titleSize = gr.MeasureString2(titleFont, Title, true); 
				gr.DrawText2(titleFont, labelBrush, cx-titleSize.Width/2, 2, Title);
			}

			if (ShowLegend)
			{
				// A Top legend starts at the top margin and grows downward. A Bottom legend starts
				// one line above the bottom margin and grows upward.
				int sy=LegendPosition==LegendPositionEnum.Top ? y : (int) rectExt.Height - y - (int) labelFont.LineHeight;
				int sx=x+w + spacing;

				int fy = (int) (labelFont.LineHeight/2);

				for(int i=0;i<brushes.Count;i++)
				{
					gr.FillRectangle(brushes[i], x, sy, w, h);
					gr.DrawRectangle(Colors.Black, x, sy, w, h);
					// The text is raised by half a line height, so its middle lines up with the
					// top edge of the swatch.
					gr.DrawText2(labelFont, labelBrush, sx, sy-fy, labels[i].ToString());

					sy=LegendPosition==LegendPositionEnum.Top ? sy + h + spacing : sy - h - spacing;
				}
			}

			float sum = values.Sum();
			float r1 = rect.Width/2;
			float angle = initialAngle;
			for (int i = 0; i < values.Count; i++)
			{
				// Each slice's angle is its share of 360 degrees. Values 1 and 3 give 90 and 270,
				// starting from initialAngle (-45 by default).
				float val = values[i]*360/sum;
				// Every slice gets a gradient from white to its own colour across the pie's
				// bounding box.
				var myGradBrush = new LinearGradientBrush(Colors.White, brushes[i%brushes.Count], new PointF(rect.X, rect.Y), new PointF(rect.X + rect.Width, rect.Y + rect.Height));
				gr.FillPie(myGradBrush, rect, angle, val);
				angle += val;
			}

			// Separator lines are drawn as a second pass so they lie on top of all the filled
			// slices. Each one runs from the centre to the starting edge of its slice.
			angle = initialAngle;
			for (int i = 0; i < values.Count; i++)
			{
				float val = values[i]*360/sum;
				float angle1 = angle;
				double rad1 = Math.PI*angle1/180;
				gr.DrawLine(Colors.Black, new PointF(cx, cy), new PointF(cx+r1*(float) Math.Cos(rad1), cy+r1*(float) Math.Sin(rad1)));
				angle += val;
			}

			gr.DrawEllipse(Colors.Black, rect);

			//draw total
			if (ShowTotal)
			{
				// The centre disc uses half the diameter as its size and is offset by a quarter of
				// it, so it sits centred inside the pie.
				float r2 = rect.Width/2;
				float pr2 = rect.Height/2;
				float x1 = cx-r2/2;
				float y1 = cy-pr2/2;
				gr.FillEllipse(Colors.White, x1, y1, r2, pr2);
				gr.DrawEllipse(Colors.Black, x1, y1, r2, pr2);
				var avgSize = gr.MeasureString2(labelFont, sum.ToString(), false);
				gr.DrawText2(labelFont, labelBrush, cx-avgSize.Width/2, cy-avgSize.Height/2, sum.ToString());
			}

			// Slice labels are placed 10% beyond the rim, at the middle angle of each slice.
			r1 = r1*1.1f;
			angle = initialAngle;
			for (int i = 0; i < values.Count; i++)
			{
				float val = values[i]*360/sum;
				double rad1 = Math.PI*(angle+val/2)/180;
				float left = cx+(float) (r1*Math.Cos(rad1));
				float top = cy+(float) (r1*Math.Sin(rad1));
				// When the legend already names the slices, the number is shown centred on that
				// point. Otherwise the label text is shown, moved left by its width on the left
				// half so it extends away from the pie.
				if (ShowLegend)
				{
					SizeF size = gr.MeasureString2(labelFont, values[i].ToString(), false);   
					left -= size.Width/2;
					top -= size.Height/2;
					gr.DrawText2(labelFont, labelBrush, left, top, values[i].ToString());
				} else
				{
					SizeF size = gr.MeasureString2(labelFont, labels[i], true);
					if (left<cx) left-=size.Width;
					top -= size.Height/2;
					gr.DrawText2(labelFont, labelBrush, left, top, labels[i]);
				}
				angle += val;
			}
        }

	    public Bitmap GetImage()
	    {
		    // Returns null under the same conditions in which painting draws nothing. Otherwise it
		    // returns a new bitmap the size of the control, which the caller then owns.
		    if (values.Count == 0) return null;
		    if (this.ClientSize.Width < 100 || this.ClientSize.Height < 100) return null;

		    var bmp = new Bitmap(Width, Height, PixelFormat.Format32bppRgba);
				using (var graphics = new Graphics(bmp))
		    {
			    var rect1 = new RectangleF(0, 0, Width - 1, Height - 1);
					DrawPie(graphics, rect1);
		    }

		    return bmp;
	    }

	    void IPieChart.Invalidate()
	    {
		    // Explicit interface member that forwards to the control's own invalidation, which
		    // queues a repaint through OnPaint.
		    base.Invalidate();
	    }

    }
}
