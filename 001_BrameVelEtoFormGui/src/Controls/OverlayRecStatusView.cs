/*
 * Draws a recording-status overlay: a red dot at the right edge with status text placed to its
 * left. It creates its controller with itself as the view, and the controller drives it through
 * SetStatusText, ShowCircle and Refresh. The dot move and the repaint are queued through
 * SafeEtoGui.SafePost.
 */
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
    public class OverlayRecStatusView : Drawable, IOverlayRecStatusView
    {
        #region Fields

        private int dotDiameter = 18;
        private OverlayRecStatusController controller;
        private string text;
        private bool showCircle;
        private Rectangle dotRect;
        private Font font;
        private float yOffset;
        private float xOffset;

        #endregion Fields

        #region Constructors

        public OverlayRecStatusView()
        {
            showCircle = true;
            font = new Font(SystemFonts.Default().FamilyName, 11.75f, FontStyle.Bold);
            // Vertical nudge for the text. If the baseline were 14 and the size 11.75, this would
            // give 1.125 + 2 = 3.125.
            yOffset = (font.Baseline - font.Size) / 2 + 2;
            Size = new Size(dotDiameter + 250, dotDiameter);
            dotRect = new Rectangle(0, 0, dotDiameter, dotDiameter);
            controller = new OverlayRecStatusController(this);
        }

        #endregion Constructors

        #region IOverlayRecStatusView members

        OverlayRecStatusController IOverlayRecStatusView.Controller
        {
            get { return controller; }
        }

        void IOverlayRecStatusView.SetStatusText(string text)
        {
            // Null becomes empty so measuring and DrawText always receive a string.
            if (text == null)
                text = string.Empty;
           
            this.text = text;
 
            var size = font.MeasureString2(this.text, true);
            // Here dotDiameter / 2 is integer 9. With the initial width 268 and text 100 wide, 268
            // - 100 - 18 - 9 = 141, so the text ends 9 px before the dot.
            xOffset = Width - size.Width - dotDiameter + (-dotDiameter / 2);
            // Width is captured now, so the posted update places the dot for this width: 268 gives
            // x 250.
            var localWidth = Width;

            SafeEtoGui.SafePost(()=>
            {
                dotRect = new Rectangle(localWidth - dotDiameter, 0, dotDiameter, dotDiameter);
            });
        }

        void IOverlayRecStatusView.Refresh()
        {
            SafeEtoGui.SafePost(() =>
            {
                Invalidate();
            });
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var g = e.Graphics;
            
            // A 0–360 pie fills the whole dotRect, drawing a solid circle.
            if (showCircle)
                g.FillPie(Brushes.Red, dotRect, 0, 360);
            g.DrawText(font, Brushes.Black, new PointF(xOffset, yOffset), text);
        }

        bool IOverlayRecStatusView.ShowCircle
        {
            get { return showCircle; }
            set { showCircle = value; }
        }
        #endregion
    }
}
