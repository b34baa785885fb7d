using System.Runtime.Serialization;

namespace BrameVel.BL.GWT
{
    /// <summary>
    /// What Google's token call answers: the access token, how many seconds it lasts, and on a
    /// first sign-in the refresh token and the account's e-mail.
    /// </summary>
    [DataContract]
    public class GwtOAuthToken
    {
        [DataMember(Name = "access_token")]
        public string AccessToken { get; set; }

        [DataMember(Name = "expires_in")]
        public int ExpiresIn { get; set; }

        [DataMember(Name = "refresh_token")]
        public string RefreshToken { get; set; }

        [DataMember(Name = "email")]
        public string EMail { get; set; }
    }
}
