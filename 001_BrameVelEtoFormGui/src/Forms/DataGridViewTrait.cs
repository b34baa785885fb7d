/*
 * Extension methods that add and remove grid columns tied to an Expression. AddColumn builds a
 * read-only, unsortable, 200-wide text column whose Tag holds the expression and whose cell text
 * is read from each row by the expression's Name. It then registers the column through
 * AddPickColumn. RemoveColumn later finds a column by that same Tag and removes it.
 */
using System;
using BrameVel.BL.DataExtraction;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.Spider.DB.Entities;
using GridColumn = Eto.Forms.GridColumn;

namespace BrameVel.EtoFormGui.Forms
{
    static class DataGridViewTrait
    {
        public static void AddColumn(this DataGridViewExView @this, string columnHeader, Expression expression)
        {
            // The displayed cell binding strips newlines so each row stays on one line, while the
            // getter passed to AddPickColumn keeps them.
            var column = new GridColumnEx
            {
                Tag = expression,
                HeaderText = columnHeader,
                Name = expression.Name,
                DataCell = new Eto.Forms.TextBoxCell
                {
                    Binding = Eto.Forms.Binding.Property<DataGridViewSnippetsRow, string>(r => GetPropertyValue(r, expression.Name, true)),
                    TextAlignment = Eto.Forms.TextAlignment.Left
                },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 200
            };
            @this.AddPickColumn<DataGridViewSnippetsRow>(column, null, true, false, true,
                x => GetPropertyValue(x, expression.Name, false), typeof(string), true);
        }

        /// <summary>
        /// A null value gives an empty string. With removeNewLineChars, each Environment.NewLine
        /// becomes one space, so "a\r\nb" on Windows shows as "a b".
        /// </summary>
        static string GetPropertyValue(DataGridViewSnippetsRow r, string columnName, bool removeNewLineChars)
        {
            var value = r.GetPropertyValue(columnName);
            string str = string.Empty;

            if (value != null)
            {
                str = value.ToString();
                if (removeNewLineChars)
                {
                    str = str.Replace(Environment.NewLine, " ");
                }
            }

            return str;
        }
    }

    static class DataGridViewColumnCollectionTrait
    {
        public static GridColumn RemoveColumn(this Eto.Forms.GridColumnCollection @this, Expression expression)
        {
            GridColumn column = null;

            foreach (GridColumn item in @this)
            {
                // The cast expects every column in the collection to be a GridColumnEx. The first
                // column whose Tag equals the expression wins.
                if (((GridColumnEx)item).Tag == expression)
                {
                    column = item;
                    break;
                }
            }

            if (column != null)
                @this.Remove(column);

            // Null means no column matched, and the collection is left unchanged.
            return column;
        }
    }
}
