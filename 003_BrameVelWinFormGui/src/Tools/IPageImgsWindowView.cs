/*
 * Page images window that binds a sortable ImgDescriptor list and returns the row in view. It
 * reports its visibility and disposal.
 */
using System.Collections.Generic;
using BrameVel.BL.Descriptors;

namespace BrameVel.WinFormGui.Tools
{
	public interface IPageImgsWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		void SortableBind(List<ImgDescriptor> list);
		bool IsSomethingDisposed();
		ImgDescriptor GetCurrentRowItemInView();
		bool IsToolVisible();
	}
}
