/*
 * Makes traffic columns sortable through a ColumnSorter even though no data property backs them.
 * For each column description it builds a comparer from the shared builder and appends the column
 * and comparer pair to UnboundSortableColumns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrameVel.BL.BWT;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.BwtSearchTraffic
{
    public class BwtTrafficColumnHandler<T> : IUnboundColumnHandler
        where T : class
    {
        readonly ColumnSorter<T> columnSorter;
        BwtTrafficColumnComparerBuilder<T> comparerBuilder;

        public BwtTrafficColumnHandler(ColumnSorter<T> columnSorter, BwtTrafficColumnComparerBuilder<T> comparerBuilder)
        {
            this.columnSorter = columnSorter;
            this.comparerBuilder = comparerBuilder;
        }

        public void HandlesColumns(List<IUnboundColumnData> uCols)
        {
            List<SpecialSortColumn<T>> columns = new List<SpecialSortColumn<T>>();

            // Each element must be a BwtTrafficColumnData. The typed foreach casts every element
            // and throws InvalidCastException on any other kind.
            foreach (BwtTrafficColumnData col in uCols)
            {
                SpecialSortColumn<T> unboundCol = new SpecialSortColumn<T>
                {
                    Column = col.Column,
                    Comparer = comparerBuilder.Create(col.Func)
                };
                columns.Add(unboundCol);
            }


            // The list is created on first use. Later calls append to it, so registering the same
            // column twice leaves two entries.
            if (columnSorter.UnboundSortableColumns == null)
            {
                columnSorter.UnboundSortableColumns = new List<SpecialSortColumn<T>>();
            }

            columnSorter.UnboundSortableColumns.AddRange(columns);
        }
    }
}
