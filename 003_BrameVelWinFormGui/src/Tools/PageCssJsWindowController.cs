using System;
using System.Collections.Generic;
using BrameVel.BL.Descriptors;
using BrameVel.BL.RobotsTxtStuff;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.RobotsTxt;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Lists the scripts and style sheets of the selected page, marking those that block its
    /// rendering and those its host's robots.txt keeps crawlers from.
    /// </summary>
    public class PageCssJsWindowController : PageToolWindowController
    {
        private readonly IPageCssJsWindowView view;

        public PageCssJsWindowController(IPageCssJsWindowView view) : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// The robots.txt files of the tab, keyed by scheme and authority.
        /// </summary>
        public Dictionary<string, IRobotsTxt> BotsDic { get; set; }

        public event EventHandler<ItemEventArgs<Uri>> GoToUrl;
        public event EventHandler<ItemEventArgs<PathDirectiveItem>> ShowInRobotsTxt;

        protected override bool IsToolVisible()
        {
            return view.IsToolVisible();
        }

        protected override void Show(CrawledPage page)
        {
            view.SortableBindScripts(page != null ? page.Scripts : new List<ScriptDescriptor>());
            view.SortableBindStyles(page != null ? page.CssBlocks : new List<CssBlockDescriptor>());
        }

        public bool HasPage()
        {
            return PageHolder != null && PageHolder.Page != null;
        }

        /// <summary>
        /// An external script loaded neither async nor deferred stops the page from rendering
        /// until it has run.
        /// </summary>
        public bool IsBlockingScript(ScriptDescriptor script)
        {
            return !string.IsNullOrEmpty(script.Src) && !script.Async && !script.Defer;
        }

        /// <summary>
        /// A linked style sheet stops the page from rendering until it has loaded.
        /// </summary>
        public bool IsBlockingStyle(CssBlockDescriptor style)
        {
            return !style.Inline;
        }

        public RobotsTxtBlockResult GetBlockingPathDirectiveItem(ILink link)
        {
            Uri url;
            return link != null && link.AbsoluteUrl != null && Uri.TryCreate(link.AbsoluteUrl, UriKind.Absolute, out url)
                   ? RobotsTxtBlockResult.Check(BotsDic, url) : null;
        }

        public void DoShowBlockingRobotsTxt()
        {
            var directive = GetBlockingPathDirectiveItem(view.GetCurrentRowLink())?.BlockingDirective;
            if (directive != null)
            {
                ShowInRobotsTxt?.Invoke(this, new ItemEventArgs<PathDirectiveItem>(directive));
            }
        }

        public void DoShowInCode()
        {
            RaiseShowInCode(view.GetCurrentRowCoord());
        }

        public void DoShowInDom()
        {
            RaiseShowInDom(view.GetCurrentRowCoord());
        }
    }
}
