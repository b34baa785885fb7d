namespace BrameVel.BL.Mozscape
{
    /// <summary>
    /// A column a URL-metrics call asks for: Flag is its bit in the call's Cols mask.
    /// </summary>
    public class UrlMetrics
    {
        private UrlMetrics(long flag)
        {
            Flag = flag;
        }

        public long Flag { get; private set; }

        public static UrlMetrics UmrpTitle { get; } = new UrlMetrics(1);
        public static UrlMetrics UmrpSubLinks { get; } = new UrlMetrics(2);
        public static UrlMetrics Umrp301ToUrl { get; } = new UrlMetrics(4);
        public static UrlMetrics Umrp301ToDomain { get; } = new UrlMetrics(8);
        public static UrlMetrics UmrpPageAuthority { get; } = new UrlMetrics(16);
        public static UrlMetrics UmrpHttpHeader { get; } = new UrlMetrics(32);
        public static UrlMetrics UmrpCrawlDate { get; } = new UrlMetrics(64);
        public static UrlMetrics UmrpFrameSet { get; } = new UrlMetrics(128);
    }
}
