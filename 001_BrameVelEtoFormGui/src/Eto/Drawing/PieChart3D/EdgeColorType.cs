/*
 * Lists how a slice edge can be colored: no edge, a system color, shades of the surface color, or
 * contrast levels.
 */
namespace Eto.Drawing.PieChart3D
{
    public enum EdgeColorType
    {
        NoEdge,
        SystemColor,
        SurfaceColor,
        DarkerThanSurface,
        DarkerDarkerThanSurface,
        LighterThanSurface,
        LighterLighterThanSurface,
        Contrast,
        EnhancedContrast,
        FullContrast
    }
}
