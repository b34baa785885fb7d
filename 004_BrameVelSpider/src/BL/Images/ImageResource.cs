using System;
using System.Globalization;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.Images
{
    /// <summary>
    /// One image address used by a session's pages, with what its fetch returned (when the
    /// session fetched it).
    /// </summary>
    public class ImageResource
    {
        public ImageResource(Uri url, CrawledPage imageItem)
        {
            Url = url;
            ImageItem = imageItem;
        }

        public Uri Url { get; private set; }

        /// <summary>
        /// The session's page of the image address; null when it was not fetched.
        /// </summary>
        public CrawledPage ImageItem { get; private set; }

        public int? Width
        {
            get { return ImageItem?.Width; }
        }

        public int? Height
        {
            get { return ImageItem?.Height; }
        }

        public int? ImgBytes
        {
            get { return ImageItem?.Bytes; }
        }

        public int? StatusCodeInt
        {
            get { return ImageItem?.StatusCodeInt; }
        }

        /// <summary>
        /// Number and name, e.g. "404 NotFound".
        /// </summary>
        public string StatusCodeText
        {
            get
            {
                return ImageItem == null ? null
                    : (string)new StatusCodeConverter().ConvertTo(null, CultureInfo.InvariantCulture, ImageItem.StatusCode, typeof(string));
            }
        }

        public string CrawlStatus
        {
            get { return ImageItem?.CrawlStatus; }
        }
    }
}
