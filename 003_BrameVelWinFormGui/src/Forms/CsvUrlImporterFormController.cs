using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BrameVel.BL.CSV;
using BrameVel.BL.UrlImport;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Presenter of the CSV importer: shows the rows of a comma separated file and accepts them
    /// when the chosen kind of file finds its URL column there.
    /// </summary>
    public class CsvUrlImporterFormController
    {
        private readonly ICsvUrlImporterFormView view;
        private List<CsvRow> rows = new List<CsvRow>();

        public CsvUrlImporterFormController(ICsvUrlImporterFormView view)
        {
            this.view = view;
        }

        /// <summary>
        /// The rows read, set once they are accepted.
        /// </summary>
        public List<CsvRow> CsvRows { get; private set; }

        /// <summary>
        /// Fills the grid with the file's rows, the first one giving the captions when the file
        /// kind has headers, and selects the first row holding a URL.
        /// </summary>
        public void Load(string filePath)
        {
            view.TxtSelectedFileText = filePath;
            try
            {
                rows = ReadCsv(filePath);
            }
            catch (IOException ex)
            {
                view.ShowErrorMessageBox(Strings.MessageTitleError, ex.Message);
                return;
            }
            bool hasHeaders = view.GetSelectedItem().UrlColumnHeader != null;
            view.CsvGridInit();
            view.CreateColumns(hasHeaders ? rows.FirstOrDefault() : null, rows.Count == 0 ? 0 : rows.Max(r => r.Count));
            view.CsvGridSuspendLayout();
            rows.ForEach(view.CsvGridAddRow);
            view.CsvGridResumeLayout();
            view.TxtRowsText = rows.Count.ToString(CultureInfo.CurrentCulture);
            int linkIdx = hasHeaders ? 1 : 0;
            if (linkIdx < rows.Count)
                view.CsvGridSelectRow(linkIdx);
        }

        /// <summary>
        /// False, with the reason shown, when the file has no column of the URLs the file kind
        /// names.
        /// </summary>
        public bool Accept()
        {
            try
            {
                view.GetSelectedItem().GetUrlColumnIndex(rows.FirstOrDefault());
            }
            catch (InvalidOperationException ex)
            {
                view.ShowErrorMessageBox(Strings.MessageTitleError, ex.Message);
                return false;
            }
            CsvRows = rows;
            return true;
        }

        /// <summary>
        /// Comma separated fields, a quoted one holding commas, line breaks and doubled quotes.
        /// </summary>
        private static List<CsvRow> ReadCsv(string filePath)
        {
            string text = File.ReadAllText(filePath);
            var result = new List<CsvRow>();
            var row = new CsvRow();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted && c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append(c);
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && (c == ',' || c == '\n' || c == '\r'))
                {
                    row.Add(field.ToString());
                    field.Clear();
                    if (c == ',')
                        continue;
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    result.Add(row);
                    row = new CsvRow();
                }
                else
                {
                    field.Append(c);
                }
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                result.Add(row);
            }
            return result;
        }
    }
}
