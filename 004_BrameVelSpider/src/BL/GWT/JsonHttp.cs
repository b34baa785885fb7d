using System.Configuration;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;

namespace BrameVel.BL.GWT
{
    /// <summary>
    /// The HTTP calls of the outside-service clients: a GET, or a POST of the given body, whose JSON
    /// answer is read into T. A refusal (401, 403...) comes out as the WebException of the call.
    /// </summary>
    internal static class JsonHttp
    {
        /// <summary>
        /// A setting of the program's app.config (the base address of a service).
        /// </summary>
        public static string Setting(string key)
        {
            return ConfigurationSettings.AppSettings[key];
        }

        public static T Send<T>(string url, IWebProxy proxy, string body = null, string contentType = "application/json", string bearerToken = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Proxy = proxy;
            if (bearerToken != null)
            {
                request.Headers[HttpRequestHeader.Authorization] = "Bearer " + bearerToken;
            }
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                request.Method = "POST";
                request.ContentType = contentType;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
