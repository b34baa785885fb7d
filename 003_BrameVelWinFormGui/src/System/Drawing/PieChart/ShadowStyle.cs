/*
 * Lists the shadow styles a pie chart can be drawn with.
 */
namespace System.Drawing.PieChart {
	public enum ShadowStyle {
		NoShadow,
		UniformShadow,
		GradualShadow
	}
}
