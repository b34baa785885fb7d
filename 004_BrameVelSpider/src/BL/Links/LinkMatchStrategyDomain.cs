using System;

namespace BrameVel.BL.Links
{
    /// <summary>
    /// Matches the addresses on a domain or its subdomains (a leading "www." of the domain aside).
    /// </summary>
    public class LinkMatchStrategyDomain
    {
        private readonly string domain;

        public LinkMatchStrategyDomain(Uri url)
        {
            string host = url.Host.ToLowerInvariant();
            domain = host.StartsWith("www.", StringComparison.Ordinal) ? host.Substring(4) : host;
        }

        public virtual bool Matches(Uri url)
        {
            string host = url.Host.ToLowerInvariant();
            return host == domain || host.EndsWith("." + domain, StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// Matches the addresses outside the domain and its subdomains.
    /// </summary>
    public class LinkMatchStrategyExcludeDomain : LinkMatchStrategyDomain
    {
        public LinkMatchStrategyExcludeDomain(Uri url)
            : base(url)
        {
        }

        public override bool Matches(Uri url)
        {
            return !base.Matches(url);
        }
    }
}
