/*
 * Search results window that shows the matching CrawledPage items together with the
 * SearchPageCriteria used. It returns the current row's page and copies text to the clipboard.
 */
using System.Collections.Generic;
using BrameVel.BL.SearchStuff;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools
{
	public interface IFindResultWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		void SetResults(ICollection<CrawledPage> resultList, SearchPageCriteria searchCriteria);
		CrawledPage GetCurrentRowItem();
		void CopyToClipboard(string text);
	}
}
