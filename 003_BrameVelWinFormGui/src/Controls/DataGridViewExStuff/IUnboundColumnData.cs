/*
 * Lets unbound column data tell whether it belongs to a given column, passed either as a wrapper
 * or as a raw object.
 */
namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff {
    public interface IUnboundColumnData {
        bool MatchesColumn(IColumnWrapper col);
        bool MatchesColumn(object col);
    }
}
