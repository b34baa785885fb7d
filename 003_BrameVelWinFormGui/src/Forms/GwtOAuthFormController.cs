using System;
using System.Linq;
using System.Net;
using BrameVel.BL.GWT;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Google sign-in: the view browses Google's sign-in page and hands every address it reaches to
    /// StopIfFound, which keeps the authorization code of the redirect and closes the view. The
    /// static helpers trade the code for tokens kept in AppState.ApiKeys.GscTokens.
    /// </summary>
    public class GwtOAuthFormController : IController
    {
        private readonly IGwtOAuthFormView view;

        public GwtOAuthFormController(IGwtOAuthFormView view)
        {
            this.view = view;
            view.Controller = this;
        }

        public IView View
        {
            get { return view; }
        }

        public string AuthorizationCode { get; set; }

        public void StopIfFound(Uri uri)
        {
            string code = new GwtOAuthRequestBuilder().GetAuthorizationCode(uri);
            if (code == null)
            {
                return;
            }
            AuthorizationCode = code;
            view.Stop();
            view.CloseForm();
        }

        /// <summary>
        /// The selected account; with none, or when forceNewAccount, signs in a new account through
        /// getAuthorizationCode and selects it. Null when the sign-in is cancelled.
        /// </summary>
        public static GscTokenHolder GetGwtAccessToken(object owner, Func<object, string> getAuthorizationCode, bool forceNewAccount)
        {
            ApiKeyHolder apiKeys = TheApp.Instance.AppState.ApiKeys;
            foreach (GscTokenHolder token in apiKeys.GscTokens)
            {
                if (token.Selected && !forceNewAccount)
                {
                    return token;
                }
            }

            string code = getAuthorizationCode(owner);
            if (code == null)
            {
                return null;
            }
            GwtOAuthToken t = new GwtOAuthRequestBuilder().RequestToken(code);
            // An account signed in again keeps its one holder, which takes the new tokens.
            var holder = apiKeys.GscTokens.FirstOrDefault(h => h.EMail == t.EMail);
            if (holder == null)
            {
                holder = new GscTokenHolder { EMail = t.EMail, DisplayName = t.EMail };
                apiKeys.GscTokens.Add(holder);
            }
            holder.AccessToken = t.AccessToken;
            holder.AccessTokenExpires = DateTime.Now.AddSeconds(t.ExpiresIn);
            holder.RefreshToken = t.RefreshToken;
            apiKeys.SetSelectedToken(holder);
            TheApp.Instance.AppState.Save();
            return holder;
        }

        /// <summary>
        /// The account's access token, refreshed first once it has expired.
        /// </summary>
        public static string GetFreshToken(GscTokenHolder token)
        {
            if (DateTime.Now >= token.AccessTokenExpires)
            {
                GwtOAuthToken t;
                try
                {
                    t = new GwtOAuthRequestBuilder().RefreshToken(token.RefreshToken);
                }
                catch (WebException e)
                {
                    throw new ApplicationException(e.Message, e);
                }
                token.AccessToken = t.AccessToken;
                token.AccessTokenExpires = DateTime.Now.AddSeconds(t.ExpiresIn);
                TheApp.Instance.AppState.Save();
            }
            return token.AccessToken;
        }
    }
}
