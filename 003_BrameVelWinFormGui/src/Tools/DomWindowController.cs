/*
 * Shows the DOM of the page the base class hands to Show and copies details of the node selected
 * in the tree. Show parses the page into an HtmlAgilityPack document only when the content buffer
 * reports the page as HTML. It passes a navigator over that document, or null, to the view with
 * the page address. The copy methods act on the view's selected node and do nothing when none is
 * selected.
 */
using BrameVel.Spider.DB.Entities;
using HtmlAgilityPack;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Shows the DOM tree of the selected page and copies the XPath or the HTML of a node.
    /// </summary>
    public class DomWindowController : PageToolWindowController
    {
        private readonly IDomWindowView view;

        public DomWindowController(IDomWindowView view) : base(view)
        {
            this.view = view;
        }

        protected override bool IsToolVisible()
        {
            return view.IsToolVisible();
        }

        protected override void Show(CrawledPage page)
        {
            // Non-HTML pages and a missing page give a null document, so the view receives a null
            // navigator.
            string html = page != null && PageContentsBuffer.IsHtml(page) ? PageContentsBuffer.GetHtml(page) : null;
            HtmlDocument doc = null;
            if (html != null)
            {
                doc = new HtmlDocument();
                doc.LoadHtml(html);
            }

            view.DisplayDomTree(page != null ? page.Url : null, doc != null ? doc.CreateNavigator() : null);
        }

        public void CopyXPath()
        {
            var node = view.GetSelectedDomNode();
            if (node != null)
            {
                view.CopyToClipboard(node.GetXPath());
            }
        }

        public void CopyOuterHTML()
        {
            var node = view.GetSelectedDomNode();
            if (node != null)
            {
                view.CopyToClipboard(node.GetOuterHtml());
            }
        }

        public void CopyInnerHTML()
        {
            var node = view.GetSelectedDomNode();
            if (node != null)
            {
                view.CopyToClipboard(node.GetInnerHtml());
            }
        }

        public void DoShowInCode()
        {
            RaiseShowInCode(view.GetSelectedSourceCoordItem());
        }
    }
}
