/*
 * Defines a CSV URL importer view. The controller initializes the grid, builds columns from a
 * header row, adds rows between the suspend and resume layout calls, and selects the link row.
 */
using BrameVel.BL.CSV;
using BrameVel.BL.UrlImport;

namespace BrameVel.WinFormGui.Forms
{
	public interface ICsvUrlImporterFormView
	{
		LinksCsvDescriptor GetSelectedItem();
		void ShowErrorMessageBox(string title, string message);
		void CsvGridInit();
		void CsvGridSuspendLayout();
		void CsvGridResumeLayout();
		void CsvGridAddRow(CsvRow row);
		void CsvGridSelectRow(int linkIdx);
		void CreateColumns(CsvRow csvHeaderRow, int colsNr);
		string TxtRowsText { get; set; }
		string TxtSelectedFileText { get; set; }
	}
}
