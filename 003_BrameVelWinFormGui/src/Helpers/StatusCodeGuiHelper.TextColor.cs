using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Helpers
{
    public static partial class StatusCodeGuiHelper
    {
        /// <summary>
        /// The colour of a page's text, as the legend tells: errors (4xx, 5xx) red, redirects blue,
        /// pages not crawled or with noindex gray, pages with another canonical URL green, the
        /// rest black.
        /// </summary>
        public static UIColor GetTextColor(CrawledPage page)
        {
            switch (GetIssueType(page))
            {
                case IssueType.NonCrawlable:
                    return UIColor.Gray;
                case IssueType.Error:
                case IssueType.ImATeapot:
                    return UIColor.Red;
                case IssueType.Warning:
                    return UIColor.Blue;
                case IssueType.Information:
                    return page.Index == false ? UIColor.Gray : UIColor.Green;
                default:
                    return UIColor.Black;
            }
        }
    }
}
