/*
 * Page links window that binds a sortable LinkDescriptor list and shows the total, internal and
 * external counts and the page path. It tells whether the internal or external button is selected,
 * returns the current row, shows a message box, and reports its visibility and disposal.
 */
using System.Collections.Generic;
using BrameVel.Spider.Links;

namespace BrameVel.WinFormGui.Tools
{
	public interface IPageLinksWindow : Forms.IView, GuiInterfaces.ICloseView
	{
		void SortableBind(List<LinkDescriptor> list);
		bool IsButtonSelectedInternal();
		bool IsButtonSelectedExternal();
		bool IsSomethingDisposed();
		void DisplayTotItemsCount(int count);
		void DisplayCountInternals(int totInternal);
		void DisplayCountExternals(int totExternal);
		void DisplayPageURL(string pagePath);
		LinkDescriptor GetCurrentRowItem();
		bool IsToolVisible();
		void ShowMessageBox(string message);
	}
}
