/*
 * Defines a form that gathers URLs to crawl, from the clipboard or a CSV file, together with the
 * crawl options. Through it the controller reads the URL grid and option controls, and reports
 * errors on the domain box and the grid. It also shows or hides progress, enables or disables
 * controls, and pushes merge results back with SetData.
 */
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
	public interface ICrawlListFormView
	{
		ITextProgressBarView GetTextProgressBarView();
		void SetContextMenu(System.Collections.Generic.List<BL.UrlImport.LinksCsvDescriptor> providers);
		string TextBoxDestinationDomainText { get; }
		bool TxtDestinationDomainEnabled { get; set; }
		/// <summary>
		/// focus is optional and false unless given.
		/// </summary>
		void DestinationDomainError(int padding, string message, bool focus = false);
		System.Collections.Generic.IEnumerable<BL.UrlImport.UrlDescriptor> GetUrlList();
		void GridUrlsError(string message);
		void ResetGridUrlsError();
		void CloseDialog();
		string GetFromClipboard();
		void ShowProgress();
		void HideProgress();
		bool IsFormAvailable { get; }
		void InvokeAction(System.Action action);		
		void SetControlsEnabled(bool enabled);		
		void SetData(BL.UrlImport.UrlsMergeResults mergeResults);				
		void ShowInfoMessageBox(string message);
		void ShowWarningMessageBox(string message);
		bool ChkDestinationDomainChecked { get; }		
		string TxtDestinationDomainText { get; }		
		int NudMaxThreadsValue { get; }		
		string TxtSessionNameText { get; }		
		bool ChkDownloadNon200ContentsChecked { get; }		
		bool ChkIgnoreDisallowChecked { get; }		
		bool ChkTreatRobotsTxt4xxAs404Checked { get; }		
		bool ChkTreatRobotsTxtRed2RootAs404Checked { get; }		
		bool ChkTreatRobotsTxtRedCrossAs404Checked { get; }

		string OpenCvsFileDialog();
		/// <summary>
		/// csvDescriptor is passed by ref, so the call can replace the caller's descriptor while it
		/// reads the file.
		/// </summary>
		System.Collections.Generic.List<BL.CSV.CsvRow> GetCsvUrls(string filePath, ref BL.UrlImport.LinksCsvDescriptor csvDescriptor);
	}
}
