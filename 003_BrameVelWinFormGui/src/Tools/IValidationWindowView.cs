/*
 * Contract for a validation window, which fills a validation panel from a page holder and raises
 * ShowInCode or ShowInDom with a CodeCoord to locate an item.
 */
using System;
using BrameVel.BL.Filters;
using BrameVel.Spider;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.WinFormGui.Tools {
	public interface IValidationWindowView : Forms.IView, GuiInterfaces.ICloseView {
		bool IsSomethingDisposed();
		bool IsToolVisible();
		void SetValidationPanelContent(PageHolder pageHolder);
		event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;
		event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;
		IValidationPanelView GetValidationPanelView();
	}
}
