using System;
using System.Collections.Generic;
using System.Text;
using BrameVel.Spider.DB.Entities;
using HtmlAgilityPack;

namespace BrameVel.BL
{
    /// <summary>
    /// Where an address a page names leads, as far as the session knows.
    /// </summary>
    internal enum Reach
    {
        /// <summary>On a host the session did not crawl.</summary>
        OutOfSession,
        /// <summary>On a crawled host, but not fetched.</summary>
        NonCrawled,
        /// <summary>Fetched with a status other than 2xx.</summary>
        HttpIssue,
        NonHtml,
        Html
    }

    /// <summary>
    /// What the analyses of a session share: the share of a count, which pages they analyse and
    /// how they read a page's HTML.
    /// </summary>
    public static class SuggestionsHelper
    {
        /// <summary>
        /// The share of count in total as a 0..1 fraction (0.125 for 25 of 200); 0 when total is 0.
        /// </summary>
        public static decimal GetPerc(int count, int total)
        {
            return total == 0 ? 0m : (decimal)count / total;
        }

        /// <summary>
        /// The pages the suggestions analyse: HTML pages fetched with a 2xx status.
        /// </summary>
        internal static bool IsHtml(CrawledPage page)
        {
            return page.PageType == EnumPageType.Html && IsOk(page);
        }

        internal static bool IsOk(CrawledPage page)
        {
            return page.StatusCodeInt >= 200 && page.StatusCodeInt < 300;
        }

        /// <summary>
        /// The page's content decoded with its character set (UTF-8 when that is unknown); null
        /// when it has none.
        /// </summary>
        internal static string GetHtml(CrawledPage page)
        {
            byte[] bytes = page.GetContentBytes();
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            Encoding encoding = Encoding.UTF8;
            try
            {
                if (!string.IsNullOrEmpty(page.CharacterSet))
                {
                    encoding = Encoding.GetEncoding(page.CharacterSet);
                }
            }
            catch (ArgumentException)
            {
            }
            return encoding.GetString(bytes);
        }

        internal static HtmlDocument LoadHtml(CrawledPage page)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(GetHtml(page) ?? string.Empty);
            return doc;
        }

        /// <summary>
        /// The pages by their absolute URL, to find where a canonical or hreflang points.
        /// </summary>
        internal static Dictionary<string, CrawledPage> IndexByUrl(IEnumerable<CrawledPage> pages)
        {
            var index = new Dictionary<string, CrawledPage>();
            foreach (CrawledPage page in pages)
            {
                Uri uri = page.GetPageFullUri();
                if (uri != null)
                {
                    index[uri.AbsoluteUri] = page;
                }
            }
            return index;
        }

        /// <summary>
        /// Where an address a page names (canonical, hreflang) leads, as far as the session knows;
        /// target is the page there, if the session has it.
        /// </summary>
        internal static Reach Locate(Uri address, Dictionary<string, CrawledPage> index, HashSet<string> hosts, out CrawledPage target)
        {
            index.TryGetValue(address.AbsoluteUri, out target);
            if (target == null)
            {
                return hosts.Contains(address.Authority) ? Reach.NonCrawled : Reach.OutOfSession;
            }
            if (target.StatusCode == 0)
            {
                return Reach.NonCrawled;
            }
            if (!IsOk(target))
            {
                return Reach.HttpIssue;
            }
            return target.PageType == EnumPageType.Html ? Reach.Html : Reach.NonHtml;
        }

        /// <summary>
        /// Adds the page to the group of its key; keys compare as the dictionary's comparer says.
        /// </summary>
        internal static void AddToGroup(Dictionary<string, List<CrawledPage>> groups, string key, CrawledPage page)
        {
            List<CrawledPage> list;
            if (!groups.TryGetValue(key, out list))
            {
                groups[key] = list = new List<CrawledPage>();
            }
            list.Add(page);
        }

        /// <summary>
        /// The groups holding more than one page, which are the duplicates.
        /// </summary>
        internal static Dictionary<string, List<CrawledPage>> Dupes(Dictionary<string, List<CrawledPage>> groups)
        {
            var dupes = new Dictionary<string, List<CrawledPage>>();
            foreach (var pair in groups)
            {
                if (pair.Value.Count > 1)
                {
                    dupes[pair.Key] = pair.Value;
                }
            }
            return dupes;
        }
    }
}
