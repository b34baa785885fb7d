/*
 * Implements IMozColumnGroupBuilder.Build by delegating to MozColumnGroup<T>.CreateMozscapeColumns
 * for the given grid.
 */
namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.Mozscape
{
    public class MozColumnGroupBuilder<T> : IMozColumnGroupBuilder
    {
        IMozColumnGroup IMozColumnGroupBuilder.Build(DataGridViewExView grid)
        {
            return MozColumnGroup<T>.CreateMozscapeColumns(grid);
        }
    }
}
