/*
 * Draws a bar chart of bucket counts and lets the user zoom into a dragged rectangle or pan by
 * dragging. DisplayData copies each bucket's count and name into parallel lists. Painting then
 * runs DrawHistogram, which lays out the plot rectangle and fonts and draws the bars, the axis
 * labels and the Y scale. Painting recomputes graphArea on every pass, and the mouse handlers use
 * the last painted area to clip selections and turn drag distances into zoom and offset changes.
 * While the primary button is held, bars are drawn as outlines only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.BL.Histogram;
using BrameVel.EtoFormGui.Helpers;
using vs = BrameVel.BL;
using Eto.Forms;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.Controls
{
	public class HistogramGraph:Drawable
	{
		/// <summary>
		/// Bounds for the font sizes passed to SystemFonts.Label for the title and the labels.
		/// </summary>
		private const int minTitleHeight = 8;
		private const int maxTitleHeight = 20;
		private const int minLabelHeight = 7;
		private const int maxLabelHeight = 12;

		private Font titleFont;
		private Font labelsFont;
		private Font minLabelsFont;
		/// <summary>
		/// Set when the left margin was widened to fit the Y labels; the label font is then held at
		/// the minimum size.
		/// </summary>
		private bool forceMinLabelsFont;

		private string title;
		/// <summary>
		/// One value per bucket, in the same order as xLabels.
		/// </summary>
		private List<float> values;
		private List<string> xLabels;

		/// <summary>
		/// Buckets at or after the upper index, or before the lower index, are filled with
		/// BarColorExceed; null turns that side off.
		/// </summary>
		private int? upperThresholdBucketIndex;
		private int? lowerThresholdBucketIndex;

		/// <summary>
		/// True from a primary-button press until release; painting skips bar fills while it is
		/// set.
		/// </summary>
		private bool mouseDown;
		private PointF pointStart;
		private PointF pointEnd;
		/// <summary>
		/// In Move mode, the last cursor position, used to compute the next drag delta; in Zoom
		/// mode it is set to -1 on press.
		/// </summary>
		private PointF previousPointEnd;
		/// <summary>
		/// Plot rectangle recomputed on each paint and read by the mouse handlers; it stays empty
		/// until the first paint.
		/// </summary>
		private RectangleF graphArea;

		/// <summary>
		/// Pixel gap between the plot and its labels.
		/// </summary>
		private int Spacing { get; set; }

		public string NoGraphAvailable { get; set; }

		/// <summary>
		/// Bars are shifted right by graphArea.Width * ZoomFactorX * OffsetFactorX pixels, and the
		/// baseline is lowered by graphArea.Height * ZoomFactorY * OffsetFactorY; zoom 1 with
		/// offset 0 shows the whole histogram.
		/// </summary>
		public float ZoomFactorX { get; set; }
		public float ZoomFactorY { get; set; }
		public float OffsetFactorX { get; set; }
		public float OffsetFactorY { get; set; }

		public MouseMode Mode { get; set; }
		public enum MouseMode
		{
			Zoom,
			Move,
		}

		public Color BackgroundGraphColor { get; set; }
		public Color BorderColor { get; set; }
		public Color BarColor { get; set; }
		public Color BarColorExceed { get; set; }

		public HistogramGraph()
			: base()
		{
			this.values = new List<float>();
			this.xLabels = new List<string>();

			Spacing = 3;

			this.Reset();
		}

		public void Reset()
		{
			ZoomFactorX = 1f;
			ZoomFactorY = 1f;
			OffsetFactorX = 0f;
			OffsetFactorY = 0f;
		}

		public void DisplayData<T>(HistoBucketCollection<T> bucketCollection)
		{
			this.CreateGraph(bucketCollection);
			this.Invalidate();
		}

		private void CreateGraph<T>(HistoBucketCollection<T> bucketCollection)
		{
			// Zoom and offsets are not touched here, so Reset must be called to show new data
			// unzoomed.
			this.title = bucketCollection.Title;
			this.values.Clear();
			this.xLabels.Clear();
			this.upperThresholdBucketIndex = bucketCollection.UpperThresholdBucketIndex;
			this.lowerThresholdBucketIndex = bucketCollection.LowerThresholdBucketIndex;

			foreach (HistoBucket<T> bucket in bucketCollection.Buckets)
			{
				// A bar's value is the number of items in its bucket.
				this.values.Add(bucket.List.Count);
				this.xLabels.Add(bucket.Name);
			}

			// These default colours are applied on every load, so colours assigned before
			// DisplayData are overwritten.
			this.BackgroundGraphColor = Colors.White;
			this.BorderColor = Colors.Black;
			this.BarColor = Colors.Green;
			this.BarColorExceed = Colors.Red;
		}

		public void NoHistogramAvailable()
		{
			// Empty values make the next paint show the NoGraphAvailable text instead of bars;
			// title and xLabels are kept.
			this.values.Clear();
			this.upperThresholdBucketIndex = null;
			this.lowerThresholdBucketIndex = null;

			this.Invalidate();
		}

		/// <summary>
		/// Renders the same layout to an offscreen bitmap at the control's size, without the border
		/// that OnPaint adds; it also recomputes graphArea.
		/// </summary>
		public Bitmap GetImage()
		{
			Bitmap bmp = new Bitmap(Width, Height, PixelFormat.Format32bppRgba);
			using (var g = new Graphics(bmp))
			{
				var area = new RectangleF(0, 0, Width, Height);
				g.FillRectangle(Colors.White, area);
				DrawHistogram(g, area);
			}
			return bmp;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Buttons == MouseButtons.Primary)
			{
				if(this.Mode == MouseMode.Move )
				{
					// A pan can only start from a point inside the plot.
					if (this.IsOutsideRectangle(e.Location, graphArea))
						return;
					this.previousPointEnd = e.Location;
				}
				else
				{
					pointStart = e.Location;
					// -1 marks that the drag has not moved yet, which keeps the selection
					// rectangle from being drawn.
					pointEnd.X = -1;
					pointEnd.Y = -1;
					previousPointEnd.X = -1;
					previousPointEnd.Y = -1;
				}
				mouseDown = true;
				Invalidate();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if(IsOutsideRectangle(e.Location,graphArea) && 
				this.Mode == MouseMode.Move)
			{
				this.Cursor = Cursors.Default;
				return;
			}

			if (IsOutsideRectangle(e.Location, graphArea))
			{
				this.Cursor = Cursors.Default;
			}
			else
			{
				if (this.Mode == MouseMode.Zoom)
					this.Cursor = Cursors.Crosshair;
				else
					this.Cursor = Cursors.Move;
			}


			if (this.mouseDown && this.Mode == MouseMode.Zoom)
			{
				pointEnd = new PointF(e.Location.X, e.Location.Y);

				// When both points lie beyond the same plot edge, the move is ignored; otherwise
				// the end point is clamped onto the plot.
				if (!this.IsValidSelection(pointStart, pointEnd,graphArea))
					return;

				//X
				if (pointEnd.X > graphArea.X + graphArea.Width)
					pointEnd.X = graphArea.X + graphArea.Width;
				if (pointEnd.X < graphArea.X)
					pointEnd.X = graphArea.X;

				//Y
				if (pointEnd.Y > graphArea.Y + graphArea.Height)
					pointEnd.Y = graphArea.Y + graphArea.Height;
				if (pointEnd.Y < graphArea.Y)
					pointEnd.Y = graphArea.Y;

				if (this.previousPointEnd.X != pointStart.X || this.previousPointEnd.Y != pointStart.Y)
					this.Invalidate();
			}
			if (this.mouseDown && this.Mode == MouseMode.Move)
			{
				if (this.previousPointEnd.X != e.Location.X)
					this.OffsetFactorX += ((e.Location.X - this.previousPointEnd.X) / graphArea.Width) / this.ZoomFactorX;
				if (this.previousPointEnd.Y != e.Location.Y)
				{
					this.OffsetFactorY += ((e.Location.Y - this.previousPointEnd.Y) / graphArea.Height) / this.ZoomFactorY;
					// A negative offset would lift the baseline above the axis, so upward panning
					// stops at the axis.
					if (this.OffsetFactorY < 0)
						this.OffsetFactorY = 0;
				}

				this.previousPointEnd = e.Location;

				this.Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			this.mouseDown = false;

			if (this.Mode == MouseMode.Zoom && pointStart != e.Location && this.IsValidSelection(pointStart, pointEnd, graphArea)
				&& pointEnd.X != pointStart.X && pointEnd.Y != pointStart.Y)
			{
				// Zoom is multiplied by plot size over selection size: a 95 px wide selection on a
				// 380 px plot multiplies ZoomFactorX by 4.
				float deltaScreenX = (graphArea.Width) / Math.Abs(pointEnd.X - pointStart.X);
				float oldZoomX = this.ZoomFactorX;
				this.ZoomFactorX *= deltaScreenX;

				float deltaScreenY = (graphArea.Height) / Math.Abs(pointEnd.Y - pointStart.Y);
				float oldZoomY = this.ZoomFactorY;
				this.ZoomFactorY *= deltaScreenY;

				float currPanelCenterX = pointStart.X + (pointEnd.X - pointStart.X) / 2;
				float scrCenterX = this.graphArea.X + this.graphArea.Width / 2;
				// Shifts by the distance between the selection centre and the plot centre, as a
				// fraction of plot width at the zoom before this one.
				OffsetFactorX += ((scrCenterX - currPanelCenterX) / this.graphArea.Width) / oldZoomX;

				// Both branches take the selection's lower edge (the larger Y) and raise the
				// offset so that edge sits on the axis after zooming.
				if(pointEnd.Y > pointStart.Y)
				{
					float bottomY = pointEnd.Y;
					OffsetFactorY += ((this.graphArea.Y + this.graphArea.Height - bottomY) / this.graphArea.Height) / oldZoomY;
				}
				else
				{
					float bottomY = pointStart.Y;
					OffsetFactorY += ((this.graphArea.Y + this.graphArea.Height - bottomY) / this.graphArea.Height) / oldZoomY;
				}
			}

			// Repaints even when no zoom happened, so the fills hidden during the drag come back.
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			var size = new RectangleF(0, 0, Width, Height);
			e.Graphics.FillRectangle(Colors.White, size);
			e.Graphics.DrawRectangle(this.BorderColor, size.X, size.Y, size.Width - 1, size.Height - 1);
			DrawHistogram(e.Graphics, size);
		}

		private void DrawHistogram(Graphics g, RectangleF rect)
		{
			minLabelsFont =  SystemFonts.Label(minLabelHeight);

			// The plot takes 95% of the width and 75% of the height, starting 12% from the top: a
			// 400 × 200 control gives X 10, Y 24, 380 × 150.
			graphArea = new RectangleF(rect.Width * 0.025f, rect.Height * 0.12f, rect.Width * 0.95f, rect.Height * 0.75f);

			if (this.values == null || this.values.Count == 0)
			{
				if (string.IsNullOrEmpty(this.NoGraphAvailable))
					return;

				// The message size is a third of the plot height, clamped to 4..18: a 150 px plot
				// gives 50, so 18 is used.
				int noGraphFontSize = (int)(this.graphArea.Height / 3);
				if (noGraphFontSize > 18)
					noGraphFontSize = 18;
				if (noGraphFontSize < 4)
					noGraphFontSize = 4;
				Font noGraphAvailableTextFont = SystemFonts.Label(noGraphFontSize);
				SizeF textSize = noGraphAvailableTextFont.MeasureString2(this.NoGraphAvailable,true);
				g.DrawText2(noGraphAvailableTextFont, Colors.Gray,
					this.graphArea.X + (this.graphArea.Width - textSize.Width) / 2,
					this.graphArea.Y + (this.graphArea.Height - textSize.Height) / 2,
					this.NoGraphAvailable);
				return;
			}
			this.forceMinLabelsFont = false;
			double max = this.values.Max();
			int ymajor = GetYScaleMajor(max);
			double ymax = max;
			// ymax rounds max up to a multiple of the major step and is used only to size the
			// widest Y label: max 1234 with step 200 gives 1400.
			if (max > ymajor)
				ymax = ((int)Math.Ceiling(max / ymajor)) * ymajor;

			SizeF size = minLabelsFont.MeasureString2(ymax.ToString(),true);
			float maxTextLength = size.Width + Spacing * 2;

			// If the left margin cannot hold that label but the plot's right edge lies beyond five
			// label widths, the left edge moves right to fit the label.
			if (graphArea.X < maxTextLength && graphArea.X + graphArea.Width > maxTextLength * 5)
			{
				float diff = maxTextLength - graphArea.X;
				graphArea.X += diff;
				graphArea.Width -= diff;
				this.forceMinLabelsFont = true;
			}

			LinearGradientBrush gradient = new LinearGradientBrush(Colors.White, this.BackgroundGraphColor, new PointF(0, 0), new PointF(rect.Width, rect.Height));
			g.FillRectangle(gradient, graphArea);
			g.DrawRectangle(Colors.Black, graphArea);

			// Title size is 70% of a tenth of the height minus two gaps, clamped: height 200 gives
			// (20 − 6) × 0.7 = 9.8, truncated to 9.
			int titleFontSize = (int)((rect.Height * 0.1f - Spacing * 2) * 0.7f);
			if (titleFontSize < minTitleHeight)
				titleFontSize = minTitleHeight;
			if (titleFontSize > maxTitleHeight)
				titleFontSize = maxTitleHeight;
			titleFont = SystemFonts.Label(titleFontSize);

			if (this.forceMinLabelsFont)
				this.labelsFont = minLabelsFont;
			else
			{
				// Label size is a fortieth of the height, clamped to 7..12; a size above the
				// minimum is used only if the Y label, scaled up in proportion, still fits in the
				// left margin.
				float fontSize = rect.Height * 0.1f / 4;
				if (fontSize < minLabelHeight)
					fontSize = minLabelHeight;
				if (fontSize > maxLabelHeight)
					fontSize = maxLabelHeight;
				if (fontSize == minLabelHeight)
					this.labelsFont = minLabelsFont;
				else
				{
					float labelMaxWidth = maxTextLength * fontSize / minLabelHeight;

					if (graphArea.X < labelMaxWidth)
					{
						this.labelsFont = minLabelsFont;
					}
					else
					{
						this.labelsFont = SystemFonts.Label(fontSize);
					}

				}
			}

			this.DrawHistogram(max, g, Colors.White, rect);
		}

		/// <summary>
		/// Draws the title, the bars with their X and value labels, the Y ticks and the zoom
		/// selection, all confined to graphArea.
		/// </summary>
		private void DrawHistogram(double max, Graphics gr, Color back_color, RectangleF drawingArea)
		{
			if (!string.IsNullOrEmpty(this.title))
			{
				SizeF titleSize = titleFont.MeasureString2(this.title,true);

				// Centres the title vertically in the band above the plot.
				float titleStartY = (graphArea.Y - drawingArea.Y - titleSize.Height) / 2;
				gr.DrawText2(titleFont, Colors.Black,
					drawingArea.X + (drawingArea.Width - titleSize.Width) / 2, titleStartY,
					this.title);
			}

			// Each bucket gets an equal slot that zoom widens; the drawn bar is the middle half of
			// the slot, starting a quarter of the slot width in.
			float groupWidth = graphArea.Width / values.Count;
			float barWidth = groupWidth * ZoomFactorX;
			float halfBarOffset = (barWidth - groupWidth) / 2;
			float barSpace = barWidth / 2;
			float barSpaceOffset = (barWidth - barSpace) / 2;
			// Pixels per count; at zoom 1 the largest value reaches 90% of the plot height, so a
			// 150 px plot with max 30 gives 4.5.
			double usable_hgt = graphArea.Height / (max > 0 ? max : 1) * 0.90f  * this.ZoomFactorY;
			int modder = values.Count % 2;
			int rolleren = values.Count / 2;
			float axisY = graphArea.Y + graphArea.Height;
			for (int i = 0; i < values.Count; i++)
			{
				float barHeight = (float)(usable_hgt * values[i]);
				// The halfBarOffset term spreads slots outward from the middle so zoom centres on
				// the plot: 4 buckets, 400 px, zoom 2 put the slot lefts at −200, 0, 200 and 400
				// before panning.
				float barLeft = graphArea.X + groupWidth * i + halfBarOffset * ((i - rolleren) * 2 - modder) + graphArea.Width * this.ZoomFactorX * OffsetFactorX;
				float barInsideLeft = barLeft + barSpaceOffset;
				float barInsideTop = axisY + graphArea.Height * this.ZoomFactorY * this.OffsetFactorY - barHeight;
				float barInsideWidth = barSpace;
				float barInsideHeight = barHeight;

				Color fillColor = this.BarColor;
				if (upperThresholdBucketIndex != null && i >= upperThresholdBucketIndex)
					fillColor = BarColorExceed;
				if(lowerThresholdBucketIndex != null && i < lowerThresholdBucketIndex)
					fillColor = BarColorExceed;

				LinearGradientBrush barGradient = new LinearGradientBrush(Colors.White, fillColor, new PointF(barInsideLeft, barInsideTop + barInsideHeight / 2), new PointF(barInsideLeft + barInsideWidth, barInsideTop + barInsideHeight / 2));

				// A slot wholly left or right of the plot is skipped along with its labels.
				if (barLeft + barWidth < graphArea.X || barLeft > graphArea.X + graphArea.Width)
					continue;

				// Bars partly outside are trimmed to graphArea; while dragging only their outline
				// is drawn.
				if(barInsideLeft + barInsideWidth > graphArea.X && barInsideLeft < graphArea.X + graphArea.Width
					&& barInsideTop + barInsideHeight > graphArea.Y && barInsideTop < graphArea.Y + graphArea.Height)
				{
					if(barInsideLeft < graphArea.X)
					{
						barInsideWidth -= graphArea.X - barInsideLeft;
						barInsideLeft = graphArea.X;
					}
					if(barInsideLeft + barInsideWidth > graphArea.X + graphArea.Width)
						barInsideWidth = graphArea.X + graphArea.Width - barInsideLeft;

					if(barInsideTop < graphArea.Y)
						barInsideTop = graphArea.Y;
					if(barInsideTop + barInsideHeight > graphArea.Y + graphArea.Height)
						barInsideHeight = graphArea.Y + graphArea.Height - barInsideTop;

					if(!this.mouseDown)
						gr.FillRectangle(barGradient, barInsideLeft, barInsideTop, barInsideWidth, barInsideHeight);

					gr.DrawRectangle(Colors.Black, barInsideLeft, barInsideTop, barInsideWidth, barInsideHeight);
				}

				// The tick marks the slot's left edge on the axis.
				if(barLeft >= graphArea.X && barLeft <= graphArea.X + graphArea.Width)
					gr.DrawLine(Colors.Black, barLeft, axisY - 3, barLeft, axisY + 3);

				//the rotated text
				SizeF labelSize = labelsFont.MeasureString2(xLabels[i],true);
				float yOffset = barLeft + (barWidth - labelSize.Height) / 2;
				float xOffset = barLeft + (barWidth - labelSize.Width) / 2;
				float xLabelStart = yOffset;
				bool drawRotated = true;
				// A label narrower than the slot is drawn flat; otherwise it is rotated −90° about
				// a point one label width plus a gap below the axis, so it reads upward and ends
				// just under the axis.
				if (barWidth > labelSize.Width)
				{
					drawRotated = false;
					xLabelStart = xOffset;
				}
				// A label that would start left of the plot is dropped.
				if (xLabelStart < graphArea.X - 1)
					continue;

				var pt = new PointF(yOffset, axisY + labelSize.Width + Spacing);
				if (drawRotated)
				{
					if (yOffset + labelSize.Height > graphArea.X + graphArea.Width || pt.Y > drawingArea.Height)
					{
					}
					else
					{
						gr.SaveTransform();

						IMatrix matrix = Matrix.Create();

						matrix.RotateAt(-90f, pt);
						gr.MultiplyTransform(matrix);

						gr.DrawText2(labelsFont, Colors.Black, pt, xLabels[i]);
						gr.RestoreTransform();
					}
				}
				else
				{
					if (xOffset + labelSize.Width > graphArea.X + graphArea.Width)
					{
					}
					else
					{
						pt = new PointF(xOffset, axisY + Spacing);
						gr.DrawText2(labelsFont, Colors.Black, pt, xLabels[i]);
					}
				}

				SizeF barTopSize = labelsFont.MeasureString2(values[i].ToString(),false);
				// The value above a bar is drawn rotated the same way and is skipped when it would
				// reach above the plot or when the bar top is below the axis.
				if (barInsideTop - Spacing - barTopSize.Width < graphArea.Y || barInsideTop > axisY)
				{
				}
				else
				{

					pt = new PointF(yOffset, barInsideTop - Spacing);
					gr.SaveTransform();

					IMatrix matrix = Matrix.Create();

					matrix.RotateAt(-90f, pt);
					gr.MultiplyTransform(matrix);

					gr.DrawText2(labelsFont, Colors.Black, pt, values[i].ToString());
					gr.RestoreTransform();
				}
			}

			int intervalY = GetYScaleMajor(max);
			float stepGraphY = axisY + graphArea.Height * this.ZoomFactorY * OffsetFactorY;

			// Minor tick step is 1 for major steps 1 and 5, and a tenth of the major step
			// otherwise, with 1 as the least: a major step of 50 gives a tick every 5 counts.
			int modderOfGridY = 1;
			if (intervalY == 1)
				modderOfGridY = 1;
			else if (intervalY == 5)
				modderOfGridY = intervalY / 5;
			else
				modderOfGridY = intervalY / 10;
			if (modderOfGridY == 0)
				modderOfGridY = 1;
			// j counts down from the major step by the minor step; each time it wraps, a long tick
			// and the label intervalY × k are drawn. The walk starts at the panned baseline, and
			// ticks below the plot are counted but not drawn.
			int k = 0;
			int j = intervalY;
			while (stepGraphY > graphArea.Y)
			{
				//Добавяме хоризонтални линии
				if (stepGraphY <= graphArea.Y + graphArea.Height)
				{
					int sizeLineGraph = (j == intervalY) ? 3 : 1;
					gr.DrawLine(Colors.Black, (graphArea.X - sizeLineGraph), stepGraphY, (graphArea.X + sizeLineGraph), stepGraphY);
				}
				//Добавяме Y номерация
				if (j == intervalY)
				{
					if (stepGraphY <= graphArea.Y + graphArea.Height)
					{
						string out_string = (intervalY * k).ToString();
						SizeF outStringSize = labelsFont.MeasureString2(out_string,true);
						gr.DrawText2(labelsFont, Colors.Black, graphArea.X - Spacing - outStringSize.Width,
							stepGraphY - outStringSize.Height / 2, out_string);

					}
					k++;
				}
				stepGraphY -= (float)(usable_hgt * modderOfGridY);
				j -= modderOfGridY;
				if (j == 0)
					j = intervalY;
			}

			// The -1 set on press means the drag has not moved yet, so no selection rectangle is
			// drawn.
			if (this.mouseDown && this.Mode == MouseMode.Zoom && pointEnd.X != -1)
				this.DrawSelectionRectangle(gr, this.pointStart, this.pointEnd, graphArea);
		}

		/// <summary>
		/// Major Y step is 1, 5, 10 or 50 below 500; from 500 up it is 15% of max rounded to one
		/// significant digit: for 1234, 185.1 becomes 185, three digits give 100, 1.85 rounds to 2,
		/// so the step is 200.
		/// </summary>
		private static int GetYScaleMajor(double max)
		{
			int ymajor = 0;
			if (max < 10)
				ymajor = 1;
			else if (max < 50)
				ymajor = 5;
			else if (max < 100)
				ymajor = 10;
			else if (max < 500)
				ymajor = 50;
			else
			{
				float samePowerOfTenAsIntMax = (int)(((float)max / 10) * 1.5f);
				int powerOfTen = samePowerOfTenAsIntMax.ToString().Length - 1;
				double powerValue = Math.Pow(10, powerOfTen);
				ymajor = (int)(Math.Round(((double)samePowerOfTenAsIntMax / powerValue), 0) * powerValue);
				if (ymajor == 0)
					ymajor = 10;
			}
			return ymajor;
		}

		private bool IsOutsideRectangle(PointF location, RectangleF rect)
		{
			// Points exactly on an edge count as inside.
			return location.X < rect.X || location.X > rect.X + rect.Width ||
				location.Y < rect.Y || location.Y > rect.Y + rect.Height;
		}

		private bool IsValidSelection(PointF p1,PointF p2,RectangleF drawingArea)
		{
			float x1 = drawingArea.X;
			float x2 = drawingArea.X + drawingArea.Width;
			float y1 = drawingArea.Y;
			float y2 = drawingArea.Y + drawingArea.Height;

			// Rejected only when both points lie beyond the same edge, so a selection that crosses
			// the plot is still valid.
			if (p1.X < x1 && p2.X < x1
				|| p1.Y < y1 && p2.Y < y1
				|| p1.X > x2 && p2.X > x2
				|| p1.Y > y2 && p2.Y > y2)
				return false;

			return true;
		}

		/// <summary>
		/// Clamps both corners to the plot, orders them into a rectangle and draws its four sides
		/// as dotted lines.
		/// </summary>
		private void DrawSelectionRectangle(Graphics gr, PointF p1, PointF p2,RectangleF drawingArea)
		{
			float x1 = drawingArea.X;
			float x2 = drawingArea.X + drawingArea.Width;
			float y1 = drawingArea.Y;
			float y2 = drawingArea.Y + drawingArea.Height;

			if (p1.X < x1 && p2.X < x1
				|| p1.Y < y1 && p2.Y < y1
				|| p1.X > x2 && p2.X > x2
				|| p1.Y > y2 && p2.Y > y2)
				return;

			if (p1.X < x1) p1.X = x1;
			if (p1.X > x2) p1.X = x2;
			if (p1.Y < y1) p1.Y = y1;
			if (p1.Y > y2) p1.Y = y2;
			if (p2.X < x1) p2.X = x1;
			if (p2.X > x2) p2.X = x2;
			if (p2.Y < y1) p2.Y = y1;
			if (p2.Y > y2) p2.Y = y2;

			RectangleF rec = new RectangleF();
			if(p1.X < p2.X)
			{
				rec.X = p1.X;
				rec.Width = (p2.X - p1.X);
			}
			else
			{
				rec.X = p2.X;
				rec.Width = (p1.X - p2.X);
			}
			if(p1.Y < p2.Y)
			{
				rec.Y = p1.Y;
				rec.Height = (p2.Y - p1.Y);
			}
			else
			{
				rec.Y = p2.Y;
				rec.Height = (p1.Y - p2.Y);
			}

			float width = 1F;
			Pen p = new Pen(Colors.Black, width);
			p.DashStyle = DashStyles.Dot;
			gr.DrawLine(p, rec.TopLeft, rec.TopRight);
			gr.DrawLine(p, rec.TopLeft, rec.BottomLeft);
			gr.DrawLine(p, rec.BottomLeft, rec.BottomRight);
			gr.DrawLine(p, rec.TopRight, rec.BottomRight);
		}
	}


}
