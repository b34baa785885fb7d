namespace BrameVel.BL
{
    /// <summary>
    /// An analytics or tag manager ID found in a session and on how many pages: CodeType is "UA"
    /// (Universal Analytics), "GA4" or "GTM".
    /// </summary>
    public class CodeCounter
    {
        public string Code { get; internal set; }

        public string CodeType { get; internal set; }

        public int Count { get; internal set; }
    }
}
