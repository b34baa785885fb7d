using System.Runtime.Serialization;

namespace BrameVel.BL.GWT
{
    /// <summary>
    /// One row of a search-analytics answer: Keys[0] is the page, then its clicks, impressions,
    /// click-through rate (0 to 1) and average position in the results.
    /// </summary>
    [DataContract]
    public class SearchAnalyticsRow
    {
        [DataMember(Name = "keys")]
        public string[] Keys { get; set; }

        [DataMember(Name = "clicks")]
        public float Clicks { get; set; }

        [DataMember(Name = "impressions")]
        public float Impressions { get; set; }

        [DataMember(Name = "ctr")]
        public float CTR { get; set; }

        [DataMember(Name = "position")]
        public float Position { get; set; }
    }
}
