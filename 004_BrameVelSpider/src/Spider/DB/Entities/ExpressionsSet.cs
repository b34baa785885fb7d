using System.Collections.Generic;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// A saved set of data-extraction expressions.
    /// </summary>
    public class ExpressionsSet
    {
        public ExpressionsSet()
        {
            Expressions = new List<Expression>();
        }

        /// <summary>
        /// Given by the storage when the set is first stored; 0 before.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public List<Expression> Expressions { get; set; }

        /// <summary>
        /// How many expressions (columns of the results) the set has.
        /// </summary>
        public int ColumnsNr
        {
            get { return Expressions.Count; }
        }
    }
}
