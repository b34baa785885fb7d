/*
 * Hreflang window that binds a sortable HRefLangDescriptor list. It shows the page URL, the
 * missing-language text and the shown-items count, returns the current row and the chosen issue
 * filter, and reports its visibility and disposal.
 */
using System.Collections.Generic;
using BrameVel.BL.Descriptors;

namespace BrameVel.WinFormGui.Tools
{
	public interface IHRefLangWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		bool IsSomethingDisposed();
		bool IsToolVisible();
		void DisplayGenLangMissing(string txt);
		void DisplayPageUrl(string pageUrlTxt);
		HRefLangDescriptor GetCurrentRowItem();
		HRefLangWindowController.HrefLangTagIssueFilterEnum GetFilterIssue();
		void SortableBind(List<HRefLangDescriptor> list);
		void DisplayShownItemsNumber(string txt);
	}
}
