namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// A page with a number measured on it (its URL's length, its depth...), as a suggestion
    /// grid lists it.
    /// </summary>
    public class CrawledPageCounter
    {
        public CrawledPageCounter(CrawledPage page, int count)
        {
            Page = page;
            Count = count;
        }

        public CrawledPage Page { get; private set; }

        public int Count { get; private set; }

        public string Url { get { return Page.Url; } }

        public string UriLeftPart { get { return Page.UriLeftPart; } }

        public string Path { get { return Page.Path; } }

        public string PathDecoded { get { return Page.PathDecoded; } }

        public string Title { get { return Page.Title; } }

        public string CanonicalUrl { get { return Page.CanonicalUrl; } }

        public string CanonicalPath { get { return Page.CanonicalPath; } }

        public string CanonicalPathDecoded { get { return Page.CanonicalPathDecoded; } }
    }
}
