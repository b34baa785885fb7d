/*
 * Builds an IMozColumnGroup on a given grid and returns it.
 */
namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.Mozscape
{
	public interface IMozColumnGroupBuilder
	{
		IMozColumnGroup Build(DataGridViewExView grid);
	}
}
