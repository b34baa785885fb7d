/*
 * Scripts and styles window that binds sortable ScriptDescriptor and CssBlockDescriptor lists. It
 * returns the current row's source coordinates and link.
 */
using BrameVel.BL.Descriptors;
using System.Collections.Generic;
using BrameVel.Spider;

namespace BrameVel.WinFormGui.Tools
{
	public interface IPageCssJsWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		bool IsToolVisible();
		void SortableBindScripts(List<ScriptDescriptor> list);
		void SortableBindStyles(List<CssBlockDescriptor> list);
		ISourceCoordItem GetCurrentRowCoord();
		ILink GetCurrentRowLink();
	}
}
