using System.Collections.Generic;
using BrameVel.BL.BWT;
using BrameVel.Spider.Exceptions;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// Reads a site's per-page search traffic from Bing Webmaster Tools through the user's proxy.
    /// </summary>
    public static class PageStatsHelper
    {
        public static Dictionary<string, PageTrafficInfo> GetPageStatsList(string apiKey, ProxySettings proxySettings, SearchTrafficCriteria criteria)
        {
            return new BingWebmasterService(apiKey) { Proxy = proxySettings == null ? null : proxySettings.GetProxy() }.GetPageStats(criteria);
        }
    }
}
