using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.XmlSitemaps
{
    /// <summary>
    /// How pages are exported as an XML sitemap: which pages, under which address, in which order
    /// and with which priorities (by link depth: the home page, the first and the second level;
    /// 0.5, the protocol's default, is not written).
    /// </summary>
    public class XmlSitemapExportOptions
    {
        /// <summary>
        /// The sitemap protocol's limit of URLs in one file.
        /// </summary>
        public const int MaxUrlsPerFile = 50000;

        public bool AddPriority { get; set; }

        public decimal PriorityHomePage { get; set; }

        public decimal PriorityLevel1st { get; set; }

        public decimal PriorityLevel2nd { get; set; }

        /// <summary>
        /// Writes a page's canonical URL, when it has one, instead of its own.
        /// </summary>
        public bool UseCanonical { get; set; }

        public bool SkipNonCanonical { get; set; }

        public bool SkipNon200 { get; set; }

        public bool SkipNoIndex { get; set; }

        public bool OrderAlphabetically { get; set; }

        /// <summary>
        /// Sorts the pages in crawl order, or else alphabetically by the address written.
        /// </summary>
        public static void OrderPagesToExport(bool inCrawlOrder, bool useCanonical, List<CrawledPage> pages)
        {
            if (inCrawlOrder)
            {
                pages.Sort((a, b) => a.CrawlingProgressive.CompareTo(b.CrawlingProgressive));
            }
            else
            {
                pages.Sort((a, b) => string.CompareOrdinal(GetLocation(a, useCanonical), GetLocation(b, useCanonical)));
            }
        }

        /// <summary>
        /// True for an HTML page that none of the skip options leaves out.
        /// </summary>
        public bool Selects(CrawledPage page)
        {
            return PageContentsBuffer.IsHtml(page)
                && !(SkipNonCanonical && page.PageHasCanonicalDifferentFromCrawledUrl(false))
                && !(SkipNon200 && (page.StatusCodeInt ?? 0) / 100 != 2)
                && !(SkipNoIndex && page.Index == false);
        }

        /// <summary>
        /// Writes the selected pages, each address once, to filePath; past MaxUrlsPerFile URLs the
        /// sitemap is split into files named with -1, -2... before the extension. Returns the files written.
        /// </summary>
        public List<string> WriteSitemap(IEnumerable<CrawledPage> pages, string filePath)
        {
            var seen = new HashSet<string>();
            var entries = pages.Where(Selects).Select(p => new { Page = p, Loc = GetLocation(p, UseCanonical) }).Where(e => seen.Add(e.Loc)).ToList();
            var files = new List<string>();
            int fileCount = (entries.Count + MaxUrlsPerFile - 1) / MaxUrlsPerFile;
            for (int f = 0; f < Math.Max(1, fileCount); f++)
            {
                string path = fileCount <= 1 ? filePath
                    : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(filePath)), Path.GetFileNameWithoutExtension(filePath) + "-" + (f + 1) + Path.GetExtension(filePath));
                using (var writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
                {
                    writer.WriteStartElement("urlset", "http://www.sitemaps.org/schemas/sitemap/0.9");
                    foreach (var entry in entries.Skip(f * MaxUrlsPerFile).Take(MaxUrlsPerFile))
                    {
                        writer.WriteStartElement("url");
                        writer.WriteElementString("loc", entry.Loc);
                        decimal? priority = GetPriority(entry.Page);
                        if (priority != null && priority != 0.5m)
                        {
                            writer.WriteElementString("priority", priority.Value.ToString("0.0", CultureInfo.InvariantCulture));
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                files.Add(path);
            }
            return files;
        }

        private decimal? GetPriority(CrawledPage page)
        {
            if (!AddPriority)
            {
                return null;
            }
            switch (page.CrawlingDepth)
            {
                case 0: return PriorityHomePage;
                case 1: return PriorityLevel1st;
                case 2: return PriorityLevel2nd;
                default: return null;
            }
        }

        private static string GetLocation(CrawledPage page, bool useCanonical)
        {
            Uri canonical;
            if (useCanonical && Uri.TryCreate(page.CanonicalUrl, UriKind.Absolute, out canonical))
            {
                return canonical.AbsoluteUri;
            }
            Uri own = page.GetPageFullUri();
            return own != null ? own.AbsoluteUri : page.Url;
        }
    }
}
