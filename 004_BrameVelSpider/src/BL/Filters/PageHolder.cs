using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Links;
using HtmlAgilityPack;

namespace BrameVel.BL.Filters
{
    /// <summary>
    /// The page a tool window shows, with what the windows read of it.
    /// </summary>
    public class PageHolder
    {
        public CrawledPage Page { get; set; }

        /// <summary>
        /// The page's hyperlinks (a and area tags); null without a page.
        /// </summary>
        public List<LinkDescriptor> PageLinks
        {
            get
            {
                return Page?.Links.Where(l => l.LinkType == null || l.LinkType == EnumLinkType.Anchor || l.LinkType == EnumLinkType.Area).ToList();
            }
        }

        /// <summary>
        /// All the page's links, frames, link tags, refreshes and redirects included; null without a page.
        /// </summary>
        public List<LinkDescriptor> PageLinksOtherMedia
        {
            get { return Page?.Links; }
        }

        public PageImagesInfo PageImages
        {
            get { return Page == null ? null : new PageImagesInfo { Imgs = Page.Images }; }
        }

        /// <summary>
        /// The ASP.NET view state of the page (its __VIEWSTATE field); null when it has none.
        /// </summary>
        public ViewStateInfo ViewState
        {
            get
            {
                string html = Page == null ? null : PageContentsBuffer.GetHtml(Page);
                if (html == null)
                {
                    return null;
                }
                var doc = new HtmlDocument();
                doc.LoadHtml(html);
                var input = doc.DocumentNode.SelectSingleNode("//input[@name='__VIEWSTATE']");
                string raw = input?.GetAttributeValue("value", null);
                return string.IsNullOrEmpty(raw) ? null : new ViewStateInfo(raw);
            }
        }

        public class PageImagesInfo
        {
            public List<ImgDescriptor> Imgs { get; set; }
        }

        public class ViewStateInfo
        {
            public ViewStateInfo(string raw)
            {
                Raw = raw;
                BytesNr = Encoding.ASCII.GetByteCount(raw);
                try
                {
                    byte[] bytes = Convert.FromBase64String(raw);
                    Decoded = new string(bytes.Select(b => b >= 32 && b < 127 ? (char)b : '.').ToArray());
                }
                catch (FormatException)
                {
                    Truncated = true;
                }
            }

            public string Raw { get; private set; }

            public int BytesNr { get; private set; }

            /// <summary>
            /// True when the value is not whole base64 (the page download was cut short, say).
            /// </summary>
            public bool Truncated { get; private set; }

            /// <summary>
            /// The decoded bytes as text, those that are not printable ASCII shown as dots.
            /// </summary>
            public string Decoded { get; private set; }
        }
    }
}
