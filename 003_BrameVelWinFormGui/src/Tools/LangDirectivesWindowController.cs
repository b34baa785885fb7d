using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.BL.Descriptors;
using BrameVel.BL.Filters;
using BrameVel.Spider.DB.Entities;
using PageWrapper = BrameVel.BL.IntSuggestions.PageWrapper;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Compares the languages the selected page, and the pages its hreflang tags point to, declare
    /// with those their texts seem to be in.
    /// </summary>
    public class LangDirectivesWindowController : PageToolWindowController
    {
        private readonly ILangDirectivesWindowView view;
        private readonly PageContentsBuffer buffer = new PageContentsBuffer(20);

        public LangDirectivesWindowController(ILangDirectivesWindowView view) : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// The crawled pages of the tab's hreflang map, by address; filled in place by the tab.
        /// </summary>
        public Dictionary<Uri, PageWrapper> HRefLangDic { get; set; }

        protected override bool IsToolVisible()
        {
            return view.IsToolVisible();
        }

        protected override void Show(CrawledPage page)
        {
            view.DisplayPageUrl(page != null ? page.Url : null);
            var holders = new List<HRefLangHolder>();
            if (page != null)
            {
                holders.Add(HRefLangHolder.FromPage(page, buffer));
                foreach (var target in GetTargets(page))
                {
                    holders.Add(HRefLangHolder.FromPage(target, buffer));
                }
            }

            view.BindList(holders);
        }

        private IEnumerable<CrawledPage> GetTargets(CrawledPage page)
        {
            if (HRefLangDic == null)
            {
                return Enumerable.Empty<CrawledPage>();
            }

            lock (HRefLangDic)
            {
                PageWrapper wrapper;
                return page.HRefLangs.Select(h => h.AbsoluteUrl).Where(u => u != null && u != page.Url).Distinct()
                           .Select(u => HRefLangDic.TryGetValue(new Uri(u), out wrapper) ? wrapper.Page : null)
                           .Where(p => p != null).ToList();
            }
        }

        /// <summary>
        /// The English name of a language code ("fr-CA" reads "French"); the code itself when it
        /// names no known language.
        /// </summary>
        public string GetLanguageName(string code)
        {
            return string.IsNullOrEmpty(code) ? code : new HrefLangAttributeParser(code).LanguageName ?? code;
        }
    }
}
