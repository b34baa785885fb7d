using System;
using BrameVel.Spider.DB.CrawlRuntimeAlgo;

namespace BrameVel.Spider.DB.Entities
{
    public partial class CrawledPage
    {
        /// <summary>
        /// Raised on the reading thread for each page a session's data is computed from.
        /// </summary>
        public static event EventHandler<ItemEventArgs<ProgressiveDescriptor>> ProgNrCreated;

        internal static void OnProgNrCreated(ProgressiveDescriptor descriptor)
        {
            var handler = ProgNrCreated;
            if (handler != null) handler(null, new ItemEventArgs<ProgressiveDescriptor>(descriptor));
        }
    }
}
