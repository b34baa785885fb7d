/*
 * HTTP issues window that binds or appends CrawledPage issues and shows the total, error and
 * warning counts. It tells whether the errors or warnings button is selected, returns the selected
 * page and copies text to the clipboard.
 */
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools
{
	public interface IHttpIssuesWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		void SortableBind(List<CrawledPage> list);
		CrawledPage GetSelectedPage();
		void DisplayTotItemsCount(int count);
		void AddIssue(CrawledPage page);
		void DisplayCountErrors(int errors);
		void DisplayCountWarnings(int warnings);
		bool IsButtonSelectedErrors();
		bool IsButtonSelectedWarnings();

		void CopyToClipboard(string text);
	}
}
