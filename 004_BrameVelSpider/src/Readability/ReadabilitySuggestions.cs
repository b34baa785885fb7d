/*
 * Works out the readability of a session's HTML pages and fills the report's list and histograms.
 * Compute builds the path filter once, then for each page checks the filters in turn, counts it in
 * ValidPages, and pulls its text with GetText, which walks the chosen nodes through AppendText. It
 * scores the text with ReadabilityItem.FromText, drops pages under the word or sentence
 * thresholds, and adds each page it keeps to OverallView and to every histogram. The list and
 * histograms only grow, and ComputeValues runs once all pages are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BrameVel.BL;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;
using HtmlAgilityPack;

namespace BrameVel.WinFormGui.Forms.Readability
{
    /// <summary>
    /// The readability of a session's HTML pages, as the options say: a ReadabilityItem for each
    /// page kept, and histograms of the pages by words, sentences, letters and each score. The
    /// text is that of the elements chosen, without scripts and styles; each block element
    /// (paragraph, heading, list item, cell...) ends a sentence.
    /// </summary>
    public class ReadabilitySuggestions : SuggestionsBase
    {
        /// <summary>
        /// Each of these elements is dropped with its whole subtree. So with the default body
        /// selection a title inside head gives no text; an XPath that picks the title itself still
        /// reads it.
        /// </summary>
        private static readonly HashSet<string> Skipped = new HashSet<string> { "script", "style", "noscript", "head", "template" };

        /// <summary>
        /// Each of these elements gets a newline before and after its text, so neighbouring blocks
        /// never run together into one sentence; a br, having no children, gives two newlines.
        /// </summary>
        private static readonly HashSet<string> Blocks = new HashSet<string>
        {
            "p", "div", "br", "li", "dt", "dd", "h1", "h2", "h3", "h4", "h5", "h6", "td", "th", "tr", "table", "ul", "ol",
            "section", "article", "header", "footer", "nav", "aside", "blockquote", "pre", "form", "option", "title"
        };

        // Each score: its title, how an item gives it, and whether it is a school grade (0-20) or an ease (0-100).
        private static readonly (EnumScoreSystem System, string Title, Func<ReadabilityItem, double> Score, bool Grade)[] Scores =
        {
            (EnumScoreSystem.FleschReadingEase, "Flesch reading ease", i => i.EN_FleschReadingEase, false),
            (EnumScoreSystem.FleschKincaid, "Flesch-Kincaid grade", i => i.EN_FleschKincaid, true),
            (EnumScoreSystem.GunningFog, "Gunning fog", i => i.Fog, true),
            (EnumScoreSystem.Smog, "SMOG", i => i.Smog, true),
            (EnumScoreSystem.Ari, "Automated readability index", i => i.ARI, true),
            (EnumScoreSystem.Cli, "Coleman-Liau index", i => i.CLI, true),
            (EnumScoreSystem.AverageReadingLevel, "Average reading level", i => i.AvgReadLev, true),
            (EnumScoreSystem.IT_FleschVaccaFranchina1972, "Flesch-Vacca", i => i.IT_FleschVaccaFranchina1972, false),
            (EnumScoreSystem.IT_FleschVaccaFranchina1986, "Franchina-Vacca", i => i.IT_FleschVaccaFranchina1986, false),
            (EnumScoreSystem.IT_Gulpease, "Gulpease", i => i.IT_Gulpease, false),
            (EnumScoreSystem.FR_KandelMoles, "Kandel-Moles", i => i.FR_KandelMoles, false),
            (EnumScoreSystem.FR_Szigriszt, "Szigriszt-Pazos", i => i.FR_Szigriszt, false),
            (EnumScoreSystem.ES_Huerta, "Fernández Huerta", i => i.ES_Huerta, false),
            (EnumScoreSystem.ES_Szigriszt, "Szigriszt-Pazos", i => i.ES_Szigriszt, false)
        };

        public ReadabilityAnalisysOptions Options { get; set; } = new ReadabilityAnalisysOptions();

        public List<ReadabilityItem> OverallView { get; } = new List<ReadabilityItem>();

        public HistoBucketCollection<CrawledPage> BucketCollectionWords { get; } = HistoBuckets.Linear("Words", 250, 13);

        public HistoBucketCollection<CrawledPage> BucketCollectionSentences { get; } = HistoBuckets.Linear("Sentences", 20, 13);

        public HistoBucketCollection<CrawledPage> BucketCollectionLetters { get; } = HistoBuckets.Linear("Letters", 1000, 13);

        /// <summary>
        /// Keyed by the enum, not the title, so the French and Spanish Szigriszt-Pazos scores,
        /// which share a title, keep separate histograms.
        /// </summary>
        public Dictionary<EnumScoreSystem, HistoBucketCollection<CrawledPage>> DicBucketCollections { get; } = Scores.ToDictionary(
            s => s.System, s => s.Grade ? HistoBuckets.Linear(s.Title, 2, 11) : HistoBuckets.Linear(s.Title, 10, 11));

        /// <summary>
        /// Analyses the pages; once for each instance. ValidPages counts the HTML pages the
        /// options do not leave out before reading their text.
        /// </summary>
        public void Compute(ICollection<CrawledPage> pages)
        {
            // Built once so each regex is compiled once for all pages; a pattern that is not a
            // valid regex throws here, before any page is read.
            Func<CrawledPage, bool> pathFilter = GetPathFilter(Options.PathFilter, Options.PathFilterSyntax);
            ForEachPage(pages, page =>
            {
                // The cheap checks come first, so a page that fails them never has its HTML
                // parsed.
                if (!SuggestionsHelper.IsHtml(page) || (Options.SkipNonCanonicalUrls && !page.IsCanonical)
                    || (Options.SkipNoIndexPages && page.Index == false) || !pathFilter(page))
                {
                    return;
                }
                // Counted before the empty-text and threshold checks, so ValidPages can be larger
                // than OverallView.Count.
                ValidPages++;
                string text = GetText(SuggestionsHelper.LoadHtml(page), Options.XPath);
                if (Options.SkipEmptyElements && string.IsNullOrWhiteSpace(text))
                {
                    return;
                }
                ReadabilityItem item = ReadabilityItem.FromText(text, Options.TextLanguage);
                item.Page = page;
                // The tests are strict: with MinThresholdWords 100, a page of 100 words is kept
                // and one of 99 is dropped.
                if ((Options.SkipLessThanWords && item.Words < Options.MinThresholdWords)
                    || (Options.SkipLessThanSentences && item.Sentences < Options.MinThresholdSentences))
                {
                    return;
                }
                OverallView.Add(item);
                BucketCollectionWords.AddItem(page, item.Words);
                BucketCollectionSentences.AddItem(page, item.Sentences);
                BucketCollectionLetters.AddItem(page, item.Letters);
                foreach (var score in Scores)
                {
                    // Math.Round rounds halves to the even integer, so a grade of 12.5 lands in
                    // the bucket for 12 and 13.5 in the one for 14.
                    DicBucketCollections[score.System].AddItem(page, (int)Math.Round(score.Score(item)));
                }
            });
            // The values are computed only after every page has been added, once for each
            // collection.
            foreach (var buckets in DicBucketCollections.Values.Concat(new[] { BucketCollectionWords, BucketCollectionSentences, BucketCollectionLetters }))
            {
                buckets.ComputeValues();
            }
        }

        private static Func<CrawledPage, bool> GetPathFilter(string filter, PathFilterSyntaxType syntax)
        {
            // With no filter, every page passes.
            if (string.IsNullOrEmpty(filter))
            {
                return p => true;
            }
            switch (syntax)
            {
                case PathFilterSyntaxType.SimplePlainText:
                    return p => p.PathDecodedBeautified.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
                case PathFilterSyntaxType.EndsWith:
                    return p => p.PathDecodedBeautified.EndsWith(filter, StringComparison.OrdinalIgnoreCase);
                case PathFilterSyntaxType.RegularExpression:
                    var url = new Regex(filter, RegexOptions.IgnoreCase);
                    // This syntax matches against the whole URL, scheme and authority included;
                    // the path-only syntax below sees just the decoded path.
                    return p => url.IsMatch(p.UriLeftPart + p.PathDecodedBeautified);
                case PathFilterSyntaxType.PathRegularExpression:
                    var path = new Regex(filter, RegexOptions.IgnoreCase);
                    return p => path.IsMatch(p.PathDecodedBeautified);
                default:
                    // Any other syntax is a wildcard match on the whole path. "*.html" escapes to
                    // "^.*\.html$", so "/docs/a.html" matches but "/a.html?x=1" does not.
                    var pattern = new Regex("^" + Regex.Escape(filter).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase);
                    return p => pattern.IsMatch(p.PathDecodedBeautified);
            }
        }

        private static string GetText(HtmlDocument doc, string xpath)
        {
            // With no XPath the body is read, or the whole document if it has none. SelectNodes
            // gives null when nothing matches, which becomes an empty list and so empty text.
            IEnumerable<HtmlNode> nodes = string.IsNullOrEmpty(xpath)
                ? new[] { doc.DocumentNode.SelectSingleNode("//body") ?? doc.DocumentNode }
                : (IEnumerable<HtmlNode>)doc.DocumentNode.SelectNodes(xpath) ?? new HtmlNode[0];
            var text = new StringBuilder();
            foreach (HtmlNode node in nodes)
            {
                AppendText(node, text);
                // Ends the text of each selected node, so two matched elements never join into one
                // sentence.
                text.Append('\n');
            }
            return text.ToString();
        }

        private static void AppendText(HtmlNode node, StringBuilder text)
        {
            if (node.NodeType == HtmlNodeType.Text)
            {
                // Entities such as &amp; become the characters they stand for before the words are
                // counted.
                text.Append(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text));
                return;
            }
            // Comments and skipped elements add nothing, not even the newlines a block would.
            if (node.NodeType == HtmlNodeType.Comment || Skipped.Contains(node.Name))
            {
                return;
            }
            bool block = Blocks.Contains(node.Name);
            if (block)
            {
                text.Append('\n');
            }
            foreach (HtmlNode child in node.ChildNodes)
            {
                AppendText(child, text);
            }
            if (block)
            {
                text.Append('\n');
            }
        }
    }
}
