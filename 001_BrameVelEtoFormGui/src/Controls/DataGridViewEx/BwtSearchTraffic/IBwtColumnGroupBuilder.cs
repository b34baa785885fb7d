/*
 * Builds a traffic column group on a given grid and returns it as IBwtColumnGroup.
 */
namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.BwtSearchTraffic
{
	public interface IBwtColumnGroupBuilder
	{
		IBwtColumnGroup Build(DataGridViewExView grid);
    }
}
