/*
 * Shows the headings of the page the base class hands to Show, bound to a sortable list with their
 * count. It sends the current row to the code or DOM tool through the base class's events.
 */
using System.Collections.Generic;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Lists the headings (h1 to h6) of the selected page.
    /// </summary>
    public class HeadingsWindowController : PageToolWindowController
    {
        private readonly IHeadingsWindowView view;

        public HeadingsWindowController(IHeadingsWindowView view) : base(view)
        {
            this.view = view;
        }

        protected override bool IsToolVisible()
        {
            return view.IsToolVisible();
        }

        protected override void Show(CrawledPage page)
        {
            // No page gives an empty list, so the view shows a count of 0.
            var headings = page != null ? page.Headings : new List<HeadingDescriptor>();
            view.DisplayPageURL(page != null ? page.Url : null);
            view.SortableBind(headings);
            view.DisplayHeadingsCount(headings.Count);
        }

        public void DoShowInCode()
        {
            RaiseShowInCode(view.GetCurrentRowItemInView());
        }

        public void DoShowInDom()
        {
            RaiseShowInDom(view.GetCurrentRowItemInView());
        }
    }
}
