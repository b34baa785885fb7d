namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    /// <summary>
    /// What a grid's export is about; its report name makes the exported file's name.
    /// </summary>
    public class ExportContext
    {
        public string ReportName { get; set; }
    }
}
