namespace BrameVel.BL.Links
{
    /// <summary>
    /// How the links inspector compares a link's address with the address to match. The last four
    /// names are other names of the first ones, under which some views ask for them.
    /// </summary>
    public enum EnumMatchType
    {
        /// <summary>The link's host is the domain or one of its subdomains.</summary>
        ContainingDomain,
        /// <summary>The link's host is the domain itself.</summary>
        Domain,
        /// <summary>The link's address (host, path and query) contains the address.</summary>
        UrlPartial,
        /// <summary>The link's address is the address, fragment aside.</summary>
        UrlExact,
        /// <summary>The link's host is neither the domain nor one of its subdomains.</summary>
        ExcludingDomain,
        /// <summary>The link's host is not the domain itself.</summary>
        ExcludinglDomain,
        PartialMatch = UrlPartial,
        PathStartsWithMatch = UrlPartial,
        ExactMatch = UrlExact,
        AnyButNotTheseDoms = ExcludingDomain
    }
}
