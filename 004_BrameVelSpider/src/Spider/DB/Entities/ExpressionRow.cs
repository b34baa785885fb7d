using System.Xml.Serialization;
using BrameVel.BL.Filters;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// One condition of a custom filter: a page property, an operator and the value it is
    /// compared with.
    /// </summary>
    public class ExpressionRow
    {
        [XmlIgnore]
        public CustomFilter CustomFilter { get; set; }

        public QuerableProperty Property { get; set; }

        public ExpressionOperator Operator { get; set; }

        public string Value { get; set; }

        public bool CaseSensitive { get; set; }

        /// <summary>
        /// How the value is prepared before the comparison.
        /// </summary>
        public string ValuePreparer { get; set; }
    }
}
