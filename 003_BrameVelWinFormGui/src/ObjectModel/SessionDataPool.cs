using System.Collections.Generic;
using System.Linq;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// The sessions' data the open tabs work on: a session's data is computed (or, for a crawl
    /// just ended, taken from the crawl) once and shared by every tab showing it, and dropped when
    /// the last of them closes.
    /// </summary>
    public class SessionDataPool
    {
        private readonly Dictionary<CrawlingSession, SessionData> pool = new Dictionary<CrawlingSession, SessionData>();
        private readonly Dictionary<CrawlingSession, HashSet<object>> clients = new Dictionary<CrawlingSession, HashSet<object>>();

        public static HistoBucketCollection<CrawledPage> CreateHistoBucketCollectionLinkDepth()
        {
            return HistoBuckets.LinkDepth();
        }

        public static HistoBucketCollection<CrawledPage> CreateHistoBucketCollectionDownloadTime()
        {
            return HistoBuckets.DownloadTime();
        }

        /// <summary>
        /// The session's data for the client (a tab's view), computed from the stored pages on the
        /// calling thread when no other tab holds it; the edition limits the pages the views see.
        /// </summary>
        public SessionData GetSessionPages(CrawlingSession session, object client)
        {
            lock (pool)
            {
                SessionData data;
                if (!pool.TryGetValue(session, out data))
                {
                    data = SessionData.Load(session, IocContainer.GetEditionMediator().MaxUrlNumber);
                    Add(session, data);
                }
                clients[session].Add(client);
                return data;
            }
        }

        /// <summary>
        /// New data for a crawl just ended, over the crawl's own page list; the crawl fills in the
        /// rest.
        /// </summary>
        public SessionData AddNewSessionPages(CrawlingSession session, List<CrawledPage> pages, object client)
        {
            lock (pool)
            {
                var data = new SessionData { CrawlSession = session, EditionFilteredPagesList = pages };
                Add(session, data);
                clients[session].Add(client);
                return data;
            }
        }

        public void RemoveClient(object client)
        {
            lock (pool)
            {
                foreach (var session in clients.Keys.ToList())
                {
                    if (clients[session].Remove(client) && clients[session].Count == 0)
                    {
                        clients.Remove(session);
                        pool.Remove(session);
                    }
                }
            }
        }

        private void Add(CrawlingSession session, SessionData data)
        {
            pool[session] = data;
            if (!clients.ContainsKey(session))
                clients[session] = new HashSet<object>();
        }
    }
}
