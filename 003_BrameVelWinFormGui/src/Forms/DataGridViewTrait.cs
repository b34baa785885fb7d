/*
 * Extension methods that add a text column bound to an Expression to a DataGridView and later
 * remove it again. The column keeps the Expression in its Tag, and removal looks the column up by
 * comparing that Tag with the given Expression by reference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Forms
{
    internal static class DataGridViewTrait
    {
        public static void AddColumn(this DataGridView @this, string columnHeader, Expression expression)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = expression.Name;
            column.HeaderText = columnHeader;
            // The column binds to the data-source property named by the expression.
            column.DataPropertyName = expression.Name;
            column.Resizable = DataGridViewTriState.True;
            column.SortMode = DataGridViewColumnSortMode.Automatic;
            column.ValueType = StringType;
            column.CellTemplate = new DataGridViewTextBoxCell();
            column.Tag = expression;

            @this.Columns.Add(column);
        }

        private static readonly Type StringType = typeof(string);
    }

    internal static class DataGridViewColumnCollectionTrait
    {
        public static void RemoveColumn(this DataGridViewColumnCollection @this, Expression expression)
        {
            DataGridViewColumn removableColumn = null;
            foreach (DataGridViewColumn column in @this)
            {
                // Tag is typed object, so this is reference equality and needs the same Expression
                // instance used when adding.
                if (column.Tag == expression)
                {
                    removableColumn = column;
                    break;
                }
            }

            // The removal happens after the loop, not while enumerating the collection; when no
            // column matches, nothing is removed.
            if (removableColumn != null)
                @this.Remove(removableColumn);
        }
    }
}
