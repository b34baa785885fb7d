using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrameVel.BL.GWT;

namespace BrameVel
{
    /// <summary>
    /// A language tag as hreflang and lang attributes write it ("en", "en-GB", "zh-Hant-TW",
    /// "x-default"): its language, its region (a part other than a four-letter script), and
    /// whether they are known ISO 639-1 and ISO 3166-1 codes that go together.
    /// </summary>
    public class HrefLangAttributeParser
    {
        // The ISO 639-1 codes, between spaces.
        private const string Iso6391
            = " aa ab ae af ak am an ar as av ay az ba be bg bh bi bm bn bo br bs ca ce ch co cr cs cu cv cy da"
            + " de dv dz ee el en eo es et eu fa ff fi fj fo fr fy ga gd gl gn gu gv ha he hi ho hr ht hu hy hz"
            + " ia id ie ig ii ik io is it iu ja jv ka kg ki kj kk kl km kn ko kr ks ku kv kw ky la lb lg li ln"
            + " lo lt lu lv mg mh mi mk ml mn mr ms mt my na nb nd ne ng nl nn no nr nv ny oc oj om or os pa pi"
            + " pl ps pt qu rm rn ro ru rw sa sc sd se sg si sk sl sm sn so sq sr ss st su sv sw ta te tg th ti"
            + " tk tl tn to tr ts tt tw ty ug uk ur uz ve vi vo wa wo xh yi yo za zh zu ";

        private static readonly Lazy<HashSet<string>> specificCultures = new Lazy<HashSet<string>>(
            () => new HashSet<string>(CultureInfo.GetCultures(CultureTypes.SpecificCultures).Select(c => c.Name), StringComparer.OrdinalIgnoreCase));

        public HrefLangAttributeParser(string value)
        {
            string[] parts = (value ?? string.Empty).Trim().Split('-', '_');
            IsXDefault = string.Equals((value ?? string.Empty).Trim(), "x-default", StringComparison.OrdinalIgnoreCase);
            LanguageCode2Letters = parts[0].ToLowerInvariant();
            CountryCode = parts.Skip(1).Where(p => p.Length != 4).Select(p => p.ToUpperInvariant()).FirstOrDefault();
        }

        public string LanguageCode2Letters { get; private set; }

        /// <summary>
        /// The language's name in the UI language; null when the code is not a known language.
        /// </summary>
        public string LanguageName
        {
            get
            {
                try
                {
                    return IsKnownLanguage ? CultureInfo.GetCultureInfo(LanguageCode2Letters).DisplayName : null;
                }
                catch (CultureNotFoundException)
                {
                    return null;
                }
            }
        }

        internal bool IsXDefault { get; private set; }

        internal string CountryCode { get; private set; }

        internal bool IsKnownLanguage
        {
            get { return LanguageCode2Letters.Length == 2 && Iso6391.Contains(" " + LanguageCode2Letters + " "); }
        }

        internal bool IsKnownCountry
        {
            get { return CountryCode != null && ISO3166CountryDescriptor.FindByAlpha2(CountryCode) != null; }
        }

        /// <summary>
        /// True when the language is spoken in the region, as a culture for the pair exists.
        /// </summary>
        internal bool IsUsualPair
        {
            get { return specificCultures.Value.Contains(LanguageCode2Letters + "-" + CountryCode); }
        }
    }
}
