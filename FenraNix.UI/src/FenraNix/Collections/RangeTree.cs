/*
 * Holds items with start and end keys in a list and answers overlap queries against an inclusive
 * [from, to]. An add appends and only marks the list unsorted when its start is smaller than the
 * last one; the first query after that sorts it by start. A running maximum end lets a query
 * return empty early, and a binary search limits the scan to items starting at or before to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FenraNix.Collections
{
    /// <summary>
    /// Items with a range (start, end) found by the ranges they overlap. Items are kept sorted by start;
    /// a query returns every item whose range intersects [from, to].
    /// </summary>
    public class RangeTree<TKey, TValue> : IEnumerable<TValue> where TKey : IComparable<TKey>
    {
        private readonly Func<TValue, TKey> _getStart;
        private readonly Func<TValue, TKey> _getEnd;
        private readonly List<TValue> _items = new List<TValue>();
        private readonly IComparer<TKey> _comparer = Comparer<TKey>.Default;
        /// <summary>
        /// Stays true while starts arrive in nondecreasing order, so in-order adds never cause a
        /// sort.
        /// </summary>
        private bool _sorted = true;
        /// <summary>
        /// Largest end seen since the list was last empty; removals leave it unchanged, so it
        /// serves only as an upper bound for skipping queries.
        /// </summary>
        private TKey _maxEnd;

        public int Count => _items.Count;

        public RangeTree(Func<TValue, TKey> getStart, Func<TValue, TKey> getEnd)
        {
            _getStart = getStart ?? throw new ArgumentNullException(nameof(getStart));
            _getEnd = getEnd ?? throw new ArgumentNullException(nameof(getEnd));
        }
        public RangeTree(Func<TValue, TKey> getStart, Func<TValue, TKey> getEnd, IEnumerable<TValue> items)
            : this(getStart, getEnd)
        {
            AddRange(items);
        }

        /// <summary>
        /// Items whose range intersects [from, to].
        /// </summary>
        public IList<TValue> this[TKey from, TKey to] => Query(from, to);

        public void Add(TValue item)
        {
            if (_items.Count > 0 && _comparer.Compare(_getStart(_items[_items.Count - 1]), _getStart(item)) > 0)
                _sorted = false;
            if (_items.Count == 0 || _comparer.Compare(_getEnd(item), _maxEnd) > 0)
                _maxEnd = _getEnd(item);
            _items.Add(item);
        }
        public void AddRange(IEnumerable<TValue> items)
        {
            foreach (var item in items)
                Add(item);
        }
        public bool Remove(TValue item) => _items.Remove(item);
        public void Clear()
        {
            _items.Clear();
            _sorted = true;
        }

        public IList<TValue> Query(TKey from, TKey to)
        {
            EnsureSorted();

            var result = new List<TValue>();
            if (_items.Count == 0 || _comparer.Compare(_maxEnd, from) < 0)
                return result;

            // Items starting after "to" can not intersect: binary search the first one
            int lo = 0, hi = _items.Count;
            while (lo < hi)
            {
                var mid = (lo + hi) / 2;
                // Finds the first item whose start is greater than to; everything before it starts
                // at or before to.
                if (_comparer.Compare(_getStart(_items[mid]), to) <= 0) lo = mid + 1;
                else hi = mid;
            }

            // Example: [1,3], [2,5], [6,8] queried with [4,6] give lo = 3, then ends 3, 5, 8
            // checked against 4 keep [2,5] and [6,8].
            for (var i = 0; i < lo; i++)
            {
                var item = _items[i];
                if (_comparer.Compare(_getEnd(item), from) >= 0)
                    result.Add(item);
            }
            return result;
        }

        private void EnsureSorted()
        {
            if (_sorted)
                return;

            var sorted = _items.OrderBy(_getStart, _comparer).ToList();
            _items.Clear();
            _items.AddRange(sorted);
            _sorted = true;
        }

        public IEnumerator<TValue> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
