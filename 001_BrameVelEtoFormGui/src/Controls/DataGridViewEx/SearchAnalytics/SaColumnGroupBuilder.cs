/*
 * Implements ISaColumnGroupBuilder.Build by delegating to
 * SaColumnGroup<T>.CreateSearchAnalyticsColumns for the given grid.
 */
namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.SearchAnalytics
{
    public class SaColumnGroupBuilder<T> : ISaColumnGroupBuilder
    {
        ISaColumnGroup ISaColumnGroupBuilder.Build(DataGridViewExView grid)
        {
            return SaColumnGroup<T>.CreateSearchAnalyticsColumns(grid);
        }
    }
}
