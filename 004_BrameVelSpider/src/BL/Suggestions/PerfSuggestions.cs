/*
 * Measures each HTML page of a crawl session against fourteen limit checks and collects the pages
 * whose character set is declared late or not at all. Compute first starts every check, so each
 * builds its histogram with the limit set at that moment. It then passes over the pages through
 * ForEachPage, skipping pages that are not HTML with a 2xx status. Finally it has every histogram
 * compute its values. A stopped pass still computes the histograms from the pages seen so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BrameVel.Spider.DB.Entities;
using HtmlAgilityPack;

namespace BrameVel.BL
{
    /// <summary>
    /// The performance suggestions of a session's HTML pages: each measure checked against its
    /// limit (sizes in KB, times in ms), and the pages whose character set the browser must guess
    /// or find late (not in the HTTP header, nor in a meta tag within the first 1024 characters).
    /// Scripts and styles count inline and external ones; blocking scripts are external ones
    /// neither async nor deferred, blocking styles the external style sheets; duplicates are the
    /// external files loaded again.
    /// </summary>
    public class PerfSuggestions : SuggestionsBase
    {
        /// <summary>
        /// Matches a meta tag whose attributes mention charset before its closing bracket, in any
        /// case; it is only run on the first 1024 characters of the page.
        /// </summary>
        private static readonly Regex EarlyMetaCharset = new Regex(@"<meta[^>]+charset", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Each check's last argument is its starting Limit; a page counts as over it only when its
        /// value is strictly greater, so a 200 KB page passes and a 201 KB page does not.
        /// </summary>
        public MetricCheck PageSize { get; } = new MetricCheck("Page size (KB)", 50, 11, 200);

        public MetricCheck FetchTime { get; } = new MetricCheck("Download time (ms)", 250, 13, 2000);

        public MetricCheck TTFB { get; } = new MetricCheck("Time to first byte (ms)", 100, 11, 500);

        public MetricCheck ViewStateSize { get; } = new MetricCheck("View state size (KB)", 10, 11, 20);

        public MetricCheck UniqueImgsNr { get; } = new MetricCheck("Images", 10, 11, 30);

        /// <summary>
        /// With a limit of 1, any table inside another table (a nesting value of 2) puts the page
        /// over it.
        /// </summary>
        public MetricCheck NestedTables { get; } = new MetricCheck("Table nesting levels", 1, 6, 1);

        public MetricCheck DomDepth { get; } = new MetricCheck("DOM depth", 5, 11, 20);

        public MetricCheck DomElements { get; } = new MetricCheck("DOM elements", 250, 13, 1500);

        public MetricCheck ScriptsMoreThan { get; } = new MetricCheck("Scripts", 2, 11, 10);

        public MetricCheck BlockingScripts { get; } = new MetricCheck("Blocking scripts", 1, 11, 3);

        /// <summary>
        /// A limit of 0 means a single repeated external script is enough to list the page.
        /// </summary>
        public MetricCheck DuplicateScripts { get; } = new MetricCheck("Duplicate scripts", 1, 6, 0);

        public MetricCheck StylesMoreThan { get; } = new MetricCheck("Styles", 2, 11, 10);

        public MetricCheck BlockingStyles { get; } = new MetricCheck("Blocking style sheets", 1, 11, 3);

        public MetricCheck DuplicateStyles { get; } = new MetricCheck("Duplicate style sheets", 1, 6, 0);

        public List<CrawledPage> MetaCharset { get; } = new List<CrawledPage>();

        /// <summary>
        /// Start and ComputeValues reach the checks only through this array, so a MetricCheck
        /// property left out of it keeps a null Buckets and its Add throws.
        /// </summary>
        private IEnumerable<MetricCheck> Checks
        {
            get
            {
                return new[] { PageSize, FetchTime, TTFB, ViewStateSize, UniqueImgsNr, NestedTables, DomDepth, DomElements,
                    ScriptsMoreThan, BlockingScripts, DuplicateScripts, StylesMoreThan, BlockingStyles, DuplicateStyles };
            }
        }

        /// <summary>
        /// Analyses the pages with the limits then set; once for each instance.
        /// </summary>
        public void Compute(ICollection<CrawledPage> pages)
        {
            // Starting here, not in the constructor, lets callers change any Limit before Compute
            // and have the histograms use it.
            foreach (MetricCheck check in Checks)
            {
                check.Start();
            }
            ForEachPage(pages, page =>
            {
                if (!SuggestionsHelper.IsHtml(page))
                {
                    return;
                }
                ValidPages++;
                // GetHtml gives null for a page without content; the empty string keeps parsing
                // and the Substring below working, and such a page is still measured with zero
                // elements.
                string html = SuggestionsHelper.GetHtml(page) ?? string.Empty;
                var doc = new HtmlDocument();
                doc.LoadHtml(html);
                // Collected once and reused by the nesting, depth and element counts.
                var elements = doc.DocumentNode.Descendants().Where(n => n.NodeType == HtmlNodeType.Element).ToList();

                // Takes the larger of the two sizes and divides by 1024 in integers, so 300000
                // bytes give 292 KB.
                PageSize.Add(page, (int)(Math.Max(page.Bytes, page.ContentLength) / 1024));
                FetchTime.Add(page, (int)page.FetchTimeMS);
                TTFB.Add(page, (int)page.TTFBms);
                // Listed only when the HTTP header names no character set and no meta charset
                // appears within the first 1024 characters; a page with no content and no header
                // charset is listed too.
                if (string.IsNullOrEmpty(page.CharacterSetHttp) && !EarlyMetaCharset.IsMatch(html.Substring(0, Math.Min(html.Length, 1024))))
                {
                    MetaCharset.Add(page);
                }
                HtmlNode viewState = doc.DocumentNode.SelectSingleNode("//input[@name='__VIEWSTATE']");
                if (viewState != null)
                {
                    // Only pages with a __VIEWSTATE input enter this histogram; the size is the
                    // length of its value in characters divided by 1024, so a 20479-character
                    // value gives 19.
                    ViewStateSize.Add(page, viewState.GetAttributeValue("value", string.Empty).Length / 1024);
                }
                UniqueImgsNr.Add(page, page.Images.Select(i => i.AbsoluteUrl).Where(u => u != null).Distinct().Count());
                // For each table, the tables around it plus one: a table inside a table inside a
                // table gives 3, and a page with no table gives 0.
                NestedTables.Add(page, elements.Where(e => e.Name == "table").Select(t => t.Ancestors("table").Count() + 1).DefaultIfEmpty(0).Max());
                // The deepest element's number of ancestor nodes, 0 for a page without elements.
                DomDepth.Add(page, elements.Select(e => e.Ancestors().Count()).DefaultIfEmpty(0).Max());
                DomElements.Add(page, elements.Count);

                // External scripts are those with a src; inline ones count only in the total on
                // the next line.
                var externalScripts = page.Scripts.Where(s => !string.IsNullOrEmpty(s.Src)).ToList();
                ScriptsMoreThan.Add(page, page.Scripts.Count);
                BlockingScripts.Add(page, externalScripts.Count(s => !s.Async && !s.Defer));
                // Loads beyond the first of each URL: five external scripts over three distinct
                // URLs give 2.
                DuplicateScripts.Add(page, externalScripts.Count - externalScripts.Select(s => s.AbsoluteUrl).Distinct().Count());
                var styleSheets = page.CssBlocks.Where(c => !c.Inline).ToList();
                StylesMoreThan.Add(page, page.CssBlocks.Count);
                // Every external style sheet counts as blocking, whatever its attributes.
                BlockingStyles.Add(page, styleSheets.Count);
                DuplicateStyles.Add(page, styleSheets.Count - styleSheets.Select(c => c.AbsoluteUrl).Distinct().Count());
            });
            // Each histogram's values are computed only after all pages have been added.
            foreach (MetricCheck check in Checks)
            {
                check.Buckets.ComputeValues();
            }
        }
    }
}
