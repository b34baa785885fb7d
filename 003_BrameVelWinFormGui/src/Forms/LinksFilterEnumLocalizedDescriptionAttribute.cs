/*
 * Builds a localized description attribute by looking up a resource key derived from a
 * LinksFilterEnum value in the Strings resources.
 */
using System.Linq;
using BrameVel.Spider.Helper;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    public class LinksFilterEnumLocalizedDescriptionAttribute : LocalizedDescriptionAttribute
    {
        /// <summary>
        /// The key is the enum member's name prefixed with "LinksFilterEnum_".
        /// </summary>
        public LinksFilterEnumLocalizedDescriptionAttribute(LinksFilterEnum filter)
            : base(string.Concat("LinksFilterEnum_", filter.ToString()), typeof(Strings))
        {
        }
    }
}
