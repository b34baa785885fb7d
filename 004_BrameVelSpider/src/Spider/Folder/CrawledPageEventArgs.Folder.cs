using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Folder;

namespace BrameVel.Spider.Events
{
    /// <summary>
    /// The site index's part: the folder the page was picked in.
    /// </summary>
    public partial class CrawledPageEventArgs
    {
        public CrawledPageEventArgs(CrawledPage page, FolderDescriptor folder)
            : this(page)
        {
            Folder = folder;
        }

        public FolderDescriptor Folder { get; private set; }
    }
}
