using System;
using System.ComponentModel;

namespace BrameVel.Spider.Helper
{
    /// <summary>
    /// A display name read from LocStrings, in the current UI culture; the key itself when
    /// LocStrings has no such entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string key;

        public LocalizedDisplayNameAttribute(string key)
        {
            this.key = key;
        }

        public override string DisplayName
        {
            get { return LocStrings.ResourceManager.GetString(key) ?? key; }
        }
    }
}
