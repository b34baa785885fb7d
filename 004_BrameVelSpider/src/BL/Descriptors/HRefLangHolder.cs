/*
 * Builds one page's snapshot of the languages it declares and the languages detected in its title,
 * meta description and body text. FromPage is the only way to fill it, since every setter is
 * private. It reads the parsed document and the plain text through the PageContentsBuffer it is
 * given, so a buffer that already holds the page is not made to parse it again.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BrameVel.BL.Filters;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.Descriptors
{
    /// <summary>
    /// The languages a page declares (its own hreflang tag, the html lang attribute, the
    /// Content-Language meta tag and HTTP header) beside those its title, description and text
    /// seem to be in, so that they can be compared.
    /// </summary>
    public class HRefLangHolder
    {
        /// <summary>
        /// Multiline lets ^ match at the start of any line of the raw header block. The capture
        /// stops at a comma, semicolon or line end, so "Content-Language: de-DE, en" yields
        /// "de-DE".
        /// </summary>
        private static readonly Regex HeaderLanguage = new Regex(@"^Content-Language:\s*([^\r\n,;]+)", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        public CrawledPage Page { get; private set; }

        public string SelfReferringLanguage { get; private set; }

        public string HtmlLanguage { get; private set; }

        public string MetaLanguage { get; private set; }

        public string HttpLanguage { get; private set; }

        public string DetectedLanguageTitle { get; private set; }

        public string DetectedLanguageDescription { get; private set; }

        public string DetectedLanguageContent { get; private set; }

        /// <summary>
        /// The first words of the page's text.
        /// </summary>
        public string ContentSample { get; private set; }

        public static HRefLangHolder FromPage(CrawledPage page, PageContentsBuffer buffer)
        {
            var holder = new HRefLangHolder { Page = page };
            Uri own = page.GetPageFullUri();
            // Takes the hreflang of the first declaration whose absolute URL equals the page's
            // own; null when the page URI can't be built or nothing matches.
            holder.SelfReferringLanguage = page.HRefLangs.Where(h => own != null && h.AbsoluteUrl == own.AbsoluteUri).Select(h => h.HRefLang).FirstOrDefault();

            var doc = buffer.GetDocument(page);
            if (doc != null)
            {
                holder.HtmlLanguage = doc.DocumentNode.SelectSingleNode("//html[@lang]")?.GetAttributeValue("lang", null);
                // XPath 1.0 has no lower-case function, so translate lowers the letters of
                // CONTENT-LANGUAGE and the http-equiv test ignores case.
                holder.MetaLanguage = doc.DocumentNode.SelectSingleNode("//meta[translate(@http-equiv,'CONTENT-LAGU','content-lagu')='content-language']")?.GetAttributeValue("content", null);
            }

            Match header = HeaderLanguage.Match(page.Headers ?? string.Empty);
            holder.HttpLanguage = header.Success ? header.Groups[1].Value.Trim() : null;

            // Falls back to empty text so that Length and Substring below never see null.
            string text = buffer.GetText(page) ?? string.Empty;
            holder.DetectedLanguageTitle = ReadabilityItem.FromText(page.Title, null).DetectedLanguage;
            holder.DetectedLanguageDescription = ReadabilityItem.FromText(page.MetaDescription, null).DetectedLanguage;
            holder.DetectedLanguageContent = ReadabilityItem.FromText(text, null).DetectedLanguage;
            // A 1,500-character text keeps its first 200 characters; a shorter text is kept whole.
            holder.ContentSample = text.Length > 200 ? text.Substring(0, 200) : text;
            return holder;
        }
    }
}
