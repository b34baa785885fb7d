using BrameVel.Spider;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Reads and fills the HTTP authentication choices of a crawl through its panel.
    /// </summary>
    public class HttpAuthPanelController
    {
        private readonly IHttpAuthPanelView view;

        public HttpAuthPanelController(IHttpAuthPanelView view)
        {
            this.view = view;
        }

        public HttpAuthParams GetAuthParams()
        {
            return view.GetAuthParams();
        }

        public void SetCrawlParametersInUI(CrawlingSessionParameters crawlParams)
        {
            view.SetCrawlParametersInUI(crawlParams);
        }
    }
}
