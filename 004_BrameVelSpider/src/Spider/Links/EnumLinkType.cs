namespace BrameVel.Spider.Links
{
    /// <summary>
    /// The element or header a link was found in.
    /// </summary>
    public enum EnumLinkType
    {
        /// <summary>An a tag.</summary>
        Anchor,
        /// <summary>An area tag of an image map.</summary>
        Area,
        /// <summary>A frame tag.</summary>
        Frame,
        /// <summary>An iframe tag.</summary>
        IFrame,
        /// <summary>A link tag.</summary>
        Link,
        /// <summary>A meta refresh tag.</summary>
        MetaRefresh,
        /// <summary>The Location header of a redirect.</summary>
        Redirect
    }
}
