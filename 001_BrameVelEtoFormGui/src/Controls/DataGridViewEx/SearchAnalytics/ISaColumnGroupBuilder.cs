/*
 * Builds an ISaColumnGroup on a given grid and returns it.
 */
namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.SearchAnalytics
{
	public interface ISaColumnGroupBuilder
	{
		ISaColumnGroup Build(DataGridViewExView grid);
	}
}
