/*
 * Runs once over a session's pages, counting every page in BreakDown but analysing only the HTML
 * ones. Each title, meta description and first H1 is collapsed, then filed into case-insensitive
 * groups keyed by its text and into the lists whose criteria it breaks, while title and
 * description lengths also feed two histograms. The duplicate maps are drawn from the groups by
 * SuggestionsHelper.Dupes only after the loop, once every page has been grouped, and the
 * histograms are closed the same way. The criteria and the two measuring functions are read inside
 * Compute, so they must be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL
{
    /// <summary>
    /// The HTML suggestions of a session: titles, meta descriptions and first H1s missing, too
    /// short or too long against the criteria, duplicated across pages (among all the HTML pages,
    /// and among the canonical indexable ones only: the Can lists), and the titles too wide, with
    /// too many words or saying nothing. Texts compare with their white space collapsed, and
    /// duplicates ignoring case. The lists of texts are keyed by the text.
    /// </summary>
    public class HtmlSuggestions : SuggestionsBase
    {
        /// <summary>
        /// A word is a run of letters or digits joined across an apostrophe, so "don't" counts
        /// once, while a hyphen splits "well-known" into two; CalculateWordsCount uses it for the
        /// TooManyWords check.
        /// </summary>
        internal static readonly Regex WordRegex = new Regex(@"[\p{L}\p{N}]+(?:['’][\p{L}\p{N}]+)*", RegexOptions.Compiled);

        private static readonly Regex Spaces = new Regex(@"\s+", RegexOptions.Compiled);

        /// <summary>
        /// Matched against the whole collapsed title, ignoring case: "Home Page" is listed, but
        /// "Home Page | Shop" is not.
        /// </summary>
        private static readonly HashSet<string> NonInformative = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "untitled", "untitled document", "untitled page", "new page", "page", "document", "title",
            "home", "home page", "homepage", "index", "default", "welcome"
        };

        /// <summary>
        /// The length criteria count characters of the collapsed text and are also passed to the
        /// histograms built in Compute, so a change takes effect only on the next Compute.
        /// </summary>
        public int CriteriaMinTitleLength { get; set; } = 10;

        public int CriteriaMaxTitleLength { get; set; } = 70;

        public int CriteriaMaxTitleWords { get; set; } = 12;

        /// <summary>
        /// In pixels, as PixelsWidthFunc measures a title; without that function no title is too wide.
        /// </summary>
        public int CriteriaMaxTitleWidth { get; set; } = 600;

        public int CriteriaMinDescrLength { get; set; } = 50;

        public int CriteriaMaxDescrLength { get; set; } = 160;

        public Func<string, int> PixelsWidthFunc { get; set; }

        /// <summary>
        /// The lines a description takes in a result snippet; one taking more than one is truncated.
        /// </summary>
        public Func<string, int> DescrFittingLinesFunc { get; set; }

        public CountersBreakDown BreakDown { get; } = new CountersBreakDown();

        public List<CrawledPage> MissingTitle { get; } = new List<CrawledPage>();

        public List<CrawledPage> MissingDescr { get; } = new List<CrawledPage>();

        public List<CrawledPage> MissingFirstH1 { get; } = new List<CrawledPage>();

        public List<CrawledPage> MultipleH1 { get; } = new List<CrawledPage>();

        /// <summary>
        /// The six duplicate maps stay null until Compute ends.
        /// </summary>
        public Dictionary<string, List<CrawledPage>> TitleDupes { get; private set; }

        public Dictionary<string, List<CrawledPage>> TitleDupesCan { get; private set; }

        public Dictionary<string, List<CrawledPage>> ShortTitles { get; } = new Dictionary<string, List<CrawledPage>>();

        public Dictionary<string, List<CrawledPage>> LongTitles { get; } = new Dictionary<string, List<CrawledPage>>();

        public Dictionary<string, List<CrawledPage>> WideTitles { get; } = new Dictionary<string, List<CrawledPage>>();

        public Dictionary<string, List<CrawledPage>> TooManyWords { get; } = new Dictionary<string, List<CrawledPage>>();

        public Dictionary<string, List<CrawledPage>> NonInfoTitles { get; } = new Dictionary<string, List<CrawledPage>>();

        public Dictionary<string, List<CrawledPage>> DescrDupes { get; private set; }

        public Dictionary<string, List<CrawledPage>> DescrDupesCan { get; private set; }

        public Dictionary<string, List<CrawledPage>> ShortDescrs { get; } = new Dictionary<string, List<CrawledPage>>();

        public Dictionary<string, List<CrawledPage>> LongDescrs { get; } = new Dictionary<string, List<CrawledPage>>();

        public Dictionary<string, List<CrawledPage>> TruncatedDescrs { get; } = new Dictionary<string, List<CrawledPage>>();

        public Dictionary<string, List<CrawledPage>> FirstH1Dupes { get; private set; }

        public Dictionary<string, List<CrawledPage>> FirstH1DupesCan { get; private set; }

        public HistoBucketCollection<CrawledPage> BucketsCollTitleLength { get; private set; }

        public HistoBucketCollection<CrawledPage> BucketsCollDescrLength { get; private set; }

        public static int CalculateWordsCount(string text)
        {
            return text == null ? 0 : WordRegex.Matches(text).Count;
        }

        /// <summary>
        /// The page's H1 headings: those stored, or the number the crawl counted if greater.
        /// </summary>
        public static int CountH1(CrawledPage page)
        {
            // For example, two stored H1 headings and an H1Nr of 3 give 3; a null H1Nr counts as
            // 0.
            return Math.Max(page.Headings.Count(h => h.HeadingType == 1), page.H1Nr ?? 0);
        }

        /// <summary>
        /// Analyses the pages; once for each instance.
        /// </summary>
        public void Compute(ICollection<CrawledPage> pages)
        {
            var titles = NewGroups();
            // The Can groups take only the canonical indexable pages.
            var titlesCan = NewGroups();
            var descrs = NewGroups();
            var descrsCan = NewGroups();
            var firstH1s = NewGroups();
            var firstH1sCan = NewGroups();
            BucketsCollTitleLength = HistoBuckets.Linear("Title length", 10, 11, CriteriaMaxTitleLength, CriteriaMinTitleLength);
            BucketsCollDescrLength = HistoBuckets.Linear("Description length", 20, 16, CriteriaMaxDescrLength, CriteriaMinDescrLength);

            ForEachPage(pages, page =>
            {
                BreakDown.Add(page);
                if (!SuggestionsHelper.IsHtml(page))
                {
                    return;
                }
                ValidPages++;
                // Only an explicit noindex (Index false) excludes a page; an unknown Index still
                // counts as indexable.
                bool canonical = page.Index != false && page.IsCanonical;

                // A missing or blank title goes to MissingTitle and skips every other title check;
                // "  Home \n Page " collapses to "Home Page", 9 characters, so under the default
                // minimum of 10 it is short.
                string title = Collapse(page.Title);
                if (title == null)
                {
                    MissingTitle.Add(page);
                }
                else
                {
                    AddText(titles, titlesCan, canonical, title, page);
                    BucketsCollTitleLength.AddItem(page, title.Length);
                    AddIf(title.Length < CriteriaMinTitleLength, ShortTitles, title, page);
                    AddIf(title.Length > CriteriaMaxTitleLength, LongTitles, title, page);
                    AddIf(CalculateWordsCount(title) > CriteriaMaxTitleWords, TooManyWords, title, page);
                    AddIf(PixelsWidthFunc != null && PixelsWidthFunc(title) > CriteriaMaxTitleWidth, WideTitles, title, page);
                    // A title that merely repeats the page's Authority, ignoring case, also counts
                    // as saying nothing.
                    AddIf(NonInformative.Contains(title) || string.Equals(title, page.Authority, StringComparison.OrdinalIgnoreCase), NonInfoTitles, title, page);
                }

                string descr = Collapse(page.MetaDescription);
                if (descr == null)
                {
                    MissingDescr.Add(page);
                }
                else
                {
                    AddText(descrs, descrsCan, canonical, descr, page);
                    BucketsCollDescrLength.AddItem(page, descr.Length);
                    AddIf(descr.Length < CriteriaMinDescrLength, ShortDescrs, descr, page);
                    AddIf(descr.Length > CriteriaMaxDescrLength, LongDescrs, descr, page);
                    // Without DescrFittingLinesFunc no description is marked truncated.
                    AddIf(DescrFittingLinesFunc != null && DescrFittingLinesFunc(descr) > 1, TruncatedDescrs, descr, page);
                }

                var h1s = page.Headings.Where(h => h.HeadingType == 1).ToList();
                // The crawl's FirstH1 wins, and the first stored H1 heading is used only when it
                // is null; an empty or blank FirstH1 is not replaced and counts as missing.
                string firstH1 = Collapse(page.FirstH1 ?? h1s.Select(h => h.Content).FirstOrDefault());
                if (firstH1 == null)
                {
                    MissingFirstH1.Add(page);
                }
                else
                {
                    AddText(firstH1s, firstH1sCan, canonical, firstH1, page);
                }
                // Checked apart from the first H1, so a page with a blank FirstH1 and two H1s is
                // both missing a first H1 and listed here.
                if (CountH1(page) > 1)
                {
                    MultipleH1.Add(page);
                }
            });

            // Each map is built from its own groups, so a text shared by a canonical and a
            // non-canonical page can show in TitleDupes but not in TitleDupesCan.
            TitleDupes = SuggestionsHelper.Dupes(titles);
            TitleDupesCan = SuggestionsHelper.Dupes(titlesCan);
            DescrDupes = SuggestionsHelper.Dupes(descrs);
            DescrDupesCan = SuggestionsHelper.Dupes(descrsCan);
            FirstH1Dupes = SuggestionsHelper.Dupes(firstH1s);
            FirstH1DupesCan = SuggestionsHelper.Dupes(firstH1sCan);
            BucketsCollTitleLength.ComputeValues();
            BucketsCollDescrLength.ComputeValues();
        }

        private static Dictionary<string, List<CrawledPage>> NewGroups()
        {
            // Keys ignore case, so "Contact" and "CONTACT" share one list.
            return new Dictionary<string, List<CrawledPage>>(StringComparer.OrdinalIgnoreCase);
        }

        private static void AddText(Dictionary<string, List<CrawledPage>> all, Dictionary<string, List<CrawledPage>> canonicals, bool canonical, string text, CrawledPage page)
        {
            // Every text goes into the all-pages group, and a canonical page is added to the Can
            // group as well, so each Can group holds a subset of its all-pages group.
            SuggestionsHelper.AddToGroup(all, text, page);
            if (canonical)
            {
                SuggestionsHelper.AddToGroup(canonicals, text, page);
            }
        }

        private static void AddIf(bool condition, Dictionary<string, List<CrawledPage>> groups, string text, CrawledPage page)
        {
            if (condition)
            {
                // Groups are keyed by the collapsed text, so one entry lists every page sharing
                // that text.
                SuggestionsHelper.AddToGroup(groups, text, page);
            }
        }

        /// <summary>
        /// The text with its white space collapsed to single spaces and trimmed; null when nothing is left.
        /// </summary>
        private static string Collapse(string text)
        {
            // For example, "\t Blue  widgets \n" becomes "Blue widgets", while white space alone
            // trims to empty and becomes null, which callers treat as missing.
            string collapsed = text == null ? null : Spaces.Replace(text, " ").Trim();
            return string.IsNullOrEmpty(collapsed) ? null : collapsed;
        }
    }
}
