using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using BrameVel.BL.GWT;

namespace BrameVel.BL.Mozscape
{
    /// <summary>
    /// Fetches Moz's link metrics of a list of URLs in batches (10 URLs a call for a free account,
    /// 50 for a paid one) on a worker thread, filling the given dictionary (keyed by URL) and
    /// raising PercentageChanged after each batch, both on the caller's synchronization context;
    /// then OnSuccess or OnError. StopProcessing ends it after the current batch. Moz is reached at
    /// BaseUrl, read from the "MozApiBaseUrl" setting of the program's app.config.
    /// </summary>
    public class UrlMetricsRequest
    {
        private static readonly Dictionary<string, UrlMetricsResponseRow> cache = new Dictionary<string, UrlMetricsResponseRow>();

        private readonly Dictionary<string, UrlMetricsResponseRow> rows;
        private long cols;
        private List<string> urls = new List<string>();
        private bool paidAccount;
        private bool useCache;
        private IWebProxy proxy;
        private MozCredentials credentials;
        private Action<UrlMetricsResponse> onSuccess;
        private Action<Exception> onError;
        private volatile bool stopped;

        public UrlMetricsRequest(Dictionary<string, UrlMetricsResponseRow> rows)
        {
            this.rows = rows;
        }

        public static string BaseUrl { get; set; } = JsonHttp.Setting("MozApiBaseUrl");

        public event EventHandler<ProgressionEventArgs> PercentageChanged;

        public bool ProcessingStopped
        {
            get { return stopped; }
        }

        public void StopProcessing()
        {
            stopped = true;
        }

        public UrlMetricsRequest AddUrlMetric(UrlMetrics metric)
        {
            cols |= metric.Flag;
            return this;
        }

        public UrlMetricsRequest ForUrls(List<string> urls)
        {
            this.urls = urls;
            return this;
        }

        public UrlMetricsRequest PaidAccount(bool paid)
        {
            paidAccount = paid;
            return this;
        }

        /// <summary>
        /// Takes the metrics of URLs fetched before (by any request of this run) from memory.
        /// </summary>
        public UrlMetricsRequest UseCache(bool use)
        {
            useCache = use;
            return this;
        }

        public UrlMetricsRequest UseProxy(IWebProxy proxy)
        {
            this.proxy = proxy;
            return this;
        }

        public UrlMetricsRequest SetCredentials(MozCredentials credentials)
        {
            this.credentials = credentials;
            return this;
        }

        public UrlMetricsRequest OnSuccess(Action<UrlMetricsResponse> action)
        {
            onSuccess = action;
            return this;
        }

        public UrlMetricsRequest OnError(Action<Exception> action)
        {
            onError = action;
            return this;
        }

        public void GetResponse()
        {
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            new Thread(() =>
            {
                try
                {
                    var found = new Dictionary<string, UrlMetricsResponseRow>();
                    lock (cache)
                    {
                        foreach (string url in urls.Where(u => useCache && cache.ContainsKey(u)))
                        {
                            found[url] = cache[url];
                        }
                    }
                    List<string> toFetch = urls.Where(u => !found.ContainsKey(u)).ToList();
                    Report(context, found, found.Count);
                    int batch = paidAccount ? 50 : 10;
                    for (int i = 0; i < toFetch.Count && !stopped; i += batch)
                    {
                        List<string> batchUrls = toFetch.Skip(i).Take(batch).ToList();
                        List<UrlMetricsResponseRow> answer = Fetch(credentials, proxy, cols, batchUrls);
                        var batchRows = batchUrls.Zip(answer, (u, r) => new KeyValuePair<string, UrlMetricsResponseRow>(u, r)).ToDictionary(p => p.Key, p => p.Value);
                        lock (cache)
                        {
                            foreach (var pair in batchRows)
                            {
                                cache[pair.Key] = pair.Value;
                            }
                        }
                        Report(context, batchRows, found.Count + i + batchUrls.Count);
                    }
                    context.Post(_ => onSuccess?.Invoke(new UrlMetricsResponse()), null);
                }
                catch (Exception exc)
                {
                    context.Post(_ => onError?.Invoke(exc), null);
                }
            }) { IsBackground = true }.Start();
        }

        private void Report(SynchronizationContext context, Dictionary<string, UrlMetricsResponseRow> batchRows, int done)
        {
            context.Send(_ =>
            {
                foreach (var pair in batchRows)
                {
                    rows[pair.Key] = pair.Value;
                }
                PercentageChanged?.Invoke(this, new ProgressionEventArgs(done, urls.Count));
            }, null);
        }

        /// <summary>
        /// One signed URL-metrics call: the access ID, an expiry time five minutes ahead and the
        /// HMAC-SHA1 signature of both made with the secret key; the answer has a row per URL, in
        /// order.
        /// </summary>
        internal static List<UrlMetricsResponseRow> Fetch(MozCredentials credentials, IWebProxy proxy, long cols, IList<string> urls)
        {
            string expires = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 300).ToString();
            string signature;
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(credentials.GetSecretKey() ?? "")))
            {
                signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(credentials.GetAccessID() + "\n" + expires)));
            }
            string url = BaseUrl + "linkscape/url-metrics/?Cols=" + cols + "&AccessID=" + Uri.EscapeDataString(credentials.GetAccessID() ?? "")
                + "&Expires=" + expires + "&Signature=" + Uri.EscapeDataString(signature);
            string body = "[" + string.Join(",", urls.Select(u => HttpUtility.JavaScriptStringEncode(u, true))) + "]";
            return JsonHttp.Send<List<UrlMetricsResponseRow>>(url, proxy, body);
        }
    }
}
