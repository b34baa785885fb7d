using System;
using System.Text.RegularExpressions;

namespace BrameVel.Spider.RobotsTxt
{
    /// <summary>
    /// An Allow or Disallow rule of a robots.txt file and the line it was read from (LineNumber
    /// from 1; 0 for a path the crawl itself disallows).
    /// </summary>
    public class PathDirectiveItem
    {
        public int LineNumber { get; set; }

        public string LineText { get; set; }

        public bool Allow { get; set; }

        /// <summary>
        /// The rule's path pattern: a prefix of the paths it matches, where * stands for any
        /// characters and a final $ for the end of the path.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// True when the pattern matches the path and query (both compared percent-decoded).
        /// </summary>
        public static bool Matches(string pattern, string pathAndQuery)
        {
            string regex = "^" + Regex.Escape(Uri.UnescapeDataString(pattern)).Replace(@"\*", ".*");
            if (regex.EndsWith(@"\$", StringComparison.Ordinal))
            {
                regex = regex.Substring(0, regex.Length - 2) + "$";
            }
            return Regex.IsMatch(Uri.UnescapeDataString(pathAndQuery), regex);
        }
    }
}
