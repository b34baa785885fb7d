/*
 * Finds the browsable links on a set of crawled HTML pages whose address passes a matcher built
 * from Options, and sorts each page by whether it holds at least one match. Compute first builds
 * the matcher and a URL lookup of all pages. It then walks the pages, giving each matched link its
 * redirect chain through GetHops, and ends by filling the counts and calling ComputeDistributions
 * over LinksFound. Options must be set before Compute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Links;

namespace BrameVel.BL.Links
{
    /// <summary>
    /// The links inspector's search: the web links of a session's HTML pages whose address
    /// matches the options, each resolved against the session's pages (through their redirects),
    /// and the pages that hold such links and those that don't.
    /// </summary>
    public partial class LinkFinder
    {
        /// <summary>
        /// Volatile so a flag set from another thread is seen by the loop in Compute. It is never
        /// cleared, so once stopped the finder stays stopped for later Compute calls.
        /// </summary>
        private volatile bool aborted;

        public LinkFinderParams Options { get; set; }

        public List<LinkDescriptor> LinksFound { get; private set; }

        public List<CrawledPage> MatchingPages { get; private set; }

        public List<CrawledPage> NonMatchingPages { get; private set; }

        /// <summary>
        /// Null until a search ran, as the counts below.
        /// </summary>
        public int? InspectedHtmlPages { get; private set; }

        public int? MatchingHtmlPages { get; private set; }

        public int? InspectedLinks { get; private set; }

        public event EventHandler<LinkFinderProgressionEventArgs> PercentageChanged;

        public void StopProcessing()
        {
            aborted = true;
        }

        public void Abort()
        {
            aborted = true;
        }

        public void Compute(ICollection<CrawledPage> pages, PageContentsBuffer contentsBuffer)
        {
            Func<Uri, bool> matches = GetMatcher(Options.MatchType, Options.UrlToMatch);
            LinksFound = new List<LinkDescriptor>();
            MatchingPages = new List<CrawledPage>();
            NonMatchingPages = new List<CrawledPage>();
            // A key with no page yields an empty sequence rather than an error, and GetHops takes
            // the first page under a key.
            ILookup<Uri, CrawledPage> pagesByUrl = pages.ToLookup(p => p.GetPageFullUri());
            int inspectedLinks = 0, done = 0;
            foreach (CrawledPage page in pages)
            {
                // Breaking here still sets the counts and distributions below from the pages done
                // so far.
                if (aborted)
                {
                    break;
                }
                // done counts every page, HTML or not, but progress fires only for HTML pages;
                // e.g. an image and then an HTML page first reports 2 of Total.
                done++;
                if (!PageContentsBuffer.IsHtml(page))
                {
                    continue;
                }
                bool pageMatches = false;
                foreach (LinkDescriptor link in page.Links)
                {
                    if (!link.IsBrowsable)
                    {
                        continue;
                    }
                    inspectedLinks++;
                    if (matches(link.Url))
                    {
                        link.DestinationHops = GetHops(link.Url, pagesByUrl);
                        LinksFound.Add(link);
                        pageMatches = true;
                    }
                }
                (pageMatches ? MatchingPages : NonMatchingPages).Add(page);
                PercentageChanged?.Invoke(this, new LinkFinderProgressionEventArgs(done, pages.Count, inspectedLinks, LinksFound.Count));
            }
            // Non-HTML pages are in neither list, so this can be below pages.Count.
            InspectedHtmlPages = MatchingPages.Count + NonMatchingPages.Count;
            MatchingHtmlPages = MatchingPages.Count;
            InspectedLinks = inspectedLinks;
            ComputeDistributions();
        }

        partial void ComputeDistributions();

        /// <summary>
        /// The session's pages met from the URL through the redirects they answer; null when the
        /// session did not fetch the URL.
        /// </summary>
        private static List<CrawledPage> GetHops(Uri url, ILookup<Uri, CrawledPage> pagesByUrl)
        {
            var hops = new List<CrawledPage>();
            CrawledPage hop;
            // The seen-page check ends redirect loops; e.g. A redirecting to B and B back to A
            // gives [A, B].
            while (url != null && (hop = pagesByUrl[url].FirstOrDefault()) != null && !hops.Contains(hop))
            {
                hops.Add(hop);
                // Only a 3xx answer with a Location goes on, resolved against the current URL. Any
                // other answer, or a Location that fails to parse, leaves url null and ends the
                // chain.
                url = (int)hop.StatusCode / 100 == 3 && hop.Location != null && Uri.TryCreate(url, hop.Location, out url) ? url : null;
            }
            return hops.Count > 0 ? hops : null;
        }

        private static Func<Uri, bool> GetMatcher(EnumMatchType matchType, Uri toMatch)
        {
            string host = toMatch.Host.ToLowerInvariant();
            string partial = toMatch.Authority + toMatch.PathAndQuery;
            // The alias names share the values of the names they stand for, so the cases cover
            // them; ExcludinglDomain falls to the default.
            switch (matchType)
            {
                case EnumMatchType.ContainingDomain:
                    return new LinkMatchStrategyDomain(toMatch).Matches;
                case EnumMatchType.Domain:
                    return u => u.Host.ToLowerInvariant() == host;
                case EnumMatchType.UrlPartial:
                    return u => (u.Authority + u.PathAndQuery).IndexOf(partial, StringComparison.OrdinalIgnoreCase) >= 0;
                case EnumMatchType.UrlExact:
                    return u => Uri.Compare(u, toMatch, UriComponents.HttpRequestUrl, UriFormat.SafeUnescaped, StringComparison.Ordinal) == 0;
                case EnumMatchType.ExcludingDomain:
                    return new LinkMatchStrategyExcludeDomain(toMatch).Matches;
                default:
                    return u => u.Host.ToLowerInvariant() != host;
            }
        }
    }
}
