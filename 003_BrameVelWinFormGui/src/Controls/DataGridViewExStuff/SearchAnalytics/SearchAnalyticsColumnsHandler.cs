/*
 * Makes search analytics columns sortable through the ColumnSorter even though no data property
 * backs them. For each description it builds a comparer from the shared builder and appends the
 * column and comparer pair to UnboundSortableColumns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrameVel.BL.GWT;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.SearchAnalytics
{
    public class SearchAnalyticsColumnsHandler<T> : ISearchAnalyticsColumnsHandler
        where T : class
    {
        readonly ColumnSorter<T> columnSorter;
        SearchAnalyticsColumnComparerBuilder<T> comparerBuilder;

        public SearchAnalyticsColumnsHandler(ColumnSorter<T> columnSorter, SearchAnalyticsColumnComparerBuilder<T> comparerBuilder)
        {
            this.columnSorter = columnSorter;
            this.comparerBuilder = comparerBuilder;
        }

        public void HandleSearchAnalyticsColumns(List<IUnboundColumnData> saCols)
        {
            List<SpecialSortColumn<T>> columns = new List<SpecialSortColumn<T>>();

            // The list is typed IUnboundColumnData, but the foreach casts each element to
            // SearchAnalyticsColumnData. Any other kind throws InvalidCastException.
            foreach (SearchAnalyticsColumnData col in saCols)
            {
                SpecialSortColumn<T> unboundCol = new SpecialSortColumn<T>
                                                      {
                                                          Column = col.Column,
                                                          Comparer = comparerBuilder.Create(col.Func)
                                                      };
                columns.Add(unboundCol);
            }


            // The list is created on first use. Repeated calls append and keep earlier pairs, so a
            // column registered twice gets two entries.
            if (columnSorter.UnboundSortableColumns == null)
            {
                columnSorter.UnboundSortableColumns = new List<SpecialSortColumn<T>>();
            }

            columnSorter.UnboundSortableColumns.AddRange(columns);
        }
    }
}
