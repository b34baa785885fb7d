using System;

namespace BrameVel.BL.XmlSitemaps
{
    /// <summary>
    /// An issue of an XML sitemap, with the sitemap's address.
    /// </summary>
    public class SitemapValidationDescriptor : ValidationDescriptor
    {
        public Uri SitemapUri { get; set; }
    }
}
