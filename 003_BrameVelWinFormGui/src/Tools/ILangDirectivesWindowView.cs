/*
 * Language directives window that binds a list of HRefLangHolder and shows the page URL. It
 * reports its visibility and disposal.
 */
using System.Collections.Generic;
using BrameVel.BL.Descriptors;

namespace BrameVel.WinFormGui.Tools
{
	public interface ILangDirectivesWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		bool IsSomethingDisposed();
		bool IsToolVisible();
		void BindList(List<HRefLangHolder> resultList);
		void DisplayPageUrl(string pageUrlTxt);
	}
}
