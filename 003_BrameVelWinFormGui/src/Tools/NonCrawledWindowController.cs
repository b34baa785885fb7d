using System;
using System.Collections.Generic;
using BrameVel.BL.RobotsTxtStuff;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.RobotsTxt;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Lists the pages found but not crawled, as they are found, with the robots.txt rule that
    /// kept each one out.
    /// </summary>
    public class NonCrawledWindowController : PageListToolWindowController
    {
        private readonly INonCrawledWindowView view;
        private readonly List<CrawledPage> items = new List<CrawledPage>();

        public NonCrawledWindowController(INonCrawledWindowView view) : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// The robots.txt files of the tab, keyed by scheme and authority; filled in place as they
        /// are fetched.
        /// </summary>
        public Dictionary<string, IRobotsTxt> BotsDic { get; set; }

        public event EventHandler<CrawledPageEventArgs> NonCrawledPageSelected;
        public event EventHandler<ItemEventArgs<PathDirectiveItem>> ShowInRobotsTxt;

        public void AddItems(List<CrawledPage> pages)
        {
            items.AddRange(pages);
            view.SortableBind(items);
            view.DisplayTotItemsFound(items.Count);
        }

        public void DoSelectPage()
        {
            var page = view.GetSelectedPage();
            if (page != null)
            {
                NonCrawledPageSelected?.Invoke(this, new CrawledPageEventArgs(page));
            }
        }

        public RobotsTxtBlockResult GetBlockingPathDirectiveItem(CrawledPage page)
        {
            return page != null ? RobotsTxtBlockResult.Check(BotsDic, page.GetPageFullUri()) : null;
        }

        public void DoShowBlockingRobotsTxt()
        {
            var directive = GetBlockingPathDirectiveItem(view.GetSelectedPage())?.BlockingDirective;
            if (directive != null)
            {
                ShowInRobotsTxt?.Invoke(this, new ItemEventArgs<PathDirectiveItem>(directive));
            }
        }

        protected override CrawledPage GetSelectedPage()
        {
            return view.GetSelectedPage();
        }
    }
}
