using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider.Events
{
    /// <summary>
    /// A page picked in the readability view, with its readability.
    /// </summary>
    public class ReadabilityPageItemEventArgs : CrawledPageEventArgs
    {
        public ReadabilityPageItemEventArgs(CrawledPage page, ReadabilityItem item)
            : base(page)
        {
            Item = item;
        }

        public ReadabilityItem Item { get; private set; }
    }
}
