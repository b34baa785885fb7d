/*
 * Non-crawled pages window that binds a sortable CrawledPage list or appends a single page. It
 * shows the total found and returns the selected page.
 */
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools
{
    public interface INonCrawledWindowView : Forms.IView, GuiInterfaces.ICloseView
    {
        void AddItem(CrawledPage crawledPage);
        void DisplayTotItemsFound(int cnt);
        CrawledPage GetSelectedPage();
        void SortableBind(List<CrawledPage> list);
    }
}
