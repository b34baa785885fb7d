namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    /// <summary>
    /// What the file dialog of an export or import shows: title, file name, extension and filters.
    /// </summary>
    public class ExportParams
    {
        public ExportType ExportType { get; set; }

        public string Title { get; set; }

        public string FileName { get; set; }

        public string DefaultExt { get; set; }

        /// <summary>
        /// The filter as "Name|*.ext".
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// The filters as "Name|.ext", one each.
        /// </summary>
        public string[] Filters { get; set; }

        public int DefaultFilterIndex { get; set; }
    }
}
