/*
 * Read-only palette of System.Drawing colors for a theme. It has two action-button colors, seven
 * launch-pad colors for the background, pane, pane title ends, title font and links, and colors
 * for the tab page background and the custom title background and font.
 */
using System.Drawing;

namespace BrameVel.WinFormGui.ObjectModel
{
    public interface IFennodexTheme
    {
        Color ActionButton { get; }
        Color ActionButton2 { get; }
        Color LaunchPad_BackColor { get; }
        Color LaunchPad_PaneBackColor { get; }
        Color LaunchPad_PaneTitleStartColor { get; }
        Color LaunchPad_PaneTitleEndColor { get; }
        Color LaunchPad_TitleFontColour { get; }
        Color LaunchPad_LinkDefault { get; }
        Color LaunchPad_LinkActive { get; }
        Color TabPage_BackColor { get; }
        Color CustomTitle_BackColor { get; }
        Color CustomTitle_FontColor { get; }
    }
}
