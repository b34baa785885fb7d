using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrameVel.BL.Histogram
{
    /// <summary>
    /// A histogram of items by an integer value. The buckets start at the lower bounds given, in
    /// ascending order; the last one is open-ended and values below the first fall in the first.
    /// With an upper limit, the buckets from UpperThresholdBucketIndex on hold only values above
    /// it; with a lower limit, those before LowerThresholdBucketIndex hold only values below it.
    /// Mean and Median are of the values added, as of the last ComputeValues.
    /// </summary>
    public class HistoBucketCollection<T>
    {
        private readonly List<int> values = new List<int>();
        private readonly Dictionary<T, int> valueOf = new Dictionary<T, int>();

        public HistoBucketCollection(string title, int[] lowerBounds, int? upperLimit = null, int? lowerLimit = null)
        {
            Title = title;
            Buckets = new List<HistoBucket<T>>();
            for (int i = 0; i < lowerBounds.Length; i++)
            {
                bool last = i == lowerBounds.Length - 1;
                int from = lowerBounds[i];
                int to = last ? 0 : lowerBounds[i + 1] - 1;
                string name = last ? from.ToString(CultureInfo.InvariantCulture) + "+"
                    : to == from ? from.ToString(CultureInfo.InvariantCulture)
                    : string.Format(CultureInfo.InvariantCulture, "{0}-{1}", from, to);
                Buckets.Add(new HistoBucket<T>(name, from));
                if (upperLimit != null && UpperThresholdBucketIndex == null && from > upperLimit)
                {
                    UpperThresholdBucketIndex = i;
                }
                if (lowerLimit != null && !last && to < lowerLimit)
                {
                    LowerThresholdBucketIndex = i + 1;
                }
            }
        }

        public string Title { get; private set; }

        public List<HistoBucket<T>> Buckets { get; private set; }

        public int? UpperThresholdBucketIndex { get; private set; }

        public int? LowerThresholdBucketIndex { get; private set; }

        public double Mean { get; private set; }

        public double Median { get; private set; }

        public void AddItem(T item, int value)
        {
            lock (values)
            {
                values.Add(value);
                valueOf[item] = value;
                Buckets.Last(b => b.LowerBound <= value || b == Buckets[0]).List.Add(item);
            }
        }

        /// <summary>
        /// The value the item was added with; 0 for an item not added.
        /// </summary>
        public int ValueOf(T item)
        {
            lock (values)
            {
                int value;
                return valueOf.TryGetValue(item, out value) ? value : 0;
            }
        }

        public void ComputeValues()
        {
            lock (values)
            {
                if (values.Count == 0)
                {
                    Mean = Median = 0;
                    return;
                }
                var sorted = values.OrderBy(v => v).ToList();
                int mid = sorted.Count / 2;
                Mean = sorted.Average();
                Median = sorted.Count % 2 == 1 ? sorted[mid] : (sorted[mid - 1] + sorted[mid]) / 2.0;
            }
        }
    }
}
