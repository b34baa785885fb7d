/*
 * Lists the shadow choices for a chart: none, uniform or gradual.
 */
namespace Eto.Drawing.PieChart3D
{
    public enum ShadowStyle
    {
        NoShadow,
        UniformShadow,
        GradualShadow
    }
}
