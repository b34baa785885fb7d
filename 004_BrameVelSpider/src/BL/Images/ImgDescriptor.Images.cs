using System.Net;
using System.Xml.Serialization;
using BrameVel.BL.Images;

namespace BrameVel.BL.Descriptors
{
    /// <summary>
    /// What the images inspector tells of the image an img tag loads.
    /// </summary>
    public partial class ImgDescriptor
    {
        /// <summary>
        /// Set by ImageFinder; null for an embedded image or before a search.
        /// </summary>
        [XmlIgnore]
        public ImageResource ImgResource { get; set; }

        public HttpStatusCode? ImageStatusCode
        {
            get { return ImgResource?.ImageItem?.StatusCode; }
        }

        public int? ImageStatusCodeInt
        {
            get { return ImgResource?.StatusCodeInt; }
        }

        public string ImageStatusCodeText
        {
            get { return ImgResource?.StatusCodeText; }
        }

        public int? ImgBytes
        {
            get { return ImgResource?.ImgBytes; }
        }

        public int? ImgWidth
        {
            get { return ImgResource?.Width; }
        }

        public int? ImgHeight
        {
            get { return ImgResource?.Height; }
        }
    }
}
