using System;
using Eto.Forms;
using BrameVel.BL.Descriptors;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
    // Views name the arguments of DataGridViewExView.AddPickColumn each in their own words; these
    // forms take those names and pass the arguments on in the order AddPickColumn declares them
    // (header, tooltip, initially visible, value, value type, bound, alignment).

    /// <summary>
    /// The form of the tabular view.
    /// </summary>
    public static class AddPickColumnTabularForm
    {
        public static void AddPickColumn<T>(this DataGridViewExView grid, GridColumnEx column, Type type, Func<T, object> select,
            bool isMandatory, bool useInJoinString, bool pickable, Type importType, TextAlignment? defaultAlignment = null)
        {
            grid.AddPickColumn(column, type, isMandatory, useInJoinString, pickable, select, importType, true, defaultAlignment);
        }
    }

    /// <summary>
    /// The form of the page links window.
    /// </summary>
    public static class AddPickColumnLinksForm
    {
        public static void AddPickColumn<T>(this DataGridViewExView grid, GridColumnEx column, Type resourceClass, bool mandatory,
            bool initialVisible, bool moveDown, Func<T, object> func, Type columnType, bool sortable, TextAlignment? defaultAlignment = null)
        {
            grid.AddPickColumn(column, resourceClass, mandatory, initialVisible, moveDown, func, columnType, sortable, defaultAlignment);
        }
    }

    /// <summary>
    /// The form of the page images window, whose rows are images.
    /// </summary>
    public static class AddPickColumnImagesForm
    {
        public static void AddPickColumn(this DataGridViewExView grid, GridColumnEx column, Type resourceClass, bool isChecked,
            bool setAsFilter, bool defaultIsChecked, Func<ImgDescriptor, object> getColValFunc, Type colType, bool isSortable,
            TextAlignment? cellHorizontalAlignment = null)
        {
            grid.AddPickColumn(column, resourceClass, isChecked, setAsFilter, defaultIsChecked, getColValFunc, colType, isSortable, cellHorizontalAlignment);
        }
    }

    /// <summary>
    /// The form of the page scripts and styles window.
    /// </summary>
    public static class AddPickColumnAssetsForm
    {
        public static void AddPickColumn<T>(this DataGridViewExView grid, GridColumnEx column, Type resourceClass, bool bmp,
            bool cmd, bool cmr, Func<T, object> func, Type type, bool sortable, TextAlignment? align = null)
        {
            grid.AddPickColumn(column, resourceClass, bmp, cmd, cmr, func, type, sortable, align);
        }
    }

    /// <summary>
    /// The form of the start page's sessions grid.
    /// </summary>
    public static class AddPickColumnStartPageForm
    {
        public static void AddPickColumn<T>(this DataGridViewExView grid, GridColumnEx column, Type resourceClass, bool isMandatory,
            bool isEditable, bool isSortable, Func<T, object> getValue, Type destType, bool canSearch, TextAlignment? cellAlignment = null)
        {
            grid.AddPickColumn(column, resourceClass, isMandatory, isEditable, isSortable, getValue, destType, canSearch, cellAlignment);
        }
    }

    /// <summary>
    /// The form of the recent projects grid.
    /// </summary>
    public static class AddPickColumnRecentProjectsForm
    {
        public static void AddPickColumn<T>(this DataGridViewExView grid, GridColumnEx column, Type resourceClass, bool r,
            bool o, bool ch, Func<T, object> getValue, Type dataType)
        {
            grid.AddPickColumn(column, resourceClass, r, o, ch, getValue, dataType);
        }
    }

    /// <summary>
    /// The form of the session picker, whose row type comes from its typed column.
    /// </summary>
    public static class AddPickColumnTypedForm
    {
        public static void AddPickColumn<T>(this DataGridViewExView grid, GridColumnEx<T> column, Type resourceClass, bool hasHeader,
            bool hasTooltip, bool selected, Func<T, object> exportFunc, Type colType = null, bool bounded = true, TextAlignment? align = null)
        {
            grid.AddPickColumn<T>(column, resourceClass, hasHeader, hasTooltip, selected, exportFunc, colType, bounded, align);
        }
    }
}
