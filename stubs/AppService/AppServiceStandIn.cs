// Stand-in for the vendor's web service, which these machines can't reach: a small SOAP 1.1 server on
// 127.0.0.1. Licence, subscription, activation-code and trial calls always refuse; the update check
// answers from the release list in releases.xml; feedback, crash info and telemetry are accepted and
// written to the log.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace AppService
{
    public class AppServiceStandIn : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://appservice.example/";

        private readonly HttpListener listener = new HttpListener();
        private readonly string releasesFile;
        private readonly string logFile;

        public AppServiceStandIn(int port, string releasesFile, string logFile)
        {
            this.releasesFile = releasesFile;
            this.logFile = logFile;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XElement reply;
            int status = 200;
            try
            {
                XElement call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                string operation = call.Name.LocalName;
                Log(operation + ": " + call.ToString(SaveOptions.DisableFormatting));
                switch (operation)
                {
                    case "GetLatestUpdate":
                        reply = new XElement(Ns + "GetLatestUpdateResponse", LatestRelease(Value(call, "productCode"), new Version(Value(call, "productVersion"))));
                        break;
                    case "SendMessage":
                    case "SubmitCrashInfo":
                    case "SendAppTelemetry":
                    case "SendSetupTelemetry":
                        reply = new XElement(Ns + (operation + "Response"));
                        break;
                    case "GetSubscription":
                    case "CheckSubscription":
                    case "GetProTrialSubscription":
                    case "GetActivationCode":
                    case "TrackProTrialActivationCodeUse":
                        throw new InvalidOperationException("Refused: licences, subscriptions, activation codes and trials are not available.");
                    default:
                        throw new InvalidOperationException("Unknown operation " + operation + ".");
                }
            }
            catch (Exception ex)
            {
                Log("fault: " + ex.Message);
                status = 500;
                reply = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message));
            }
            XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName), new XElement(Soap + "Body", reply));
            byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string Value(XElement call, string name)
        {
            return call.Elements().First(e => e.Name.LocalName == name).Value;
        }

        /// <summary>
        /// The product's latest release in the list, marked downloadable when it is newer than the
        /// caller's version; no result when the list holds none of the product.
        /// </summary>
        private XElement LatestRelease(string productCode, Version installed)
        {
            XElement release = XDocument.Load(releasesFile).Root.Elements("release")
                .Where(r => (string)r.Attribute("productCode") == productCode)
                .OrderByDescending(r => new Version((string)r.Attribute("version")))
                .FirstOrDefault();
            if (release == null)
            {
                return null;
            }
            Version version = new Version((string)release.Attribute("version"));
            // Members in the order the client's serializer reads them (alphabetical).
            return new XElement(Ns + "GetLatestUpdateResult",
                new XElement(Ns + "DownloadPage", (string)release.Attribute("downloadPage")),
                new XElement(Ns + "IsReleaseDownloadable", version > installed),
                new XElement(Ns + "ProductCode", productCode),
                new XElement(Ns + "ProductVersion", version.ToString()),
                new XElement(Ns + "Timestamp", (string)release.Attribute("timestamp")));
        }

        private void Log(string line)
        {
            line = DateTime.Now.ToString("s") + " " + line;
            Console.WriteLine(line);
            lock (listener)
            {
                File.AppendAllText(logFile, line + Environment.NewLine);
            }
        }
    }
}
