using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL
{
    /// <summary>
    /// The Google Analytics and Tag Manager check of a session's HTML pages, read from their code:
    /// pages without an analytics ID (UA-... or G-...), with one ID set more than once (a mention
    /// in a script address, "id=", is its loading and does not count), with several IDs, loading
    /// the tracking script synchronously, setting custom variables, using the old urchin code,
    /// with neither analytics nor tag manager, or with both. Codes lists each ID found and on how
    /// many pages.
    /// </summary>
    public class GASuggestions : SuggestionsBase
    {
        private static readonly Regex Ids = new Regex(@"(?<![\w-])(?<id>UA-\d{4,10}-\d{1,4}|G-[A-Z0-9]{6,12}|GTM-[A-Z0-9]{4,10})(?![\w-])", RegexOptions.Compiled);

        private static readonly string[] TrackingHosts = { "google-analytics.com", "googletagmanager.com" };

        private readonly Dictionary<string, CodeCounter> codes = new Dictionary<string, CodeCounter>();

        public CountersBreakDownGA BreakDown { get; } = new CountersBreakDownGA();

        public List<CrawledPage> MissingGACode { get; } = new List<CrawledPage>();

        public List<CrawledPage> RepeatedGACode { get; } = new List<CrawledPage>();

        public List<CrawledPage> MultipleGACode { get; } = new List<CrawledPage>();

        public List<CrawledPage> HavingSynchScript { get; } = new List<CrawledPage>();

        public List<CrawledPage> WithGACustomVars { get; } = new List<CrawledPage>();

        public List<CrawledPage> HavingUrchinCode { get; } = new List<CrawledPage>();

        public List<CrawledPage> NoGaAndNoGtm { get; } = new List<CrawledPage>();

        public List<CrawledPage> BothGaAndGtm { get; } = new List<CrawledPage>();

        /// <summary>
        /// The IDs found, the most used first.
        /// </summary>
        public List<CodeCounter> Codes
        {
            get { return codes.Values.OrderByDescending(c => c.Count).ThenBy(c => c.Code).ToList(); }
        }

        /// <summary>
        /// Analyses the pages; once for each instance.
        /// </summary>
        public void Compute(ICollection<CrawledPage> pages)
        {
            ForEachPage(pages, page =>
            {
                BreakDown.TotalItems++;
                if (!SuggestionsHelper.IsHtml(page))
                {
                    return;
                }
                BreakDown.HtmlItems++;
                ValidPages++;
                string html = SuggestionsHelper.GetHtml(page) ?? string.Empty;
                var matches = Ids.Matches(html).Cast<Match>().ToList();
                var settings = matches.Where(m => m.Index < 3 || html.Substring(m.Index - 3, 3) != "id=")
                    .Select(m => m.Groups["id"].Value).ToList();
                var found = matches.Select(m => m.Groups["id"].Value).Distinct().ToList();
                var analytics = found.Where(id => !id.StartsWith("GTM-", StringComparison.Ordinal)).ToList();
                bool tagManager = found.Count > analytics.Count;

                foreach (string id in found)
                {
                    CodeCounter counter;
                    if (!codes.TryGetValue(id, out counter))
                    {
                        codes[id] = counter = new CodeCounter { Code = id, CodeType = id.StartsWith("UA-", StringComparison.Ordinal) ? "UA" : id.StartsWith("G-", StringComparison.Ordinal) ? "GA4" : "GTM" };
                    }
                    counter.Count++;
                }
                AddIf(analytics.Count == 0, MissingGACode, page);
                AddIf(analytics.Any(id => settings.Count(s => s == id) > 1), RepeatedGACode, page);
                AddIf(analytics.Count > 1, MultipleGACode, page);
                AddIf(page.Scripts.Any(s => !s.Async && !s.Defer && s.Src != null && TrackingHosts.Any(h => s.Src.IndexOf(h, StringComparison.OrdinalIgnoreCase) >= 0)), HavingSynchScript, page);
                AddIf(html.Contains("_setCustomVar"), WithGACustomVars, page);
                AddIf(html.Contains("urchin.js") || html.Contains("urchinTracker"), HavingUrchinCode, page);
                AddIf(analytics.Count == 0 && !tagManager, NoGaAndNoGtm, page);
                AddIf(analytics.Count > 0 && tagManager, BothGaAndGtm, page);
            });
        }

        private static void AddIf(bool condition, List<CrawledPage> list, CrawledPage page)
        {
            if (condition)
            {
                list.Add(page);
            }
        }
    }
}
