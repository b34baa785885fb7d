/*
 * Maps the application's UIColor values to System.Drawing colors. Any value without its own case
 * becomes black.
 */
using System.Drawing;

namespace BrameVel.WinFormGui.Helpers
{
	public static class ColorConverter
	{
		public static Color ToWinColor(UIColor color)
		{
			switch (color)
			{
				case UIColor.Blue:
					return Color.Blue;
				case UIColor.DarkBlue:
					return Color.DarkBlue;
				case UIColor.Gray:
					return Color.Gray;
				case UIColor.Green:
					return Color.Green;
				case UIColor.Red:
					return Color.Red;
				case UIColor.Transparent:
					return Color.Transparent;
				default:
					return Color.Black;
			}
		}
	}
}
