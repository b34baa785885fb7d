/*
 * Four legend positions with fixed values, used by the pie chart's LegendPosition.
 */
namespace BrameVel.WinFormGui.Controls {
    public enum LegendPositionEnum {
        Top = 0,
        Bottom = 1,
        Left = 2,
        Right = 3
    }
}
