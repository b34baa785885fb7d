using System.Linq;
using System.Net;

namespace BrameVel.BL.Links
{
    /// <summary>
    /// Domain names of hosts.
    /// </summary>
    public static class DomainNames
    {
        private static readonly string[] secondLevels = { "co", "com", "org", "net", "gov", "ac", "edu", "ne", "or", "go" };

        /// <summary>
        /// The domain a host is registered under: its last two labels, three under a country's
        /// second level such as co.uk; an IP address as it is.
        /// </summary>
        public static string GetRootDomain(string host)
        {
            IPAddress ip;
            string[] labels = host.ToLowerInvariant().Split('.');
            if (labels.Length <= 2 || IPAddress.TryParse(host, out ip))
            {
                return host.ToLowerInvariant();
            }
            int n = labels[labels.Length - 1].Length == 2 && secondLevels.Contains(labels[labels.Length - 2]) ? 3 : 2;
            return string.Join(".", labels.Skip(labels.Length - n));
        }
    }
}
