using System;
using System.Linq;

namespace BrameVel.Spider
{
    internal static class UrlUtils
    {
        /// <summary>
        /// The URL without its fragment and without the query parameters named in paramsToSkip
        /// (names compared ignoring case).
        /// </summary>
        internal static Uri Normalize(Uri uri, string[] paramsToSkip)
        {
            var builder = new UriBuilder(uri) { Fragment = string.Empty };
            if (paramsToSkip != null && paramsToSkip.Length > 0 && builder.Query.Length > 1)
            {
                var kept = builder.Query.Substring(1).Split('&')
                    .Where(p => !paramsToSkip.Contains(Uri.UnescapeDataString(p.Split('=')[0]), StringComparer.OrdinalIgnoreCase));
                builder.Query = string.Join("&", kept);
            }
            return builder.Uri;
        }

        /// <summary>
        /// True for the domain itself and its sub-domains.
        /// </summary>
        internal static bool IsInDomain(string host, string domain)
        {
            return string.Equals(host, domain, StringComparison.OrdinalIgnoreCase)
                || host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The host without a leading "www.": the domain whose sub-domains belong to the site.
        /// </summary>
        internal static string GetSiteDomain(Uri uri)
        {
            return uri.Host.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? uri.Host.Substring(4) : uri.Host;
        }
    }
}
