using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// The sites the user administers: only those whose verification has not expired count, read
    /// afresh from the saved state on every call.
    /// </summary>
    public static class AdmSiteHelper
    {
        public static bool IsAdmSite(Uri uri)
        {
            return GetDoubleCheckedAdmHosts().Contains(uri.Host, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The hosts of the administered sites still verified.
        /// </summary>
        public static List<string> GetDoubleCheckedAdmHosts()
        {
            var hosts = new List<string>();
            foreach (var site in TheApp.Instance.AppState.AdministeredSites ?? new BL.Sites.AdministeredSite[0])
            {
                Uri uri;
                if (site.NotExpired() && Uri.TryCreate(site.BaseUrl, UriKind.Absolute, out uri))
                {
                    hosts.Add(uri.Host);
                }
            }
            return hosts;
        }
    }
}
