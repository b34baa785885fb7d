/*
 * Reports the problems of one sitemap document as a list of issues, each stamped with the
 * sitemap's address and the line and position where it occurs. A document that does not parse, or
 * whose root is not urlset or sitemapindex, yields a single error, and no further checks are made.
 * Otherwise every loc element is counted and checked in turn, and the URL limit is tested once
 * after the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace BrameVel.BL.XmlSitemaps
{
    /// <summary>
    /// Checks an XML sitemap against the sitemap protocol: absolute URLs of the sitemap's own
    /// host, each listed once, at most 50,000 of them.
    /// </summary>
    public static class SitemapValidator
    {
        /// <summary>
        /// The limit is passed only above this number, so a sitemap of exactly 50,000 URLs gets no
        /// error.
        /// </summary>
        public const int MaxUrls = 50000;

        /// <summary>
        /// The issues of the sitemap's text; locs gets the number of URLs it lists.
        /// </summary>
        public static List<ValidationDescriptor> Validate(Uri sitemapUri, string xml, out int locs)
        {
            var issues = new List<ValidationDescriptor>();
            locs = 0;
            XDocument doc;
            try
            {
                doc = XDocument.Parse(xml ?? string.Empty, LoadOptions.SetLineInfo);
            }
            catch (XmlException exc)
            {
                issues.Add(Issue(sitemapUri, ValidationDescriptor.SeverityType.Error, exc.Message, exc.LineNumber, exc.LinePosition));
                return issues;
            }

            string root = doc.Root.Name.LocalName;
            // Only the local name is compared, so a root in any namespace, or in none, is
            // accepted.
            if (root != "urlset" && root != "sitemapindex")
            {
                issues.Add(Issue(sitemapUri, ValidationDescriptor.SeverityType.Error, "The root element is neither urlset nor sitemapindex", doc.Root));
                return issues;
            }

            var seen = new HashSet<string>(StringComparer.Ordinal);
            // Loc elements are found at any depth and in any namespace, so in a sitemap index the
            // listed sitemaps are counted and checked as URLs too.
            foreach (XElement loc in doc.Descendants().Where(e => e.Name.LocalName == "loc"))
            {
                locs++;
                string text = loc.Value.Trim();
                Uri url;
                // Each loc gets at most one issue, from the first check it fails; a repeated URL
                // of another host is reported only as a repeat.
                if (!Uri.TryCreate(text, UriKind.Absolute, out url) || (url.Scheme != Uri.UriSchemeHttp && url.Scheme != Uri.UriSchemeHttps))
                {
                    issues.Add(Issue(sitemapUri, ValidationDescriptor.SeverityType.Error, "Not an absolute http or https URL: " + text, loc));
                }
                else if (!seen.Add(url.AbsoluteUri))
                {
                    // Repeats compare by AbsoluteUri, so forms the Uri class normalizes alike,
                    // such as a host written in other case, count as the same URL.
                    issues.Add(Issue(sitemapUri, ValidationDescriptor.SeverityType.Warning, "URL listed more than once: " + text, loc));
                }
                else if (sitemapUri != null && !string.Equals(url.Authority, sitemapUri.Authority, StringComparison.OrdinalIgnoreCase))
                {
                    issues.Add(Issue(sitemapUri, ValidationDescriptor.SeverityType.Warning, "URL of another host than the sitemap's: " + text, loc));
                }
            }

            if (locs > MaxUrls)
            {
                issues.Add(Issue(sitemapUri, ValidationDescriptor.SeverityType.Error, "More than 50,000 URLs", doc.Root));
            }

            return issues;
        }

        private static ValidationDescriptor Issue(Uri sitemapUri, ValidationDescriptor.SeverityType severity, string message, IXmlLineInfo at)
        {
            // Elements carry line information only because the document was parsed with
            // SetLineInfo.
            return Issue(sitemapUri, severity, message, at.LineNumber, at.LinePosition);
        }

        private static ValidationDescriptor Issue(Uri sitemapUri, ValidationDescriptor.SeverityType severity, string message, int line, int position)
        {
            return new SitemapValidationDescriptor
            {
                SitemapUri = sitemapUri,
                Severity = severity,
                Message = message,
                Count = 1,
                FirstOccurrenceLineNumber = line,
                FirstOccurrenceLinePosition = position
            };
        }
    }
}
