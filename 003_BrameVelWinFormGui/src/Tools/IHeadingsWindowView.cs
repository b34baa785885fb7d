/*
 * Headings window that binds a sortable HeadingDescriptor list and shows the count and the page
 * URL. It returns the row in view and reports its visibility and disposal.
 */
using System.Collections.Generic;
using BrameVel.BL.Descriptors;

namespace BrameVel.WinFormGui.Tools
{
	public interface IHeadingsWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		void SortableBind(List<HeadingDescriptor> list);

		bool IsSomethingDisposed();
		void DisplayHeadingsCount(int count);
		HeadingDescriptor GetCurrentRowItemInView();
		bool IsToolVisible();
		void DisplayPageURL(string pageUrl);
	}
}
