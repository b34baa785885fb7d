using System;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Previews how a page would show as a search result: its title, address and description.
    /// </summary>
    public class SerpItemController : IController
    {
        private readonly ISerpItemView view;
        private CrawledPage page;

        public SerpItemController(ISerpItemView view)
        {
            this.view = view;
            view.Controller = this;
        }

        public IView View
        {
            get { return view; }
        }

        public void SetContent(CrawledPage page)
        {
            this.page = page;
            if (page != null)
            {
                view.SetContent(page.Title, page.MetaDescription, page.Url);
            }

            view.SetVisible(page != null);
        }

        /// <summary>
        /// The title opens the page in the browser, as a search result would.
        /// </summary>
        public void LinkClicked(IntPtr handle)
        {
            if (page != null)
            {
                BrowserLauncher.Start(page.Url, handle);
            }
        }
    }
}
