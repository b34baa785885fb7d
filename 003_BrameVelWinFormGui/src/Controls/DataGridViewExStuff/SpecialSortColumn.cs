/*
 * Pairs a grid column with the comparer used to sort it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    public class SpecialSortColumn<T>
    {
        public DataGridViewColumn Column { get; set; }

        public UnboundColumnComparer<T> Comparer { get; set; }
    }
}
