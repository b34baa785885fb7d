using System.Runtime.Serialization;

namespace BrameVel.BL.Mozscape
{
    /// <summary>
    /// Moz's link metrics of one URL: page and domain authority (1 to 100), the links to the page,
    /// and the external links that pass equity.
    /// </summary>
    [DataContract]
    public class UrlMetricsResponseRow
    {
        [DataMember(Name = "upa")]
        public double PageAuthority { get; set; }

        [DataMember(Name = "pda")]
        public double DomainAuthority { get; set; }

        [DataMember(Name = "uid")]
        public double Links { get; set; }

        [DataMember(Name = "ueid")]
        public double ExternalEquityLinks { get; set; }
    }
}
