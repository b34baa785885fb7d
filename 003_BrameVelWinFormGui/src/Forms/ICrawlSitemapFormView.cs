/*
 * Defines a sitemap crawl form: URL, session name, thread limits, options text, and opening HTTP
 * authentication.
 */
namespace BrameVel.WinFormGui.Forms
{
	public interface ICrawlSitemapFormView
	{
		int MaxThreadsMaximum { get; set; }
		int MaxThreadsValue { get; set; }
		string SitemapUrlText { get; set; }
		string SessionNameText { get; set; }
		bool MiddlePanelVisible { get; set; }
		string LinkCrawlOptionsText { get; set; }

		void ShowHttpAuthenticationForm();
	}
}
