using System.Collections.Generic;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// A saved filter over a session's pages: its expressions, joined by AND or by OR.
    /// </summary>
    public class CustomFilter
    {
        public CustomFilter()
        {
            ExpressionList = new List<ExpressionRow>();
        }

        /// <summary>
        /// Given by the storage when the filter is first stored; 0 before.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsAnd { get; set; }

        public bool IsOr
        {
            get { return !IsAnd; }
        }

        public List<ExpressionRow> ExpressionList { get; set; }
    }
}
