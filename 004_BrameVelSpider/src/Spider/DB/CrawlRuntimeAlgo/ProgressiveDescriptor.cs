namespace BrameVel.Spider.DB.CrawlRuntimeAlgo
{
    /// <summary>
    /// How far a thread has gone through a session's pages: Percentage runs from 0 to 1.
    /// </summary>
    public class ProgressiveDescriptor
    {
        public int ThreadID { get; set; }

        public double Percentage { get; set; }
    }
}
