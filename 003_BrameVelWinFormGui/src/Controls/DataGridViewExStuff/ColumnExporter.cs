/*
 * Adapts one grid column for spreadsheet export. Header text, width and alignment are read from
 * the column each time they are requested, so later changes to the grid are picked up. Alignment
 * is the column's default cell style alignment mapped by ExportToExcelHelper, and cell values come
 * from the injected provider.
 */
using System;
using System.Windows.Forms;
using OfficeOpenXml.Style;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff.CellValueProviders;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    public class ColumnExporter<T> : IColumnExporter<T>
    {
        readonly DataGridViewColumn column;
        readonly ICellValueProvider<T> cellValueProvider;

        public ColumnExporter(DataGridViewColumn column, ICellValueProvider<T> cellValueProvider)
        {
            this.column = column;
            this.cellValueProvider = cellValueProvider;
        }

        public string HeaderText
        {
            get
            {
                return column.HeaderText;
            }
        }

        public int ColumnWidth
        {
            get
            {
                return column.Width;
            }
        }

        public ExcelHorizontalAlignment ColumnAlignment
        {
            get
            {
                return ExportToExcelHelper.GetColAlignment(column.DefaultCellStyle.Alignment);
            }
        }

        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public Type ColType { get; set; }

        public object GetValue(T item)
        {
            return cellValueProvider.GetValue(item);
        }
    }
}
