using System;

namespace BrameVel.WinFormGui.Helpers
{
    public static class LinkHelper
    {
        /// <summary>
        /// The domain a crawl is recorded under: the start address's host, e.g. "www.example.com".
        /// </summary>
        public static string GetDomainFromUri(Uri uri)
        {
            return uri.Host;
        }
    }
}
