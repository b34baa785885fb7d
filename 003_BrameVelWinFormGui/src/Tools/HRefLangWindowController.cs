/*
 * Shows the hreflang tags of the page the base class hands to Show, with the count shown over all
 * tags and the languages tagged only with a country. BindFilteredList reads the page again from
 * PageHolder and the filter from the view, so it can run on its own when the filter changes. The
 * tab sets BotsDic and HRefLangDic. BotsDic answers which robots.txt rule blocks a tag's target.
 * HRefLangDic decides whether browsing a target goes to the tab through GoToUrl or to the external
 * browser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using BrameVel.BL.Descriptors;
using BrameVel.BL.RobotsTxtStuff;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.RobotsTxt;
using BrameVel.WinFormGui.Helpers;
using PageWrapper = BrameVel.BL.IntSuggestions.PageWrapper;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Lists the hreflang tags of the selected page, those with issues or without as the view
    /// chooses, and the languages tagged only with a country.
    /// </summary>
    public class HRefLangWindowController : PageToolWindowController
    {
        public enum HrefLangTagIssueFilterEnum
        {
            [Description("All the tags")]
            All,
            [Description("Tags with issues")]
            WithIssues,
            [Description("Tags without issues")]
            WithoutIssues
        }

        private readonly IHRefLangWindowView view;

        public HRefLangWindowController(IHRefLangWindowView view) : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// The robots.txt files of the tab, keyed by scheme and authority.
        /// </summary>
        public Dictionary<string, IRobotsTxt> BotsDic { get; set; }

        /// <summary>
        /// The crawled pages of the tab's hreflang map, by address.
        /// </summary>
        public Dictionary<Uri, PageWrapper> HRefLangDic { get; set; }

        public event EventHandler<ItemEventArgs<Uri>> GoToUrl;
        public event EventHandler<ItemEventArgs<PathDirectiveItem>> ShowInRobotsTxt;

        protected override bool IsToolVisible()
        {
            return view.IsToolVisible();
        }

        protected override void Show(CrawledPage page)
        {
            view.DisplayPageUrl(page != null ? page.Url : null);

            // A language tagged only with countries ("fr-CA", "fr-FR") lacks its generic tag ("fr").
            var tags = page != null ? page.HRefLangs : new List<HRefLangDescriptor>();
            // The two-letter language part of a tag's value, used on both sides of the comparison
            // below.
            Func<HRefLangDescriptor, string> language = t => new HrefLangAttributeParser(t.HRefLang).LanguageCode2Letters;
            // Example: tags "fr-CA", "fr-FR", "de-DE" and "de" give "fr". Each country tag counts
            // when its language has no tag without a country, and Distinct keeps one entry per
            // language.
            var missing = tags.Where(t => t.HasCountryCode && !tags.Any(g => !g.HasCountryCode && language(g) == language(t)))
                              .Select(language).Distinct();
            view.DisplayGenLangMissing(string.Join(", ", missing));
            BindFilteredList();
        }

        public void BindFilteredList()
        {
            var page = PageHolder != null ? PageHolder.Page : null;
            var tags = page != null ? page.HRefLangs : new List<HRefLangDescriptor>();
            var filter = view.GetFilterIssue();
            // With All every tag passes. Otherwise a tag passes when HasIssues equals whether the
            // filter is WithIssues, so WithoutIssues keeps the tags with no issue.
            var shown = tags.Where(t => filter == HrefLangTagIssueFilterEnum.All || HasIssues(t) == (filter == HrefLangTagIssueFilterEnum.WithIssues)).ToList();
            view.SortableBind(shown);
            // Shown over total, e.g. "3/5" when three of five tags match; "0/0" without a page.
            view.DisplayShownItemsNumber(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", shown.Count, tags.Count));
        }

        /// <summary>
        /// A tag has issues as soon as any one of these flags is set.
        /// </summary>
        private static bool HasIssues(HRefLangDescriptor tag)
        {
            return tag.HasUnknownLanguageCode || tag.HasUnknownCountryCode || tag.HasUnusualLanguageCountryPair
                || tag.PointsToHttpIssueUrls || tag.PointsToNoIndexPages || tag.PointsToNonCanonicalPages
                || tag.PointsToNonCrawledUrls || tag.PointsToNonHtmlPages || tag.PointsToNoReturnTag
                || tag.PointsToOutOfSessionUrls || tag.XDefaultPointsToCachableRedirect;
        }

        public RobotsTxtBlockResult GetBlockingPathDirectiveItem(HRefLangDescriptor link)
        {
            Uri url;
            // Null for no row, no address, or an address that does not parse as absolute;
            // DoShowBlockingRobotsTxt then raises nothing.
            return link != null && link.AbsoluteUrl != null && Uri.TryCreate(link.AbsoluteUrl, UriKind.Absolute, out url)
                   ? RobotsTxtBlockResult.Check(BotsDic, url) : null;
        }

        public void DoShowBlockingRobotsTxt()
        {
            var directive = GetBlockingPathDirectiveItem(view.GetCurrentRowItem())?.BlockingDirective;
            if (directive != null)
            {
                ShowInRobotsTxt?.Invoke(this, new ItemEventArgs<PathDirectiveItem>(directive));
            }
        }

        /// <summary>
        /// Opens the address a tag points to: in the tab when it was crawled, otherwise in the
        /// browser.
        /// </summary>
        public void DoBrowseUrl(IntPtr handle)
        {
            var tag = view.GetCurrentRowItem();
            Uri url;
            if (tag == null || tag.AbsoluteUrl == null || !Uri.TryCreate(tag.AbsoluteUrl, UriKind.Absolute, out url))
            {
                return;
            }

            // The tab is asked only when its hreflang map holds the address and GoToUrl has a
            // listener; otherwise the system browser opens it.
            if (HRefLangDic != null && HRefLangDic.ContainsKey(url) && GoToUrl != null)
            {
                GoToUrl(this, new ItemEventArgs<Uri>(url));
            }
            else
            {
                BrowserLauncher.Start(url.AbsoluteUri, handle);
            }
        }

        public void DoShowInCode()
        {
            RaiseShowInCode(view.GetCurrentRowItem());
        }

        public void DoShowInDom()
        {
            RaiseShowInDom(view.GetCurrentRowItem());
        }
    }
}
