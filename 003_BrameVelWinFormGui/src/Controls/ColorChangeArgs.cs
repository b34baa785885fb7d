using System;
using System.Drawing;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// The colour chosen, carried by ColorChangedHandler.
    /// </summary>
    public class ColorChangeArgs : EventArgs
    {
        public ColorChangeArgs(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }
}
