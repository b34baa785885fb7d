using System;
using System.Net;

namespace BrameVel.Spider
{
    /// <summary>
    /// The credentials a crawl sends to a site asking for HTTP authentication, and the schemes it
    /// may answer with.
    /// </summary>
    public class HttpAuthParams
    {
        public HttpAuthenticationUsage AuthenticationUsage { get; set; }

        public bool? UseBasicAuth { get; set; }

        public bool? UseDigestAuth { get; set; }

        public bool? UseNegotiate { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The credentials for the site at baseUri, one entry per scheme allowed (Negotiate also
        /// allows NTLM): the user's own when the current user's credentials are asked for, those
        /// given here otherwise. Null when no authentication is used.
        /// </summary>
        public CredentialCache GetCredentialCache(Uri baseUri)
        {
            NetworkCredential credential;
            switch (AuthenticationUsage)
            {
                case HttpAuthenticationUsage.CurrentUser:
                case HttpAuthenticationUsage.UseCurrentLoggedInUserCredentials:
                    credential = CredentialCache.DefaultNetworkCredentials;
                    break;
                case HttpAuthenticationUsage.Specify:
                case HttpAuthenticationUsage.SpecifyCredentials:
                case HttpAuthenticationUsage.SpecificAuth:
                    credential = new NetworkCredential(UserName, Password);
                    break;
                default:
                    return null;
            }
            var prefix = new Uri(baseUri.GetLeftPart(UriPartial.Authority));
            var cache = new CredentialCache();
            if (UseBasicAuth == true)
            {
                cache.Add(prefix, "Basic", credential);
            }
            if (UseDigestAuth == true)
            {
                cache.Add(prefix, "Digest", credential);
            }
            if (UseNegotiate == true)
            {
                cache.Add(prefix, "Negotiate", credential);
                cache.Add(prefix, "NTLM", credential);
            }
            return cache;
        }
    }
}
