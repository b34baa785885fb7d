/*
 * Lists the choices for a pie chart's edge color, from none to full contrast.
 */
namespace System.Drawing.PieChart {
    public enum EdgeColorType {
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
