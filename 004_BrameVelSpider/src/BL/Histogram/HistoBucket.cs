using System.Collections.Generic;

namespace BrameVel.BL.Histogram
{
    /// <summary>
    /// One bar of a histogram: the items whose value falls from LowerBound up to the next bucket's.
    /// </summary>
    public class HistoBucket<T>
    {
        internal HistoBucket(string name, int lowerBound)
        {
            Name = name;
            LowerBound = lowerBound;
            List = new List<T>();
        }

        public string Name { get; private set; }

        internal int LowerBound { get; private set; }

        public List<T> List { get; private set; }
    }
}
