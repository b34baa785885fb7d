/*
 * Unit tests of the session analyses. Each test builds an in-memory CrawlingSession through the
 * Page helper, then asserts exactly which pages each list of a suggestions object holds after
 * Compute. No network or GUI is involved: pages carry their HTML as UTF-8 bytes, and other fields
 * are set by hand. Beyond the suggestion classes, the tests pin down histogram bucketing and
 * statistics, the top-N breakdown with its Others row, image status propagation and status-class
 * counters. Lists are compared with Assert.Equal on sequences, so order matters, and most expected
 * sequences follow the order in which pages were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using BrameVel.BL;
using BrameVel.BL.Breakdown;
using BrameVel.BL.Descriptors;
using BrameVel.BL.Histogram;
using BrameVel.BL.Images;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms.Readability;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The analyses of a session (HTML, URL, performance, international and analytics suggestions,
    /// readability, histograms and breakdowns) over sessions made here, each with pages that do
    /// and do not break the rules.
    /// </summary>
    public class AnalysesTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test starts with its own empty
        /// session.
        /// </summary>
        private readonly CrawlingSession session = new CrawlingSession();

        private CrawledPage Page(string url, string html = "<html><body></body></html>", int status = 200, EnumPageType type = EnumPageType.Html)
        {
            var uri = new Uri(url);
            var page = new CrawledPage
            {
                UriLeftPart = uri.GetLeftPart(UriPartial.Authority), Path = uri.PathAndQuery, StatusCode = (HttpStatusCode)status,
                PageType = type, Content = Encoding.UTF8.GetBytes(html)
            };
            session.AddPage(page);
            return page;
        }

        /// <summary>
        /// Adds a meta hreflang entry owned by the page; href may be relative, as in /en.
        /// </summary>
        private static void HRefLang(CrawledPage page, string lang, string href)
        {
            page.HRefLangs.Add(new HRefLangDescriptor { HRefLang = lang, HRef = href, IsMeta = true, SourcePage = page });
        }

        [Fact]
        public void HtmlSuggestionsFindMissingShortLongAndDuplicatedTexts()
        {
            var home = Page("http://ex.com/a");
            home.Title = "Home";
            home.MetaDescription = "Short";
            // Same title as home once trimmed and lower-cased, plus noindex, a 170-character
            // description and two H1 headings.
            var homeNoIndex = Page("http://ex.com/b");
            homeNoIndex.Title = " home ";
            homeNoIndex.MetaRobots = "noindex";
            homeNoIndex.MetaDescription = new string('d', 170);
            homeNoIndex.Headings.Add(new HeadingDescriptor { HeadingType = 1, Content = "One" });
            homeNoIndex.Headings.Add(new HeadingDescriptor { HeadingType = 1, Content = "Two" });
            var good = Page("http://ex.com/c");
            good.Title = "A reasonably descriptive title for this page";
            good.FirstH1 = "Hello";
            var untitled = Page("http://ex.com/d");
            Page("http://ex.com/e.png", type: EnumPageType.Image);

            // The two functions replace font measurement with simple rules: each character is 10
            // pixels wide, and a description over 100 characters takes 2 lines. So good's
            // 44-character title measures 440 pixels, over the 300 limit, and has 7 words, over
            // the limit of 6.
            var sugg = new HtmlSuggestions
            {
                CriteriaMaxTitleWords = 6,
                CriteriaMaxTitleWidth = 300,
                PixelsWidthFunc = s => s.Length * 10,
                DescrFittingLinesFunc = s => s.Length > 100 ? 2 : 1
            };
            sugg.Compute(session.Pages);

            // The four HTML pages count, the noindex one included; the PNG is only tallied as a
            // non-HTML item.
            Assert.Equal(4, sugg.ValidPages);
            Assert.Equal(1, sugg.BreakDown.NonHtmlItems);
            Assert.Equal(1, sugg.BreakDown.NoIndexItems);
            Assert.Equal(new[] { untitled }, sugg.MissingTitle);
            // Home and " home " form one duplicate group, so titles are expected to be compared
            // trimmed and case-insensitively; the keys of the short-title lists keep the trimmed
            // text.
            Assert.Equal(new[] { home, homeNoIndex }, Assert.Single(sugg.TitleDupes).Value);
            // Empty because no page sets a canonical URL.
            Assert.Empty(sugg.TitleDupesCan);
            Assert.Equal(new[] { "Home", "home" }, sugg.ShortTitles.Keys);
            Assert.Equal(new[] { "Home", "home" }, sugg.NonInfoTitles.Keys);
            Assert.Equal(new[] { good.Title }, sugg.TooManyWords.Keys);
            Assert.Equal(new[] { good.Title }, sugg.WideTitles.Keys);
            Assert.Empty(sugg.LongTitles);
            Assert.Equal(new[] { good, untitled }, sugg.MissingDescr);
            Assert.Equal(new[] { "Short" }, sugg.ShortDescrs.Keys);
            // The 170-character description is expected both in the long list and, at 2 lines
            // under the rule above, in the truncated list.
            Assert.Equal(new[] { homeNoIndex }, sugg.LongDescrs.Values.Single());
            Assert.Equal(new[] { homeNoIndex }, sugg.TruncatedDescrs.Values.Single());
            // homeNoIndex is not expected here even though its FirstH1 is unset; it appears only
            // under MultipleH1.
            Assert.Equal(new[] { home, untitled }, sugg.MissingFirstH1);
            Assert.Equal(new[] { homeNoIndex }, sugg.MultipleH1);
        }

        [Fact]
        public void UrlSuggestionsCheckShapeOfUrlsAndWhereCanonicalsPoint()
        {
            // At 50 characters, this is the only URL over the 40-character limit. It also has four
            // query parameters, an encoded folder name and an upper-case file name.
            var encoded = Page("http://ex.com/Folder%20x/Page.html?a=1&b=2&c=3&d=4");
            var deep = Page("http://ex.com/a/b/c/d/e/f.html");
            // Differs from the crawled URL only in the case of A, so it is expected in the
            // casing-only list and not in the general mismatch list.
            deep.CanonicalUrl = "http://ex.com/A/b/c/d/e/f.html";
            var toNoIndex = Page("http://ex.com/x");
            toNoIndex.CanonicalUrl = "http://ex.com/noindex";
            var noIndex = Page("http://ex.com/noindex");
            noIndex.CanonicalUrl = "http://ex.com/noindex";
            noIndex.MetaRobots = "noindex";
            var outOfSession = Page("http://ex.com/y");
            outOfSession.CanonicalUrl = "http://other.com/y";
            var notCrawled = Page("http://ex.com/z");
            notCrawled.HttpCanonicalUrl = "http://ex.com/missing";
            // Same path as /x apart from case, which puts both in the case-insensitive duplicate
            // group; both also point to the noindex canonical.
            var upperX = Page("http://ex.com/X");
            upperX.CanonicalUrl = "http://ex.com/noindex";
            var toRedirect = Page("http://ex.com/r");
            // The relative canonical is expected to resolve against the page and reach the 301
            // page, which makes it an HTTP-issue target.
            toRedirect.CanonicalUrl = "/moved";
            Page("http://ex.com/moved", status: 301);

            var sugg = new UrlSuggestions { CriteriaUrlTooLongLimit = 40 };
            sugg.Compute(session.Pages);

            // All eight pages count as valid, the redirect included.
            Assert.Equal(8, sugg.ValidPages);
            Assert.Equal(new[] { encoded }, sugg.ListUrlTooLong);
            Assert.Equal(new[] { deep }, sugg.ListUrlTooDeep);
            Assert.Equal(new[] { encoded }, sugg.ListQsTooManyParams);
            Assert.Equal(new[] { encoded }, sugg.ListEncodedPath);
            Assert.Empty(sugg.ListEncodedFileName);
            Assert.Equal(new[] { encoded, upperX }, sugg.ListUpperCaseFileName);
            Assert.Equal(new[] { encoded }, sugg.PagesMissingCanonical);
            Assert.Equal(new[] { deep }, sugg.CanonicalDiffCrawledUrlCasingOnly);
            Assert.Equal(new[] { toNoIndex, outOfSession, notCrawled, upperX, toRedirect }, sugg.CanonicalDiffCrawledUrl);
            Assert.Equal(new[] { noIndex }, sugg.CanonicalAndNoIndex);
            Assert.Equal(new[] { toNoIndex, upperX }, sugg.CanonicalizedToNoIndexPages);
            Assert.Equal(new[] { outOfSession }, sugg.CanonicalizedToOutOfSessionUrls);
            Assert.Equal(new[] { notCrawled }, sugg.CanonicalizedToNonCrawledUrls);
            Assert.Equal(new[] { toRedirect }, sugg.CanonicalizedToHttpIssueUrls);
            // The noindex page's self-canonical puts it in this group too, between the two pages
            // that point at it.
            Assert.Equal(new[] { toNoIndex, noIndex, upperX }, sugg.DicCanonicalDupes["http://ex.com/noindex"]);
            Assert.Equal(new[] { toNoIndex, upperX }, Assert.Single(sugg.DicUrlDupesCI).Value);
            Assert.Empty(sugg.DicCanonicalDupesCI);
            Assert.Equal(2, sugg.BucketsCollUrlLength.UpperThresholdBucketIndex);
        }

        [Fact]
        public void PerfSuggestionsMeasurePagesAgainstTheirLimits()
        {
            // 300 KB, a table nested in a table, and three copies of /a.js of which two are
            // synchronous: over the blocking limit of 1 set below, and duplicated.
            var heavy = Page("http://ex.com/heavy", "<html><head><meta charset=\"utf-8\"></head><body><table><tr><td><table><tr><td>x</td></tr></table></td></tr></table></body></html>");
            heavy.Bytes = 300 * 1024;
            foreach (bool async in new[] { false, false, true })
            {
                heavy.Scripts.Add(new ScriptDescriptor { Src = "/a.js", Async = async, SourcePage = heavy });
            }
            // Its one table isn't nested, its only script is deferred and its charset comes from
            // the HTTP header, so it is expected in none of the lists.
            var light = Page("http://ex.com/light", "<html><body><table><tr><td>x</td></tr></table></body></html>");
            light.CharacterSetHttp = "utf-8";
            light.Scripts.Add(new ScriptDescriptor { Src = "/b.js", Defer = true, SourcePage = light });
            // The meta charset comes after more than 1100 characters, so the test expects this
            // page under MetaCharset.
            var noCharset = Page("http://ex.com/plain", "<html><body>" + new string(' ', 1100) + "<meta charset=\"utf-8\"></body></html>");

            var sugg = new PerfSuggestions();
            sugg.BlockingScripts.Limit = 1;
            sugg.Compute(session.Pages);

            Assert.Equal(new[] { heavy }, sugg.PageSize.Pages);
            Assert.Equal(new[] { heavy }, sugg.NestedTables.Pages);
            Assert.Equal(new[] { heavy }, sugg.BlockingScripts.Pages);
            Assert.Equal(new[] { heavy }, sugg.DuplicateScripts.Pages);
            Assert.Empty(sugg.ScriptsMoreThan.Pages);
            Assert.Equal(new[] { noCharset }, sugg.MetaCharset);
            // All three pages are expected in the first DOM-element bucket.
            Assert.Equal(3, sugg.DomElements.Buckets.Buckets[0].List.Count);
        }

        [Fact]
        public void IntSuggestionsCheckHRefLangCodesTargetsAndReturnLinks()
        {
            // Declares lang de while its hreflang entries are English and French, giving the
            // non-matching directive. en-UK gives the unknown country code, since the ISO 3166
            // code for the United Kingdom is GB.
            var en = Page("http://ex.com/en", "<html lang=\"de\"><body></body></html>");
            HRefLang(en, "en", "/en");
            HRefLang(en, "fr", "/fr");
            HRefLang(en, "en-UK", "/uk");
            HRefLang(en, "x-default", "/en");
            var fr = Page("http://ex.com/fr");
            HRefLang(fr, "fr", "/fr");
            HRefLang(fr, "x-default", "/");
            // The root answers 301, so fr's x-default pointing at / is expected under
            // XDefaultToCachableRedirect.
            Page("http://ex.com/", status: 301);
            // Canonicalised to /en while carrying hreflang. It uses the unknown language zz and
            // the pair fr-JP, and has neither a generic nor an x-default entry.
            var es = Page("http://ex.com/es");
            es.CanonicalUrl = "http://ex.com/en";
            HRefLang(es, "es-MX", "/es");
            HRefLang(es, "zz", "/en");
            HRefLang(es, "fr-JP", "/fr");
            var de = Page("http://ex.com/de");

            var sugg = new IntSuggestions();
            // With true, en's /uk link is counted as non-crawled; the rerun below with false is
            // expected to report it as out of session instead.
            sugg.Compute(session.Pages, null, true);

            Assert.Equal(new[] { en, fr, es }, sugg.WithHRefLang);
            Assert.Equal(new[] { de }, sugg.WithoutHRefLang);
            Assert.Equal(new[] { en }, sugg.WithUnknownCountryCodes);
            Assert.True(en.HRefLangs[2].HasUnknownCountryCode);
            Assert.Equal(new[] { es }, sugg.WithUnknownLanguageCodes);
            Assert.Equal(new[] { es }, sugg.WithUnusualLanguageCountryPairs);
            Assert.Equal(new[] { es }, sugg.MissingGenericHRefLang);
            Assert.Equal(new[] { es }, sugg.MissingXDefaultHRefLang);
            Assert.Equal(new[] { es }, sugg.NonCanonicalWithHRefLang);
            Assert.Equal(new[] { en }, sugg.HRefLangToNonCrawledUrls);
            Assert.Equal(new[] { fr }, sugg.XDefaultToCachableRedirect);
            // en points to fr, which has no entry back to en; es points to en, which has no entry
            // back to es.
            Assert.Equal(new[] { en, es }, sugg.HRefLangToNoReturnTag);
            Assert.Empty(sugg.NotSelfReferringHRefLang);
            Assert.Equal(new[] { en }, sugg.NonMatchingLanguageDirectives);
            Assert.Equal(1, sugg.BreakDown.NoHRefLang);
            // de is the one page without hreflang; en, fr and es each have at least one issue.
            Assert.Equal(3, sugg.BreakDown.HRefLangWithIssues);

            var listCrawl = new IntSuggestions();
            listCrawl.Compute(session.Pages, null, false);
            Assert.Equal(new[] { en }, listCrawl.HRefLangToOutOfSessionUrls);
            Assert.Empty(listCrawl.HRefLangToNonCrawledUrls);
        }

        [Fact]
        public void GASuggestionsReadTheTrackingCodesOfEachPage()
        {
            // The GA4 config call appears twice, making the code repeated; the UA create call
            // alongside makes the page's codes multiple.
            var repeated = Page("http://ex.com/1", "<script async src=\"https://www.googletagmanager.com/gtag/js?id=G-ABCDEF12\"></script>"
                + "<script>gtag('config','G-ABCDEF12'); gtag('config','G-ABCDEF12'); ga('create','UA-1234567-1');</script>");
            var tagManager = Page("http://ex.com/2", "<script>(window,'GTM-ABCD12');</script><iframe src=\"ns.html?id=GTM-ABCD12\"></iframe>");
            // Legacy _uacct, urchinTracker and _setCustomVar calls, a urchin.js tag without async,
            // and a GTM ID in plain text, which the test expects to count as tag manager as well.
            var urchin = Page("http://ex.com/3", "<script>_uacct='UA-1234567-1'; urchinTracker(); _setCustomVar(1);</script>GTM-ABCD12");
            urchin.Scripts.Add(new ScriptDescriptor { Src = "http://www.google-analytics.com/urchin.js", SourcePage = urchin });
            var none = Page("http://ex.com/4");

            var sugg = new GASuggestions();
            sugg.Compute(session.Pages);

            Assert.Equal(new[] { repeated }, sugg.RepeatedGACode);
            Assert.Equal(new[] { repeated }, sugg.MultipleGACode);
            Assert.Equal(new[] { tagManager, none }, sugg.MissingGACode);
            Assert.Equal(new[] { none }, sugg.NoGaAndNoGtm);
            Assert.Equal(new[] { urchin }, sugg.BothGaAndGtm);
            Assert.Equal(new[] { urchin }, sugg.HavingUrchinCode);
            Assert.Equal(new[] { urchin }, sugg.HavingSynchScript);
            Assert.Equal(new[] { urchin }, sugg.WithGACustomVars);
            // Each code is paired with the number of pages that carry it and its kind. The GTM and
            // UA IDs are on two pages each; the GA4 ID is on one page, though it appears twice
            // there.
            Assert.Equal(new[] { "GTM-ABCD12:2:GTM", "UA-1234567-1:2:UA", "G-ABCDEF12:1:GA4" },
                sugg.Codes.Select(c => c.Code + ":" + c.Count + ":" + c.CodeType));
        }

        [Fact]
        public void ReadabilityScoresTheChosenTextAsThePublishedFormulasSay()
        {
            // 12 words in 2 sentences; 16 syllables (lit-tle, a-way, hap-pi-ly, the rest one each),
            // 1 of three or more; 43 letters.
            var scored = Page("http://ex.com/r", "<html><body><h1>Heading</h1><p>The cat sat on the mat. The little dog ran away happily.</p>"
                + "<script>var s = 'not text';</script></body></html>");
            // Two words, under MinThresholdWords of 5, so it is skipped and OverallView holds only
            // the other page.
            Page("http://ex.com/short", "<html><body><p>Too short.</p></body></html>");

            var sugg = new ReadabilitySuggestions
            {
                Options = new ReadabilityAnalisysOptions { XPath = "//p", TextLanguage = "en", SkipLessThanWords = true, MinThresholdWords = 5 }
            };
            sugg.Compute(session.Pages);

            ReadabilityItem item = Assert.Single(sugg.OverallView);
            Assert.Same(scored, item.Page);
            // XPath //p keeps only the paragraph, so the heading and the script text are not
            // counted.
            Assert.Equal(new[] { 12, 2, 43 }, new[] { item.Words, item.Sentences, item.Letters });
            Assert.Equal("en", item.DetectedLanguage);
            // 206.835 - 1.015 * 12/2 - 84.6 * 16/12
            Assert.InRange(item.EN_FleschReadingEase, 87.94, 87.95);
            // 0.39 * 6 + 11.8 * 16/12 - 15.59
            Assert.Equal(2.48, item.EN_FleschKincaid);
            // 0.4 * (6 + 100 * 1/12)
            Assert.Equal(5.73, item.Fog);
            // 89 + (300 * 2 - 10 * 43) / 12
            Assert.Equal(103.17, item.IT_Gulpease);
            // The single scored page falls in the first bucket of the word-count histogram.
            Assert.Single(sugg.BucketCollectionWords.Buckets[0].List);
        }

        [Fact]
        public void HistogramPlacesValuesAndMarksTheBucketsBeyondTheLimits()
        {
            var histo = HistoBuckets.Linear("t", 10, 5, 25, 15);
            foreach (int value in new[] { -3, 4, 12, 12, 45, 99 })
            {
                // Values outside the bucket range are expected to be clamped: -3 goes into 0-9,
                // and 45 and 99 go into 40+.
                histo.AddItem(Page("http://ex.com/" + value), value);
            }
            histo.ComputeValues();

            Assert.Equal(new[] { "0-9", "10-19", "20-29", "30-39", "40+" }, histo.Buckets.Select(b => b.Name));
            Assert.Equal(new[] { 2, 2, 0, 0, 2 }, histo.Buckets.Select(b => b.List.Count));
            Assert.Equal(3, histo.UpperThresholdBucketIndex);
            Assert.Equal(1, histo.LowerThresholdBucketIndex);
            // The mean uses the raw values, -3 included: 169 divided by 6. The median of the
            // sorted values -3, 4, 12, 12, 45, 99 averages the middle two, both 12.
            Assert.Equal(169 / 6.0, histo.Mean);
            Assert.Equal(12, histo.Median);
        }

        [Fact]
        public void BreakdownKeepsTheTopKeysAndGroupsTheRestAsOthers()
        {
            // Counts are a 3, b 2, c 1, d 1. With a top size of 3, the third row is Others,
            // merging c and d into 2, and a's share is 3 of the 7 items.
            var breakdown = new DistributionBreakdown<string, string>(new[] { "a", "b", "a", "c", "a", "b", "d" }, s => s, 3);

            Assert.Equal(new[] { "a", "b", "c", "d" }, breakdown.AllItems.Select(i => i.Key));
            Assert.Equal(new[] { 3, 2, 2 }, breakdown.TopItems.Select(i => i.Count));
            Assert.True(breakdown.TopItems[2].IsOthers);
            Assert.Equal(3m / 7, breakdown.TopItems[0].Percent);
        }

        [Fact]
        public void ImageAnsweringAnErrorPageCarriesTheStatusOfItsFetch()
        {
            var home = Page("http://ex.com/");
            home.Images.Add(new ImgDescriptor { Src = "/broken.png", SourcePage = home });
            // The image URL answers 404 with an HTML content type; its status is still expected on
            // the image and under the _4xx key.
            Page("http://ex.com/broken.png", status: 404).ContentType = "text/html";

            var finder = new ImageFinder();
            finder.Compute(session.Pages, null);

            Assert.Equal(404, Assert.Single(finder.UniqueImages).StatusCodeInt);
            Assert.Equal(home.Images, finder.DicImagesByStatusCode["_4xx"]);
        }

        [Fact]
        public void StatusCountersCountPagesByStatusClass()
        {
            var counters = new PageStatusCounters();
            foreach (int status in new[] { 200, 204, 301, 404, 503, 0, 102 })
            {
                counters.AddToPageStatusCounter(Page("http://ex.com/" + status, status: status));
            }

            // 0 and 102 fall outside 2xx to 5xx, so Other is 2, and Total counts all seven pages.
            Assert.Equal(new[] { 2, 1, 1, 1, 2, 7 }, new[] { counters.Status2xx, counters.Status3xx, counters.Status4xx, counters.Status5xx, counters.Other, counters.Total });
        }
    }
}
