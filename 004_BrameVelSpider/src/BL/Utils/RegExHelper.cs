using System;
using System.Text.RegularExpressions;

namespace BrameVel.BL.Utils
{
    public static class RegExHelper
    {
        /// <summary>
        /// True when the pattern is a valid regular expression.
        /// </summary>
        public static bool IsRegexPatternValid(string pattern)
        {
            try
            {
                new Regex(pattern ?? string.Empty);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
