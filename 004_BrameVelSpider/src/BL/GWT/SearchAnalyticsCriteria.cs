using System;
using System.Collections.Generic;

namespace BrameVel.BL.GWT
{
    /// <summary>
    /// A search-analytics query of one Search Console property: the dates, search type, device,
    /// country and dimension filters, and the page of rows asked for (StartRow, RowLimit). The rows
    /// are grouped by page.
    /// </summary>
    public class SearchAnalyticsCriteria
    {
        public enum EnumDateRange
        {
            Last7Days,
            Last28Days,
            Last90Days,
            Custom
        }

        public enum EnumSearchType
        {
            Web,
            Image,
            Video
        }

        public enum EnumDevice
        {
            All,
            Desktop,
            Mobile,
            Tablet
        }

        public enum EnumDimension
        {
            Query,
            Page
        }

        /// <summary>
        /// Named as the service names them.
        /// </summary>
        public enum EnumOperator
        {
            equals,
            contains,
            notContains
        }

        /// <summary>
        /// A condition on the query or the page. IsNewRow marks the settings grid's empty last row,
        /// which is not part of the query.
        /// </summary>
        public class Filter
        {
            public EnumDimension Dimension { get; set; }
            public EnumOperator Operator { get; set; }
            public string Expression { get; set; }
            public bool IsNewRow { get; set; }
        }

        public string SiteUrl { get; set; }
        public EnumDateRange DateRange { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public EnumSearchType SearchType { get; set; }
        public EnumDevice Device { get; set; }
        /// <summary>
        /// Null for all countries.
        /// </summary>
        public ISO3166CountryDescriptor Country { get; set; }
        public List<Filter> Filters { get; set; } = new List<Filter>();
        public int StartRow { get; set; }
        public int RowLimit { get; set; } = 5000;
    }
}
