/*
 * Kinds of URL and canonical checks, numbered from Unknown at 0, with alias names after the main
 * block.
 */
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Forms
{
    public enum UrlSuggEnum
    {
        Unknown,
        CanonicalAndHttpIssue,
        CanonicalAndNonHtml,
        CanonicalizedToNoIndexPages,
        CanonicalizedToHttpIssueUrls,
        CanonicalizedToNonHtmlPages,
        CanonicalizedToNonCanonicalPages,
        CanonicalizedToNonCrawledUrls,
        CanonicalizedToOutOfSessionUrls,
        CanonicalAndNoIndex,
        UrlTooLong,
        UrlTooDeep,
        QsTooManyParams,
        EncodedPath,
        EncodedFileName,
        UpperCaseFileName,
        CanonicalMissing,
        CanonicalNotMatchingPath,
        CanonicalNotMatchingPathCasingOnly,
        CanonicalDuplicated,
        CanonicalDuplicatedCI,
        UrlsDuplicatedCI,
        TooManyTokens,
        /// <summary>
        /// Each alias reuses a main value: Nothing is 0, and CanonicalizedToHttpMixed equals
        /// CanonicalizedToHttpIssueUrls, which is 4. Reordering the main block shifts every later
        /// number and every alias with it.
        /// </summary>
        Nothing = Unknown,
        CanonicalizedToHttpMixed = CanonicalizedToHttpIssueUrls,
        CanonicalAndNoIndexPages = CanonicalAndNoIndex,
        UrlEncodedPath = EncodedPath,
        UrlEncodedFileName = EncodedFileName,
        UrlUpperCaseFileName = UpperCaseFileName,
        QueryStringTooManyValues = QsTooManyParams,
        CanonicalizedPageWithoutCanonical = CanonicalMissing,
        CanonicalPathNotMatchingPageUrl = CanonicalNotMatchingPath,
        CanonicalPathNotMatchingPageUrlByCasingOnly = CanonicalNotMatchingPathCasingOnly,
        DuplicateCanonicals = CanonicalDuplicated,
        DuplicateCanonicalsCI = CanonicalDuplicatedCI,
        DuplicatedUrlsCI = UrlsDuplicatedCI,
        UrlTooManyTokens = TooManyTokens
    }
}
