using System;
using System.ComponentModel;
using System.Net;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Helper;

namespace BrameVel.WinFormGui.Tools.PropertyWindowModels
{
    /// <summary>
    /// Read-only view of one crawled page for a property grid. Each getter reads straight from the
    /// wrapped page on every call and caches nothing, so assigning a new CrawledPage changes every
    /// shown value at once. Category groups the rows, and rows without a Category land in the
    /// grid's default group. Most members are virtual so a subclass can change single values.
    /// </summary>
    [DefaultProperty("Path")]
    public class CrawledPageViewModel
    {
        /// <summary>
        /// Never null once the constructor has finished, because both the constructor and the
        /// CrawledPage setter reject null. The getters dereference it without checking.
        /// </summary>
        private CrawledPage crawledPage;

        /// <summary>
        /// Gets or sets the crawled page.
        /// </summary>
        /// <value>The crawled page.</value>
        /// <exception cref="System.ArgumentNullException">value</exception>
        [Browsable(false)]
        public CrawledPage CrawledPage
        {
            get => crawledPage;
            // The throw happens before the assignment, so passing null leaves the previously
            // wrapped page in place.
            set => crawledPage = value ?? throw new ArgumentNullException(nameof(value));
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CrawledPageViewModel" /> class.
        /// </summary>
        /// <param name="crawledPage">The crawled page.</param>
        /// <exception cref="System.ArgumentNullException">crawledPage</exception>
        public CrawledPageViewModel(CrawledPage crawledPage)
        {
            // The check runs before the field is written, so a failed construction never leaves
            // the view holding a null page.
            if (crawledPage == null)
            {
                throw new ArgumentNullException(nameof(crawledPage));
            }
            // Writes the field directly. The setter applies the same null rule, so going through
            // it would give the same result.
            this.crawledPage = crawledPage;
        }

        /// <summary>
        /// Gets the page's crawling depth.
        /// </summary>
        /// <value>The page's crawling depth.</value>
        [Category("Crawl")]
        [LocalizedDescription("DescriptionCrawlDepth", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameCrawlDepth")]
        public virtual int CrawlingDepth => crawledPage.CrawlingDepth;

        /// <summary>
        /// Gets the page's progressive crawling number.
        /// </summary>
        /// <value>The page's progressive crawling number.</value>
        [Category("Crawl")]
        [LocalizedDescription("DescriptionCrawlProgressive", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameCrawlProgressive")]
        public virtual int CrawlingProgressive => crawledPage.CrawlingProgressive;

        /// <summary>
        /// Gets the crawl status.
        /// </summary>
        /// <value>The crawl status.</value>
        [Category("Crawl")]
        [LocalizedDescription("DescriptionCrawlStatus", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameCrawlStatus")]
        public virtual string CrawlStatus => crawledPage.CrawlStatus;

        /// <summary>
        /// Gets the status code of the crawled page.
        /// </summary>
        /// <value>The status code of the crawled page.</value>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionStatusCode", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameStatusCode")]
        [TypeConverter(typeof(StatusCodeConverter))]
        public virtual HttpStatusCode StatusCode => crawledPage.StatusCode;

        /// <summary>
        /// Gets the content type.
        /// </summary>
        /// <value>The content type.</value>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionContentType", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameContentType")]
        public virtual string ContentType => crawledPage.ContentType;

        /// <summary>
        /// Gets the character set that was used.
        /// </summary>
        /// <value>The character set that was used.</value>
        /// 
        // <remarks>
        // <para>
        // When a webpage is requested from a webserver the server may return information about the character set used for the page.
        // </para>
        // </remarks>
        [LocalizedDescription("DescriptionCharacterSet", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameCharacterSet")]
        public virtual string CharacterSet => crawledPage.CharacterSet;

        /// <summary>
        /// Gets the character set from HTTP headers.
        /// </summary>
        /// <value>The character set from HTTP headers.</value>
        /// 
        // <remarks>
        // <para>
        // When a webpage is requested from a webserver the server may return information about the character set used for the page.
        // </para>
        // </remarks>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionCharacterSetHttp", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameCharacterSetHttp")]
        public virtual string CharacterSetHttp
        {
            get
            {
                // Fall back to the general CharacterSet only when neither the HTTP nor the meta
                // value was recorded, yet the content type still mentions a charset. For example,
                // with ContentType "text/html; charset=utf-8" and both CharacterSetHttp and
                // CharacterSetMeta null, this returns CharacterSet. The match ignores case, so
                // "Charset=" also counts. ContentType is read through the virtual property, so a
                // subclass override changes this test too. If a meta charset exists, no fallback
                // happens and the raw HTTP value (possibly null) is returned, so the charset is
                // not shown under both HTTP and HTML.
                if (crawledPage.CharacterSetHttp == null && crawledPage.CharacterSetMeta == null && ContentType != null && - 1 != ContentType.IndexOf("charset", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The charset named in the Content-Type header is treated as the HTTP charset
                    // here, so the HTTP category does not show it as empty.
                    return crawledPage.CharacterSet;
                }
                // Returns the stored HTTP charset unchanged, including null when no fallback
                // applied.
                return crawledPage.CharacterSetHttp;
            }
        }
        /// <summary>
        /// Gets the character set from bom.
        /// </summary>
        /// <value>The character set from bom.</value>
        /// 
        // <remarks>
        // <para>
        // When a webpage is requested from a webserver the server may return information about the character set used for the page.
        // </para>
        // </remarks>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionCharacterSetBom", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameCharacterSetBom")]
        public virtual string CharacterSetBom => crawledPage.CharacterSetBom;

        /// <summary>
        /// Gets the character set from meta tags.
        /// </summary>
        /// <value>The character set from meta tags.</value>
        /// 
        // <remarks>
        // <para>
        // When a webpage is requested from a webserver the webpage may contain a meta tag that includes a charset definition.
        //</para>
        // </remarks>
        [Category("HTML")]
        [LocalizedDescription("DescriptionCharacterSetMeta", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameCharacterSetMeta")]
        public virtual string CharacterSetMeta => crawledPage.CharacterSetMeta;

        /// <summary>
        /// Gets the page headers.
        /// </summary>
        /// <value>The page headers.</value>
        /// 
        // <remarks>
        // <para>
        // When a webpage is requested from a webserver the server may return information about the character set used for the page in the headers.
        //</para>
        // </remarks>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionHeaders", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameHeaders")]
        public virtual string Headers => crawledPage.Headers;

        /// <summary>
        /// Gets the page URL in decoded format.
        /// </summary>
        /// <value>The page URL in decoded format.</value>
        // <remarks>
        // <para>
        // The URL may be encoded to allow a wider range of characters (like German umlauts) and the encoded version may not easily be readable.
        // This property contains the URL in its decoded (readable) version.
        //</para>
        // </remarks>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionLocationDecoded", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameLocationDecoded")]
        public virtual string LocationDecoded => crawledPage.LocationDecoded;


        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        [Category("HTML")]
        [LocalizedDescription("DescriptionTitle", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameTitle")]
        public virtual string Title => crawledPage.Title;

        /// <summary>
        /// Gets the meta description.
        /// </summary>
        /// <value>The meta description.</value>
        [Category("HTML")]
        [LocalizedDescription("DescriptionMetaDescription", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameMetaDescription")]
        public virtual string MetaDescription => crawledPage.MetaDescription;

        /// <summary>
        /// Gets the meta robots.
        /// </summary>
        /// <value>The meta robots.</value>
        [Category("HTML")]
        [LocalizedDescription("DescriptionMetaRobots", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameMetaRobots")]
        public virtual string MetaRobots => crawledPage.MetaRobots;

        /// <summary>
        /// Gets the metaUA robots.
        /// </summary>
        /// <value>The metaUA robots.</value>
        [Category("HTML")]
        [LocalizedDescription("DescriptionMetaUARobots", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameMetaUARobots")]
        public virtual string MetaUARobots => crawledPage.MetaUARobots;

        /// <summary>
        /// Gets the XRobots tag from header.
        /// </summary>
        /// <value>The XRobots tag from header.</value>
        /// 
        // <remarks>
        // <para>
        // https://support.google.com/webmasters/answer/1663690#meta_tag_directives
        //</para>
        // </remarks>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionXRobotsTag", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameXRobotsTag")]
        public virtual string XRobotsTag => crawledPage.XRobotsTag;

        /// <summary>
        /// Gets the XRobotsUA tag from header.
        /// </summary>
        /// <value>The XRobotsUA tag from header.</value>
        /// 
        // <remarks>
        // <para>
        // https://support.google.com/webmasters/answer/1663690#meta_tag_directives
        //</para>
        // </remarks>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionXRobotsUATag", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameXRobotsUATag")]
        public virtual string XRobotsUATag => crawledPage.XRobotsUATag;

        /// <summary>
        /// Gets the meta keywords.
        /// </summary>
        /// <value>The meta keywords.</value>
        [Category("HTML")]
        [LocalizedDescription("DescriptionMetaKeywords", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameMetaKeywords")]
        public virtual string MetaKeywords => crawledPage.MetaKeywords;

        /// <summary>
        /// Gets the meta refresh URL that was given in a HTML meta tag.
        /// </summary>
        /// <value>The meta refresh URL.</value>
        /// 
        // <remarks>
        // <para>
        // If the HTML meta tag redirection was detected for this webpage then this value indicates which URL
        // was given in the meta tag to redirect to.
        //</para>
        // </remarks>
        [Category("HTML")]
        [LocalizedDescription("DescriptionMetaRefresh", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameMetaRefresh")]
        public virtual string MetaRefresh => crawledPage.MetaRefresh;

        /// <summary>
        /// Gets the text content of the first H1 tag.
        /// </summary>
        /// <value>The text content of the first H1 tag.</value>
        [Category("HTML")]
        [LocalizedDescription("DescriptionFirstH1", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameFirstH1")]
        public virtual string FirstH1 => crawledPage.FirstH1;

        /// <summary>
        /// Gets the number of H1 tags that were detected.
        /// </summary>
        /// <value>The number of H1 tags that were detected.</value>
        [Category("HTML")]
        [LocalizedDescription("DescriptionH1Nr", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameH1Nr")]
        public virtual int? H1Nr => crawledPage.H1Nr;

        /// <summary>
        /// Gets the canonical page path found out in the HTML meta and up as decoded string.
        /// </summary>
        /// <value>The canonical page path found out in the HTML meta and up as decoded string.</value>
        [Category("Index")]
        [LocalizedDescription("DescriptionCanonicalPathDecoded", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameCanonicalPathDecoded")]
        public virtual string CanonicalPathDecoded => crawledPage.CanonicalPathDecoded;

        /// <summary>
        /// Gets the canonical page path found out in the HTTP header as decoded string.
        /// </summary>
        /// <value>The canonical page path found out in the HTTP header as decoded string.</value>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionHttpCanonicalPathDecoded", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameHttpCanonicalPathDecoded")] 
        public virtual string HttpCanonicalPathDecoded => crawledPage.HttpCanonicalPathDecoded;

        /// <summary>
        /// Gets the page referrer path as decoded string.
        /// </summary>
        /// <value>The page referrer path as decoded string.</value>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionReferrerPathDecoded", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameReferrerPathDecoded")]
        public virtual string ReferrerPathDecoded => crawledPage?.ReferrerUrlDecoded;

        /// <summary>
        /// Gets the content length reported by HTTP header.
        /// </summary>
        /// <value>The content length reported by HTTP header.</value>
        /// 
        // <remarks>
        // <para>
        // This is the content length reported in HTTP headers.
        //</para>
        // </remarks>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionContentLength", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameContentLength")]
        public virtual long ContentLength => crawledPage.ContentLength;

        /// <summary>
        /// Gets a value indicating whether this webpage was truncated.
        /// </summary>
        /// <value><c>true</c> if this webpage was truncated; otherwise, <c>false</c>.</value>
        /// 
        // <remarks>
        // <para>
        // If webpages becomes too large then their content is truncated to avoid memory overflow and improve performance.
        // If only the HTML head is needed then the crawling process stops reading the stream once HTML head is found.
        //</para>
        // </remarks>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionTruncated", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameTruncated")]
        public virtual bool Truncated => crawledPage.Truncated;

        /// <summary>
        /// Gets the number of bytes that were really read from the stream.
        /// </summary>
        /// <value>The number of bytes that were really read from the stream.</value>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionBytes", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameBytes")]
        public virtual int Bytes => crawledPage.Bytes;

        /// <summary>
        /// Gets the page URL.
        /// </summary>
        /// <value>The page URL.</value>
        [Category("HTTP")]
        [LocalizedDescription("DescriptionUrl", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameUrl")]
        public string Url => crawledPage.Url;

        /// <summary>
        /// Gets the canonical URL.
        /// </summary>
        /// <value>The canonical URL.</value>
        /// 
        // <remarks>
        // <para>
        // The canonical URL is evaluated using HTML meta header or HTTP headers or using automatic URL recognition.
        // </para>
        // </remarks>
        [LocalizedDescription("DescriptionCanonicalUrl", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameCanonicalUrl")]
        public string CanonicalUrl => crawledPage.CanonicalUrl;

        /// <summary>
        /// Gets the page loading and parsing time in ms.
        /// </summary>
        /// <value>The page load time in ms.</value>
        [Category("Crawl")]
        [LocalizedDescription("DescriptionFetchTime", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameFetchTime")]
        public virtual long FetchTime => crawledPage.FetchTimeMS;

        /// <summary>
        /// Gets the date and time when this webpage was fetched.
        /// </summary>
        /// <value>The date when the page was fetched.</value>
        [Category("Crawl")]
        [LocalizedDescription("DescriptionFetchDate", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameFetchDate")]
        public virtual DateTime FetchDate => crawledPage.FetchDate;

        /// <summary>
        /// Gets the TTFB (Time To First Byte) in ms.
        /// </summary>
        /// <value>The TTFB (Time To First Byte) in ms.</value>
        /// 
        // <remarks>
        // <para>
        // This value indicated how much time is needed by the server to return the first byte (usually in milliseconds).
        // The lower this value, the better it is for SEO.
        // </para>
        // </remarks>
        [Category("Crawl")]
        [LocalizedDescription("DescriptionTTFB", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameTTFB")]
        public virtual long TTFB => crawledPage.TTFBms;

        /// <summary>
        /// Gets the host, authority, and scheme segments of the URI.
        /// </summary>
        /// <value>The host, authority, and scheme segments of the URI.</value>
        /// 
        // <remarks>
        // <para>
        // This value is evaluated using <see cref="Uri.GetLeftPart"/>.
        // </para>
        // </remarks>
        [LocalizedDescription("DescriptionUriLeftPart", typeof(LocStrings))]
        [LocalizedDisplayName("DisplayNameUriLeftPart")]
        public virtual string UriLeftPart => crawledPage.UriLeftPart;

        /// <summary>
        /// Gets a value indicating whether to index.
        /// </summary>
        /// <value>A value indicating whether this page should be indexed by search engines.</value>
        /// 
        // <remarks>
        // <para>
        // The evaluation of this property is done with respect the entire webpage.
        // </para>
        // </remarks>
        [LocalizedDescription("DescriptionIndex", typeof(LocStrings))]
        public virtual bool? Index => crawledPage.Index;

        /// <summary>
        /// Gets a value indicating whether to follow.
        /// </summary>
        /// <value>A value indicating whether to follow all links in that webpage.</value>
        /// 
        // <remarks>
        // <para>
        // The evaluation of this property is done with respect the entire webpage.
        // </para>
        // </remarks>
        [LocalizedDescription("DescriptionFollow", typeof(LocStrings))]
        public virtual bool? Follow => crawledPage.Follow;
    }
}
