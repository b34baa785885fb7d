/*
 * Wraps a crawled page as a tree-grid row and exposes its title, description, crawl progress and
 * status for display; each page-derived value is null when no page is set.
 */
using Eto.Drawing;
using Eto.Forms;

using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
    public class CrawlNode : TreeGridItem, ICrawlNode
    {
        private string auth;

        public CrawlNode(CrawledPage page, string auth = null)
        {
            Page = page;
            this.auth = auth;
        }

        public CrawledPage Page { get; private set; }

        public Bitmap Icon { get; set; }
        public FolderDescriptor Folder { get; set; }

        public int Level { get; set; }

        public string Title => Page?.Title;

        public string MetaDescription => Page?.MetaDescription;

        public int? CrawlProg => Page?.CrawlingProgressive;

        /// <summary>
        /// A status code whose integer value is 0 or less yields null, so a page with code 0 shows
        /// no status rather than 0.
        /// </summary>
        public int? Status => Page != null && (int)Page.StatusCode > 0 ? (int)Page.StatusCode : default(int?);
    }
}
