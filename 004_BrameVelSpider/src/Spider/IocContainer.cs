using StructureMap;

namespace BrameVel.Spider
{
    /// <summary>
    /// The engine's container: which crawler and which bot the program gets.
    /// </summary>
    public static class IocContainer
    {
        private static IContainer container;

        public static void Bootstrap()
        {
            if (container != null)
            {
                return;
            }
            container = new Container(x =>
            {
                x.For<ISiteCrawler>().Use<SiteCrawler>();
                x.For<BotIdentifier>().Use(BotIdentifier.Pigafetta);
            });
        }

        /// <summary>
        /// A new crawler on every call.
        /// </summary>
        public static ISiteCrawler GetSiteCrawler()
        {
            return container.GetInstance<ISiteCrawler>();
        }

        public static BotIdentifier CreateBotIdentifier()
        {
            return container.GetInstance<BotIdentifier>();
        }
    }
}
