namespace BrameVel.BL.BWT
{
    /// <summary>
    /// A page's Bing traffic over a date range: clicks, impressions, click-through rate (0 to 1)
    /// and the average positions of its clicks and impressions; a rate or position is null when
    /// there is nothing to average.
    /// </summary>
    public class PageTrafficInfo
    {
        public double? Clicks { get; set; }
        public double? Impressions { get; set; }
        public double? CTR { get; set; }
        public double? AvgClickPosition { get; set; }
        public double? AvgImpressionPosition { get; set; }
    }
}
