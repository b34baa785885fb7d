using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.Exceptions.NonCrawlable;
using BrameVel.Spider.Links;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// One URL fetched (or tried) in a crawl session: the response, its timings and content, and
    /// what the parser found in it. Stored with its session; the address is kept split in
    /// UriLeftPart (scheme and authority) and Path (path and query).
    /// </summary>
    public partial class CrawledPage
    {
        public CrawledPage()
        {
            Links = new List<LinkDescriptor>();
            Images = new List<ImgDescriptor>();
            Scripts = new List<ScriptDescriptor>();
            CssBlocks = new List<CssBlockDescriptor>();
            Headings = new List<HeadingDescriptor>();
            HRefLangs = new List<HRefLangDescriptor>();
        }

        /// <summary>
        /// The session the page belongs to; set when the page is added to it or loaded with it.
        /// </summary>
        [XmlIgnore]
        public CrawlingSession Session { get; set; }

        #region Stored data

        public string UriLeftPart { get; set; }

        public string Path { get; set; }

        public string ReferrerLeftPart { get; set; }

        public string ReferrerPath { get; set; }

        public EnumPageType PageType { get; set; }

        [XmlIgnore]
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// StatusCode as stored: a number, since servers send codes the enum does not name.
        /// </summary>
        [XmlElement("StatusCode"), EditorBrowsable(EditorBrowsableState.Never)]
        public int StoredStatusCode
        {
            get { return (int)StatusCode; }
            set { StatusCode = (HttpStatusCode)value; }
        }

        public NonExploredReason EunumCrawlStatus { get; set; }

        public string Headers { get; set; }

        public string ContentType { get; set; }

        public long ContentLength { get; set; }

        public string CharacterSetHttp { get; set; }

        public string CharacterSetBom { get; set; }

        public string CharacterSetMeta { get; set; }

        /// <summary>
        /// The Location header of a redirect.
        /// </summary>
        public string Location { get; set; }

        public DateTime FetchDate { get; set; }

        public long FetchTimeMS { get; set; }

        public long TTFBms { get; set; }

        /// <summary>
        /// The bytes downloaded; Truncated when the download stopped at the size limit.
        /// </summary>
        public int Bytes { get; set; }

        public bool Truncated { get; set; }

        public int CrawlingDepth { get; set; }

        /// <summary>
        /// The page's number in crawl order.
        /// </summary>
        public int CrawlingProgressive { get; set; }

        public byte[] Content { get; set; }

        public string Title { get; set; }

        public string MetaDescription { get; set; }

        public string MetaKeywords { get; set; }

        public string MetaRefresh { get; set; }

        public string MetaRobots { get; set; }

        /// <summary>
        /// The robots meta tag addressed to the crawler's own user agent.
        /// </summary>
        public string MetaUARobots { get; set; }

        public string XRobotsTag { get; set; }

        public string XRobotsUATag { get; set; }

        public string FirstH1 { get; set; }

        public int? H1Nr { get; set; }

        /// <summary>
        /// The absolute URL of the page's link rel="canonical", and of its HTTP Link header.
        /// </summary>
        public string CanonicalUrl { get; set; }

        public string HttpCanonicalUrl { get; set; }

        /// <summary>
        /// Pixel size, for images.
        /// </summary>
        public int? Width { get; set; }

        public int? Height { get; set; }

        public List<LinkDescriptor> Links { get; set; }

        public List<ImgDescriptor> Images { get; set; }

        public List<ScriptDescriptor> Scripts { get; set; }

        public List<CssBlockDescriptor> CssBlocks { get; set; }

        public List<HeadingDescriptor> Headings { get; set; }

        public List<HRefLangDescriptor> HRefLangs { get; set; }

        #endregion

        #region Derived data

        public virtual string Url
        {
            get { return UriLeftPart + Path; }
        }

        public string Authority
        {
            get
            {
                Uri uri = GetPageFullUri();
                return uri != null ? uri.Authority : null;
            }
        }

        public int? StatusCodeInt
        {
            get { return StatusCode == 0 ? (int?)null : (int)StatusCode; }
        }

        /// <summary>
        /// Why the page was not explored, in words; null when it was.
        /// </summary>
        public string CrawlStatus
        {
            get
            {
                return EunumCrawlStatus == NonExploredReason.Nothing
                    ? null
                    : LocStrings.ResourceManager.GetString("NonExploredReason" + EunumCrawlStatus, LocStrings.Culture);
            }
        }

        /// <summary>
        /// The character set in force: the byte order mark wins over the HTTP header, which wins
        /// over the meta tag; last comes the charset of the Content-Type.
        /// </summary>
        public string CharacterSet
        {
            get { return CharacterSetBom ?? CharacterSetHttp ?? CharacterSetMeta ?? GetContentTypeCharset(ContentType); }
        }

        public string PathDecoded
        {
            get { return Decode(Path); }
        }

        /// <summary>
        /// The decoded path as shown to the user: the root's empty path reads "/".
        /// </summary>
        public string PathDecodedBeautified
        {
            get { return string.IsNullOrEmpty(Path) ? "/" : PathDecoded; }
        }

        public string ReferrerPathDecoded
        {
            get { return Decode(ReferrerPath); }
        }

        public string ReferrerUrlDecoded
        {
            get { return ReferrerPath == null ? null : Decode(ReferrerLeftPart + ReferrerPath); }
        }

        public string LocationDecoded
        {
            get { return Decode(Location); }
        }

        /// <summary>
        /// The path and query of the canonical URL; the whole value when it is not an absolute URL.
        /// </summary>
        public string CanonicalPath
        {
            get { return GetPathAndQuery(CanonicalUrl); }
        }

        public string CanonicalPathDecoded
        {
            get { return Decode(CanonicalPath); }
        }

        public string HttpCanonicalPathDecoded
        {
            get { return Decode(GetPathAndQuery(HttpCanonicalUrl)); }
        }

        /// <summary>
        /// A page without a canonical, or whose canonical is its own URL.
        /// </summary>
        public bool IsCanonical
        {
            get { return string.IsNullOrEmpty(CanonicalUrl) || !PageHasCanonicalDifferentFromCrawledUrl(false); }
        }

        /// <summary>
        /// The robots directives (meta tags and X-Robots-Tag headers) on indexing: false when one
        /// says noindex or none, else true (the page may be indexed).
        /// </summary>
        public bool? Index
        {
            get { return GetRobotsDirective("index") ?? true; }
        }

        /// <summary>
        /// As Index, for following the page's links (nofollow, none, follow), but null when none speaks of it.
        /// </summary>
        public bool? Follow
        {
            get { return GetRobotsDirective("follow"); }
        }

        #endregion

        public virtual Uri GetPageFullUri()
        {
            Uri uri;
            return Uri.TryCreate(Url, UriKind.Absolute, out uri) ? uri : null;
        }

        public Uri GetPageReferrerFullUri()
        {
            Uri uri;
            return ReferrerPath != null && Uri.TryCreate(ReferrerLeftPart + ReferrerPath, UriKind.Absolute, out uri) ? uri : null;
        }

        public virtual byte[] GetContentBytes()
        {
            return Content;
        }

        /// <summary>
        /// True when the page names a canonical URL that is not its own address.
        /// </summary>
        public bool PageHasCanonicalDifferentFromCrawledUrl(bool caseSensitive)
        {
            if (string.IsNullOrEmpty(CanonicalUrl))
            {
                return false;
            }
            var comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            Uri canonical;
            Uri own = GetPageFullUri();
            if (own != null && Uri.TryCreate(CanonicalUrl, UriKind.Absolute, out canonical))
            {
                return !string.Equals(canonical.AbsoluteUri, own.AbsoluteUri, comparison);
            }
            return !string.Equals(CanonicalUrl, Url, comparison);
        }

        /// <summary>
        /// True when the page's content is an XML sitemap or sitemap index, whatever its content type.
        /// </summary>
        public static bool IsSitemap(CrawledPage page)
        {
            byte[] bytes = page.GetContentBytes();
            if (bytes == null || bytes.Length == 0)
            {
                return false;
            }
            string head = Encoding.UTF8.GetString(bytes, 0, Math.Min(bytes.Length, 2048));
            return head.IndexOf("<urlset", StringComparison.OrdinalIgnoreCase) >= 0
                || head.IndexOf("<sitemapindex", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private bool? GetRobotsDirective(string name)
        {
            bool? result = null;
            foreach (string directives in new[] { MetaRobots, MetaUARobots, XRobotsTag, XRobotsUATag })
            {
                if (string.IsNullOrEmpty(directives))
                {
                    continue;
                }
                foreach (string part in directives.Split(',', ';', ' '))
                {
                    string d = part.Trim().ToLowerInvariant();
                    if (d == "no" + name || d == "none")
                    {
                        return false;
                    }
                    if (d == name || d == "all")
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        private static string GetContentTypeCharset(string contentType)
        {
            if (contentType == null)
            {
                return null;
            }
            int i = contentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
            return i < 0 ? null : contentType.Substring(i + 8).Split(';')[0].Trim().Trim('"');
        }

        private static string GetPathAndQuery(string url)
        {
            Uri uri;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return url;
            }
            return uri.PathAndQuery;
        }

        private static string Decode(string s)
        {
            if (s == null)
            {
                return null;
            }
            try
            {
                return Uri.UnescapeDataString(s);
            }
            catch (UriFormatException)
            {
                return s;
            }
        }
    }
}
