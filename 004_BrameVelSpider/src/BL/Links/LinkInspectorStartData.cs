using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.Links
{
    /// <summary>
    /// What a links inspector tab opens with: the session and, when it is to start on its own,
    /// the search to run.
    /// </summary>
    public class LinkInspectorStartData
    {
        public LinkInspectorStartData()
        {
        }

        public LinkInspectorStartData(CrawlingSession session, LinkFinderParams options)
        {
            Session = session;
            Options = options;
        }

        public CrawlingSession Session { get; private set; }

        public LinkFinderParams Options { get; private set; }
    }
}
