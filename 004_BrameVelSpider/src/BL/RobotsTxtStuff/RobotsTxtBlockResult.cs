using System;
using System.Collections.Generic;
using BrameVel.Spider;
using BrameVel.Spider.RobotsTxt;

namespace BrameVel.BL.RobotsTxtStuff
{
    /// <summary>
    /// Whether the robots.txt of its host lets a URL be crawled, and the directive that decided it.
    /// </summary>
    public class RobotsTxtBlockResult
    {
        public string AbsoluteUrl { get; set; }

        public bool Allowed { get; set; }

        public PathDirectiveItem BlockingDirective { get; set; }

        /// <summary>
        /// Checks a URL against the robots.txt of its host found in bots (keyed by scheme and
        /// authority); a URL whose host has none is allowed. Null for a null URL.
        /// </summary>
        public static RobotsTxtBlockResult Check(Dictionary<string, IRobotsTxt> bots, Uri url)
        {
            if (url == null)
            {
                return null;
            }

            var result = new RobotsTxtBlockResult { AbsoluteUrl = url.AbsoluteUri, Allowed = true };
            IRobotsTxt bot;
            if (bots != null && bots.TryGetValue(url.GetLeftPart(UriPartial.Authority), out bot))
            {
                PathDirectiveItem directive = null;
                result.Allowed = bot.IsUrlAllowed(url, ref directive, null);
                result.BlockingDirective = result.Allowed ? null : directive;
            }

            return result;
        }
    }
}
