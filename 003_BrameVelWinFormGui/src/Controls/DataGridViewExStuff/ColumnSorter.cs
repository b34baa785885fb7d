/*
 * Reorders a grid's bound list in place when a column header is clicked. The constructor wires
 * every header click to Sort. Sort picks the direction from the clicked header's current glyph. It
 * builds a comparer from a matching UnboundSortableColumns entry, or else from the property of T
 * named by the column's DataPropertyName. It sorts a copy of the rows, then empties and refills
 * the same list. It then leaves a glyph only on the clicked column, and that glyph sets the
 * direction of the next click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BrameVel.BL.DataExtraction;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    /// <summary>
    /// Sorts a grid's rows when a column header is clicked, ascending then descending: by the
    /// bound property, or with the column's comparer for an unbound column.
    /// </summary>
    public class ColumnSorter<T> : IColumnSorter
    {
        private readonly DataGridView grid;

        public ColumnSorter(DataGridView grid)
        {
            this.grid = grid;
            // e.ColumnIndex is looked up in grid.Columns at click time, so the handler works on
            // the columns present when the click happens.
            grid.ColumnHeaderMouseClick += (s, e) => Sort(grid.Columns[e.ColumnIndex]);
        }

        public List<SpecialSortColumn<T>> UnboundSortableColumns { get; set; }

        public void Sort(DataGridViewColumn column)
        {
            var list = grid.DataSource as IList;
            // A data source that is not an IList, or a read-only list, leaves the grid as it is
            // and keeps the glyphs unchanged.
            if (list == null || list.IsReadOnly)
            {
                return;
            }
            // Only an Ascending glyph flips to Descending, and None or Descending both give
            // Ascending. Successive clicks on one column therefore alternate ascending,
            // descending, ascending.
            var direction = column.HeaderCell.SortGlyphDirection == SortOrder.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            IComparer<T> comparer;
            // Entries are matched by column reference, and the first match wins. Its comparer is
            // told the direction itself, because no sign is applied to it here.
            var special = UnboundSortableColumns?.FirstOrDefault(c => c.Column == column);
            if (special != null)
            {
                special.Comparer.Direction = direction;
                comparer = special.Comparer;
            }
            else
            {
                var property = typeof(T).GetProperty(column.DataPropertyName ?? string.Empty);
                // A column with no public property of T by that name is not sorted.
                if (property == null)
                {
                    return;
                }
                int sign = direction == ListSortDirection.Ascending ? 1 : -1;
                // Values are read by reflection and compared as objects. Multiplying by -1
                // reverses the order: a result of 1 for a above b becomes -1 when descending.
                comparer = Comparer<T>.Create((a, b) => sign * Comparer<object>.Default.Compare(property.GetValue(a), property.GetValue(b)));
            }
            // The sorted copy is taken before the list is cleared, because clearing first would
            // leave nothing to sort. OrderBy is stable, so rows that compare equal keep their
            // previous relative order.
            var sorted = list.Cast<T>().OrderBy(x => x, comparer).ToList();
            // The rows are put back into the same list object, so the grid's DataSource reference
            // does not change.
            list.Clear();
            sorted.ForEach(x => list.Add(x));
            foreach (DataGridViewColumn c in grid.Columns)
            {
                c.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            column.HeaderCell.SortGlyphDirection = direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
        }
    }
}
