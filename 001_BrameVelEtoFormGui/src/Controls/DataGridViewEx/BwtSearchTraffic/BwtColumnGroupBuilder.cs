/*
 * Adapts BwtColumnGroup<T>.CreateBwtTrafficColumn to the non-generic builder interface by fixing
 * the row type T.
 */
namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.BwtSearchTraffic
{
    public class BwtColumnGroupBuilder<T> : IBwtColumnGroupBuilder
    {
        IBwtColumnGroup IBwtColumnGroupBuilder.Build(DataGridViewExView grid) => BwtColumnGroup<T>.CreateBwtTrafficColumn(grid);
	}
}
