/*
 * Resource content window that shows a URL together with either text under a named syntax
 * highlighting or image bytes with their weight and size. SwitchPanels picks the text panel or the
 * image panel.
 */
namespace BrameVel.WinFormGui.Tools
{
	public interface IHtmlWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		bool IsSomethingDisposed();
		bool IsToolVisible();

		void SetHighlighting(string syntaxName);
		void DisplayContentUrl(string resourceUrl);
		void SwitchPanels(bool isImage);
		void DisplayContentText(string html);
		void DisplayContentImage(byte[] imgBytes);
		void DisplayImageWeight(string weightTxt);
		void DisplayImageSize(string sizeTxt);
	}
}
