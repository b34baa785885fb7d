/*
 * Registers link metric columns with a ColumnSorter. Each column description gets a comparer from
 * the builder, and each column and comparer pair is appended to the sorter's
 * UnboundSortableColumns. The class has no access modifier, so it is internal to its assembly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrameVel.BL.GWT;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    class MozscapeColumnsHandler<T> : IMozscapeColumnsHandler
        where T : class
    {
        readonly ColumnSorter<T> columnSorter;
        MozscapeColumnComparerBuilder<T> comparerBuilder;

        public MozscapeColumnsHandler(ColumnSorter<T> columnSorter, MozscapeColumnComparerBuilder<T> comparerBuilder)
        {
            this.columnSorter = columnSorter;
            this.comparerBuilder = comparerBuilder;
        }

        public void HandleMozscapeColumns(List<MozscapeColumnData> mozCols)
        {
            List<SpecialSortColumn<T>> columns = new List<SpecialSortColumn<T>>();

            foreach (MozscapeColumnData col in mozCols)
            {
                SpecialSortColumn<T> unboundCol = new SpecialSortColumn<T>
                {
                    Column = col.Column,
                    Comparer = comparerBuilder.Create(col.Func)
                };
                columns.Add(unboundCol);
            }


            // The list is created on first use. Further calls only append, so pairs added earlier
            // are never removed.
            if (columnSorter.UnboundSortableColumns == null)
            {
                columnSorter.UnboundSortableColumns = new List<SpecialSortColumn<T>>();
            }

            columnSorter.UnboundSortableColumns.AddRange(columns);
        }
    }
}
