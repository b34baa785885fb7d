/*
 * Lists the three export targets: Excel, CSV and image.
 */
namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    /// <summary>
    /// The explicit values keep each member's number fixed even if the members are reordered.
    /// </summary>
    public enum ExportType {
        Excel = 0,
        Csv = 1,
        Image = 2
    }
}
