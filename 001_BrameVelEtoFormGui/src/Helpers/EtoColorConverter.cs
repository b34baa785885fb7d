/*
 * Extension method that turns the shared UIColor value into an Eto drawing color, so colors chosen
 * in shared code can be drawn by Eto controls; a switch returns one fixed color for each value it
 * lists.
 */
using BrameVel.WinFormGui;
namespace BrameVel.EtoFormGui.Helpers
{
    public static class EtoColorConverter
    {
        public static Eto.Drawing.Color ToEtoColor(this UIColor color)
        {
            switch (color)
            {
                case UIColor.DarkOrange:
                    return Eto.Drawing.Colors.Blue;
                case UIColor.DarkRed:
                    return Eto.Drawing.Colors.DarkBlue;
                case UIColor.Gray:
                    return Eto.Drawing.Colors.Gray;
                case UIColor.Green:
                    return Eto.Drawing.Colors.Green;
                case UIColor.Red:
                    return Eto.Drawing.Colors.Red;
                case UIColor.Black:
                // Black, and any value the switch does not list, both come out as black.
                default:
                    return Eto.Drawing.Colors.Black;
            }
        }
    }
}
