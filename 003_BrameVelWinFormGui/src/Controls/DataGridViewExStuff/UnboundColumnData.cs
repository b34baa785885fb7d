/*
 * Wraps a grid column for unbound data and tells whether a given column is the same one. It
 * compares references directly, or through a wrapper's NativeColumn.
 */
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    public class UnboundColumnData : IUnboundColumnData
    {
        #region IUnboundColumn Members

        public DataGridViewColumn Column { get; set; }

        #endregion

        #region IUnboundColumnData Members

        public bool MatchesColumn(IColumnWrapper col)
        {
            return Column == col.NativeColumn;
        }

        public bool MatchesColumn(object col)
        {
            return Column == col;
        }

        #endregion
    }
}
