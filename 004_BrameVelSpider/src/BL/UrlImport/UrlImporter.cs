/*
 * Turns pasted text or one column of CSV rows into a list of http and https URLs. Both public
 * methods reduce their input to a list of strings and pass it to one shared loop. The loop trims
 * each string, parses it with the caller's function, strips the query parameters to skip and keeps
 * only the first of each resulting address. Blank, unparsed and non-web entries are dropped
 * without being counted; only repeats are counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.BL.CSV;

namespace BrameVel.BL.UrlImport
{
    /// <summary>
    /// Reads a list of web URLs from pasted text or CSV rows: each address is parsed, stripped of
    /// the query parameters to skip, and kept once; what is not a web URL is left out.
    /// </summary>
    public class UrlImporter
    {
        /// <summary>
        /// Raised once per input entry, skipped ones included, with the number of entries done and
        /// the total.
        /// </summary>
        public event EventHandler<ProgressionEventArgs> PercentageChanged;

        /// <summary>
        /// One address a line (or separated by white space).
        /// </summary>
        public UrlListResult GetUrlListFromPlainText(string text, Func<string, Uri> parse, string[] paramsToSkip)
        {
            return GetUrlList((text ?? string.Empty).Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries), parse, paramsToSkip);
        }

        public UrlListResult GetUrlListResult(List<CsvRow> rows, LinksCsvDescriptor csvDescriptor, Func<string, Uri> parse, string[] paramsToSkip)
        {
            int index = csvDescriptor.GetUrlColumnIndex(rows.FirstOrDefault());
            // The first row is a header only when a URL column header is set; rows too short for
            // the column give null, which the loop skips.
            var cells = rows.Skip(csvDescriptor.UrlColumnHeader == null ? 0 : 1).Select(r => r.Count > index ? r[index] : null);
            return GetUrlList(cells.ToList(), parse, paramsToSkip);
        }

        private UrlListResult GetUrlList(IList<string> texts, Func<string, Uri> parse, string[] paramsToSkip)
        {
            var seen = new HashSet<string>(StringComparer.Ordinal);
            var list = new List<UrlDescriptor>();
            int dupes = 0;
            for (int i = 0; i < texts.Count; i++)
            {
                string text = texts[i] == null ? null : texts[i].Trim();
                Uri uri = string.IsNullOrEmpty(text) ? null : parse(text);
                if (uri != null && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    uri = RemoveParameters(uri, paramsToSkip ?? new string[0]);
                    // Repeats are judged after the parameters are stripped, so two addresses that
                    // differ only in a skipped parameter count as one.
                    if (seen.Add(uri.AbsoluteUri))
                    {
                        list.Add(new UrlDescriptor(uri));
                    }
                    else
                    {
                        dupes++;
                    }
                }
                PercentageChanged?.Invoke(this, new ProgressionEventArgs(i + 1, texts.Count));
            }
            return new UrlListResult(list, dupes);
        }

        private static Uri RemoveParameters(Uri uri, string[] paramsToSkip)
        {
            if (uri.Query.Length < 2 || paramsToSkip.Length == 0)
            {
                return uri;
            }
            // A parameter's name is the text before its first '=', compared ignoring case: with
            // utm_source to skip, ?a=1&utm_source=x becomes ?a=1.
            var kept = uri.Query.Substring(1).Split('&')
                .Where(p => !paramsToSkip.Contains(p.Split('=')[0], StringComparer.OrdinalIgnoreCase));
            var builder = new UriBuilder(uri) { Query = string.Join("&", kept) };
            return builder.Uri;
        }
    }
}
