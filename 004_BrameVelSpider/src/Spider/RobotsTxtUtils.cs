using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider
{
    /// <summary>
    /// The robots.txt files stored with the sessions, read again for a bot.
    /// </summary>
    public static class RobotsTxtUtils
    {
        /// <summary>
        /// A robots.txt for the bot with no rules yet.
        /// </summary>
        public static IRobotsTxt GetRobotsTxt(BotIdentifier botIdentifier)
        {
            return new RobotsTxtFile(botIdentifier);
        }

        /// <summary>
        /// The stored robots.txt page read into the one create gives (from GetRobotsTxt).
        /// </summary>
        public static IRobotsTxt CreateRobotsTxt(Func<IRobotsTxt> create, CrawledPage page)
        {
            var file = (RobotsTxtFile)create();
            file.Load(page, page.Session != null && page.Session.TreatRobotsTxt4xxAs404);
            return file;
        }

        /// <summary>
        /// The session's robots.txt pages (they load with the session from the storage), each read
        /// as create's robots.txt.
        /// </summary>
        public static List<IRobotsTxt> GetSessionRobotsTxtList(DBBuilder dbBuilder, CrawlingSession session, Func<IRobotsTxt> create)
        {
            return session.Pages.Where(p => p.PageType == EnumPageType.Robots).Select(p => CreateRobotsTxt(create, p)).ToList();
        }
    }
}
