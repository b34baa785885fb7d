using System;
using System.Xml.Serialization;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.Descriptors
{
    /// <summary>
    /// An element found in a page's source: where its tag starts, and the page it is in (set when
    /// the element is added to the page or loaded with it).
    /// </summary>
    public abstract class PageElementDescriptor : ISourceCoordItem
    {
        [XmlIgnore]
        public CrawledPage SourcePage { get; set; }

        public int LineNumber { get; set; }

        public int LinePosition { get; set; }

        public abstract string TagName { get; }

        public Uri SourceUrl
        {
            get { return SourcePage != null ? SourcePage.GetPageFullUri() : null; }
        }

        /// <summary>
        /// The address an attribute value points to, resolved against the page's URL.
        /// </summary>
        protected Uri Resolve(string href)
        {
            if (string.IsNullOrEmpty(href))
            {
                return null;
            }
            Uri baseUri = SourceUrl;
            Uri uri;
            if (baseUri != null ? Uri.TryCreate(baseUri, href.Trim(), out uri) : Uri.TryCreate(href.Trim(), UriKind.Absolute, out uri))
            {
                return uri;
            }
            return null;
        }

        /// <summary>
        /// True when the address is on the page's own host.
        /// </summary>
        protected bool IsOnSourceHost(Uri uri)
        {
            Uri baseUri = SourceUrl;
            return uri != null && baseUri != null && string.Equals(uri.Host, baseUri.Host, StringComparison.OrdinalIgnoreCase);
        }
    }
}
