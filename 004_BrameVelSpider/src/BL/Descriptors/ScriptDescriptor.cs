using System;
using BrameVel.Spider;

namespace BrameVel.BL.Descriptors
{
    /// <summary>
    /// A script tag of a page, inline or loading the file its src names.
    /// </summary>
    public class ScriptDescriptor : PageElementDescriptor, ILink
    {
        /// <summary>
        /// The script's number in the page, from 1.
        /// </summary>
        public int ScriptNr { get; set; }

        public string Src { get; set; }

        public string Type { get; set; }

        public bool Async { get; set; }

        public bool Defer { get; set; }

        public override string TagName
        {
            get { return "script"; }
        }

        public string Href
        {
            get { return Src; }
        }

        public Uri Url
        {
            get { return Resolve(Src); }
        }

        public string AbsoluteUrl
        {
            get { return Resolve(Src)?.AbsoluteUri; }
        }

        /// <summary>
        /// An inline script counts as internal.
        /// </summary>
        public bool Internal
        {
            get { return string.IsNullOrEmpty(Src) || IsOnSourceHost(Resolve(Src)); }
        }
    }
}
