/*
 * Sends Search Console requests through JsonHttp.Send, each with the token from
 * SetAuthenticationToken as a bearer header and through Proxy. GetSites lists the account's sites,
 * and GetSearchAnalyticsData turns a SearchAnalyticsCriteria into a page-grouped query. Call
 * SetAuthenticationToken first: until then the token is null and no Authorization header is sent.
 * A missing list in either answer becomes an empty one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Web;

namespace BrameVel.BL.GWT
{
    /// <summary>
    /// Client of the Search Console API for a signed-in account (its access token): the account's
    /// sites and search-analytics queries. The service's address is BaseUrl, read from the
    /// "GoogleApiBaseUrl" setting of the program's app.config.
    /// </summary>
    public class WebmasterToolsService
    {
        private string accessToken;

        /// <summary>
        /// Read from configuration once, when the type is first used, and shared with
        /// GwtOAuthRequestBuilder; it must end with a slash for the appended paths to join.
        /// </summary>
        public static string BaseUrl { get; set; } = JsonHttp.Setting("GoogleApiBaseUrl");

        public IWebProxy Proxy { get; set; }

        public void SetAuthenticationToken(string token)
        {
            accessToken = token;
        }

        public List<GSite> GetSites()
        {
            return JsonHttp.Send<SitesAnswer>(BaseUrl + "webmasters/v3/sites", Proxy, bearerToken: accessToken).Sites ?? new List<GSite>();
        }

        /// <summary>
        /// The rows StartRow to StartRow + RowLimit of the query, one per page; empty when the
        /// service has no (more) data.
        /// </summary>
        public List<SearchAnalyticsRow> GetSearchAnalyticsData(SearchAnalyticsCriteria criteria)
        {
            // Drops the grid's blank last row and filters with no expression; the dimension name
            // is lower-cased ("page") and the operator keeps its enum name ("notContains").
            var filters = criteria.Filters.Where(f => !f.IsNewRow && !string.IsNullOrEmpty(f.Expression))
                .Select(f => Filter(f.Dimension.ToString().ToLowerInvariant(), f.Operator.ToString(), f.Expression)).ToList();
            if (criteria.Device != SearchAnalyticsCriteria.EnumDevice.All)
            {
                filters.Add(Filter("device", "equals", criteria.Device.ToString().ToUpperInvariant()));
            }
            if (criteria.Country != null)
            {
                filters.Add(Filter("country", "equals", criteria.Country.Alpha3Code.ToLowerInvariant()));
            }
            // Doubled braces are literal ones for Format. With no filters the body holds
            // "filters":[].
            string body = string.Format(CultureInfo.InvariantCulture,
                "{{\"startDate\":\"{0:yyyy-MM-dd}\",\"endDate\":\"{1:yyyy-MM-dd}\",\"dimensions\":[\"page\"],\"searchType\":\"{2}\","
                + "\"dimensionFilterGroups\":[{{\"groupType\":\"and\",\"filters\":[{3}]}}],\"startRow\":{4},\"rowLimit\":{5}}}",
                criteria.StartDate, criteria.EndDate, criteria.SearchType.ToString().ToLowerInvariant(), string.Join(",", filters),
                criteria.StartRow, criteria.RowLimit);
            string url = BaseUrl + "webmasters/v3/sites/" + Uri.EscapeDataString(criteria.SiteUrl) + "/searchAnalytics/query";
            return JsonHttp.Send<QueryAnswer>(url, Proxy, body, bearerToken: accessToken).Rows ?? new List<SearchAnalyticsRow>();
        }

        private static string Filter(string dimension, string @operator, string expression)
        {
            // Only the expression is free text, so only it is encoded; passing true makes
            // JavaScriptStringEncode add the surrounding quotes.
            return "{\"dimension\":\"" + dimension + "\",\"operator\":\"" + @operator + "\",\"expression\":"
                + HttpUtility.JavaScriptStringEncode(expression, true) + "}";
        }

        [DataContract]
        internal class SitesAnswer
        {
            [DataMember(Name = "siteEntry")]
            public List<GSite> Sites { get; set; }
        }

        [DataContract]
        internal class QueryAnswer
        {
            [DataMember(Name = "rows")]
            public List<SearchAnalyticsRow> Rows { get; set; }
        }
    }
}
