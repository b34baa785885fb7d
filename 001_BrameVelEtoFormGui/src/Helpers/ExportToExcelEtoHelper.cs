/*
 * Converts an Eto column text alignment into the matching EPPlus horizontal alignment for Excel
 * export. A null alignment, or any value other than Left, Center or Right, gives General, which
 * leaves the alignment to Excel's default for the cell content.
 */
using Eto.Forms;
using OfficeOpenXml.Style;

namespace BrameVel.EtoFormGui.Helpers
{
    internal class ExportToExcelEtoHelper
    {
        internal static ExcelHorizontalAlignment GetColAlignment(TextAlignment? textAlignment)
        {
            if (textAlignment == null)
                return ExcelHorizontalAlignment.General;
            switch (textAlignment.Value)
            {
                case TextAlignment.Right:
                    return ExcelHorizontalAlignment.Right;
                case TextAlignment.Center:
                    return ExcelHorizontalAlignment.Center;
                case TextAlignment.Left:
                    return ExcelHorizontalAlignment.Left;
                default:
                    return ExcelHorizontalAlignment.General;
            }
        }
    }
}
