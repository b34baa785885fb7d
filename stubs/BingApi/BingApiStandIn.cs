// Stand-in for the Bing Webmaster Tools API (its JSON endpoints), which these machines can't reach: a
// small server on 127.0.0.1 holding one test account, its API key and its verified sites. Usage:
//   mono BingApi.exe [port [api-key [site ...]]]   (port 8733, the program's BingApiBaseUrl; key
//                                                  test-api-key; site http://localhost/)
// GetUserSites lists the sites; GetPageStats answers a row a week for the last 26 weeks for the site asked
// about (its home page; none for another site), with figures computed from the address and the week. A
// call with another API key is refused with 401.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace BingApi
{
    public class BingApiStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string apiKey;
        private readonly string[] sites;

        public BingApiStandIn(int port, string apiKey, params string[] sites)
        {
            this.apiKey = apiKey;
            this.sites = sites;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8733;
            string key = args.Length > 1 ? args[1] : "test-api-key";
            new BingApiStandIn(port, key, args.Length > 2 ? args.Skip(2).ToArray() : new[] { "http://localhost/" }).Start();
            Console.WriteLine("Bing Webmaster API stand-in listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Answer(context));
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            object answer;
            if (request.QueryString["apikey"] != apiKey)
            {
                context.Response.StatusCode = 401;
                answer = new { ErrorCode = 3, Message = "InvalidApiKey" };
            }
            else if (request.Url.AbsolutePath.EndsWith("/GetUserSites"))
            {
                answer = new { d = sites.Select(s => new { Url = s, IsVerified = true }) };
            }
            else if (request.Url.AbsolutePath.EndsWith("/GetPageStats"))
            {
                string site = request.QueryString["siteUrl"];
                answer = new
                {
                    d = Enumerable.Range(0, sites.Contains(site) ? 26 : 0).Select(week =>
                    {
                        DateTime date = DateTime.UtcNow.Date.AddDays(-7 * week);
                        int seed = (site + date.ToString("yyyyMMdd")).Aggregate(17, (h, c) => unchecked(h * 31 + c)) & 0x7fffffff;
                        int impressions = 20 + seed % 200;
                        return new { Query = site, Date = date, Clicks = impressions * (seed % 15) / 100, Impressions = impressions, AvgClickPosition = 1 + seed % 50 / 10.0, AvgImpressionPosition = 1 + seed % 150 / 10.0 };
                    })
                };
            }
            else
            {
                context.Response.StatusCode = 404;
                answer = new { Message = "Unknown method" };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(answer));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
