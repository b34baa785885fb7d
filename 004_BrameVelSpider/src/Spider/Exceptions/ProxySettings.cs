using System.Net;

namespace BrameVel.Spider.Exceptions
{
    /// <summary>
    /// How the program reaches the web: directly, through the system's proxy, or through the proxy
    /// given here (with its credentials, if any).
    /// </summary>
    public class ProxySettings
    {
        public enum EnumProxyUsage
        {
            NoProxy,
            IESettings,
            Manual
        }

        public EnumProxyUsage ProxyUsage { get; set; }

        public string ProxyAddress { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string DomainName { get; set; }

        /// <summary>
        /// The proxy for a request; null means a direct connection.
        /// </summary>
        public IWebProxy GetProxy()
        {
            switch (ProxyUsage)
            {
                case EnumProxyUsage.IESettings:
                    IWebProxy system = WebRequest.GetSystemWebProxy();
                    system.Credentials = CredentialCache.DefaultCredentials;
                    return system;
                case EnumProxyUsage.Manual:
                    if (string.IsNullOrEmpty(ProxyAddress))
                    {
                        return null;
                    }
                    var proxy = new WebProxy(ProxyAddress);
                    if (!string.IsNullOrEmpty(UserName))
                    {
                        proxy.Credentials = new NetworkCredential(UserName, Password, DomainName);
                    }
                    return proxy;
                default:
                    return null;
            }
        }
    }
}
