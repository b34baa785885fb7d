namespace BrameVel.BL.UrlImport
{
    /// <summary>
    /// A host or domain name and how many URLs of a list are on it.
    /// </summary>
    public class NameCounter
    {
        public NameCounter(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public int Count { get; internal set; }
    }
}
