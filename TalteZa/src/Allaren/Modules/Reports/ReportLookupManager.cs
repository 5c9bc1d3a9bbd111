/*
 * Keeps an in-memory store of ReportSelectItem records, grouped by view name and then by an int
 * array key. Set, Remove and Lookup all find a key by comparing array contents, so a caller can
 * pass a fresh array with the same numbers. Remove drops a view's group once it holds no entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Modules.Reports.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.Reports
{
    public static class ReportLookupManager
    {
        /// <summary>
        /// A Dictionary compares int[] keys by reference, so every method scans the entries with
        /// CollectionHelper.SequenceEqual instead of indexing.
        /// </summary>
        private static readonly IDictionary<string, IDictionary<int[], ReportSelectItem>> s_cache = new Dictionary<string, IDictionary<int[], ReportSelectItem>>();

        public static void Set(string viewName, int[] key, ReportSelectItem record)
        {
            if (!s_cache.TryGetValue(viewName, out var dictionary) || dictionary == null)
                s_cache[viewName] = new Dictionary<int[], ReportSelectItem>
                {
                    [key] = record,
                };
            else
            {
                // If a matching entry with a non-null record exists, it is overwritten under its
                // stored array; otherwise the caller's array is added as a new key.
                var entry = dictionary.FirstOrDefault(x => CollectionHelper.SequenceEqual(key, x.Key));
                if (entry.Value != null)
                    dictionary[entry.Key] = record;
                else
                    dictionary.Add(key, record);
            }
        }

        public static void Remove(string viewName, int[] key)
        {
            if (s_cache.TryGetValue(viewName, out var dictionary))
            {
                var entry = dictionary.FirstOrDefault(x => CollectionHelper.SequenceEqual(key, x.Key));
                if (entry.Value != null)
                    dictionary.Remove(entry.Key);
            }

            // Emptying a view's last entry removes the whole view group.
            if (dictionary is {Count: 0} && s_cache.ContainsKey(viewName))
                s_cache.Remove(viewName);
        }

        public static async Task<ReportSelectItem?> Lookup(string viewName, int[] key)
        {
            // Lookup awaits a 1 ms delay before it reads the store.
            await System.Threading.Tasks.Task.Delay(1);
            var dictionary = s_cache.TryGetValueDefault(viewName);
            // FirstOrDefault gives a default pair when nothing matches, so its Value is null.
            return dictionary == null ? null : dictionary.FirstOrDefault(x => CollectionHelper.SequenceEqual(key, x.Key)).Value;
        }
    }
}
