/*
 * Defines colour sets and tab border widths for the GUI as IFennodexTheme implementations.
 * FennodexThemeClassic fixes almost every value and leaves only the two action-button colours
 * virtual. FennodexThemeGreenGeneric makes every member virtual and derives some background
 * colours from others. Each concrete theme overrides a few members and inherits the rest, so what
 * a theme shows depends on which links of that chain it overrides.
 */
using Eto.Drawing;

namespace BrameVel.EtoFormGui.ObjectModel
{
    /// <summary>
    /// ActionButton and ActionButton2 are the only virtual members here, so they are the only ones
    /// subclasses can override. Both are default(Color) unless overridden.
    /// </summary>
    public class FennodexThemeClassic : IFennodexTheme { 

        public virtual Color ActionButton => default(Color);

        public virtual Color ActionButton2 => default(Color);

        public Color LaunchPad_BackColor => Colors.CornflowerBlue;

        public Color LaunchPad_PaneBackColor => Colors.AliceBlue;

        public Color LaunchPad_PaneTitleStartColor => Colors.White;

        /// <summary>
        /// Eto's Color.FromArgb takes red, green, blue, then alpha, so the trailing 255 makes this
        /// and the other FromArgb colours in this file fully opaque.
        /// </summary>
        public Color LaunchPad_PaneTitleEndColor => Color.FromArgb(199, 212, 247, 255);

        public Color LaunchPad_TitleFontColour => Colors.Navy;

        public Color LaunchPad_LinkDefault => Colors.Blue;

        public Color LaunchPad_LinkActive => Colors.Red;

        public Color TabPage_BackColor => SystemColors.Control;

        public Color CustomTitle_BackColor => Colors.CornflowerBlue;

        public Color CustomTitle_FontColor => Colors.White;

        public int TabPage_BorderWidth => 1;

        /// <summary>
        /// FromRgb reads the int as 0xRRGGBB: red 0xc5 (197), green 0xd6 (214), blue 0xff (255).
        /// </summary>
        public Color TabPage_BorderColor => Color.FromRgb(0xc5d6ff); //LightBlue

        public Color TabPageLev2_BorderColor => Color.FromRgb(0xc5d6ff);

        public Color TabPageLev2_BackColor => SystemColors.Control;
    }

    /// <summary>
    /// Only ActionButton changes. ActionButton2 keeps the default, and every other value comes from
    /// the classic theme.
    /// </summary>
    public class FennodexThemeClassicAcidActions : FennodexThemeClassic, IFennodexTheme
    {
        public override Color ActionButton => Colors.Lime;
    }

    /// <summary>
    /// The background colours chain together. LaunchPad_BackColor follows ActionButton, and
    /// CustomTitle_BackColor follows LaunchPad_BackColor. So a theme that overrides only
    /// ActionButton, such as FennodexThemeLime, gets that colour on the action button, the launch
    /// pad and the custom title.
    /// </summary>
    public abstract class FennodexThemeGreenGeneric : IFennodexTheme
    {
        public virtual Color ActionButton => default(Color);

        public virtual Color ActionButton2 => default(Color);

        public virtual Color LaunchPad_BackColor => ActionButton;

        public virtual Color LaunchPad_PaneBackColor => Colors.White;

        public virtual Color LaunchPad_PaneTitleStartColor => Colors.White;

        public virtual Color LaunchPad_PaneTitleEndColor => Colors.White;

        public virtual Color LaunchPad_TitleFontColour => Colors.DarkGreen;

        public virtual Color LaunchPad_LinkDefault => Colors.DarkGreen;

        public virtual Color LaunchPad_LinkActive => Colors.Red;

        public virtual Color TabPage_BackColor => SystemColors.Control;

        public virtual Color CustomTitle_BackColor => LaunchPad_BackColor;

        public virtual Color CustomTitle_FontColor => Colors.Black;

        public virtual int TabPage_BorderWidth => 1;

        public virtual Color TabPage_BorderColor => Color.FromRgb(0xc5d6ff); //LightBlue

        public virtual Color TabPageLev2_BorderColor => Color.FromRgb(0xc5d6ff);

        public virtual Color TabPageLev2_BackColor => SystemColors.Control;
    }

    /// <summary>
    /// Sets the launch pad and title backgrounds explicitly to the same PaleGreen as ActionButton,
    /// so the result matches what the chain would give. The black title font repeats the base
    /// value.
    /// </summary>
    public class FennodexThemePale1 : FennodexThemeGreenGeneric, IFennodexTheme
    {
        public override Color ActionButton => Colors.PaleGreen;

        public override Color ActionButton2 => Colors.PaleGreen;

        public override Color LaunchPad_BackColor => Colors.PaleGreen;
        public override Color CustomTitle_BackColor => Colors.PaleGreen;
        public override Color CustomTitle_FontColor => Colors.Black;
    }

    public class FennodexThemePale2 : FennodexThemeGreenGeneric, IFennodexTheme
    {
        /// <summary>
        /// Action buttons use this orange, but LaunchPad_BackColor and CustomTitle_BackColor are
        /// overridden to PaleGreen, so the orange does not spread through the chain. Tab pages are
        /// PaleGreen too.
        /// </summary>
        private static Color paleOrange = Color.FromArgb(255, 212, 89, 255);
        public override Color ActionButton => paleOrange;

        public override Color ActionButton2 => paleOrange;

        public override Color LaunchPad_BackColor => Colors.PaleGreen;
        public override Color TabPage_BackColor => Colors.PaleGreen;
        public override Color CustomTitle_BackColor => Colors.PaleGreen;
        public override Color CustomTitle_FontColor => Colors.Black;
    }

    public class FennodexThemePastelGreen : FennodexThemeGreenGeneric, IFennodexTheme
    {
        /// <summary>
        /// One static value shared by both action buttons, the launch pad and the custom title.
        /// </summary>
        private static Color pastelGreen = Color.FromArgb(192, 255, 192, 255);

        public override Color ActionButton => pastelGreen;

        public override Color ActionButton2 => pastelGreen;

        public override Color LaunchPad_BackColor => pastelGreen;
        public override Color CustomTitle_BackColor => pastelGreen;
        public override Color CustomTitle_FontColor => Colors.Black;
    }

    public class FennodexThemeLime : FennodexThemeGreenGeneric, IFennodexTheme
    {
        public override Color ActionButton => Colors.Lime;
    }

    /// <summary>
    /// Single-override themes like this one leave ActionButton2 at the base default(Color).
    /// </summary>
    public class FennodexThemeSpring : FennodexThemeGreenGeneric, IFennodexTheme
    {
        public override Color ActionButton => Colors.SpringGreen;
    }

    public class FennodexThemeLawn : FennodexThemeGreenGeneric, IFennodexTheme
    {
        public override Color ActionButton => Colors.LawnGreen;
    }

    public class FennodexLogoColorsLight : FennodexThemeGreenGeneric, IFennodexTheme
    {
        /// <summary>
        /// Same pattern with an explicit RGB action colour: through the chain, the launch pad and
        /// custom title also get 151, 191, 13.
        /// </summary>
        public override Color ActionButton => Color.FromArgb(151, 191, 13, 255);
    }

    public class FennodexLogoColorsDark : FennodexThemeGreenGeneric, IFennodexTheme
    {
        public override Color ActionButton => Color.FromArgb(81, 170, 39, 255);
    }

    public class FennodexLogoLightPastel : FennodexThemeGreenGeneric, IFennodexTheme
    {
        public override Color ActionButton => Color.FromArgb(209, 227, 149, 255);
    }

    /// <summary>
    /// ActionButton is 209, 227, 149, but LaunchPad_BackColor is overridden to pastel green.
    /// CustomTitle_BackColor follows the launch pad, so the title is pastel green rather than the
    /// button colour.
    /// </summary>
    public class NoBorderTwoGrayTabs : FennodexThemeGreenGeneric, IFennodexTheme
    {
        private static Color pastelGreen = Color.FromArgb(192, 255, 192, 255);
        public override Color ActionButton => Color.FromArgb(209, 227, 149, 255);

        public override Color LaunchPad_BackColor => pastelGreen;

        /// <summary>
        /// Border width is 0 with a gray border colour. The top-level tab background uses the same
        /// gray 0xB5B5B5, while second-level tabs use the system control colour.
        /// </summary>
        public override int TabPage_BorderWidth => 0;

        public override Color TabPage_BorderColor => Color.FromRgb(0xB5B5B5);

        public override Color TabPage_BackColor => Color.FromRgb(0xB5B5B5);

        public override Color TabPageLev2_BorderColor => SystemColors.Control;

        public override Color TabPageLev2_BackColor => SystemColors.Control;
    }

    public class Border6LightBlueTabs : FennodexThemeGreenGeneric, IFennodexTheme
    {
        private static Color pastelGreen = Color.FromArgb(192, 255, 192, 255);
        public override Color ActionButton => Color.FromArgb(209, 227, 149, 255);

        public override Color LaunchPad_BackColor => pastelGreen;

        /// <summary>
        /// Same shape as NoBorderTwoGrayTabs, but with 6-wide light blue borders and
        /// system-coloured top-level tabs.
        /// </summary>
        public override int TabPage_BorderWidth => 6;

        public override Color TabPage_BorderColor => Color.FromRgb(0xc5d6ff); //LightBlue

        public override Color TabPage_BackColor => SystemColors.Control;

        public override Color TabPageLev2_BorderColor => Color.FromRgb(0xc5d6ff);

        public override Color TabPageLev2_BackColor => SystemColors.Control;
    }
}
