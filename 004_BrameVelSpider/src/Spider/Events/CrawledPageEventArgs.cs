using System;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider.Events
{
    /// <summary>
    /// Event data carrying a page. (The site index adds the folder the page was picked in.)
    /// </summary>
    public partial class CrawledPageEventArgs : EventArgs
    {
        public CrawledPageEventArgs()
        {
        }

        public CrawledPageEventArgs(CrawledPage page)
        {
            Page = page;
        }

        public CrawledPage Page { get; private set; }
    }
}
