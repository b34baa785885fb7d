namespace BrameVel.Spider
{
    /// <summary>
    /// An element of a page that points to another resource.
    /// </summary>
    public interface ILink
    {
        string Href { get; }

        string AbsoluteUrl { get; }

        bool Internal { get; }
    }
}
