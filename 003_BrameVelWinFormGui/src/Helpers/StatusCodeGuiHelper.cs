using System.Globalization;
using System.Net;
using System.Web;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// How the views mark a page by its response: its issue type (the icon) and its status texts.
    /// </summary>
    public static partial class StatusCodeGuiHelper
    {
        /// <summary>
        /// No answer: NonCrawlable; 418: ImATeapot; 4xx, 5xx: Error; 3xx: Warning; 2xx and 304:
        /// Normal, or Information when the page says noindex or names another canonical URL.
        /// A tree node without a page (a host or a folder) is Unknown.
        /// </summary>
        public static IssueType GetIssueType(CrawledPage page)
        {
            if (page == null)
                return IssueType.Unknown;
            int code = (int)page.StatusCode;
            if (code < 0)
                return IssueType.NonCrawlable;
            if (code == 418)
                return IssueType.ImATeapot;
            if (code >= 400 && code < 600)
                return IssueType.Error;
            if (HttpFetcher.IsOKLikeResponse(page.StatusCode))
                return page.Index == false || !page.IsCanonical ? IssueType.Information : IssueType.Normal;
            if (code >= 300 && code < 400)
                return IssueType.Warning;
            return IssueType.Unknown;
        }

        /// <summary>
        /// The code's number, e.g. "301".
        /// </summary>
        public static string GetStatusCodeText(HttpStatusCode statusCode)
        {
            return ((int)statusCode).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number and its reason phrase, e.g. "301 Moved Permanently"; empty for a page that got
        /// no answer.
        /// </summary>
        public static string GetStatusCodeTextEx(HttpStatusCode statusCode)
        {
            int code = (int)statusCode;
            return code <= 0 ? string.Empty : (code + " " + HttpWorkerRequest.GetStatusDescription(code)).TrimEnd();
        }
    }
}
