using System;
using BrameVel.Spider;

namespace BrameVel.BL.Descriptors
{
    /// <summary>
    /// A style sheet of a page: a style block (Inline) or a link to the file its href names.
    /// </summary>
    public class CssBlockDescriptor : PageElementDescriptor, ILink
    {
        /// <summary>
        /// The style sheet's number in the page, from 1.
        /// </summary>
        public int StyleNr { get; set; }

        public string Href { get; set; }

        public string Type { get; set; }

        public bool Inline
        {
            get { return string.IsNullOrEmpty(Href); }
        }

        public override string TagName
        {
            get { return Inline ? "style" : "link"; }
        }

        public Uri Url
        {
            get { return Resolve(Href); }
        }

        public string AbsoluteUrl
        {
            get { return Resolve(Href)?.AbsoluteUri; }
        }

        /// <summary>
        /// A style block counts as internal.
        /// </summary>
        public bool Internal
        {
            get { return Inline || IsOnSourceHost(Resolve(Href)); }
        }
    }
}
