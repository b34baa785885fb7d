using System;

namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// A Google account signed in to Search Console: its e-mail, the name the user gives it, whether
    /// it is the account in use, and its tokens (the access token lasts until AccessTokenExpires;
    /// the refresh token gets a new one).
    /// </summary>
    public class GscTokenHolder
    {
        public string EMail { get; set; }
        public string DisplayName { get; set; }
        public bool Selected { get; set; }
        public string AccessToken { get; set; }
        public DateTime AccessTokenExpires { get; set; }
        public string RefreshToken { get; set; }
    }
}
