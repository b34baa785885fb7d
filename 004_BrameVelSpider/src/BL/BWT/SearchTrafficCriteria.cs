using System;

namespace BrameVel.BL.BWT
{
    /// <summary>
    /// A Bing traffic query: a verified site and the dates (both included) to add up.
    /// </summary>
    public class SearchTrafficCriteria
    {
        public enum EnumDateRange
        {
            LastWeek,
            LastMonth,
            Last3Months,
            Last6Months,
            Custom
        }

        public string Site { get; set; }
        public EnumDateRange DateRange { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
