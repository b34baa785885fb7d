/*
 * Connects the search-results list to the tab. Entering a row raises PageFoundSelected with that
 * page, and OnFilled raises Filled for listeners. The base class's shared list actions read the
 * selected page and copy text through this view.
 */
using System;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Lists the pages a search found; the page of the row entered is selected in the tab.
    /// </summary>
    public class FindResultWindowController : PageListToolWindowController
    {
        private readonly IFindResultWindowView view;

        public FindResultWindowController(IFindResultWindowView view) : base(view)
        {
            this.view = view;
        }

        public event EventHandler Filled;
        public event EventHandler<CrawledPageEventArgs> PageFoundSelected;

        public void OnFilled(EventArgs e)
        {
            Filled?.Invoke(this, e);
        }

        public void dataGrid_CellEnter(CrawledPage page)
        {
            // Rows that carry no page raise nothing.
            if (page != null)
            {
                PageFoundSelected?.Invoke(this, new CrawledPageEventArgs(page));
            }
        }

        protected override CrawledPage GetSelectedPage()
        {
            return view.GetCurrentRowItem();
        }

        protected override void CopyToClipboard(string text)
        {
            view.CopyToClipboard(text);
        }
    }
}
