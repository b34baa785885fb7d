namespace BrameVel.Spider
{
    /// <summary>
    /// An element found in a page's source, with the line and position where its tag starts.
    /// </summary>
    public interface ISourceCoordItem
    {
        int LineNumber { get; }

        int LinePosition { get; }

        string TagName { get; }
    }
}
