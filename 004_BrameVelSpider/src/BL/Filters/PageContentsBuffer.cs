using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// Decodes and parses page contents for the filters, finders and extractors that read them,
    /// keeping the last pages parsed so that a page read again is not parsed again.
    /// </summary>
    public class PageContentsBuffer
    {
        private readonly int capacity;
        private readonly Dictionary<CrawledPage, HtmlDocument> documents = new Dictionary<CrawledPage, HtmlDocument>();
        private readonly Queue<CrawledPage> order = new Queue<CrawledPage>();

        /// <summary>
        /// Keeps at most capacity parsed pages; 50 when null.
        /// </summary>
        public PageContentsBuffer(int? capacity = null)
        {
            this.capacity = Math.Max(1, capacity ?? 50);
        }

        /// <summary>
        /// True for an HTML page: so typed, or served with an HTML content type.
        /// </summary>
        public static bool IsHtml(CrawledPage page)
        {
            return page.PageType == EnumPageType.Html
                || (page.ContentType != null && page.ContentType.IndexOf("html", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// The page's content as text in its character set (UTF-8 when unknown); null without content.
        /// </summary>
        public static string GetHtml(CrawledPage page)
        {
            byte[] bytes = page.GetContentBytes();
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            Encoding encoding = Encoding.UTF8;
            try
            {
                if (!string.IsNullOrEmpty(page.CharacterSet))
                {
                    encoding = Encoding.GetEncoding(page.CharacterSet);
                }
            }
            catch (ArgumentException)
            {
            }
            using (var reader = new StreamReader(new MemoryStream(bytes), encoding, true))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The parsed HTML of the page; null without content.
        /// </summary>
        public HtmlDocument GetDocument(CrawledPage page)
        {
            HtmlDocument doc;
            lock (documents)
            {
                if (documents.TryGetValue(page, out doc))
                {
                    return doc;
                }
            }
            string html = GetHtml(page);
            if (html == null)
            {
                return null;
            }
            doc = new HtmlDocument();
            doc.LoadHtml(html);
            lock (documents)
            {
                if (!documents.ContainsKey(page))
                {
                    documents[page] = doc;
                    order.Enqueue(page);
                    if (order.Count > capacity)
                    {
                        documents.Remove(order.Dequeue());
                    }
                }
            }
            return doc;
        }

        /// <summary>
        /// The text a reader sees: the body without scripts and styles, entities decoded and
        /// white space collapsed; null without content.
        /// </summary>
        public string GetText(CrawledPage page)
        {
            HtmlDocument doc = GetDocument(page);
            if (doc == null)
            {
                return null;
            }
            HtmlNode root = doc.DocumentNode.SelectSingleNode("//body") ?? doc.DocumentNode;
            var parts = root.DescendantsAndSelf()
                .Where(n => n.NodeType == HtmlNodeType.Text
                    && !n.Ancestors().Any(a => a.Name == "script" || a.Name == "style" || a.Name == "noscript"))
                .Select(n => HtmlEntity.DeEntitize(n.InnerText));
            return Regex.Replace(string.Join(" ", parts), @"\s+", " ").Trim();
        }
    }
}
