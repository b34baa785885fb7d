namespace BrameVel.BL.Filters
{
    /// <summary>
    /// The page properties a custom filter can test.
    /// </summary>
    public enum QuerableProperty
    {
        Url,
        Path,
        Title,
        MetaDescription,
        MetaKeywords,
        FirstH1,
        H1Nr,
        StatusCode,
        ContentType,
        CrawlingDepth,
        FetchTimeMS,
        Bytes,
        CanonicalUrl,
        /// <summary>The absolute URLs the page links to, without fragment.</summary>
        OutgoingLink,
        /// <summary>The page's HTML source.</summary>
        HtmlSource,
        /// <summary>The text of the page's body, without tags, scripts and styles.</summary>
        PlainText
    }
}
