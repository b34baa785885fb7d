/*
 * Crawl progress window that fills in a session's crawl options and shows progress together with a
 * simTime span. It closes through ICloseView.
 */
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools
{
	public interface ICrawlProgressWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		void FillCrawlOptions(CrawlingSession crawlSession);
		void SetProgress(GuiInterfaces.CrawlProgressChangedEventArgs e, System.TimeSpan simTime);
	}
}
