// Stand-in for Moz's URL-metrics API (Mozscape), which these machines can't reach: a small JSON server on
// 127.0.0.1 holding one test account (access ID and secret key). Usage:
//   mono MozApi.exe [port [access-id [secret-key]]]   (port 8734, the program's MozApiBaseUrl; member-test,
//                                                     test-secret)
// A call is signed as Moz asks: Expires (Unix time) and Signature, the base-64 HMAC-SHA1 of
// "AccessID\nExpires" made with the secret key. Another access ID, a wrong signature or an expired call is
// refused with 401. A POST of a JSON list of URLs answers one object per URL, in order: page and domain
// authority, links and external equity links, computed from the address (whatever columns are asked).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace MozApi
{
    public class MozApiStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string accessId;
        private readonly string secretKey;

        public MozApiStandIn(int port, string accessId, string secretKey)
        {
            this.accessId = accessId;
            this.secretKey = secretKey;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8734;
            new MozApiStandIn(port, args.Length > 1 ? args[1] : "member-test", args.Length > 2 ? args[2] : "test-secret").Start();
            Console.WriteLine("Moz API stand-in listening on http://127.0.0.1:" + port + "/");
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
            var json = new JavaScriptSerializer();
            object answer;
            long expires;
            string expected;
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(secretKey)))
            {
                expected = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(accessId + "\n" + request.QueryString["Expires"])));
            }
            if (request.QueryString["AccessID"] != accessId || request.QueryString["Signature"] != expected
                || !long.TryParse(request.QueryString["Expires"], out expires) || expires < DateTimeOffset.UtcNow.ToUnixTimeSeconds())
            {
                context.Response.StatusCode = 401;
                answer = new { status = "401", error_message = "Permission denied." };
            }
            else if (request.Url.AbsolutePath == "/linkscape/url-metrics/" && request.HttpMethod == "POST")
            {
                var urls = json.Deserialize<List<string>>(new StreamReader(request.InputStream).ReadToEnd());
                answer = urls.Select(u =>
                {
                    int seed = u.Aggregate(17, (h, c) => unchecked(h * 31 + c)) & 0x7fffffff;
                    string host = new Uri(u.Contains("://") ? u : "http://" + u).Host;
                    int hostSeed = host.Aggregate(17, (h, c) => unchecked(h * 31 + c)) & 0x7fffffff;
                    return new { uu = u, upa = 1 + seed % 100, pda = 1 + hostSeed % 100, uid = seed % 1000, ueid = seed % 100 };
                });
            }
            else
            {
                context.Response.StatusCode = 404;
                answer = new { status = "404", error_message = "Not found." };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(json.Serialize(answer));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
