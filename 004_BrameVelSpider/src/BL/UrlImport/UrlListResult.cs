using System.Collections.Generic;

namespace BrameVel.BL.UrlImport
{
    /// <summary>
    /// The URLs an import read, each once, and how many repeats it dropped.
    /// </summary>
    public class UrlListResult
    {
        public UrlListResult(List<UrlDescriptor> urlList, int discardedDupes)
        {
            UrlList = urlList;
            DiscardedDupes = discardedDupes;
        }

        public List<UrlDescriptor> UrlList { get; private set; }

        public int DiscardedDupes { get; private set; }
    }
}
