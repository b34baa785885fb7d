using System;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Feeds the crawl progress window with the options of the session being crawled and with the
    /// progress the crawl tab emits.
    /// </summary>
    public class CrawlProgressWindowController : IController, ICloseController
    {
        private ICrawlProgressWindowView view;

        public CrawlProgressWindowController(ICrawlProgressWindowView view)
        {
            this.view = view;
            this.view.Controller = this;
        }

        public void SetContent(CrawlingSession crawlSession)
        {
            if (view != null)
                view.FillCrawlOptions(crawlSession);
        }

        /// <summary>
        /// The simulated time uses the application's simulated crawl delay.
        /// </summary>
        public void SetProgress(CrawlProgressChangedEventArgs e)
        {
            if (view != null)
                view.SetProgress(e, TimeSpan.FromMilliseconds(TheApp.Instance.AppState.SimulatedGCrawlDelayInMS));
        }

        public void CloseForm()
        {
            view.CloseForm();
            view.DisposeForm();
            view = null;
        }

        public void OnFormClosed()
        {
        }

        public IView View
        {
            get { return view; }
        }
    }
}
