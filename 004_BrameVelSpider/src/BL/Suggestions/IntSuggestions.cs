using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL
{
    /// <summary>
    /// The international suggestions of a session's HTML pages, from their hreflang declarations.
    /// Of the pages declaring some: none pointing to the page itself, only one, one language
    /// pointing to different URLs, on noindex or non-canonical pages, a regional language without
    /// its generic one, no x-default, language or region codes that are not ISO 639-1 / ISO 3166-1
    /// or a language not spoken in the region, a language other than the one the page declares
    /// (html lang, Content-Language header or meta). Of the addresses declared (other than the
    /// page's own): out of the session, not crawled, not 2xx, not HTML, noindex, non-canonical, not
    /// declaring the page back, and an x-default on a cachable (301, 308) redirect. The flags of
    /// each HRefLangDescriptor are set on the way.
    /// </summary>
    public class IntSuggestions : SuggestionsBase
    {
        private static readonly Regex HtmlLang = new Regex(@"<html\b[^>]*?\slang\s*=\s*[""']?([\w-]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex MetaLang = new Regex(@"<meta\b(?=[^>]*http-equiv\s*=\s*[""']?content-language)[^>]*\scontent\s*=\s*[""']?([\w-]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex HeaderLang = new Regex(@"^Content-Language:\s*([\w-]+)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        public CountersBreakDownHRefLang BreakDown { get; } = new CountersBreakDownHRefLang();

        /// <summary>
        /// The robots.txt files of the session, for the windows that tell whether a declared
        /// address is blocked.
        /// </summary>
        public List<CrawledPage> BotPages { get; private set; }

        /// <summary>
        /// The pages with hreflang declarations and the pages they point to, by address.
        /// </summary>
        public Dictionary<Uri, PageWrapper> HRefLangDic { get; } = new Dictionary<Uri, PageWrapper>();

        public List<CrawledPage> WithHRefLang { get; } = new List<CrawledPage>();

        public List<CrawledPage> WithoutHRefLang { get; } = new List<CrawledPage>();

        public List<CrawledPage> NotSelfReferringHRefLang { get; } = new List<CrawledPage>();

        public List<CrawledPage> OnlyOneHRefLang { get; } = new List<CrawledPage>();

        public List<CrawledPage> InconsistentHRefLang { get; } = new List<CrawledPage>();

        public List<CrawledPage> NoIndexWithHRefLang { get; } = new List<CrawledPage>();

        public List<CrawledPage> NonCanonicalWithHRefLang { get; } = new List<CrawledPage>();

        public List<CrawledPage> MissingGenericHRefLang { get; } = new List<CrawledPage>();

        public List<CrawledPage> MissingXDefaultHRefLang { get; } = new List<CrawledPage>();

        public List<CrawledPage> WithUnknownLanguageCodes { get; } = new List<CrawledPage>();

        public List<CrawledPage> WithUnknownCountryCodes { get; } = new List<CrawledPage>();

        public List<CrawledPage> WithUnusualLanguageCountryPairs { get; } = new List<CrawledPage>();

        public List<CrawledPage> HRefLangToOutOfSessionUrls { get; } = new List<CrawledPage>();

        public List<CrawledPage> HRefLangToNonCrawledUrls { get; } = new List<CrawledPage>();

        public List<CrawledPage> HRefLangToHttpIssueUrls { get; } = new List<CrawledPage>();

        public List<CrawledPage> HRefLangToNonHtmlPages { get; } = new List<CrawledPage>();

        public List<CrawledPage> HRefLangToNoIndexPages { get; } = new List<CrawledPage>();

        public List<CrawledPage> HRefLangToNonCanonicalPages { get; } = new List<CrawledPage>();

        public List<CrawledPage> HRefLangToNoReturnTag { get; } = new List<CrawledPage>();

        public List<CrawledPage> XDefaultToCachableRedirect { get; } = new List<CrawledPage>();

        public List<CrawledPage> NonMatchingLanguageDirectives { get; } = new List<CrawledPage>();

        /// <summary>
        /// Analyses the pages; once for each instance. botPages are the robots.txt files when the
        /// pages leave them out (null: those among the pages). In a crawl that followed the links
        /// of HTML pages (isHtmlCrawl) an address on a crawled host the session lacks was not
        /// crawled; in others (lists, sitemaps) it is out of the session.
        /// </summary>
        public void Compute(ICollection<CrawledPage> pages, ICollection<CrawledPage> botPages, bool isHtmlCrawl)
        {
            BotPages = (botPages ?? pages.Where(p => p.PageType == EnumPageType.Robots)).ToList();
            var index = SuggestionsHelper.IndexByUrl(pages);
            var hosts = new HashSet<string>(pages.Select(p => p.Authority).Where(a => a != null), StringComparer.OrdinalIgnoreCase);

            ForEachPage(pages, page =>
            {
                BreakDown.TotalItems++;
                Uri uri = page.GetPageFullUri();
                if (!SuggestionsHelper.IsHtml(page) || uri == null)
                {
                    return;
                }
                BreakDown.HtmlItems++;
                ValidPages++;
                if (page.HRefLangs.Count == 0)
                {
                    BreakDown.NoHRefLang++;
                    WithoutHRefLang.Add(page);
                    return;
                }
                WithHRefLang.Add(page);
                HRefLangDic[uri] = new PageWrapper(page);
                var parsed = page.HRefLangs.Select(d => new { Descriptor = d, Tag = new HrefLangAttributeParser(d.HRefLang), Url = d.AbsoluteUrl }).ToList();
                var self = parsed.Where(h => h.Url == uri.AbsoluteUri && !h.Tag.IsXDefault).ToList();

                foreach (var h in parsed)
                {
                    HRefLangDescriptor d = h.Descriptor;
                    d.HasUnknownLanguageCode = !h.Tag.IsXDefault && !h.Tag.IsKnownLanguage;
                    d.HasUnknownCountryCode = !h.Tag.IsXDefault && h.Tag.CountryCode != null && !h.Tag.IsKnownCountry;
                    d.HasUnusualLanguageCountryPair = h.Tag.IsKnownLanguage && h.Tag.IsKnownCountry && !h.Tag.IsUsualPair;
                    if (h.Url == null || h.Url == uri.AbsoluteUri)
                    {
                        continue;
                    }
                    CrawledPage target;
                    Reach reach = SuggestionsHelper.Locate(new Uri(h.Url), index, hosts, out target);
                    d.PointsToOutOfSessionUrls = reach == Reach.OutOfSession || (reach == Reach.NonCrawled && target == null && !isHtmlCrawl);
                    d.PointsToNonCrawledUrls = reach == Reach.NonCrawled && !d.PointsToOutOfSessionUrls;
                    d.PointsToHttpIssueUrls = reach == Reach.HttpIssue;
                    d.XDefaultPointsToCachableRedirect = h.Tag.IsXDefault && reach == Reach.HttpIssue && (target.StatusCodeInt == 301 || target.StatusCodeInt == 308);
                    d.PointsToNonHtmlPages = reach == Reach.NonHtml;
                    if (reach == Reach.Html)
                    {
                        HRefLangDic[target.GetPageFullUri()] = new PageWrapper(target);
                        d.PointsToNoIndexPages = target.Index == false;
                        d.PointsToNonCanonicalPages = !target.IsCanonical;
                        d.PointsToNoReturnTag = !target.HRefLangs.Any(r => r.AbsoluteUrl == uri.AbsoluteUri);
                    }
                }

                var descriptors = page.HRefLangs;
                string selfLanguage = self.Select(h => h.Tag.LanguageCode2Letters).FirstOrDefault();
                var checks = new[]
                {
                    (self.Count == 0, NotSelfReferringHRefLang),
                    (descriptors.Count == 1, OnlyOneHRefLang),
                    (parsed.GroupBy(h => h.Descriptor.HRefLang, StringComparer.OrdinalIgnoreCase).Any(g => g.Select(h => h.Url).Distinct().Count() > 1), InconsistentHRefLang),
                    (page.Index == false, NoIndexWithHRefLang),
                    (!page.IsCanonical, NonCanonicalWithHRefLang),
                    (parsed.Any(h => h.Tag.CountryCode != null && !h.Tag.IsXDefault && !parsed.Any(g => g.Tag.CountryCode == null && g.Tag.LanguageCode2Letters == h.Tag.LanguageCode2Letters)), MissingGenericHRefLang),
                    (!parsed.Any(h => h.Tag.IsXDefault), MissingXDefaultHRefLang),
                    (descriptors.Any(d => d.HasUnknownLanguageCode), WithUnknownLanguageCodes),
                    (descriptors.Any(d => d.HasUnknownCountryCode), WithUnknownCountryCodes),
                    (descriptors.Any(d => d.HasUnusualLanguageCountryPair), WithUnusualLanguageCountryPairs),
                    (descriptors.Any(d => d.PointsToOutOfSessionUrls), HRefLangToOutOfSessionUrls),
                    (descriptors.Any(d => d.PointsToNonCrawledUrls), HRefLangToNonCrawledUrls),
                    (descriptors.Any(d => d.PointsToHttpIssueUrls), HRefLangToHttpIssueUrls),
                    (descriptors.Any(d => d.PointsToNonHtmlPages), HRefLangToNonHtmlPages),
                    (descriptors.Any(d => d.PointsToNoIndexPages), HRefLangToNoIndexPages),
                    (descriptors.Any(d => d.PointsToNonCanonicalPages), HRefLangToNonCanonicalPages),
                    (descriptors.Any(d => d.PointsToNoReturnTag), HRefLangToNoReturnTag),
                    (descriptors.Any(d => d.XDefaultPointsToCachableRedirect), XDefaultToCachableRedirect),
                    (selfLanguage != null && GetDeclaredLanguages(page).Any(l => new HrefLangAttributeParser(l).LanguageCode2Letters != selfLanguage), NonMatchingLanguageDirectives)
                };
                foreach (var check in checks.Where(c => c.Item1))
                {
                    check.Item2.Add(page);
                }
                if (checks.Any(c => c.Item1))
                {
                    BreakDown.HRefLangWithIssues++;
                }
                else
                {
                    BreakDown.HRefLangWithoutIssues++;
                }
            });
        }

        /// <summary>
        /// The languages the page declares itself in: its html lang, Content-Language header and meta.
        /// </summary>
        private static IEnumerable<string> GetDeclaredLanguages(CrawledPage page)
        {
            string html = SuggestionsHelper.GetHtml(page) ?? string.Empty;
            return new[] { HtmlLang.Match(html), MetaLang.Match(html), HeaderLang.Match(page.Headers ?? string.Empty) }
                .Where(m => m.Success).Select(m => m.Groups[1].Value);
        }

        /// <summary>
        /// A page of the hreflang map.
        /// </summary>
        public class PageWrapper
        {
            public PageWrapper(CrawledPage page)
            {
                Page = page;
            }

            public CrawledPage Page { get; private set; }
        }
    }
}
