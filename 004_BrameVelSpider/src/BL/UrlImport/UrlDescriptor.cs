using System;

namespace BrameVel.BL.UrlImport
{
    /// <summary>
    /// One URL of an imported list.
    /// </summary>
    public class UrlDescriptor
    {
        public UrlDescriptor(Uri url)
        {
            Url = url;
        }

        public Uri Url { get; private set; }

        public string FullString
        {
            get { return Url.AbsoluteUri; }
        }
    }
}
