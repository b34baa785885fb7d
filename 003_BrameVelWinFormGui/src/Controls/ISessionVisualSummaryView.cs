/*
 * Summary view filled from crawl progress event args, with crawl options filled separately from a
 * crawling session.
 */
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.GuiInterfaces;

namespace BrameVel.WinFormGui.Controls {
    public interface ISessionVisualSummaryView {
        void Fill(CrawlProgressChangedEventArgs status);
        void FillCrawlOptions(CrawlingSession crawlSession);
    }
}
