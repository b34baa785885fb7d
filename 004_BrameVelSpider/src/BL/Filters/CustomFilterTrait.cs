/*
 * Tests each page of a collection against a custom filter's rows, collecting the pages that pass
 * and reporting progress after each one. A row's test fetches the property's values for the page,
 * which may be several for outgoing links or one for other properties, and passes when any value
 * compares true. NotEqual and NotContains are the negation of that whole test. The static helpers
 * also tell an editor which operators suit a property and how to check a typed value. Another
 * thread can stop a run through StopProcessing or Abort.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.Filters
{
    /// <summary>
    /// Applies a custom filter to a session's pages: a page passes when all its rows match (AND)
    /// or any of them does (OR). A row matches when one of the property's values (a page has one
    /// value for most properties, one per link for OutgoingLink) compares true with the row's value;
    /// the negated operators match the pages the plain ones don't.
    /// </summary>
    public class CustomFilterTrait
    {
        /// <summary>
        /// These properties get comparison operators and a number check in the editor; Compare
        /// itself compares numerically whenever both sides parse, whatever the property.
        /// </summary>
        private static readonly QuerableProperty[] numericProperties =
        {
            QuerableProperty.H1Nr, QuerableProperty.StatusCode, QuerableProperty.CrawlingDepth,
            QuerableProperty.FetchTimeMS, QuerableProperty.Bytes
        };

        private readonly CustomFilter customFilter;
        /// <summary>
        /// It is volatile so that a stop requested from another thread is seen by the loop at its
        /// next page.
        /// </summary>
        private volatile bool aborted;

        public CustomFilterTrait()
        {
        }

        public CustomFilterTrait(CustomFilter customFilter)
        {
            this.customFilter = customFilter;
        }

        public event EventHandler<ProgressionEventArgs> PercentageChanged;

        /// <summary>
        /// True once the filtering was stopped: the list it returned holds the pages passed so far.
        /// </summary>
        public bool Aborted
        {
            get { return aborted; }
        }

        public void StopProcessing()
        {
            aborted = true;
        }

        public void Abort()
        {
            aborted = true;
        }

        public ICollection<CrawledPage> GetFilteredPages(ICollection<CrawledPage> pages, PageContentsBuffer contentsBuffer)
        {
            // Without a given buffer, a new one is made, so parsed pages are shared only within
            // this run.
            var buffer = contentsBuffer ?? new PageContentsBuffer();
            var result = new List<CrawledPage>();
            int done = 0;
            foreach (CrawledPage page in pages)
            {
                // It is checked before each page, so the page being tested when the stop arrives
                // is still finished.
                if (aborted)
                {
                    break;
                }
                if (Matches(customFilter, page, buffer))
                {
                    result.Add(page);
                }
                // The event is raised after every page, passing or not, e.g. 3 and 10 for the
                // third of ten pages.
                PercentageChanged?.Invoke(this, new ProgressionEventArgs(++done, pages.Count));
            }
            return result;
        }

        public static bool Matches(CustomFilter filter, CrawledPage page, PageContentsBuffer buffer)
        {
            Func<ExpressionRow, bool> rowMatches = r => Matches(r, page, buffer);
            // With no rows, AND passes every page (All of nothing is true), while OR passes none.
            return filter.IsAnd ? filter.ExpressionList.All(rowMatches) : filter.ExpressionList.Any(rowMatches);
        }

        public static bool Matches(ExpressionRow row, CrawledPage page, PageContentsBuffer buffer)
        {
            switch (row.Operator)
            {
                // The negation covers all values: NotEqual on OutgoingLink passes only when no
                // link equals the value, and a page with no links passes it.
                case ExpressionOperator.NotEqual:
                    return !AnyValueMatches(row, page, buffer, ExpressionOperator.Equal);
                case ExpressionOperator.NotContains:
                    return !AnyValueMatches(row, page, buffer, ExpressionOperator.Contains);
                default:
                    return AnyValueMatches(row, page, buffer, row.Operator);
            }
        }

        /// <summary>
        /// The operators that apply to a property: comparisons for numbers, text tests for the rest.
        /// </summary>
        public static ExpressionOperator[] GetOperators(QuerableProperty property)
        {
            // Numeric properties get only Equal, NotEqual, GreaterThan and LessThan.
            if (numericProperties.Contains(property))
            {
                return new[] { ExpressionOperator.Equal, ExpressionOperator.NotEqual, ExpressionOperator.GreaterThan, ExpressionOperator.LessThan };
            }
            // Whole-page text gets only containment and pattern tests.
            if (property == QuerableProperty.HtmlSource || property == QuerableProperty.PlainText)
            {
                return new[] { ExpressionOperator.Contains, ExpressionOperator.NotContains, ExpressionOperator.MatchesRegex };
            }
            return new[]
            {
                ExpressionOperator.Equal, ExpressionOperator.NotEqual, ExpressionOperator.Contains, ExpressionOperator.NotContains,
                ExpressionOperator.StartsWith, ExpressionOperator.EndsWith, ExpressionOperator.MatchesRegex
            };
        }

        /// <summary>
        /// The check a row's value needs: a valid pattern for MatchesRegex, a number for a numeric
        /// property; null when any text will do.
        /// </summary>
        public static IValidator GetValidator(QuerableProperty property, ExpressionOperator op)
        {
            if (op == ExpressionOperator.MatchesRegex)
            {
                // The pattern is built only to see whether it parses; the parser's message becomes
                // the error.
                return new ValueValidator(v =>
                {
                    try
                    {
                        new Regex(v ?? string.Empty);
                        return null;
                    }
                    catch (ArgumentException e)
                    {
                        return "The regular expression is not valid: " + e.Message;
                    }
                });
            }
            if (numericProperties.Contains(property))
            {
                // d is only the out target of TryParse.
                decimal d;
                return new ValueValidator(v => decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? null : "Enter a number.");
            }
            return null;
        }

        private static bool AnyValueMatches(ExpressionRow row, CrawledPage page, PageContentsBuffer buffer, ExpressionOperator op)
        {
            // A missing value counts as empty, and Contains with an empty value matches every page
            // value.
            string value = row.Value ?? string.Empty;
            Uri uri;
            if (row.Property == QuerableProperty.OutgoingLink && Uri.TryCreate(value, UriKind.Absolute, out uri))
            {
                value = uri.GetLeftPart(UriPartial.Query);
            }
            return GetValues(row.Property, page, buffer).Any(v => Compare(v ?? string.Empty, value, op, row.CaseSensitive));
        }

        private static bool Compare(string actual, string value, ExpressionOperator op, bool caseSensitive)
        {
            var comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            decimal a = 0, b = 0;
            // Both sides must parse as invariant decimals for a numeric comparison. "9" against
            // "10" then gives LessThan true, where an ordinal comparison would rank "9" above
            // "10". NumberStyles.Number also accepts "1,000" as 1000.
            bool numbers = decimal.TryParse(actual, NumberStyles.Number, CultureInfo.InvariantCulture, out a)
                && decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out b);
            switch (op)
            {
                case ExpressionOperator.Equal:
                    // Numerically, "200" equals "200.0".
                    return numbers ? a == b : string.Equals(actual, value, comparison);
                case ExpressionOperator.Contains:
                    return actual.IndexOf(value, comparison) >= 0;
                case ExpressionOperator.StartsWith:
                    return actual.StartsWith(value, comparison);
                case ExpressionOperator.EndsWith:
                    return actual.EndsWith(value, comparison);
                case ExpressionOperator.GreaterThan:
                    return numbers ? a > b : string.Compare(actual, value, comparison) > 0;
                case ExpressionOperator.LessThan:
                    return numbers ? a < b : string.Compare(actual, value, comparison) < 0;
                case ExpressionOperator.MatchesRegex:
                    // The row's value is the pattern and is parsed on each call; GetValidator is
                    // where a bad pattern is caught when the row is edited.
                    return Regex.IsMatch(actual, value, caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
                default:
                    return false;
            }
        }

        private static IEnumerable<string> GetValues(QuerableProperty property, CrawledPage page, PageContentsBuffer buffer)
        {
            switch (property)
            {
                case QuerableProperty.OutgoingLink:
                    // Links without a resolved Url are skipped, and fragments are dropped to match
                    // the row value's form.
                    return page.Links.Where(l => l.Url != null).Select(l => l.Url.GetLeftPart(UriPartial.Query));
                case QuerableProperty.HtmlSource:
                    // The HTML is decoded again on each call rather than taken from the buffer; a
                    // page without content yields null, which is compared as empty.
                    return new[] { PageContentsBuffer.GetHtml(page) };
                case QuerableProperty.PlainText:
                    return new[] { buffer.GetText(page) };
                default:
                    // Invariant formatting gives numbers the same form Compare parses them in, and
                    // a null value becomes an empty string.
                    return new[] { Convert.ToString(GetValue(property, page), CultureInfo.InvariantCulture) };
            }
        }

        private static object GetValue(QuerableProperty property, CrawledPage page)
        {
            switch (property)
            {
                case QuerableProperty.Url: return page.Url;
                case QuerableProperty.Path: return page.PathDecodedBeautified;
                case QuerableProperty.Title: return page.Title;
                case QuerableProperty.MetaDescription: return page.MetaDescription;
                case QuerableProperty.MetaKeywords: return page.MetaKeywords;
                case QuerableProperty.FirstH1: return page.FirstH1;
                case QuerableProperty.H1Nr: return page.H1Nr;
                case QuerableProperty.StatusCode: return page.StatusCodeInt;
                case QuerableProperty.ContentType: return page.ContentType;
                case QuerableProperty.CrawlingDepth: return page.CrawlingDepth;
                case QuerableProperty.FetchTimeMS: return page.FetchTimeMS;
                case QuerableProperty.Bytes: return page.Bytes;
                case QuerableProperty.CanonicalUrl: return page.CanonicalUrl;
                default: return null;
            }
        }

        /// <summary>
        /// Wraps a delegate that returns an error message, or null for a valid value.
        /// </summary>
        private class ValueValidator : IValidator
        {
            private readonly Func<string, string> validate;

            public ValueValidator(Func<string, string> validate)
            {
                this.validate = validate;
            }

            public string Validate(string value)
            {
                return validate(value);
            }
        }
    }
}
