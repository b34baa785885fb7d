using System;
using System.Collections.Generic;
using BrameVel.BL.CSV;

namespace BrameVel.BL.UrlImport
{
    /// <summary>
    /// A kind of CSV file to take URLs from: where its URL column is.
    /// </summary>
    public class LinksCsvDescriptor
    {
        public string Name { get; set; }

        /// <summary>
        /// The header of the URL column, the first row being the headers; null for a file without
        /// headers whose first column holds the URLs.
        /// </summary>
        public string UrlColumnHeader { get; set; }

        public static List<LinksCsvDescriptor> GetKnownProviders()
        {
            return new List<LinksCsvDescriptor>
            {
                new LinksCsvDescriptor { Name = "URLs in the first column" },
                new LinksCsvDescriptor { Name = "Column \"URL\"", UrlColumnHeader = "URL" },
                new LinksCsvDescriptor { Name = "Column \"Source URL\"", UrlColumnHeader = "Source URL" },
                new LinksCsvDescriptor { Name = "Column \"Linking page\"", UrlColumnHeader = "Linking page" }
            };
        }

        /// <summary>
        /// The index of the URL column in the header row (0 without headers).
        /// </summary>
        public int GetUrlColumnIndex(CsvRow headerRow)
        {
            if (UrlColumnHeader == null)
            {
                return 0;
            }
            int index = headerRow == null ? -1 : headerRow.FindIndex(h => string.Equals((h ?? string.Empty).Trim(), UrlColumnHeader, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                throw new InvalidOperationException("The file has no \"" + UrlColumnHeader + "\" column.");
            }
            return index;
        }
    }
}
