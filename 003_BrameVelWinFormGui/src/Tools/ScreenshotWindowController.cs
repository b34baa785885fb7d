using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Screenshots are not taken by the Eto program: its screenshot tab is a placeholder view
    /// without a controller, so this controller is never made and a page selection has nothing to
    /// show.
    /// </summary>
    public class ScreenshotWindowController
    {
        public void SetContent(CrawledPage page)
        {
        }
    }
}
