using System.Runtime.Serialization;

namespace BrameVel.BL.GWT
{
    /// <summary>
    /// A site (property) of a Search Console account, and the account's permission on it
    /// ("siteOwner", "siteFullUser", "siteRestrictedUser" or "siteUnverifiedUser").
    /// </summary>
    [DataContract]
    public class GSite
    {
        [DataMember(Name = "siteUrl")]
        public string SiteUrl { get; set; }

        [DataMember(Name = "permissionLevel")]
        public string PermissionLevel { get; set; }
    }
}
