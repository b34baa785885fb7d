using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using BrameVel.BL.GWT;

namespace BrameVel.BL.BWT
{
    /// <summary>
    /// Client of the Bing Webmaster Tools API (JSON) for one API key: the verified sites of the
    /// account and the traffic of a site's pages. The service's address is BaseUrl, read from the
    /// "BingApiBaseUrl" setting of the program's app.config.
    /// </summary>
    public class BingWebmasterService
    {
        private readonly string apiKey;

        public BingWebmasterService(string apiKey)
        {
            this.apiKey = apiKey;
        }

        public static string BaseUrl { get; set; } = JsonHttp.Setting("BingApiBaseUrl");

        public IWebProxy Proxy { get; set; }

        public List<string> GetVerifiedSites()
        {
            return Call<Site>("GetUserSites?").Where(s => s.IsVerified).Select(s => s.Url).ToList();
        }

        /// <summary>
        /// The site's pages that had traffic between the criteria's dates, keyed by page address;
        /// the service's rows (one per page and date) are added up per page.
        /// </summary>
        public Dictionary<string, PageTrafficInfo> GetPageStats(SearchTrafficCriteria criteria)
        {
            return Call<PageStats>("GetPageStats?siteUrl=" + Uri.EscapeDataString(criteria.Site) + "&")
                .Where(r => r.Date.Date >= criteria.StartDate.Date && r.Date.Date <= criteria.EndDate.Date)
                .GroupBy(r => r.Query)
                .ToDictionary(g => g.Key, g =>
                {
                    double clicks = g.Sum(r => r.Clicks), impressions = g.Sum(r => r.Impressions);
                    return new PageTrafficInfo
                    {
                        Clicks = clicks,
                        Impressions = impressions,
                        CTR = impressions > 0 ? clicks / impressions : (double?)null,
                        AvgClickPosition = clicks > 0 ? g.Sum(r => r.AvgClickPosition * r.Clicks) / clicks : (double?)null,
                        AvgImpressionPosition = impressions > 0 ? g.Sum(r => r.AvgImpressionPosition * r.Impressions) / impressions : (double?)null
                    };
                }, StringComparer.InvariantCulture);
        }

        private List<T> Call<T>(string methodAndQuery)
        {
            string url = BaseUrl + "webmaster/api.svc/json/" + methodAndQuery + "apikey=" + Uri.EscapeDataString(apiKey);
            return JsonHttp.Send<Answer<T>>(url, Proxy).D ?? new List<T>();
        }

        [DataContract]
        internal class Answer<T>
        {
            [DataMember(Name = "d")]
            public List<T> D { get; set; }
        }

        [DataContract]
        internal class Site
        {
            [DataMember]
            public string Url { get; set; }

            [DataMember]
            public bool IsVerified { get; set; }
        }

        [DataContract]
        internal class PageStats
        {
            [DataMember]
            public string Query { get; set; }

            [DataMember]
            public DateTime Date { get; set; }

            [DataMember]
            public long Clicks { get; set; }

            [DataMember]
            public long Impressions { get; set; }

            [DataMember]
            public double AvgClickPosition { get; set; }

            [DataMember]
            public double AvgImpressionPosition { get; set; }
        }
    }
}
