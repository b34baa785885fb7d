using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider.Links
{
    /// <summary>
    /// A link found in a page: its attributes, where it points, and whether it can pass ranking
    /// value (PR) there. DestinationHops, set when the link is resolved against the session's
    /// pages, holds the pages reached from its URL through any redirects, the last one being the
    /// destination.
    /// </summary>
    public class LinkDescriptor : PageElementDescriptor, ILink
    {
        /// <summary>
        /// The link's number in the page, from 1.
        /// </summary>
        public int LinkNr { get; set; }

        public EnumLinkType? LinkType { get; set; }

        public string HRef { get; set; }

        public string AnchorText { get; set; }

        public string Title { get; set; }

        public string Rel { get; set; }

        public string Target { get; set; }

        /// <summary>
        /// The CSS path of the link element in the page.
        /// </summary>
        public string CssPath { get; set; }

        [XmlIgnore]
        public List<CrawledPage> DestinationHops { get; set; }

        public override string TagName
        {
            get
            {
                switch (LinkType)
                {
                    case EnumLinkType.Anchor: return "a";
                    case EnumLinkType.Area: return "area";
                    case EnumLinkType.Frame: return "frame";
                    case EnumLinkType.IFrame: return "iframe";
                    case EnumLinkType.Link: return "link";
                    case EnumLinkType.MetaRefresh: return "meta";
                    default: return null;
                }
            }
        }

        string ILink.Href
        {
            get { return HRef; }
        }

        public Uri Url
        {
            get { return Resolve(HRef); }
        }

        public string AbsoluteUrl
        {
            get { return Url?.AbsoluteUri; }
        }

        public string Protocol
        {
            get { return Url?.Scheme; }
        }

        public string Authority
        {
            get { return Url?.Authority; }
        }

        public bool Internal
        {
            get { return IsOnSourceHost(Url); }
        }

        /// <summary>
        /// The path and query of an internal link; null for external ones.
        /// </summary>
        public string InternalPath
        {
            get { return Internal ? Url.PathAndQuery : null; }
        }

        public bool IsBrowsable
        {
            get { return Url != null && (Url.Scheme == Uri.UriSchemeHttp || Url.Scheme == Uri.UriSchemeHttps); }
        }

        public bool NoFollow
        {
            get { return HasRel("nofollow"); }
        }

        public bool NoOpener
        {
            get { return HasRel("noopener"); }
        }

        public bool NoReferrer
        {
            get { return HasRel("noreferrer"); }
        }

        /// <summary>
        /// A followed web link on a page whose links are followed.
        /// </summary>
        public bool CanPassPR
        {
            get { return IsBrowsable && !NoFollow && SourcePageFollow != false; }
        }

        /// <summary>
        /// How many links of the source page can pass PR: the share this link gets is one of them.
        /// </summary>
        public int PageLinksComputingPR
        {
            get { return SourcePage == null ? 0 : SourcePage.Links.Count(l => l.CanPassPR); }
        }

        public string SourcePageTitle
        {
            get { return SourcePage?.Title; }
        }

        public bool? SourcePageIndex
        {
            get { return SourcePage?.Index; }
        }

        public bool? SourcePageFollow
        {
            get { return SourcePage?.Follow; }
        }

        public bool? SourcePageIsCanonical
        {
            get { return SourcePage?.IsCanonical; }
        }

        private CrawledPage Destination
        {
            get { return DestinationHops != null && DestinationHops.Count > 0 ? DestinationHops[DestinationHops.Count - 1] : null; }
        }

        public bool? DestinationPageIndex
        {
            get { return Destination?.Index; }
        }

        public bool? DestinationPageFollow
        {
            get { return Destination?.Follow; }
        }

        public bool? DestinationPageIsCanonical
        {
            get { return Destination?.IsCanonical; }
        }

        /// <summary>
        /// Null while the destination is unknown; true when it is a 2xx page that may be indexed.
        /// </summary>
        public bool? DestinationReceivesPR
        {
            get
            {
                var d = Destination;
                if (d == null)
                {
                    return null;
                }
                return d.StatusCodeInt >= 200 && d.StatusCodeInt < 300 && d.Index != false;
            }
        }

        /// <summary>
        /// Null while the destination is unknown; true when the destination does not follow its
        /// own links, so the value it receives goes no further.
        /// </summary>
        public bool? DestinationWastesPR
        {
            get
            {
                var d = Destination;
                return d == null ? (bool?)null : d.Follow == false;
            }
        }

        /// <summary>
        /// Null while the destination is unknown; true when it answered 4xx or 5xx or could not
        /// be fetched.
        /// </summary>
        public bool? IsBroken
        {
            get
            {
                var d = Destination;
                return d == null ? (bool?)null : d.StatusCodeInt == null || d.StatusCodeInt >= 400;
            }
        }

        /// <summary>
        /// The status codes met from the link to its destination, e.g. "301 > 200".
        /// </summary>
        public string DestinationHopsText
        {
            get
            {
                return DestinationHops == null ? null
                    : string.Join(" > ", DestinationHops.Select(p => p.StatusCodeInt.HasValue ? p.StatusCodeInt.Value.ToString(CultureInfo.InvariantCulture) : "-"));
            }
        }

        /// <summary>
        /// One line per hop: its status code and URL.
        /// </summary>
        public string GetDestinationHopsTooltip()
        {
            return DestinationHops == null ? null
                : string.Join(Environment.NewLine, DestinationHops.Select(p => string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.StatusCodeInt, p.Url)));
        }

        private bool HasRel(string value)
        {
            return Rel != null && Rel.Split(' ', ',').Any(r => string.Equals(r.Trim(), value, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The pages linking to a page are looked for only once its session has finished.
        /// </summary>
        public static bool InLinksCanBeEnabled(CrawlingSession session)
        {
            return !session.StillRunning;
        }

        public static string LocalizeLinkType(EnumLinkType linkType)
        {
            return LocStrings.ResourceManager.GetString("EnumLinkType" + linkType, LocStrings.Culture);
        }
    }
}
