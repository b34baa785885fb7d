/*
 * Describes how one column is written out for items of type T: its header, its width, its
 * alignment from the EPPlus style enum, its value type and the value for each item.
 */
using System;
using OfficeOpenXml.Style;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    public interface IColumnExporter<T> {
        String HeaderText { get; }
        Int32 ColumnWidth { get; } //in chars
        ExcelHorizontalAlignment ColumnAlignment { get; }
        Type ColType { get; }
        Object GetValue(T item);
    }
}
