/*
 * Declares the callback signature used to report a color change.
 */
namespace BrameVel.WinFormGui.Controls
{
    public delegate void ColorChangedHandler(object sender, ColorChangeArgs e);
}
