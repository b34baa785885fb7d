using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace BrameVel.Spider.Helper
{
    /// <summary>
    /// A description read, in the current UI culture, from the resource with the key in the
    /// strongly typed resource class given (through its static ResourceManager). The key itself
    /// is the description when the resource has no such entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string key;
        private readonly Type resourceType;

        public LocalizedDescriptionAttribute(string key, Type resourceType)
        {
            this.key = key;
            this.resourceType = resourceType;
        }

        public override string Description
        {
            get { return GetResourceManager(resourceType).GetString(key) ?? key; }
        }

        internal static ResourceManager GetResourceManager(Type resourceType)
        {
            var property = resourceType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return property != null ? (ResourceManager)property.GetValue(null, null) : new ResourceManager(resourceType);
        }
    }
}
