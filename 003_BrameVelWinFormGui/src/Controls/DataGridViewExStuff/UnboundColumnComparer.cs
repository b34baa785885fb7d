/*
 * Base for unbound-column comparers that carries the sort direction. Its own Compare ranks every
 * pair as equal.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    public class UnboundColumnComparer<P> : IComparer<P>
    {
        public ListSortDirection Direction { get; set; }

        public int Compare(P x, P y)
        {
            return 0;
        }
    }
}
