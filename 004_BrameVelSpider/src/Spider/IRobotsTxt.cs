using System;
using System.Collections.Generic;
using System.Net;
using BrameVel.Spider.RobotsTxt;

namespace BrameVel.Spider
{
    /// <summary>
    /// The robots.txt file of a host (UriLeftPart) as fetched, with the rules it sets for a bot.
    /// </summary>
    public interface IRobotsTxt
    {
        string UriLeftPart { get; }

        HttpStatusCode StatusCode { get; }

        DateTime FetchDate { get; }

        string OriginalText { get; }

        /// <summary>
        /// Whether the bot may fetch url. directive receives the rule that decided (an Allow rule
        /// too), or stays null when none did. A path matching one of additionalDisallowPaths is
        /// disallowed before the file's rules are looked at.
        /// </summary>
        bool IsUrlAllowed(Uri url, ref PathDirectiveItem directive, IEnumerable<string> additionalDisallowPaths);
    }
}
