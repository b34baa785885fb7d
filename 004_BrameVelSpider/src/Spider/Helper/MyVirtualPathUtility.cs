using System.Linq;

namespace BrameVel.Spider.Helper
{
    public static class MyVirtualPathUtility
    {
        /// <summary>
        /// A file extension with or without its leading dot, e.g. "pdf" or ".pdf": letters, digits,
        /// '-' and '_' only.
        /// </summary>
        public static bool IsValidFileExtension(string extension)
        {
            string name = extension.StartsWith(".") ? extension.Substring(1) : extension;
            return name.Length > 0 && name.All(c => char.IsLetterOrDigit(c) || c == '-' || c == '_');
        }
    }
}
