using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Switches from a view of a crawl session to the start page or to another view of the same
    /// session, through the command bus.
    /// </summary>
    public class ViewSwitcherController
    {
        public enum Views
        {
            Simple,
            CrawlView,
            IndexView,
            TabularView,
            Tabular,
            Sitemap
        }

        private readonly IViewSwitcher view;

        public ViewSwitcherController(IViewSwitcher view)
        {
            this.view = view;
        }

        /// <summary>
        /// The session the views are opened on.
        /// </summary>
        public CrawlingSession CrawlSession { get; set; }

        public void InvokeHome()
        {
            TheApp.Instance.Commands.Invoke(CommandType.StartPage);
        }

        public void InvokeCrawlView()
        {
            TheApp.Instance.Commands.Invoke(CommandType.ShowCrawlView, CrawlSession);
        }

        public void InvokeIndexView()
        {
            TheApp.Instance.Commands.Invoke(CommandType.ShowMap, CrawlSession);
        }

        public void InvokeTabularView()
        {
            TheApp.Instance.Commands.Invoke(CommandType.ShowGridResults, CrawlSession);
        }
    }
}
