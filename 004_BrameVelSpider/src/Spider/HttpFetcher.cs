/*
 * Turns one URL into a recorded page. Fetch builds a request from the crawl's parameters and takes
 * the response, whether it is a success or an HTTP error status, then fills in the page's status,
 * headers, content type, page type, timings and body. A network failure that brings no response
 * ends the fetch early, with NotFetched and a reason mapped by name from the WebException status.
 * ReadContent reads the body under a per-URL size cap. The content-type helpers compare only the
 * media type before any ';' parameters.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Exceptions.NonCrawlable;

namespace BrameVel.Spider
{
    /// <summary>
    /// Makes a crawl's HTTP requests with its settings (user agent, language, compression, cookies,
    /// referrer, credentials, proxy), one URL at a time and without following redirects, and
    /// records each answer in a new page.
    /// </summary>
    public class HttpFetcher
    {
        /// <summary>
        /// The status code of a URL that got no answer.
        /// </summary>
        internal const HttpStatusCode NotFetched = (HttpStatusCode)(-1);

        private readonly CrawlingSessionParameters parameters;
        private readonly CookieContainer cookies;

        internal HttpFetcher(CrawlingSessionParameters parameters)
        {
            this.parameters = parameters;
            // One container per fetcher, shared by every request it makes, so a cookie set by one
            // answer is sent with later requests; null turns cookies off.
            cookies = parameters.UseCookies ? new CookieContainer() : null;
        }

        /// <summary>
        /// 2xx answers, and 304 (the copy held is still good).
        /// </summary>
        public static bool IsOKLikeResponse(HttpStatusCode statusCode)
        {
            // For example, 204 counts as OK-like, 301 does not, and 304 does.
            return ((int)statusCode >= 200 && (int)statusCode < 300) || statusCode == HttpStatusCode.NotModified;
        }

        public static bool IsContentTypeXml(string contentType)
        {
            string mediaType = GetMediaType(contentType);
            // Matches "text/xml" and "application/xml" as well as suffixed types such as
            // "application/rss+xml".
            return mediaType.EndsWith("/xml", StringComparison.Ordinal) || mediaType.EndsWith("+xml", StringComparison.Ordinal);
        }

        public static bool IsContentTypeImg(string contentType)
        {
            return GetMediaType(contentType).StartsWith("image/", StringComparison.Ordinal);
        }

        internal static bool IsContentTypeHtml(string contentType)
        {
            string mediaType = GetMediaType(contentType);
            return mediaType == "text/html" || mediaType == "application/xhtml+xml";
        }

        /// <summary>
        /// Requests the URL once. The body is read (up to the size limit) for OK-like answers, and
        /// for the others when DownloadNonOKContent; an image's is kept only when StoreImages. A URL
        /// that got no answer has the status code NotFetched and the reason in EunumCrawlStatus.
        /// </summary>
        internal CrawledPage Fetch(Uri uri, CrawledPage referrer)
        {
            var page = NewPage(uri, referrer);
            var request = (HttpWebRequest)WebRequest.Create(uri);
            // Redirects are not followed, so a 3xx answer is recorded as its own page, with its
            // Location header kept.
            request.AllowAutoRedirect = false;
            // Both the wait for the response and each read of the body are limited to 30 seconds.
            request.Timeout = request.ReadWriteTimeout = 30000;
            request.UserAgent = parameters.UserAgent;
            request.Proxy = parameters.Proxy;
            request.CookieContainer = cookies;
            if (parameters.UseCompression)
            {
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }
            if (!string.IsNullOrEmpty(parameters.AcceptLanguage))
            {
                request.Headers[HttpRequestHeader.AcceptLanguage] = parameters.AcceptLanguage;
            }
            if (parameters.AddReferrer && referrer != null)
            {
                request.Referer = referrer.Url;
            }
            request.Credentials = parameters.CredentialCache;
            var watch = Stopwatch.StartNew();
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                // An HTTP error status such as 404 or 500 throws with the response attached; it is
                // recorded like any other answer, not as a failure.
                response = (HttpWebResponse)e.Response;
            }
            catch (WebException e)
            {
                NonExploredReason reason;
                page.StatusCode = NotFetched;
                // The WebExceptionStatus name is parsed into the NonExploredReason member of the
                // same name; a status with no match becomes UnknownError.
                page.EunumCrawlStatus = Enum.TryParse(e.Status.ToString(), out reason) ? reason : NonExploredReason.UnknownError;
                page.FetchTimeMS = watch.ElapsedMilliseconds;
                return page;
            }
            using (response)
            {
                // Time to first byte, taken once the headers have arrived and before the body is
                // read.
                page.TTFBms = watch.ElapsedMilliseconds;
                page.StatusCode = response.StatusCode;
                page.Headers = string.Join("\r\n", response.Headers.AllKeys.Select(k => k + ": " + response.Headers[k]));
                page.ContentType = response.Headers[HttpResponseHeader.ContentType];
                page.Location = response.Headers[HttpResponseHeader.Location];
                // The checks run in order, so "application/xhtml+xml" is Html rather than Xml. A
                // missing content type gives Page, and any other type gives Other.
                page.PageType = IsContentTypeHtml(page.ContentType) ? EnumPageType.Html
                    : IsContentTypeImg(page.ContentType) ? EnumPageType.Image
                    : IsContentTypeXml(page.ContentType) ? EnumPageType.Xml
                    : string.IsNullOrEmpty(page.ContentType) ? EnumPageType.Page : EnumPageType.Other;
                try
                {
                    if (IsOKLikeResponse(page.StatusCode) || parameters.DownloadNonOKContent)
                    {
                        ReadContent(response, page);
                    }
                }
                catch (Exception e) when (e is IOException || e is WebException)
                {
                    // A body cut off mid-read keeps what was read so far, and the status and
                    // headers already recorded stay in place.
                    page.EunumCrawlStatus = NonExploredReason.ReceiveFailure;
                }
                // ContentLength is -1 when the response has no Content-Length header, and then the
                // number of bytes read is used instead.
                page.ContentLength = response.ContentLength >= 0 ? response.ContentLength : page.Bytes;
            }
            page.FetchTimeMS = watch.ElapsedMilliseconds;
            return page;
        }

        /// <summary>
        /// A page for the URL, not fetched yet.
        /// </summary>
        internal static CrawledPage NewPage(Uri uri, CrawledPage referrer)
        {
            var page = new CrawledPage { UriLeftPart = uri.GetLeftPart(UriPartial.Authority), Path = uri.PathAndQuery, FetchDate = DateTime.Now };
            if (referrer != null)
            {
                page.ReferrerLeftPart = referrer.UriLeftPart;
                page.ReferrerPath = referrer.Path;
            }
            return page;
        }

        private void ReadContent(HttpWebResponse response, CrawledPage page)
        {
            // MaximumDownloadSizePerUrl is in kilobytes; for example, 512 gives a cap of 524288
            // bytes.
            long limit = parameters.MaximumDownloadSizePerUrl * 1024L;
            var content = new MemoryStream();
            var buffer = new byte[8192];
            using (Stream stream = response.GetResponseStream())
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Example: with a cap of 10000, a first read of 8192 is kept whole. The next
                    // read of 8192 keeps only 1808, so kept < read and the page is marked
                    // Truncated.
                    int kept = (int)Math.Min(read, limit - content.Length);
                    content.Write(buffer, 0, kept);
                    // When the cap is reached exactly at a chunk boundary, one more byte is
                    // probed. This tells a body of exactly the cap's size apart from a longer one.
                    if (kept < read || (content.Length == limit && stream.ReadByte() >= 0))
                    {
                        page.Truncated = true;
                        break;
                    }
                }
            }
            // Bytes counts what was kept, never more than the cap, even when an image's body is
            // not stored.
            page.Bytes = (int)content.Length;
            if (page.PageType != EnumPageType.Image || parameters.StoreImages)
            {
                page.Content = content.ToArray();
            }
        }

        private static string GetMediaType(string contentType)
        {
            // For example, "Text/HTML; charset=utf-8" becomes "text/html". Null gives an empty
            // string, which matches none of the types.
            return (contentType ?? string.Empty).Split(';')[0].Trim().ToLowerInvariant();
        }
    }
}
