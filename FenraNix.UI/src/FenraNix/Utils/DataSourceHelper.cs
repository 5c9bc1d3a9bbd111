/*
 * Extension lookups that find items in a non-generic list, trying a window around a remembered
 * index before a full IndexOf scan; the async forms run the same search on a thread-pool task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraNix.Utils
{
    /// <summary>
    /// Finds items in data source lists, looking first around the index where the item stood last.
    /// </summary>
    public static class DataSourceHelper
    {
        private const int NearSearchRange = 50;

        /// <summary>
        /// Index of the item, or -1. Searches near lastIndex first; the whole list unless fullSearch is false.
        /// </summary>
        public static int FastIndexOf(this IList list, object item, int lastIndex = -1, bool? fullSearch = default)
        {
            if (list == null || list.Count == 0)
                return -1;

            var count = list.Count;
            if (lastIndex >= 0 && lastIndex < count)
            {
                var from = Math.Max(0, lastIndex - NearSearchRange);
                var to = Math.Min(count - 1, lastIndex + NearSearchRange);
                // Probes outward, index up first and then down: for lastIndex 10 the order is 10,
                // 9, 11, 8, 12 and so on, each side stopping at its end of the window of 50 either
                // way.
                for (int up = lastIndex, down = lastIndex - 1; up <= to || down >= from; up++, down--)
                {
                    if (up <= to && Equals(list[up], item))
                        return up;
                    if (down >= from && Equals(list[down], item))
                        return down;
                }

                // Only an explicit false stops here; null and true both fall back to the full
                // scan, which covers the window again.
                if (fullSearch == false)
                    return -1;
            }

            return list.IndexOf(item);
        }
        public static Task<int> FastIndexOfAsync(this IList list, object item, int lastIndex = -1, bool? fullSearch = default)
        {
            return Task.Run(() => FastIndexOf(list, item, lastIndex, fullSearch));
        }

        /// <summary>
        /// Indexes of the items found, in list order.
        /// </summary>
        public static int[] FastIndexesOf(this IList list, HashSet<object> items, int lastIndex = -1, bool? fullSearch = default)
        {
            if (list == null || items == null || items.Count == 0)
                return Array.Empty<int>();

            // A single-item set uses the near search, so lastIndex and fullSearch only matter in
            // this case; the foreach just takes the set's only element.
            if (items.Count == 1)
            {
                foreach (var item in items)
                {
                    var index = FastIndexOf(list, item, lastIndex, fullSearch);
                    return index < 0 ? Array.Empty<int>() : new[] { index };
                }
            }

            var result = new List<int>(items.Count);
            // The scan goes in list order and stops once it has as many indexes as the set has
            // items; null list entries are never matched.
            for (var i = 0; i < list.Count && result.Count < items.Count; i++)
            {
                var value = list[i];
                if (value != null && items.Contains(value))
                    result.Add(i);
            }
            return result.ToArray();
        }
        public static Task<int[]> FastIndexesOfAsync(this IList list, HashSet<object> items, int lastIndex = -1, bool? fullSearch = default)
        {
            return Task.Run(() => FastIndexesOf(list, items, lastIndex, fullSearch));
        }
    }
}
