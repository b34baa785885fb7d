/*
 * Crawl session window. It toggles the crawl-options link, the options panel and the chart tabs,
 * positions the options and sets the link text. It fills its fields from a CrawlingSession, either
 * alone or together with a progress status.
 */
using System.Collections.Generic;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools
{
	public interface ICrawlSessionWindowView : Forms.IView
	{
		bool CrawlOptionsLinkVisible { get; set; }
		bool CrawlOptionsVisible { get; set; }
		bool ChartTabsVisible { get; set; }

		void PositionCrawlOptions();
		void SetCrawlOptionLinkText(string text);
		void SetComputedSessionData(GuiInterfaces.CrawlProgressChangedEventArgs status, CrawlingSession crawlSession);
		void PopulateFieldsThreadSafe(CrawlingSession crawlSession);
		/// <summary>
		/// The last three members have event-handler names and signatures, so a presenter can
		/// subscribe the view directly to crawler, session and session-viewer events.
		/// </summary>
		void crawler_FetchedList(object sender, ItemEventArgs<List<FetchEventArgs>> e);
		void session_PropertyChanged(object sender, System.EventArgs e);
		void sessionViewer_CountsComputed(object sender, GuiInterfaces.CrawlCountsEventArgs e);
	}
}
