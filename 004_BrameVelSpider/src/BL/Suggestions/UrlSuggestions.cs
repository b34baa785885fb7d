/*
 * Checks each HTML page of a crawl session for URL shape problems and for the canonical it
 * declares, filling the public lists, histograms and duplicate groups. Compute creates the four
 * histograms from the criteria limits as they stand when it runs. It indexes the session's pages
 * by absolute URL and collects the crawled hosts, then passes over the pages through ForEachPage.
 * Every page goes into BreakDown, but only HTML pages with a 2xx status and a full URI are
 * measured. After the pass, even a stopped one, it builds the duplicate groups from the keys
 * gathered and computes the histograms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL
{
    /// <summary>
    /// The URL suggestions of a session's HTML pages: URLs too long, too deep (path segments), with
    /// too many words in the path or parameters in the query against the criteria; percent-encoded
    /// folders or file names, file names with capitals, URLs differing only by case; canonicals
    /// missing, different from the URL (or only by case), shared by several pages, on noindex
    /// pages, and pointing where they should not (out of the session, to pages not crawled, not
    /// 2xx, not HTML, noindex or themselves canonicalized elsewhere).
    /// </summary>
    public class UrlSuggestions : SuggestionsBase
    {
        /// <summary>
        /// The criteria are read only at the start of Compute; a page is listed when its value is
        /// strictly above one, so a 115-character URL passes and a 116-character one does not.
        /// </summary>
        public int CriteriaUrlTooLongLimit { get; set; } = 115;

        public int CriteriaUrlTooDeepLimit { get; set; } = 4;

        public int CriteriaUrlTooManyTokensLimit { get; set; } = 10;

        public int CriteriaQsTooManyParamsLimit { get; set; } = 3;

        /// <summary>
        /// Fed with every page of the pass, whatever its type or status.
        /// </summary>
        public CountersBreakDown BreakDown { get; } = new CountersBreakDown();

        public List<CrawledPage> ListUrlTooLong { get; } = new List<CrawledPage>();

        public List<CrawledPage> ListUrlTooDeep { get; } = new List<CrawledPage>();

        public List<CrawledPage> ListUrlTooManyTokens { get; } = new List<CrawledPage>();

        public List<CrawledPage> ListQsTooManyParams { get; } = new List<CrawledPage>();

        public List<CrawledPage> ListEncodedPath { get; } = new List<CrawledPage>();

        public List<CrawledPage> ListEncodedFileName { get; } = new List<CrawledPage>();

        public List<CrawledPage> ListUpperCaseFileName { get; } = new List<CrawledPage>();

        /// <summary>
        /// Pages with no canonical in the HTML or the HTTP header, or one that cannot be resolved
        /// into a URI; none of the later canonical lists includes them.
        /// </summary>
        public List<CrawledPage> PagesMissingCanonical { get; } = new List<CrawledPage>();

        public List<CrawledPage> CanonicalDiffCrawledUrl { get; } = new List<CrawledPage>();

        public List<CrawledPage> CanonicalDiffCrawledUrlCasingOnly { get; } = new List<CrawledPage>();

        public List<CrawledPage> CanonicalAndNoIndex { get; } = new List<CrawledPage>();

        public List<CrawledPage> CanonicalizedToOutOfSessionUrls { get; } = new List<CrawledPage>();

        public List<CrawledPage> CanonicalizedToNonCrawledUrls { get; } = new List<CrawledPage>();

        public List<CrawledPage> CanonicalizedToHttpIssueUrls { get; } = new List<CrawledPage>();

        public List<CrawledPage> CanonicalizedToNonHtmlPages { get; } = new List<CrawledPage>();

        public List<CrawledPage> CanonicalizedToNoIndexPages { get; } = new List<CrawledPage>();

        /// <summary>
        /// Pages whose canonical target, an HTML page with a 2xx status, is not itself canonical.
        /// </summary>
        public List<CrawledPage> CanonicalizedToNonCanonicalPages { get; } = new List<CrawledPage>();

        /// <summary>
        /// The pages by the canonical (decoded) they share with others.
        /// </summary>
        public Dictionary<string, List<CrawledPage>> DicCanonicalDupes { get; private set; }

        /// <summary>
        /// The pages whose canonicals are the same but for the case of letters.
        /// </summary>
        public Dictionary<string, List<CrawledPage>> DicCanonicalDupesCI { get; private set; }

        /// <summary>
        /// The pages whose (decoded) URLs are the same but for the case of letters.
        /// </summary>
        public Dictionary<string, List<CrawledPage>> DicUrlDupesCI { get; private set; }

        public HistoBucketCollection<CrawledPage> BucketsCollUrlLength { get; private set; }

        public HistoBucketCollection<CrawledPage> BucketsCollUrlDepth { get; private set; }

        public HistoBucketCollection<CrawledPage> BucketsCollNrTokens { get; private set; }

        public HistoBucketCollection<CrawledPage> BucketsCollNrParams { get; private set; }

        /// <summary>
        /// Analyses the pages; once for each instance.
        /// </summary>
        public void Compute(ICollection<CrawledPage> pages)
        {
            BucketsCollUrlLength = HistoBuckets.Linear("URL length", 25, 11, CriteriaUrlTooLongLimit);
            BucketsCollUrlDepth = HistoBuckets.Linear("URL depth", 1, 11, CriteriaUrlTooDeepLimit);
            BucketsCollNrTokens = HistoBuckets.Linear("Words in the path", 1, 16, CriteriaUrlTooManyTokensLimit);
            BucketsCollNrParams = HistoBuckets.Linear("Query parameters", 1, 11, CriteriaQsTooManyParamsLimit);
            var index = SuggestionsHelper.IndexByUrl(pages);
            // Hosts compare ignoring case; Locate uses them to tell a page on a crawled host that
            // was not fetched from one outside the session.
            var hosts = new HashSet<string>(pages.Select(p => p.Authority).Where(a => a != null), StringComparer.OrdinalIgnoreCase);
            // Keyed with the default ordinal comparer, so canonicals differing only by case fall
            // in separate groups; the case-insensitive groups are built from these keys after the
            // pass.
            var canonicals = new Dictionary<string, List<CrawledPage>>();
            var urlsCI = new Dictionary<string, List<CrawledPage>>(StringComparer.OrdinalIgnoreCase);

            ForEachPage(pages, page =>
            {
                // Placed before the filter so the breakdown also covers the pages that are not
                // analysed.
                BreakDown.Add(page);
                Uri uri = page.GetPageFullUri();
                if (!SuggestionsHelper.IsHtml(page) || uri == null)
                {
                    return;
                }
                ValidPages++;
                string path = uri.AbsolutePath;
                // The text after the last slash: /a/b/Page.aspx gives Page.aspx, and a path ending
                // in a slash gives an empty file name.
                string fileName = path.Substring(path.LastIndexOf('/') + 1);
                // The length is taken from the page's Url string as stored, while the other
                // measures use the parsed URI.
                Measure(page, page.Url.Length, BucketsCollUrlLength, CriteriaUrlTooLongLimit, ListUrlTooLong);
                // Only non-empty segments count, so /a/b/Page.aspx gives 3 and / gives 0.
                Measure(page, path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Length, BucketsCollUrlDepth, CriteriaUrlTooDeepLimit, ListUrlTooDeep);
                // The path is decoded before the shared word pattern is applied, so escape
                // sequences are matched as the characters they stand for.
                Measure(page, HtmlSuggestions.WordRegex.Matches(Uri.UnescapeDataString(path)).Count, BucketsCollNrTokens, CriteriaUrlTooManyTokensLimit, ListUrlTooManyTokens);
                // ?a=1&b=&&c yields a=1, b=, an empty piece and c, so 3; an empty query yields one
                // empty piece and 0.
                Measure(page, uri.Query.TrimStart('?').Split('&').Count(p => p.Length > 0), BucketsCollNrParams, CriteriaQsTooManyParamsLimit, ListQsTooManyParams);
                // AbsolutePath keeps percent escapes, so a % in the folders or in the file name
                // shows an encoded character there.
                if (path.Substring(0, path.Length - fileName.Length).Contains("%"))
                {
                    ListEncodedPath.Add(page);
                }
                if (fileName.Contains("%"))
                {
                    ListEncodedFileName.Add(page);
                }
                if (fileName.Any(char.IsUpper))
                {
                    ListUpperCaseFileName.Add(page);
                }
                // Keyed by the decoded absolute URL in a case-insensitive dictionary, so /Page and
                // /page land in one group.
                SuggestionsHelper.AddToGroup(urlsCI, Uri.UnescapeDataString(uri.AbsoluteUri), page);

                // The canonical from the HTML takes precedence; the one from the HTTP header is
                // used only when the HTML has none.
                string canonicalUrl = string.IsNullOrEmpty(page.CanonicalUrl) ? page.HttpCanonicalUrl : page.CanonicalUrl;
                Uri canonical;
                // A relative canonical is resolved against the page URI, so ../b on /a/x/page
                // gives /a/b.
                if (string.IsNullOrEmpty(canonicalUrl) || !Uri.TryCreate(uri, canonicalUrl.Trim(), out canonical))
                {
                    PagesMissingCanonical.Add(page);
                    return;
                }
                // Every resolvable canonical is grouped, self-referencing ones included, so pages
                // pointing to the same canonical end up together.
                SuggestionsHelper.AddToGroup(canonicals, Uri.UnescapeDataString(canonical.AbsoluteUri), page);
                // A noindex page that declares a canonical is listed whatever the canonical points
                // to.
                if (page.Index == false)
                {
                    CanonicalAndNoIndex.Add(page);
                }
                // A canonical equal to the page URL ends the checks for this page.
                if (canonical.AbsoluteUri == uri.AbsoluteUri)
                {
                    return;
                }
                // A case-only difference is listed on its own and is not located among the pages.
                if (string.Equals(canonical.AbsoluteUri, uri.AbsoluteUri, StringComparison.OrdinalIgnoreCase))
                {
                    CanonicalDiffCrawledUrlCasingOnly.Add(page);
                    return;
                }
                CanonicalDiffCrawledUrl.Add(page);
                CrawledPage target;
                // A canonical not in the index counts as not crawled when its host was crawled,
                // otherwise out of session. A found page without a status counts as not crawled,
                // and any other found page is classed by its status and type.
                switch (SuggestionsHelper.Locate(canonical, index, hosts, out target))
                {
                    case Reach.OutOfSession: CanonicalizedToOutOfSessionUrls.Add(page); break;
                    case Reach.NonCrawled: CanonicalizedToNonCrawledUrls.Add(page); break;
                    case Reach.HttpIssue: CanonicalizedToHttpIssueUrls.Add(page); break;
                    case Reach.NonHtml: CanonicalizedToNonHtmlPages.Add(page); break;
                    // Only Reach.Html reaches this branch, where Locate found target, so it is not
                    // null; both lists below can take the same page.
                    default:
                        if (target.Index == false)
                        {
                            CanonicalizedToNoIndexPages.Add(page);
                        }
                        if (!target.IsCanonical)
                        {
                            CanonicalizedToNonCanonicalPages.Add(page);
                        }
                        break;
                }
            });

            // Groups of two or more pages sharing exactly the same decoded canonical.
            DicCanonicalDupes = SuggestionsHelper.Dupes(canonicals);
            DicCanonicalDupesCI = SuggestionsHelper.Dupes(canonicals.Keys.GroupBy(k => k, StringComparer.OrdinalIgnoreCase)
                .Where(g => g.Count() > 1).ToDictionary(g => g.Key, g => g.SelectMany(k => canonicals[k]).ToList()));
            // URLs differing only by case, since urlsCI was keyed case-insensitively.
            DicUrlDupesCI = SuggestionsHelper.Dupes(urlsCI);
            // Each histogram computes its values only once every page has been measured.
            foreach (var buckets in new[] { BucketsCollUrlLength, BucketsCollUrlDepth, BucketsCollNrTokens, BucketsCollNrParams })
            {
                buckets.ComputeValues();
            }
        }
    }
}
