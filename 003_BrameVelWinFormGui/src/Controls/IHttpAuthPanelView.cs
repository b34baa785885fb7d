/*
 * HTTP auth panel view: parameters go in from a session's parameters or from auth params alone,
 * and GetAuthParams reads them back.
 */
using BrameVel.Spider;

namespace BrameVel.WinFormGui.Controls {
    public interface IHttpAuthPanelView {
        HttpAuthPanelController Controller { get; set; }
        void SetCrawlParametersInUI(CrawlingSessionParameters crawlParams);
        void SetCrawlParametersInUI(HttpAuthParams authParams);
        HttpAuthParams GetAuthParams();
    }
}
