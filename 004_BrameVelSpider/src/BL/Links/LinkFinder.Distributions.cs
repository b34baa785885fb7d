using System.Linq;
using BrameVel.BL.Breakdown;
using BrameVel.Spider.Links;

namespace BrameVel.BL.Links
{
    /// <summary>
    /// The links found, counted by root domain, host, anchor text, link type, follow and PR passing.
    /// </summary>
    public partial class LinkFinder
    {
        private const int TopCount = 10;

        public DistributionBreakdown<string, LinkDescriptor> DistributionByRootDomain { get; private set; }

        public DistributionBreakdown<string, LinkDescriptor> DistributionByHostName { get; private set; }

        /// <summary>
        /// Keyed by the trimmed anchor text; the empty string for links without one.
        /// </summary>
        public DistributionBreakdown<string, LinkDescriptor> DistributionByAnchorText { get; private set; }

        /// <summary>
        /// Keyed by the EnumLinkType name (Anchor when the type is unknown).
        /// </summary>
        public DistributionBreakdown<string, LinkDescriptor> DistributionByLinkType { get; private set; }

        /// <summary>
        /// True for followed links, false for nofollow ones.
        /// </summary>
        public DistributionBreakdown<bool, LinkDescriptor> DistributionByFollowNoFollow { get; private set; }

        public DistributionBreakdown<bool, LinkDescriptor> DistributionByCanPassPR { get; private set; }

        partial void ComputeDistributions()
        {
            DistributionByRootDomain = new DistributionBreakdown<string, LinkDescriptor>(LinksFound, l => DomainNames.GetRootDomain(l.Url.Host), TopCount);
            DistributionByHostName = new DistributionBreakdown<string, LinkDescriptor>(LinksFound, l => l.Url.Host.ToLowerInvariant(), TopCount);
            DistributionByAnchorText = new DistributionBreakdown<string, LinkDescriptor>(LinksFound, l => (l.AnchorText ?? string.Empty).Trim(), TopCount);
            DistributionByLinkType = new DistributionBreakdown<string, LinkDescriptor>(LinksFound, l => (l.LinkType ?? EnumLinkType.Anchor).ToString(), TopCount);
            DistributionByFollowNoFollow = new DistributionBreakdown<bool, LinkDescriptor>(LinksFound, l => !l.NoFollow, TopCount);
            DistributionByCanPassPR = new DistributionBreakdown<bool, LinkDescriptor>(LinksFound, l => l.CanPassPR, TopCount);
        }
    }
}
