using System;
using Eto.Forms;
using BrameVel.BL.DataExtraction;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
    // The forms in which the analysis tabs call DataGridViewExView.AddPickColumn (see
    // AddPickColumnForms.cs): each passes its arguments on as header, tooltip, initially visible,
    // value, value type, bound and alignment.

    /// <summary>
    /// The form of the images inspector: a column is listed with its header and shown at first when
    /// isVisible. Sorting is the column's own, and the hyperlink look is its cell's.
    /// </summary>
    public static class AddPickColumnImagesInspectorForm
    {
        public static void AddPickColumn<T>(this DataGridViewExView grid, GridColumnEx column, Type resourceClass, bool isMandatory,
            bool isVisible, bool isSortable, Func<T, object> itemPropertyGetter, Type itemPropertyType, bool isHyperlink)
        {
            grid.AddPickColumn(column, resourceClass, isMandatory, false, isVisible, itemPropertyGetter, itemPropertyType);
        }
    }

    /// <summary>
    /// The form of the performance summary, which keeps the column it adds. Eto grid cells show one
    /// line, so the text is not wrapped.
    /// </summary>
    public static class AddPickColumnPerfForm
    {
        public static GridColumnEx AddPickColumn<T>(this DataGridViewExView grid, GridColumnEx column, Type resourceClass, bool hasHeader,
            bool hasTooltip, bool selected, Func<T, object> exportFunc, Type colType, bool wrap)
        {
            grid.AddPickColumn(column, resourceClass, hasHeader, hasTooltip, selected, exportFunc, colType);
            return column;
        }
    }

    /// <summary>
    /// The form of the sitemap tab.
    /// </summary>
    public static class AddPickColumnSitemapForm
    {
        public static void AddPickColumn<T>(this DataGridViewExView grid, GridColumnEx column, Type resourceClass, Func<T, object> getter,
            Type type, bool isVisible = true, TextAlignment? alignment = null)
        {
            grid.AddPickColumn(column, resourceClass, true, false, isVisible, getter, type, true, alignment);
        }
    }

    /// <summary>
    /// The form of the expression sets grid: a selected, visible column is shown at first.
    /// </summary>
    public static class AddPickColumnExpressionsForm
    {
        public static void AddPickColumn<T>(this DataGridViewExView grid, GridColumnEx column, Type resourceClass, bool isSelected,
            bool isVisible, bool showPickControl, Func<T, object> GetDataProperty, Type DataType, bool numericOrdering,
            TextAlignment? alignment = null)
        {
            grid.AddPickColumn(column, resourceClass, showPickControl, false, isSelected && isVisible, GetDataProperty, DataType, true, alignment);
        }
    }

    /// <summary>
    /// The form of the data extraction results, whose rows are extracted snippets.
    /// </summary>
    public static class AddPickColumnSnippetsForm
    {
        public static void AddPickColumn(this DataGridViewExView grid, GridColumnEx column, Type resourceClass, bool hasHeader,
            bool hasTooltip, bool selected, Func<DataGridViewSnippetsRow, object> exportFunc)
        {
            grid.AddPickColumn(column, resourceClass, hasHeader, hasTooltip, selected, exportFunc);
        }
    }
}
