/*
 * Lists the colors a theme supplies for action buttons, launch pad panes and links, custom titles,
 * and tab pages at two levels. It also supplies one integer border width for tab pages.
 */
using Eto.Drawing;

namespace BrameVel.EtoFormGui.ObjectModel
{
   public  interface IFennodexTheme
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
        int TabPage_BorderWidth { get; }
        Color TabPage_BorderColor { get; }
        Color TabPageLev2_BorderColor { get; }
        Color TabPageLev2_BackColor { get; }
    }
}
