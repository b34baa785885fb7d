/*
 * A RadioMenuItem that also stores a Bitmap, built from an existing RadioMenuItem passed to the
 * base constructor.
 */
namespace BrameVel.EtoFormGui
{
    using Eto.Drawing;
    using Eto.Forms;

    public class RadioImageMenuItem : RadioMenuItem
    {
        public RadioImageMenuItem(RadioMenuItem controller): base(controller)
        {
        }
        public Bitmap Image { get; set; }
    }
}
