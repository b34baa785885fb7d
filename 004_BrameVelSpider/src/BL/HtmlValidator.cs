using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace BrameVel.BL
{
    /// <summary>
    /// Checks a page's HTML markup: each kind of parse error (a tag not closed, a stray end tag...)
    /// is one issue, with how often it occurs and where it first does.
    /// </summary>
    public static class HtmlValidator
    {
        public static List<ValidationDescriptor> Validate(string html)
        {
            var doc = new HtmlDocument { OptionCheckSyntax = true };
            doc.LoadHtml(html ?? string.Empty);

            return doc.ParseErrors
                .GroupBy(e => e.Reason)
                .Select(g => (ValidationDescriptor)new HtmlValidationDescriptor
                {
                    Severity = ValidationDescriptor.SeverityType.Error,
                    Message = g.Key,
                    Count = g.Count(),
                    FirstOccurrenceLineNumber = g.First().Line,
                    FirstOccurrenceLinePosition = g.First().LinePosition
                })
                .ToList();
        }
    }
}
