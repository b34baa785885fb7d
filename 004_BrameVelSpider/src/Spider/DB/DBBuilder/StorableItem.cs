using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider.DB.DBBuilder
{
    /// <summary>
    /// A session handed to the storage, with what to do with it.
    /// </summary>
    public class StorableItem
    {
        public enum StoreOp
        {
            /// <summary>Add the session to the project.</summary>
            INSERT,
            /// <summary>Write again a session already in the project (its pages included).</summary>
            UPDATE
        }

        public StorableItem(CrawlingSession session, StoreOp op)
        {
            Session = session;
            Op = op;
        }

        public CrawlingSession Session { get; private set; }

        public StoreOp Op { get; private set; }
    }
}
