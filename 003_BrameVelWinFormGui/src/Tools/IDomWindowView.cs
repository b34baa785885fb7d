/*
 * DOM window that shows a resource's DOM tree from an XPathNavigator. It returns the selected node
 * and its source coordinates, copies text to the clipboard, and reports its visibility and
 * disposal.
 */
using System.Xml.XPath;

namespace BrameVel.WinFormGui.Tools
{
	using BrameVel.Spider;

	public interface IDomWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		bool IsSomethingDisposed();
		bool IsToolVisible();
		void DisplayDomTree(string resourceUrl, XPathNavigator nav);
		ISourceCoordItem GetSelectedSourceCoordItem();
		Controls.IDomNode GetSelectedDomNode();
		void CopyToClipboard(string text);
	}
}
