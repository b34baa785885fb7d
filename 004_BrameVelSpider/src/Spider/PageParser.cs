/*
 * Turns one fetched page into structured data stored on the page object itself. Parse always reads
 * the response headers first and reads the HTML only for pages of type HTML that have a body, so
 * header data such as the HTTP charset and the redirect link is already set when the body is read.
 * The body is decoded once, or twice if a meta charset disagrees, then every node is visited once
 * in document order. Each found element goes through Add, which links it back to its page and
 * records where its tag starts. Links from the headers, tags and meta refresh share one numbering
 * per page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Links;
using HtmlAgilityPack;

namespace BrameVel.Spider
{
    /// <summary>
    /// Reads a fetched page's headers (redirect, X-Robots-Tag, Link) and HTML (character sets,
    /// title, meta tags, headings, canonical, hreflang, links, images, scripts and style sheets)
    /// into the page; botAgent names the robots directives meant for the crawler's own bot.
    /// </summary>
    internal static class PageParser
    {
        /// <summary>
        /// Matches one Link header entry: group 1 is the URL inside angle brackets and group 2 is
        /// the run of ;-separated parameters, which stops at the comma between entries. For
        /// example, '&lt;/en/&gt;; rel="canonical"' gives '/en/' and '; rel="canonical"'.
        /// </summary>
        private static readonly Regex linkHeaderEntry = new Regex(@"<([^>]*)>((?:\s*;\s*[^;,]+)*)");

        internal static void Parse(CrawledPage page, string botAgent)
        {
            // Headers go first so that a redirect link takes number 1 and the HTML links continue
            // from page.Links.Count. The CharacterSetHttp set here also steers decoding in
            // ParseHtml.
            ParseHeaders(page, botAgent);
            // Non-HTML pages and responses without a body, such as a redirect, get header data
            // only.
            if (page.PageType == EnumPageType.Html && page.Content != null)
            {
                ParseHtml(page, botAgent);
            }
        }

        private static void ParseHeaders(CrawledPage page, string botAgent)
        {
            Uri pageUri = page.GetPageFullUri();
            // A null ContentType becomes empty, so IndexOf returns -1 and no HTTP charset is
            // recorded.
            int charsetAt = (page.ContentType ?? string.Empty).IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
            if (charsetAt >= 0)
            {
                // 8 is the length of "charset=". The value ends at the next ';' and loses spaces
                // and quotes, so 'text/html; charset="utf-8"' gives utf-8.
                page.CharacterSetHttp = page.ContentType.Substring(charsetAt + 8).Split(';')[0].Trim().Trim('"');
            }
            if (page.Location != null)
            {
                // The redirect target becomes link 1. It is added without a node, so its line and
                // position stay unset.
                Add(page, page.Links, new LinkDescriptor { LinkNr = 1, LinkType = EnumLinkType.Redirect, HRef = page.Location }, null);
            }
            // Headers arrive as one CRLF-separated string. Blank lines are dropped, lines without
            // a colon are skipped, and each repeated header is handled in turn.
            foreach (string line in (page.Headers ?? string.Empty).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                string name = line.Substring(0, colon);
                string value = line.Substring(colon + 1).Trim();
                if (name.Equals("X-Robots-Tag", StringComparison.OrdinalIgnoreCase))
                {
                    int botColon = value.IndexOf(':');
                    // In 'otherbot: noindex' the text before the first colon names a bot. A colon
                    // at position 0, or no colon at all, means no bot is named.
                    string bot = botColon > 0 ? value.Substring(0, botColon).Trim() : null;
                    // The value applies to all bots when no bot is named, or when the token has a
                    // space, e.g. 'noindex, unavailable_after: ...'. It also applies to all bots
                    // when the token is unavailable_after itself, whose date contains a colon.
                    if (bot == null || bot.Contains(" ") || bot.Equals("unavailable_after", StringComparison.OrdinalIgnoreCase))
                    {
                        page.XRobotsTag = Join(page.XRobotsTag, value);
                    }
                    else if (bot.Equals(botAgent, StringComparison.OrdinalIgnoreCase))
                    {
                        // For this crawler's bot, only the directives after the bot name are kept.
                        // Directives for any other named bot are dropped.
                        page.XRobotsUATag = Join(page.XRobotsUATag, value.Substring(botColon + 1).Trim());
                    }
                }
                else if (name.Equals("Link", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (Match entry in linkHeaderEntry.Matches(value))
                    {
                        // Parameter names match in any case, but rel must equal canonical or
                        // alternate exactly.
                        string rel = GetLinkParam(entry.Groups[2].Value, "rel");
                        string hreflang = GetLinkParam(entry.Groups[2].Value, "hreflang");
                        Uri target;
                        // A relative URL resolves against the page's full URI, and one that fails
                        // to parse is dropped. A later canonical entry overwrites an earlier one.
                        if (rel == "canonical" && Uri.TryCreate(pageUri, entry.Groups[1].Value, out target))
                        {
                            page.HttpCanonicalUrl = target.AbsoluteUri;
                        }
                        else if (rel == "alternate" && hreflang != null)
                        {
                            // These are flagged IsHttp, which keeps them apart from the hreflang
                            // tags that ParseHtml adds with IsMeta. The URL is kept as written.
                            Add(page, page.HRefLangs, new HRefLangDescriptor { HRef = entry.Groups[1].Value, HRefLang = hreflang, IsHttp = true }, null);
                        }
                    }
                }
            }
        }

        private static void ParseHtml(CrawledPage page, string botAgent)
        {
            byte[] bytes = page.Content;
            // Looks for a byte-order mark by checking the UTF-8, UTF-16 BE and UTF-16 LE
            // preambles, in that order, against the first bytes.
            Encoding bom = new[] { Encoding.UTF8, Encoding.BigEndianUnicode, Encoding.Unicode }
                .FirstOrDefault(e => e.GetPreamble().Length <= bytes.Length && e.GetPreamble().SequenceEqual(bytes.Take(e.GetPreamble().Length)));
            page.CharacterSetBom = bom?.WebName;
            // The encoding comes from the BOM first, then from an HTTP charset the runtime knows,
            // then defaults to UTF-8.
            Encoding encoding = bom ?? GetEncoding(page.CharacterSetHttp) ?? Encoding.UTF8;
            var doc = Load(bytes, encoding);
            // The first meta tag that gives a charset is recorded even when another source decides
            // the encoding.
            var charsetMeta = doc.DocumentNode.Descendants("meta").Select(GetMetaCharset).FirstOrDefault(c => c != null);
            page.CharacterSetMeta = charsetMeta;
            Encoding metaEncoding = GetEncoding(charsetMeta);
            // The document is decoded again only when neither the BOM nor the header named a
            // charset and the meta charset differs from the UTF-8 used first. For example, a
            // windows-1252 meta tag on a page with no charset header causes a second Load.
            if (bom == null && page.CharacterSetHttp == null && metaEncoding != null && metaEncoding.WebName != encoding.WebName)
            {
                doc = Load(bytes, metaEncoding);
            }

            Uri pageUri = page.GetPageFullUri();
            // Numbering continues after the links already on the page, which is the redirect link
            // when there is one. ReadMeta takes the counter by ref so that meta refresh links
            // share the sequence.
            int linkNr = page.Links.Count;
            // Visits every node of the tree in document order, nested ones included, so each list
            // keeps source order.
            foreach (HtmlNode node in doc.DocumentNode.Descendants())
            {
                string rel = node.GetAttributeValue("rel", null);
                string href = node.GetAttributeValue("href", null);
                switch (node.Name)
                {
                    case "title":
                        // Only the first title counts.
                        page.Title = page.Title ?? Text(node);
                        break;
                    case "meta":
                        ReadMeta(page, node, botAgent, ref linkNr);
                        break;
                    case "h1": case "h2": case "h3": case "h4": case "h5": case "h6":
                        // HeadingType is the digit after 'h', so 'h3'[1] - '0' = 3. Numbers come
                        // from the list count and start at 1.
                        Add(page, page.Headings, new HeadingDescriptor { HeadingNr = page.Headings.Count + 1, HeadingType = node.Name[1] - '0', Content = Text(node) }, node);
                        break;
                    case "a":
                    case "area":
                        // An a or area element without href is not recorded.
                        if (href != null)
                        {
                            // For a, the anchor text is the element's normalized text; for area,
                            // it is the alt attribute.
                            Add(page, page.Links, new LinkDescriptor
                            {
                                LinkNr = ++linkNr,
                                LinkType = node.Name == "a" ? EnumLinkType.Anchor : EnumLinkType.Area,
                                HRef = href,
                                AnchorText = node.Name == "a" ? Text(node) : node.GetAttributeValue("alt", null),
                                Title = node.GetAttributeValue("title", null),
                                Rel = rel,
                                Target = node.GetAttributeValue("target", null),
                                CssPath = GetCssPath(node)
                            }, node);
                        }
                        break;
                    case "frame":
                    case "iframe":
                        // frame and iframe point through src; without it nothing is recorded.
                        string src = node.GetAttributeValue("src", null);
                        if (src != null)
                        {
                            Add(page, page.Links, new LinkDescriptor { LinkNr = ++linkNr, LinkType = node.Name == "frame" ? EnumLinkType.Frame : EnumLinkType.IFrame, HRef = src, CssPath = GetCssPath(node) }, node);
                        }
                        break;
                    case "link":
                        // rel is compared in lower case. A missing rel becomes empty and ends up
                        // as a plain Link entry.
                        string relLower = (rel ?? string.Empty).ToLowerInvariant();
                        Uri target;
                        if (href == null)
                        {
                            break;
                        }
                        if (relLower == "canonical")
                        {
                            // The first canonical wins. The href is trimmed before it is resolved,
                            // and one that cannot be resolved is kept as written.
                            page.CanonicalUrl = page.CanonicalUrl ?? (Uri.TryCreate(pageUri, href.Trim(), out target) ? target.AbsoluteUri : href);
                        }
                        else if (relLower.Contains("alternate") && node.Attributes["hreflang"] != null)
                        {
                            // Any rel containing "alternate" that also has an hreflang attribute
                            // counts as an hreflang entry, e.g. rel="alternate" hreflang="fr".
                            Add(page, page.HRefLangs, new HRefLangDescriptor { HRef = href, HRefLang = node.GetAttributeValue("hreflang", null), IsMeta = true }, node);
                        }
                        else if (relLower.Split(' ').Contains("stylesheet"))
                        {
                            // External sheets and inline style blocks share one numbering through
                            // CssBlocks.Count.
                            Add(page, page.CssBlocks, new CssBlockDescriptor { StyleNr = page.CssBlocks.Count + 1, Href = href, Type = node.GetAttributeValue("type", null) }, node);
                        }
                        else
                        {
                            // Every other link element with an href, such as an icon or an
                            // alternate without hreflang, becomes a link of type Link.
                            Add(page, page.Links, new LinkDescriptor { LinkNr = ++linkNr, LinkType = EnumLinkType.Link, HRef = href, Rel = rel, CssPath = GetCssPath(node) }, node);
                        }
                        break;
                    case "style":
                        // Inline style blocks have no Href.
                        Add(page, page.CssBlocks, new CssBlockDescriptor { StyleNr = page.CssBlocks.Count + 1, Type = node.GetAttributeValue("type", null) }, node);
                        break;
                    case "img":
                        // Width and height are null when missing or not a whole number, so
                        // width="50%" gives null.
                        Add(page, page.Images, new ImgDescriptor
                        {
                            ImgNr = page.Images.Count + 1,
                            Src = node.GetAttributeValue("src", null),
                            Alt = node.GetAttributeValue("alt", null),
                            Title = node.GetAttributeValue("title", null),
                            Width = GetInt(node, "width"),
                            Height = GetInt(node, "height")
                        }, node);
                        break;
                    case "script":
                        // async and defer are boolean attributes: present with any value means
                        // true.
                        Add(page, page.Scripts, new ScriptDescriptor
                        {
                            ScriptNr = page.Scripts.Count + 1,
                            Src = node.GetAttributeValue("src", null),
                            Type = node.GetAttributeValue("type", null),
                            Async = node.Attributes["async"] != null,
                            Defer = node.Attributes["defer"] != null
                        }, node);
                        break;
                }
            }
            // The h1 count and the first h1 text are worked out after the walk, from the collected
            // headings.
            var h1s = page.Headings.Where(h => h.HeadingType == 1).ToList();
            page.H1Nr = h1s.Count;
            // Null when the page has no h1.
            page.FirstH1 = h1s.Select(h => h.Content).FirstOrDefault();
        }

        private static void ReadMeta(CrawledPage page, HtmlNode node, string botAgent, ref int linkNr)
        {
            // A missing name becomes empty, which matches none of the named cases, so only the
            // refresh check can apply.
            string name = (node.GetAttributeValue("name", null) ?? string.Empty).ToLowerInvariant();
            string content = node.GetAttributeValue("content", null);
            if (name == "description")
            {
                // description and keywords keep their first occurrence, while robots directives
                // from every tag are joined.
                page.MetaDescription = page.MetaDescription ?? content;
            }
            else if (name == "keywords")
            {
                page.MetaKeywords = page.MetaKeywords ?? content;
            }
            else if (name == "robots")
            {
                page.MetaRobots = Join(page.MetaRobots, content);
            }
            else if (name.Length > 0 && name == (botAgent ?? string.Empty).ToLowerInvariant())
            {
                page.MetaUARobots = Join(page.MetaUARobots, content);
            }
            else if (string.Equals(node.GetAttributeValue("http-equiv", null), "refresh", StringComparison.OrdinalIgnoreCase) && content != null)
            {
                // A later refresh tag overwrites the recorded content.
                page.MetaRefresh = content;
                // The URL follows "url=" (4 characters) and may be quoted, so "5; url='/next'"
                // gives /next. Without url= the refresh is recorded but no link is added.
                int urlAt = content.IndexOf("url=", StringComparison.OrdinalIgnoreCase);
                if (urlAt >= 0)
                {
                    Add(page, page.Links, new LinkDescriptor { LinkNr = ++linkNr, LinkType = EnumLinkType.MetaRefresh, HRef = content.Substring(urlAt + 4).Trim().Trim('\'', '"') }, node);
                }
            }
        }

        private static HtmlDocument Load(byte[] bytes, Encoding encoding)
        {
            // Skips a BOM that matches the chosen encoding, so that it does not end up as a
            // character in the text.
            int preamble = encoding.GetPreamble().SequenceEqual(bytes.Take(encoding.GetPreamble().Length)) ? encoding.GetPreamble().Length : 0;
            var doc = new HtmlDocument();
            doc.LoadHtml(encoding.GetString(bytes, preamble, bytes.Length - preamble));
            return doc;
        }

        private static string GetMetaCharset(HtmlNode meta)
        {
            string charset = meta.GetAttributeValue("charset", null);
            if (charset == null && string.Equals(meta.GetAttributeValue("http-equiv", null), "content-type", StringComparison.OrdinalIgnoreCase))
            {
                string content = meta.GetAttributeValue("content", string.Empty);
                int at = content.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                // Takes the text after charset= up to the next ';', so 'text/html;
                // charset=ISO-8859-1' gives ISO-8859-1.
                charset = at < 0 ? null : content.Substring(at + 8).Split(';')[0];
            }
            // Null when the meta has neither form.
            return charset?.Trim();
        }

        private static Encoding GetEncoding(string charset)
        {
            try
            {
                // An empty or unknown name gives null instead of an exception, so the caller falls
                // back to the next source.
                return string.IsNullOrEmpty(charset) ? null : Encoding.GetEncoding(charset);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// The element's path from html, each step with :nth-of-type(n) when its parent has more
        /// than one child of that tag, e.g. "html > body > div:nth-of-type(2) > a".
        /// </summary>
        private static string GetCssPath(HtmlNode node)
        {
            var steps = new List<string>();
            // Climbs from the element through its ancestors until it reaches a non-element node,
            // putting each step in front of the path.
            for (HtmlNode n = node; n != null && n.NodeType == HtmlNodeType.Element; n = n.ParentNode)
            {
                // Siblings are the children of the same parent with the same tag. A node without a
                // parent counts as alone.
                var same = n.ParentNode == null ? new List<HtmlNode> { n } : n.ParentNode.ChildNodes.Where(c => c.Name == n.Name).ToList();
                // nth-of-type counts from 1, so the second of three div siblings gives
                // div:nth-of-type(2).
                steps.Insert(0, same.Count > 1 ? n.Name + ":nth-of-type(" + (same.IndexOf(n) + 1) + ")" : n.Name);
            }
            return string.Join(" > ", steps);
        }

        private static void Add<T>(CrawledPage page, List<T> list, T element, HtmlNode node) where T : PageElementDescriptor
        {
            // Every element points back to its page. Elements from headers have no node and keep
            // default positions.
            element.SourcePage = page;
            if (node != null)
            {
                element.LineNumber = node.Line;
                element.LinePosition = node.LinePosition;
            }
            list.Add(element);
        }

        private static string Text(HtmlNode node)
        {
            // Decodes entities, collapses each whitespace run to one space and trims, so ' Hi\n
            // &amp; bye ' gives 'Hi & bye'.
            return Regex.Replace(HtmlEntity.DeEntitize(node.InnerText), @"\s+", " ").Trim();
        }

        private static int? GetInt(HtmlNode node, string attribute)
        {
            int value;
            return int.TryParse(node.GetAttributeValue(attribute, null), out value) ? value : (int?)null;
        }

        /// <summary>
        /// The value of a parameter of a Link header entry, e.g. rel in ; rel="canonical".
        /// </summary>
        private static string GetLinkParam(string parameters, string name)
        {
            // name goes into the pattern unescaped, so it must be a plain word. The value may be
            // quoted and ends at a quote or ';', so '; rel="canonical"' gives canonical.
            Match m = Regex.Match(parameters, @";\s*" + name + @"\s*=\s*""?([^"";]*)", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value.Trim() : null;
        }

        private static string Join(string directives, string more)
        {
            // Joins directive lists with ", ", so noindex then nofollow gives "noindex, nofollow".
            // The first value is kept as it is.
            return string.IsNullOrEmpty(directives) ? more : directives + ", " + more;
        }
    }
}
