using System.Globalization;

namespace BrameVel.WinFormGui.Helpers
{
    public static class SizeHelper
    {
        /// <summary>
        /// A size in bytes as people read it: "512 bytes", "1.5 KB", "2.3 MB".
        /// </summary>
        public static string GetBeatifiedSizeText(long bytes)
        {
            if (bytes < 1024)
                return string.Format(CultureInfo.CurrentCulture, "{0} bytes", bytes);
            if (bytes < 1024 * 1024)
                return string.Format(CultureInfo.CurrentCulture, "{0:0.#} KB", bytes / 1024.0);
            return string.Format(CultureInfo.CurrentCulture, "{0:0.#} MB", bytes / (1024.0 * 1024.0));
        }
    }
}
