using System.Globalization;
using System.Xml.Serialization;

namespace BrameVel.BL.Descriptors
{
    /// <summary>
    /// An alternate-language declaration of a page (hreflang), found in a link tag (IsMeta), an
    /// HTTP Link header (IsHttp) or an XML sitemap (IsXml). The flags on what it points to are
    /// set by the international analysis.
    /// </summary>
    public class HRefLangDescriptor : PageElementDescriptor
    {
        public string HRef { get; set; }

        /// <summary>
        /// The hreflang value: a language code, optionally with a region ("en-GB"), or "x-default".
        /// </summary>
        public string HRefLang { get; set; }

        public bool IsMeta { get; set; }

        public bool IsHttp { get; set; }

        public bool IsXml { get; set; }

        public override string TagName
        {
            get { return IsMeta ? "link" : null; }
        }

        public string AbsoluteUrl
        {
            get { return Resolve(HRef)?.AbsoluteUri; }
        }

        public bool Internal
        {
            get { return IsOnSourceHost(Resolve(HRef)); }
        }

        public bool HasCountryCode
        {
            get { return HRefLang != null && HRefLang.IndexOf('-') > 0 && !HRefLang.StartsWith("x-", System.StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// The English name of the language, or null for x-default and unknown codes.
        /// </summary>
        public string LanguageName
        {
            get
            {
                if (string.IsNullOrEmpty(HRefLang) || HRefLang.StartsWith("x-", System.StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                try
                {
                    var culture = CultureInfo.GetCultureInfo(HRefLang.Split('-')[0]);
                    return culture.EnglishName.StartsWith("Unknown", System.StringComparison.Ordinal) ? null : culture.EnglishName;
                }
                catch (CultureNotFoundException)
                {
                    return null;
                }
            }
        }

        [XmlIgnore]
        public bool HasUnknownLanguageCode { get; set; }

        [XmlIgnore]
        public bool HasUnknownCountryCode { get; set; }

        [XmlIgnore]
        public bool HasUnusualLanguageCountryPair { get; set; }

        [XmlIgnore]
        public bool PointsToHttpIssueUrls { get; set; }

        [XmlIgnore]
        public bool PointsToNoIndexPages { get; set; }

        [XmlIgnore]
        public bool PointsToNonCanonicalPages { get; set; }

        [XmlIgnore]
        public bool PointsToNonCrawledUrls { get; set; }

        [XmlIgnore]
        public bool PointsToNonHtmlPages { get; set; }

        [XmlIgnore]
        public bool PointsToNoReturnTag { get; set; }

        [XmlIgnore]
        public bool PointsToOutOfSessionUrls { get; set; }

        [XmlIgnore]
        public bool XDefaultPointsToCachableRedirect { get; set; }
    }
}
