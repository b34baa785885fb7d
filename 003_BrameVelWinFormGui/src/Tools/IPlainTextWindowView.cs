/*
 * Plain text window that shows a resource's text with letter, word and sentence counters, and can
 * clear the counters. It reports its visibility and disposal.
 */
namespace BrameVel.WinFormGui.Tools
{
	public interface IPlainTextWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		bool IsSomethingDisposed();
		bool IsToolVisible();
		void DisplayUICounters(int letters, int words, int sentences);
		void ClearUICounters();
		void DisplayPlainText(string resourceUrl, string text);
	}
}
