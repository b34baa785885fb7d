using System;
using System.Web;

namespace BrameVel.BL.GWT
{
    /// <summary>
    /// Google sign-in (OAuth 2 for installed programs): the address of the sign-in page, the code
    /// read from the address the page sends the browser back to, and the token calls that trade the
    /// code, or later the refresh token, for an access token. Google is reached at
    /// WebmasterToolsService.BaseUrl.
    /// </summary>
    public class GwtOAuthRequestBuilder
    {
        public const string ClientId = "BrameVel.apps.googleusercontent.com";
        public const string Scope = "https://www.googleapis.com/auth/webmasters.readonly email";

        public string RedirectUri
        {
            get { return WebmasterToolsService.BaseUrl + "o/oauth2/approval"; }
        }

        public string GetAuthorizationRequestUri()
        {
            return WebmasterToolsService.BaseUrl + "o/oauth2/auth?response_type=code&client_id=" + Uri.EscapeDataString(ClientId)
                + "&redirect_uri=" + Uri.EscapeDataString(RedirectUri) + "&scope=" + Uri.EscapeDataString(Scope);
        }

        /// <summary>
        /// The authorization code when the address is the redirect carrying one; otherwise null.
        /// </summary>
        public string GetAuthorizationCode(Uri uri)
        {
            if (uri == null || !uri.AbsoluteUri.StartsWith(RedirectUri, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return HttpUtility.ParseQueryString(uri.Query)["code"];
        }

        public GwtOAuthToken RequestToken(string authorizationCode)
        {
            return Token("grant_type=authorization_code&code=" + Uri.EscapeDataString(authorizationCode)
                + "&redirect_uri=" + Uri.EscapeDataString(RedirectUri));
        }

        public GwtOAuthToken RefreshToken(string refreshToken)
        {
            return Token("grant_type=refresh_token&refresh_token=" + Uri.EscapeDataString(refreshToken));
        }

        private static GwtOAuthToken Token(string form)
        {
            return JsonHttp.Send<GwtOAuthToken>(WebmasterToolsService.BaseUrl + "o/oauth2/token", null,
                form + "&client_id=" + Uri.EscapeDataString(ClientId), "application/x-www-form-urlencoded");
        }
    }
}
