using System;
using System.Windows.Forms;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// Column settings of a grid exported to an Excel sheet.
    /// </summary>
    public static class ExportToExcelHelper
    {
        public static ExcelHorizontalAlignment GetColAlignment(DataGridViewContentAlignment alignment)
        {
            switch (alignment)
            {
                case DataGridViewContentAlignment.TopLeft:
                case DataGridViewContentAlignment.MiddleLeft:
                case DataGridViewContentAlignment.BottomLeft:
                    return ExcelHorizontalAlignment.Left;
                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.BottomCenter:
                    return ExcelHorizontalAlignment.Center;
                case DataGridViewContentAlignment.TopRight:
                case DataGridViewContentAlignment.MiddleRight:
                case DataGridViewContentAlignment.BottomRight:
                    return ExcelHorizontalAlignment.Right;
                default:
                    return ExcelHorizontalAlignment.General;
            }
        }

        /// <summary>
        /// The number format of a column of that type: whole numbers, two decimals, date and time;
        /// null (General) for the rest.
        /// </summary>
        public static string GetColFormat(Type type)
        {
            type = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte))
            {
                return "0";
            }
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
            {
                return "0.00";
            }
            if (type == typeof(DateTime))
            {
                return "yyyy-mm-dd hh:mm:ss";
            }
            return null;
        }

        /// <summary>
        /// A width in pixels as Excel's column width: characters of the workbook's widest digit,
        /// with its 5-pixel padding.
        /// </summary>
        public static double Pixel2ColumnWidth(ExcelWorksheet ws, int pixels)
        {
            double digit = (double)ws.Workbook.MaxFontWidth;
            return Math.Max(0, Math.Truncate((pixels - 5) / digit * 100 + 0.5) / 100);
        }
    }
}
