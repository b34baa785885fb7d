/*
 * Builds the images inspector's chart data after Compute has filled ImagesFound and UniqueImages;
 * Compute calls it as its last step, even after an abort. The breakdowns group the same tags with
 * the key functions Compute uses for its dictionaries, plus two on whether alt and title text is
 * present. The size histogram counts each distinct fetched image once.
 */
using System.Linq;
using BrameVel.BL.Breakdown;
using BrameVel.BL.Descriptors;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.Images
{
    /// <summary>
    /// The img tags counted for the charts, and the fetched images by size.
    /// </summary>
    public partial class ImageFinder
    {
        private const int TopCount = 10;

        public DistributionBreakdown<string, ImgDescriptor> DistributionPagesByImage { get; private set; }

        public DistributionBreakdown<string, ImgDescriptor> DistributionImagesByDomain { get; private set; }

        public DistributionBreakdown<string, ImgDescriptor> DistributionImagesByProtocol { get; private set; }

        public DistributionBreakdown<string, ImgDescriptor> DistributionImagesByStatusCode { get; private set; }

        public DistributionBreakdown<bool, ImgDescriptor> DistributionImagesByAltPresence { get; private set; }

        public DistributionBreakdown<bool, ImgDescriptor> DistributionImagesByTitlePresence { get; private set; }

        /// <summary>
        /// The fetched images by size in KB.
        /// </summary>
        public HistoBucketCollection<CrawledPage> BucketsCollKB { get; private set; }

        partial void ComputeDistributions()
        {
            DistributionPagesByImage = new DistributionBreakdown<string, ImgDescriptor>(ImagesFound, ImageKey, TopCount);
            DistributionImagesByDomain = new DistributionBreakdown<string, ImgDescriptor>(ImagesFound, DomainKey, TopCount);
            DistributionImagesByProtocol = new DistributionBreakdown<string, ImgDescriptor>(ImagesFound, ProtocolKey, TopCount);
            DistributionImagesByStatusCode = new DistributionBreakdown<string, ImgDescriptor>(ImagesFound, StatusKey, TopCount);
            // An absent attribute and an empty one both count as false.
            DistributionImagesByAltPresence = new DistributionBreakdown<bool, ImgDescriptor>(ImagesFound, i => !string.IsNullOrEmpty(i.Alt), TopCount);
            DistributionImagesByTitlePresence = new DistributionBreakdown<bool, ImgDescriptor>(ImagesFound, i => !string.IsNullOrEmpty(i.Title), TopCount);
            // The lower bounds are 0, 25, ... 250 KB, so the buckets run "0-24" through "225-249",
            // and the last is "250+".
            BucketsCollKB = HistoBuckets.Linear("Image size (KB)", 25, 11);
            // Images the session did not fetch have no ImageItem and are left out, so the mean and
            // median cover fetched images only.
            foreach (ImageResource image in UniqueImages.Where(i => i.ImageItem != null))
            {
                // Integer division rounds down: 25,600 bytes gives 25, which lands in "25-49", and
                // anything under 1,024 bytes gives 0.
                BucketsCollKB.AddItem(image.ImageItem, image.ImageItem.Bytes / 1024);
            }
            BucketsCollKB.ComputeValues();
        }
    }
}
