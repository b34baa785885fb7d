using System;

namespace BrameVel.BL.Descriptors
{
    /// <summary>
    /// An img tag of a page: its attributes and the address it loads.
    /// </summary>
    public partial class ImgDescriptor : PageElementDescriptor
    {
        /// <summary>
        /// The image's number in the page, from 1.
        /// </summary>
        public int ImgNr { get; set; }

        public string Src { get; set; }

        public string Alt { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The width and height attributes, when they are numbers.
        /// </summary>
        public int? Width { get; set; }

        public int? Height { get; set; }

        public override string TagName
        {
            get { return "img"; }
        }

        /// <summary>
        /// True for an image embedded in the page as a data URI.
        /// </summary>
        public bool Embedded
        {
            get { return Src != null && Src.TrimStart().StartsWith("data:", StringComparison.OrdinalIgnoreCase); }
        }

        public Uri Url
        {
            get { return Embedded ? null : Resolve(Src); }
        }

        public string AbsoluteUrl
        {
            get { return Embedded ? Src : Url?.AbsoluteUri; }
        }

        /// <summary>
        /// An embedded image counts as internal.
        /// </summary>
        public bool Internal
        {
            get { return Embedded || IsOnSourceHost(Url); }
        }
    }
}
