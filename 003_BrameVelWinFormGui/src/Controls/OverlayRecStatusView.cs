/*
 * A double-buffered panel that paints status text with a red dot to its right and creates its own
 * status controller.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Controls
{
    public partial class OverlayRecStatusView : Panel, IOverlayRecStatusView
    {
        public OverlayRecStatusView()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            this.showCircle = true;
            this.dotRect = new Rectangle(this.Width - dotDiameter, 0, dotDiameter, dotDiameter);
            this.font = new Font(FontFamily.GenericSansSerif, 11.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtPoint = new PointF(0, 0);
            // Created last because the controller constructor calls SetStatusText, which measures
            // with font and moves dotRect, so both must already exist.
            this.controller = new OverlayRecStatusController(this);
        }
    }
}
