/*
 * Projects options page. A default/custom radio pair, the folder path text and the group's enable
 * flag choose where projects live. Two checkboxes cover opening the last project and showing the
 * start window, and three radios set the export-to-sheet open offer.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IProjectsFormView : IOptionsForm
	{
		string ProjectsFolderPathText { get; set; }
		bool RadioCustomLocationChecked { get; set; }
		bool RadioDefaultLocationChecked { get; set; }
		bool CheckOpenLastPrjChecked { get; set; }
		bool CheckShowStartWindowChecked { get; set; }
		bool GroupProjectsFolderEnabled { get; set; }
		bool RadioExportToSheetOfferToOpenAlwaysChecked { get; set; }
		bool RadioExportToSheetOfferToOpenNeverChecked { get; set; }
		bool RadioExportToSheetOfferToOpenAskChecked { get; set; }

		void ShowWarningMessageBox(string message, string title);
		/// <summary>
		/// Because the path is passed by ref, the implementation can overwrite the caller's
		/// variable with the chosen folder.
		/// </summary>
		bool ShowFolderBrowserDialog(ref string projectsFolderPath);
	}
}
