/*
 * Turns one fetched robots.txt answer into allow and deny decisions for one bot. Load must run
 * first: a 2xx answer is parsed into groups of User-agent lines and their rules, and only the
 * groups that name the bot, or else the * groups, are kept, their rules merged into one list and
 * their Crawl-delay reduced to the largest. Any other answer sets FullAccess instead and leaves
 * the list empty. IsUrlAllowed then checks the extra paths, the robots.txt path, FullAccess and,
 * last, the longest matching rule. An instance that is never loaded has no rules and a null
 * FullAccess, so it allows every path except the extra ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.RobotsTxt;

namespace BrameVel.Spider
{
    /// <summary>
    /// A robots.txt file read for one bot: the rules and Crawl-delay of the groups naming the bot's
    /// token, or of the * groups when none does. A file that could not be read as rules gives full
    /// access (FullAccess true) or none (false), as its status code says.
    /// </summary>
    internal class RobotsTxtFile : IRobotsTxt
    {
        /// <summary>
        /// Only its BotAgent is used, to pick the groups in Parse.
        /// </summary>
        private readonly BotIdentifier bot;
        /// <summary>
        /// Holds the chosen groups' rules one group after another; IsUrlAllowed scans all of them,
        /// so list order never decides between two matches.
        /// </summary>
        private readonly List<PathDirectiveItem> rules = new List<PathDirectiveItem>();

        internal RobotsTxtFile(BotIdentifier bot)
        {
            this.bot = bot;
        }

        public string UriLeftPart { get; private set; }

        public HttpStatusCode StatusCode { get; private set; }

        public DateTime FetchDate { get; private set; }

        public string OriginalText { get; private set; }

        /// <summary>
        /// Stays null after a 2xx answer, so the rules decide; once set, its value answers for
        /// every path except the extra disallowed paths and /robots.txt.
        /// </summary>
        internal bool? FullAccess { get; set; }

        /// <summary>
        /// In seconds.
        /// </summary>
        internal double? CrawlDelay { get; private set; }

        /// <summary>
        /// Reads the fetched file: a 2xx answer gives its rules; 404 and 410 (any 4xx when
        /// treat4xxAs404) give full access; any other answer, or none, gives no access.
        /// </summary>
        internal void Load(CrawledPage page, bool treat4xxAs404)
        {
            UriLeftPart = page.UriLeftPart;
            StatusCode = page.StatusCode;
            FetchDate = page.FetchDate;
            // The leading byte-order mark is dropped so that the first key parses as "user-agent"
            // and not as that mark followed by the key.
            OriginalText = page.Content == null ? null : Encoding.UTF8.GetString(page.Content).TrimStart('\uFEFF');
            int code = (int)StatusCode;
            if (code >= 200 && code < 300)
            {
                Parse(OriginalText ?? string.Empty);
            }
            else
            {
                // For example, a 403 gives false (no access) unless treat4xxAs404 is set, and then
                // true; a 500 or a 3xx always gives false.
                FullAccess = code == 404 || code == 410 || (code >= 400 && code < 500 && treat4xxAs404);
            }
        }

        public bool IsUrlAllowed(Uri url, ref PathDirectiveItem directive, IEnumerable<string> additionalDisallowPaths)
        {
            string path = url.PathAndQuery;
            // These are checked before anything else, so they block even under FullAccess true and
            // even the /robots.txt path; the directive made for them has no line number.
            foreach (string extra in additionalDisallowPaths ?? Enumerable.Empty<string>())
            {
                if (PathDirectiveItem.Matches(extra, path))
                {
                    directive = new PathDirectiveItem { LineText = "Disallow: " + extra, Path = extra };
                    return false;
                }
            }
            // Only the extra paths above can block the file itself.
            if (path == "/robots.txt")
            {
                return true;
            }
            if (FullAccess.HasValue)
            {
                return FullAccess.Value;
            }
            PathDirectiveItem best = null;
            foreach (var rule in rules)
            {
                // The longest matching path wins, and Allow wins a tie: for "/p/x", "Allow: /p"
                // beats "Disallow: /p", while "Disallow: /p" beats "Allow: /".
                if (PathDirectiveItem.Matches(rule.Path, path)
                    && (best == null || rule.Path.Length > best.Path.Length || (rule.Path.Length == best.Path.Length && rule.Allow)))
                {
                    best = rule;
                }
            }
            directive = best;
            // With no matching rule the path is allowed and directive is set to null.
            return best == null || best.Allow;
        }

        private void Parse(string text)
        {
            var groups = new List<Group>();
            Group group = null;
            bool lastWasAgent = false;
            // Lines are split on '\n' only; the Trim below removes a trailing '\r', so CRLF files
            // read the same.
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                // Everything after the first '#' is a comment and is dropped before the key is
                // looked for.
                string line = lines[i].Split('#')[0].Trim();
                int colon = line.IndexOf(':');
                // Blank lines and lines without a colon are skipped without clearing lastWasAgent,
                // so a blank line between two User-agent lines keeps them in one group.
                if (colon < 0)
                {
                    continue;
                }
                string key = line.Substring(0, colon).Trim().ToLowerInvariant();
                string value = line.Substring(colon + 1).Trim();
                if (key == "user-agent")
                {
                    // Consecutive User-agent lines share one group; a User-agent line after any
                    // other keyed line starts a new group.
                    if (group == null || !lastWasAgent)
                    {
                        group = new Group();
                        groups.Add(group);
                    }
                    group.Agents.Add(value);
                    lastWasAgent = true;
                    continue;
                }
                // Any other keyed line, even one with an unknown key such as Sitemap, ends the run
                // of User-agent lines.
                lastWasAgent = false;
                double delay;
                // Directives that come before the first User-agent line belong to no group and are
                // ignored.
                if (group == null)
                {
                    continue;
                }
                // An empty value adds no rule, so a bare "Disallow:" allows everything.
                if ((key == "allow" || key == "disallow") && value.Length > 0)
                {
                    // LineNumber is 1-based, and LineText keeps the whole trimmed line, comment
                    // included.
                    group.Rules.Add(new PathDirectiveItem { LineNumber = i + 1, LineText = lines[i].Trim(), Allow = key == "allow", Path = value });
                }
                else if (key == "crawl-delay" && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out delay))
                {
                    // A value that does not parse is ignored; a later Crawl-delay in the same
                    // group replaces an earlier one.
                    group.CrawlDelay = delay;
                }
            }
            // The bot's token must equal the whole User-agent value, ignoring case; a value that
            // only contains the token does not match.
            var mine = groups.Where(g => g.Agents.Any(a => string.Equals(a, bot.BotAgent, StringComparison.OrdinalIgnoreCase))).ToList();
            if (mine.Count == 0)
            {
                mine = groups.Where(g => g.Agents.Contains("*")).ToList();
            }
            rules.AddRange(mine.SelectMany(g => g.Rules));
            // Max over nullable values skips the nulls: matched groups with delays 2, none and 5
            // give 5, and no matched group or no delay at all gives null.
            CrawlDelay = mine.Max(g => g.CrawlDelay);
        }

        private class Group
        {
            internal readonly List<string> Agents = new List<string>();
            internal readonly List<PathDirectiveItem> Rules = new List<PathDirectiveItem>();
            internal double? CrawlDelay;
        }
    }
}
