using System.Globalization;
using BrameVel.BL.Filters;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.Links
{
    /// <summary>
    /// Custom filters over links.
    /// </summary>
    public static class LinksToUrl
    {
        /// <summary>
        /// The filter selecting the pages that link to the URL (fragments aside).
        /// </summary>
        public static CustomFilter GetFilterForInLinks(string url)
        {
            var filter = new CustomFilter
            {
                Name = string.Format(CultureInfo.CurrentCulture, "Pages linking to {0}", url),
                IsAnd = true
            };
            filter.ExpressionList.Add(new ExpressionRow
            {
                CustomFilter = filter,
                Property = QuerableProperty.OutgoingLink,
                Operator = ExpressionOperator.Equal,
                Value = url
            });
            return filter;
        }
    }
}
