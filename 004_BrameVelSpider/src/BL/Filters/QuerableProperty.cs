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
        CanonicalUrl
    }
}
