using System;

namespace BrameVel.BL.Links
{
    /// <summary>
    /// What the links inspector looks for: the address to match and how to match it.
    /// </summary>
    public class LinkFinderParams
    {
        public Uri UrlToMatch { get; set; }

        public EnumMatchType MatchType { get; set; }

        /// <summary>
        /// The destination domain a URL-list session was crawled for, if any.
        /// </summary>
        public Uri DomainLinkedTo { get; set; }
    }
}
