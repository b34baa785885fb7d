using System;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider
{
    /// <summary>
    /// A URL the crawler fetched (or tried to) and the page it recorded for it.
    /// </summary>
    public class FetchEventArgs : EventArgs
    {
        public FetchEventArgs(Uri uri, CrawledPage crawledPage)
        {
            Uri = uri;
            CrawledPage = crawledPage;
        }

        public Uri Uri { get; private set; }

        public CrawledPage CrawledPage { get; private set; }
    }
}
