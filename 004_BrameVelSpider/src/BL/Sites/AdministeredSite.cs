using System;

namespace BrameVel.BL.Sites
{
    /// <summary>
    /// A site the user administers, verified with a web service until its Expire date.
    /// </summary>
    public class AdministeredSite
    {
        public string BaseUrl { get; set; }

        public DateTime Expire { get; set; }

        public VerifiedWith LastVerifiedWith { get; set; }

        public string Notes { get; set; }

        public bool IsExpired(DateTime now)
        {
            return Expire <= now;
        }

        public bool NotExpired()
        {
            return !IsExpired(DateTime.Now);
        }
    }
}
