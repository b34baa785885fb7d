using System;
using System.Collections.Generic;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;

namespace BrameVel.BL.Images
{
    /// <summary>
    /// The images inspector's search: the img tags of a session's HTML pages, the image addresses
    /// they load (joined to the session's fetch of each, when there is one), and the tags grouped
    /// by image, domain, protocol and status class.
    /// </summary>
    public partial class ImageFinder
    {
        private volatile bool aborted;

        public List<ImgDescriptor> ImagesFound { get; private set; }

        public List<ImageResource> UniqueImages { get; private set; }

        public Dictionary<Uri, ImageResource> DicImgResources { get; private set; }

        /// <summary>
        /// The tags by image address (an embedded image by its data URI).
        /// </summary>
        public Dictionary<string, List<ImgDescriptor>> DicPagesByImage { get; private set; }

        /// <summary>
        /// The tags by the image's host; embedded images under the empty string.
        /// </summary>
        public Dictionary<string, List<ImgDescriptor>> DicImagesByDomain { get; private set; }

        public Dictionary<string, List<ImgDescriptor>> DicImagesByProtocol { get; private set; }

        /// <summary>
        /// The tags by the status class of the image's fetch: _2xx, _3xx, _4xx, _5xx, Others, or
        /// NotParsed when the image was not fetched.
        /// </summary>
        public Dictionary<string, List<ImgDescriptor>> DicImagesByStatusCode { get; private set; }

        public event EventHandler<ImageFinderProgressionEventArgs> PercentageChanged;

        public void StopProcessing()
        {
            aborted = true;
        }

        public void Abort()
        {
            aborted = true;
        }

        public void Compute(ICollection<CrawledPage> pages, PageContentsBuffer contentsBuffer)
        {
            ImagesFound = new List<ImgDescriptor>();
            UniqueImages = new List<ImageResource>();
            DicImgResources = new Dictionary<Uri, ImageResource>();
            DicPagesByImage = new Dictionary<string, List<ImgDescriptor>>();
            DicImagesByDomain = new Dictionary<string, List<ImgDescriptor>>(StringComparer.OrdinalIgnoreCase);
            DicImagesByProtocol = new Dictionary<string, List<ImgDescriptor>>(StringComparer.OrdinalIgnoreCase);
            DicImagesByStatusCode = new Dictionary<string, List<ImgDescriptor>>();
            var fetched = new Dictionary<Uri, CrawledPage>();
            foreach (CrawledPage page in pages)
            {
                Uri uri = page.GetPageFullUri();
                if (uri != null)
                {
                    fetched[uri] = page;
                }
            }
            int done = 0;
            foreach (CrawledPage page in pages)
            {
                if (aborted)
                {
                    break;
                }
                done++;
                foreach (ImgDescriptor img in PageContentsBuffer.IsHtml(page) ? page.Images : new List<ImgDescriptor>())
                {
                    ImagesFound.Add(img);
                    Uri url = img.Url;
                    if (url != null && !DicImgResources.TryGetValue(url, out var resource))
                    {
                        fetched.TryGetValue(url, out var item);
                        DicImgResources[url] = resource = new ImageResource(url, item);
                        UniqueImages.Add(resource);
                    }
                    img.ImgResource = url != null ? DicImgResources[url] : null;
                    Add(DicPagesByImage, ImageKey(img), img);
                    Add(DicImagesByDomain, DomainKey(img), img);
                    Add(DicImagesByProtocol, ProtocolKey(img), img);
                    Add(DicImagesByStatusCode, StatusKey(img), img);
                }
                PercentageChanged?.Invoke(this, new ImageFinderProgressionEventArgs(done, pages.Count, ImagesFound.Count));
            }
            ComputeDistributions();
        }

        partial void ComputeDistributions();

        private static string ImageKey(ImgDescriptor img)
        {
            return img.AbsoluteUrl ?? img.Src ?? string.Empty;
        }

        private static string DomainKey(ImgDescriptor img)
        {
            return img.Url?.Host ?? string.Empty;
        }

        private static string ProtocolKey(ImgDescriptor img)
        {
            return img.Url?.Scheme ?? "data";
        }

        private static string StatusKey(ImgDescriptor img)
        {
            int? code = img.ImageStatusCodeInt;
            if (code == null)
            {
                return "NotParsed";
            }
            return code >= 200 && code < 600 ? "_" + (code / 100) + "xx" : "Others";
        }

        private static void Add(Dictionary<string, List<ImgDescriptor>> dic, string key, ImgDescriptor img)
        {
            if (!dic.TryGetValue(key, out var list))
            {
                dic[key] = list = new List<ImgDescriptor>();
            }
            list.Add(img);
        }
    }
}
