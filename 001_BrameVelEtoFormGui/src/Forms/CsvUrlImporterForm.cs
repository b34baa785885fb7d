/*
 * A modal dialog that previews the rows of a CSV file before they are imported as URLs. Its Load
 * event hands FilePath to CsvUrlImporterFormController, which fills the grid through the view's
 * methods. CsvGridInit clears the columns and the buffered rows, CreateColumns adds the columns,
 * CsvGridAddRow buffers each row, and CsvGridResumeLayout binds the buffer to the grid. OK closes
 * the dialog with Ok only when the controller accepts, and CsvRows is read from the controller.
 */
using System.Collections.Generic;
using System.Globalization;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL.CSV;
using BrameVel.BL.UrlImport;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// Shows the rows of the CSV file at FilePath for the kind of file in CsvDescriptor; on Ok,
    /// CsvRows holds them.
    /// </summary>
    public class CsvUrlImporterForm : Dialog, ICsvUrlImporterFormView
    {
        private readonly CsvUrlImporterFormController controller;
        private readonly TextBox txtSelectedFile = new TextBox { ReadOnly = true };
        private readonly TextBox txtRows = new TextBox { ReadOnly = true };
        private readonly GridView gridCsv = new GridView { Size = new Size(640, 320) };
        /// <summary>
        /// Rows wait here until CsvGridResumeLayout copies them into the grid; CsvGridInit empties
        /// the list.
        /// </summary>
        private readonly List<CsvRow> gridRows = new List<CsvRow>();

        public CsvUrlImporterForm()
        {
            controller = new CsvUrlImporterFormController(this);
            Title = Strings.CrawlUrlListTitleImportFromCsv;
            Resizable = true;
            DefaultButton = new Button { Text = "OK" };
            AbortButton = new Button { Text = "Cancel" };
            DefaultButton.Click += (sender, e) =>
            {
                // If the controller refuses, the dialog stays open and DialogResult stays Cancel.
                if (!controller.Accept())
                    return;
                DialogResult = DialogResult.Ok;
                Close();
            };
            AbortButton.Click += (sender, e) => Close();
            // FilePath is read when the dialog loads, so it must be set before the dialog is
            // shown.
            Load += (sender, e) => controller.Load(FilePath);
            Content = new StackLayout
            {
                Padding = new Padding(12),
                Spacing = 6,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    txtSelectedFile,
                    new StackLayoutItem(gridCsv, true),
                    txtRows,
                    new StackLayoutItem(new StackLayout { Orientation = Orientation.Horizontal, Spacing = 12, Items = { DefaultButton, AbortButton } }, HorizontalAlignment.Right)
                }
            };
        }

        public string FilePath { get; set; }

        public LinksCsvDescriptor CsvDescriptor { get; set; }

        public List<CsvRow> CsvRows
        {
            get { return controller.CsvRows; }
        }

        /// <summary>
        /// Cancel is the default, so the Cancel button and the window's close box both leave
        /// Cancel.
        /// </summary>
        public DialogResult DialogResult { get; set; } = DialogResult.Cancel;

        public LinksCsvDescriptor GetSelectedItem()
        {
            return CsvDescriptor;
        }

        public void ShowErrorMessageBox(string title, string message)
        {
            MessageBox.Show(this, message, title, MessageBoxType.Error);
        }

        public void CsvGridInit()
        {
            gridCsv.Columns.Clear();
            gridRows.Clear();
        }

        public void CsvGridSuspendLayout()
        {
            gridCsv.SuspendLayout();
        }

        public void CsvGridResumeLayout()
        {
            // Each call copies the whole buffer into a new array, so rows added afterwards appear
            // only after another call.
            gridCsv.DataStore = gridRows.ToArray();
            gridCsv.ResumeLayout();
        }

        public void CsvGridAddRow(CsvRow row)
        {
            gridRows.Add(row);
        }

        public void CsvGridSelectRow(int linkIdx)
        {
            gridCsv.SelectRow(linkIdx);
        }

        /// <summary>
        /// Without a header row the columns are numbered.
        /// </summary>
        public void CreateColumns(CsvRow csvHeaderRow, int colsNr)
        {
            for (int i = 0; i < colsNr; i++)
            {
                // The loop variable of a for statement is shared by every iteration, so each
                // binding captures its own copy of the column index.
                int index = i;
                // Example: with no header row and colsNr 3, the headers are "1", "2" and "3". A
                // header row of two cells gives its two texts and then "3". A row shorter than a
                // column's index leaves that cell empty.
                gridCsv.Columns.Add(new GridColumn
                {
                    HeaderText = csvHeaderRow != null && index < csvHeaderRow.Count ? csvHeaderRow[index] : (index + 1).ToString(CultureInfo.CurrentCulture),
                    DataCell = new TextBoxCell { Binding = Binding.Delegate<CsvRow, string>(r => index < r.Count ? r[index] : null) }
                });
            }
        }

        public string TxtRowsText
        {
            get { return txtRows.Text; }
            set { txtRows.Text = value; }
        }

        public string TxtSelectedFileText
        {
            get { return txtSelectedFile.Text; }
            set { txtSelectedFile.Text = value; }
        }
    }
}
