/*
 * Provides the available theme objects as static fields, a helper that sets a button's background
 * color through SafeEtoGui.SafePost, and fixed values for the current theme and the default dialog
 * background.
 */
using BrameVel.WinFormGui.ObjectModel;
using Eto.Forms;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.ObjectModel
{
    public static class ThemeManager
    {
        /// <summary>
        /// Each field is created once, when Themes is first initialized, and CurrentTheme returns
        /// one of these shared instances.
        /// </summary>
        public static class Themes
        {
            public static IFennodexTheme Classic = new FennodexThemeClassic();
            public static IFennodexTheme ClassicAcidActions = new FennodexThemeClassicAcidActions();
            public static IFennodexTheme Pale1 = new FennodexThemePale1();
            public static IFennodexTheme Pale2 = new FennodexThemePale2();
            public static IFennodexTheme PastelGreen = new FennodexThemePastelGreen();
            public static IFennodexTheme Spring = new FennodexThemeSpring();
            public static IFennodexTheme Lawn = new FennodexThemeLawn();
            public static IFennodexTheme Lime = new FennodexThemeLime();
            public static IFennodexTheme LogoColorsLight = new FennodexLogoColorsLight();
            public static IFennodexTheme LogoColorsDark = new FennodexLogoColorsDark();
            public static IFennodexTheme LogoLightPastel = new FennodexLogoLightPastel();
            public static IFennodexTheme NoBorderTwoGrayTabs = new NoBorderTwoGrayTabs();
            public static IFennodexTheme Border6LightBlueTabs = new Border6LightBlueTabs();
        }

        /// <summary>
        /// The color assignment is passed as a delegate to SafeEtoGui.SafePost rather than made
        /// directly, so the change happens when that helper runs it.
        /// </summary>
        public static void SetActionButtomTheme(Button button, Color color)
        {
            SafeEtoGui.SafePost(() =>
            {
                button.BackgroundColor = color;
            });
        }

        /// <summary>
        /// Returns PastelGreen on every call; no other theme is selected through this property.
        /// </summary>
        public static IFennodexTheme CurrentTheme
        {
            get { return Themes.PastelGreen; }
        }

        public static Color DefaulDialogtBackColor { get { return SystemColors.Control; } }
    }
}
