/*
 * Represents a data URI as a crawled page, so it can be handled like a fetched one: the
 * constructor decodes supported base64 image payloads once, and the overrides expose the raw URI
 * and the decoded bytes.
 */
namespace BrameVel.WinFormGui.Forms
{
    using System;
    using System.Net;
    using System.Text.RegularExpressions;
    using BrameVel.Spider.DB.Entities;

    /// <summary>
    ///     A dummy page to support data uri's
    /// </summary>
    public class DataUriDummyPage : CrawledPage
    {
        private string dataUri;
        private byte[] dataBytes;

        public DataUriDummyPage(string dataUri)
        {
            PageType = EnumPageType.Other;
            this.dataUri = dataUri;
            Path = string.Empty;
            StatusCode = HttpStatusCode.OK;

            // Only these five base64 image prefixes are decoded; any other data URI leaves
            // dataBytes null and Bytes unset.
            if (dataUri.StartsWith("data:image/bmp;base64,", StringComparison.InvariantCulture) ||
                dataUri.StartsWith("data:image/gif;base64,", StringComparison.InvariantCulture) ||
                dataUri.StartsWith("data:image/jpeg;base64,", StringComparison.InvariantCulture) ||
                dataUri.StartsWith("data:image/png;base64,", StringComparison.InvariantCulture) ||
                dataUri.StartsWith("data:image/tiff;base64,", StringComparison.InvariantCulture))
            {
                try
                {
                    // The lazy type group stops at the first comma, so
                    // "data:image/png;base64,iVBO" yields "iVBO" as data.
                    var m = Regex.Match(this.dataUri, @"data:image/(?<type>.+?),(?<data>.+)");
                    var base64Data = m.Groups["data"].Value;
                    // Invalid base64 throws here; the catch leaves dataBytes null.
                    dataBytes = Convert.FromBase64String(base64Data);
                    Bytes = dataBytes.Length;
                }
                catch (Exception)
                {
                }
            }
        }

        public override string Url
        {
            get
            {
                return dataUri;
            }
        }

        /// <summary>
        /// A data URI yields no Uri, so callers get null.
        /// </summary>
        public override Uri GetPageFullUri()
        {
            return null;
        }

        /// <summary>
        /// Null when the constructor decoded nothing.
        /// </summary>
        public override byte[] GetContentBytes()
        {
            return dataBytes;
        }
    }
}
