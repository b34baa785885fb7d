using System;
using System.IO;
using System.Linq;
using System.Text;

namespace BrameVel.BL.CSV
{
    /// <summary>
    /// Writes rows to a CSV file (UTF-8 with a byte order mark, comma separated), quoting the
    /// fields that hold a comma, a quote or a line break.
    /// </summary>
    public class CsvFileWriter : IDisposable
    {
        private readonly StreamWriter writer;

        public CsvFileWriter(string filePath)
        {
            writer = new StreamWriter(filePath, false, new UTF8Encoding(true));
        }

        public void WriteRow(CsvRow row)
        {
            writer.WriteLine(string.Join(",", row.Select(Quote)));
        }

        public void Dispose()
        {
            writer.Dispose();
        }

        private static string Quote(string field)
        {
            field = field ?? string.Empty;
            return field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}
