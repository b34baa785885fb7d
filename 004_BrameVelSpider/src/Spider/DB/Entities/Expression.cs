using System;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// One data-extraction expression: the XPath in Value, what to take from the nodes it selects,
    /// and whether only the first node counts.
    /// </summary>
    public class Expression
    {
        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                {
                    return;
                }
                name = value;
                NameChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string Value { get; set; }

        public ExpressionAction Action { get; set; }

        public bool? FirstOnly { get; set; }

        public event EventHandler NameChanged;
    }
}
