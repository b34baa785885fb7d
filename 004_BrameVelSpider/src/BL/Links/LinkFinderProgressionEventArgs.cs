namespace BrameVel.BL.Links
{
    /// <summary>
    /// Progress of a link search: pages done, with the links inspected and found so far.
    /// </summary>
    public class LinkFinderProgressionEventArgs : ProgressionEventArgs
    {
        public LinkFinderProgressionEventArgs(int current, int total, int inspectedLinksCount, int linksFoundCount)
            : base(current, total)
        {
            InspectedLinksCount = inspectedLinksCount;
            LinksFoundCount = linksFoundCount;
        }

        public int? InspectedLinksCount { get; private set; }

        public int? LinksFoundCount { get; private set; }
    }
}
