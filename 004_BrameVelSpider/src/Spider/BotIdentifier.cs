using System.Collections.Generic;

namespace BrameVel.Spider
{
    /// <summary>
    /// A crawler the program can pass itself off as: its name for the user, the token robots.txt
    /// groups and robots meta tags address it by (BotAgent), and the User-Agent header it sends.
    /// </summary>
    public class BotIdentifier
    {
        /// <summary>
        /// The program's own crawler, the default.
        /// </summary>
        public static readonly BotIdentifier Pigafetta = new BotIdentifier("Pigafetta", "Pigafetta", "Mozilla/5.0 (compatible; Pigafetta/1.0)");

        private static readonly BotIdentifier[] knownBots =
        {
            Pigafetta,
            new BotIdentifier("Googlebot", "Googlebot", "Mozilla/5.0 (compatible; Googlebot/2.1; +http://www.google.com/bot.html)"),
            new BotIdentifier("Googlebot Smartphone", "Googlebot", "Mozilla/5.0 (Linux; Android 6.0.1; Nexus 5X Build/MMB29P) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/41.0.2272.96 Mobile Safari/537.36 (compatible; Googlebot/2.1; +http://www.google.com/bot.html)"),
            new BotIdentifier("Bingbot", "bingbot", "Mozilla/5.0 (compatible; bingbot/2.0; +http://www.bing.com/bingbot.htm)")
        };

        internal BotIdentifier(string friendlyName, string botAgent, string userAgent)
        {
            FriendlyName = friendlyName;
            BotAgent = botAgent;
            UserAgent = userAgent;
        }

        /// <summary>
        /// The bots the user can choose from; the same instances on every call.
        /// </summary>
        public static List<BotIdentifier> KnownBots
        {
            get { return new List<BotIdentifier>(knownBots); }
        }

        public string FriendlyName { get; private set; }

        public string BotAgent { get; private set; }

        public string UserAgent { get; private set; }
    }
}
