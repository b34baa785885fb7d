/*
 * A tree node that wraps one crawled page record for display, with an icon and a folder that can
 * be set later. The page is fixed in the constructor, and each page-derived property returns null
 * when no page is attached.
 */
using System.Drawing;
using Aga.Controls.Tree;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Controls
{
    public class CrawlNode : Node, ICrawlNode
    {
        #region Constructors

            public CrawlNode(CrawledPage page, string auth = null)
        {
            Page = page;
                this.auth = auth;
        }

        #endregion Constructors      
        public CrawledPage Page { get; private set; }

        public Bitmap Icon { get; set; }

        public BrameVel.Spider.Folder.FolderDescriptor Folder { get; set; }

        public string Title
        {
            get
            {
                if(Page == null)
                    return null;
                return Page.Title;
            }
        }

        public string MetaDescription
        {
            get
            {
                if (Page == null)
                    return null;
                return Page.MetaDescription;
            }
        }

        public int? CrawlProg
        {
            get
            {
                if (Page == null)
                    return null;
                return this.Page.CrawlingProgressive;
            }
        }

        /// <summary>
        /// Status codes of zero or below also come back as null. For example, a page with
        /// StatusCode 0 shows no status instead of 0.
        /// </summary>
        public int? Status
        {
            get
            {
                if (Page == null
                    || this.Page.StatusCode <= 0)
                    return null;
                return (int) this.Page.StatusCode;
            }
        }

        private string auth;
    }
}
