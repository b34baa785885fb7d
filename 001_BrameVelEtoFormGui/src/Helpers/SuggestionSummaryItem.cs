/*
 * Represents one row of a suggestions summary: a tab, how many pages it flags out of the valid
 * total, and an alert level, drawn as a 16-pixel pie icon. Setting Percentage redraws the icon and
 * puts it on the tab, so the tab and alert level must already be set.
 */
using System;
using BrameVel.BL;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.Helpers
{
    public class SuggestionSummaryItem : ISuggestionSummaryItem
    {
        private Bitmap bmp;
        private decimal perc;

        /// <summary>
        /// The order matters here. TabPage and AlertLevel are assigned before Percentage because
        /// its setter reads both to choose the colour and attach the icon.
        /// </summary>
        public SuggestionSummaryItem(CustomTabPage tabPage, int count, int totValidPages, EnumAlertLevel alertLevel)
        {
            decimal perc = SuggestionsHelper.GetPerc(count, totValidPages);

            this.TabPage = tabPage;
            this.AlertLevel = alertLevel;
            this.Percentage = perc;
            this.Count = count;
            this.TotValidPages = totValidPages;
        }

        public string Description { get { return this.TabPage.TabTitle; } }
        public int Count { get; private set; }
        public int TotValidPages { get; private set; }
        public CustomTabPage TabPage { get; private set; }
        public EnumAlertLevel AlertLevel { get; private set; }

        public decimal Percentage
        {
            get { return perc; }
            private set
            {
                this.perc = value;
                var diameter = 16;
                var val1 = (float)this.perc;
                var val2 = 1 - val1;

                // High draws red, Medium yellow, and any other level light blue.
                Brush brush;
                if (this.AlertLevel == EnumAlertLevel.High)
                    brush = Brushes.Red;
                else if (this.AlertLevel == EnumAlertLevel.Medium)
                    brush = Brushes.Yellow;
                else
                    brush = Brushes.LightBlue;

                this.bmp = CreatePieImage(diameter, val1, val2, brush);
                if (this.TabPage != null)
                    this.TabPage.Image = bmp;
            }
        }

        public Eto.Drawing.Image Bitmap { get { return bmp; } }


        /// <summary>
        /// From the setter, val1 and val2 sum to 1, so the slice covers val1 of the full circle; it
        /// ends at angle 360 and starts sweepAngle before that. For a percentage of 0.25,
        /// sweepAngle is 90 and startAngle is 270. A zero total gives no slice.
        /// </summary>
        private static Bitmap CreatePieImage(int diameter, float val1, float val2, Brush brush)
        {
            float total = val1 + val2;
            var sweepAngle = total == 0 ? 0 : (val1 / total) * 360;
            var startAngle = 360 - sweepAngle;

            var radius = diameter / 2f;
            var middle = new PointF(radius, radius);
            var edge = PointOnCircle(radius, startAngle, middle);

            var bmp = new Bitmap(diameter, diameter, PixelFormat.Format32bppRgba);
            var fillRect = new Rectangle(0, 0, diameter, diameter);
            using (var graphics = new Graphics(bmp))
            {
                graphics.FillPie(Brushes.LightGrey, fillRect, 0, 360);
                graphics.FillPie(brush, fillRect, startAngle, sweepAngle);
                graphics.DrawEllipse(Pens.Black, 0, 0, diameter - 1, diameter - 1);
                // The two black lines mark the slice edges: a fixed radius at angle 0, and a
                // radius to the point at startAngle.
                graphics.DrawLine(Pens.Black, radius, radius, diameter, radius);
                graphics.DrawLine(Pens.Black, middle, edge);
            }
            return bmp;
        }

        private static PointF PointOnCircle(float radius, float angleInDegrees, PointF origin)
        {
            // Convert from degrees to radians via multiplication by PI/180        
            float x = (float)(radius * Math.Cos((angleInDegrees * System.Math.PI) / 180F)) + origin.X;
            // For radius 8, angle 270 and origin (8,8), cos is about 0 and sin is -1, giving about
            // (8,0).
            float y = (float)(radius * Math.Sin((angleInDegrees * System.Math.PI) / 180F)) + origin.Y;

            return new PointF(x, y);
        }
    }
}
