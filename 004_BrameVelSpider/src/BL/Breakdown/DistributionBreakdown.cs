using System;
using System.Collections.Generic;
using System.Linq;

namespace BrameVel.BL.Breakdown
{
    /// <summary>
    /// Items counted by a key, most frequent first (AllItems). TopItems is what a pie shows: all of
    /// them when they are at most topCount, otherwise the first topCount - 1 and one "others" item
    /// holding the rest.
    /// </summary>
    public class DistributionBreakdown<K, T>
    {
        public DistributionBreakdown(IEnumerable<T> items, Func<T, K> keySelector, int topCount, Func<K, string> nameSelector = null)
        {
            var list = items.ToList();
            AllItems = list.GroupBy(keySelector)
                .Select(g => new AggregatedItem<K, T>(g.Key, nameSelector != null ? nameSelector(g.Key) : Convert.ToString(g.Key), g.ToList(), list.Count, false))
                .OrderByDescending(a => a.Count)
                .ToList();
            if (AllItems.Count <= topCount)
            {
                TopItems = AllItems;
                return;
            }
            TopItems = AllItems.Take(topCount - 1).ToList();
            var others = AllItems.Skip(topCount - 1).SelectMany(a => a.Items).ToList();
            TopItems.Add(new AggregatedItem<K, T>(default(K), null, others, list.Count, true));
        }

        public List<AggregatedItem<K, T>> AllItems { get; private set; }

        public List<AggregatedItem<K, T>> TopItems { get; private set; }

        /// <summary>
        /// The items of every key, by key.
        /// </summary>
        public Dictionary<K, List<T>> RawDictionary
        {
            get { return AllItems.ToDictionary(a => a.Key, a => a.Items); }
        }

        /// <summary>
        /// The items of one key (or, IsOthers, of the keys left out of the top), and their share
        /// of all the items as a 0..1 fraction.
        /// </summary>
        public class AggregatedItem<TKey, TItem>
        {
            internal AggregatedItem(TKey key, string name, List<TItem> items, int total, bool isOthers)
            {
                Key = key;
                Name = name;
                Items = items;
                Percent = SuggestionsHelper.GetPerc(items.Count, total);
                IsOthers = isOthers;
            }

            public TKey Key { get; private set; }

            public string Name { get; private set; }

            public List<TItem> Items { get; private set; }

            public int Count
            {
                get { return Items.Count; }
            }

            public decimal Percent { get; private set; }

            public bool IsOthers { get; private set; }
        }
    }
}
