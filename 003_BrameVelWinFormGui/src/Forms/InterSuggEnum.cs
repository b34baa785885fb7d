/*
 * Kinds of hreflang and language-directive checks, numbered from Unknown at 0. None is a second
 * name for Unknown, so the two share one value and compare equal.
 */
namespace BrameVel.WinFormGui.Forms
{
    public enum InterSuggEnum
    {
            Unknown,
            WithHRefLang,
            WithoutHRefLang,
            NotSelfReferringHRefLang,
            OnlyOneHRefLang,
            InconsistentHRefLang,
            NoIndexWithHRefLang,
            NonCanonicalWithHRefLang,
            MissingGenericHRefLang,
            MissingXDefaultHRefLang,
            WithUnknownLanguageCodes,
            WithUnknownCountryCodes,
            WithUnusualLanguageCountryPairs,

            /// <summary>
            /// The blank line has no effect on numbering: HRefLangToOutOfSessionUrls continues one
            /// past WithUnusualLanguageCountryPairs.
            /// </summary>
            HRefLangToOutOfSessionUrls,
            HRefLangToNonCrawledUrls,
            HRefLangToNonHtmlPages,
            HRefLangToNoIndexPages,
            HRefLangToNonCanonicalPages,
            HRefLangToHttpIssueUrls,
            HRefLangToNoReturnTag,

            XDefaultToCachableRedirect,
            NonMatchingLanguageDirectives,
            None = Unknown
    }
}
