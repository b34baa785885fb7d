namespace BrameVel.WinFormGui.Forms.DataGridViewExStuff
{
    /// <summary>
    /// The export context under the name that files of the Forms namespace write it with
    /// (DataGridViewExStuff.ExportContext).
    /// </summary>
    public class ExportContext : Controls.DataGridViewExStuff.ExportContext
    {
    }
}
