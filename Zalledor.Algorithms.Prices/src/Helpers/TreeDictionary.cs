/*
 * Stores int-keyed values, each naming its parent key through a selector, and builds for any key
 * the chain of keys up to its root as a Path. Paths are cached per start key. Path ordering
 * compares chains root first, so keys can be sorted by where they sit in the hierarchy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zalledor.Algorithms.Prices.Helpers
{
    public class TreeDictionary<TValue>
    {
        public TreeDictionary()
            : this(null)
        {
        }

        public TreeDictionary(Dictionary<int, TValue> values, Func<TValue, int?> parentValueSelector)
            : this(parentValueSelector)
        {
            var items = values.ToList();
            items.ForEach(x => Values.Add(x.Key, x.Value));
        }

        public class Path : IEnumerable<int>, IComparable<Path>
        {
            private readonly Stack<int> _stack = new Stack<int>();

            /// <summary>
            /// Walks both paths root first. Where one runs out first, bool comparison ranks the
            /// shorter path lower; otherwise the first differing key decides, and identical chains
            /// give 0.
            /// </summary>
            public int CompareTo(Path other)
            {
                using (var thisE = GetEnumerator())
                using (var otherE = other.GetEnumerator())
                {
                    int value;
                    while (true)
                    {
                        var thisHasNext = thisE.MoveNext();
                        value = thisHasNext.CompareTo(otherE.MoveNext());
                        if (value != 0)
                        {
                            return value;
                        }
                        if (!thisHasNext)
                        {
                            break;
                        }
                        value = thisE.Current.CompareTo(otherE.Current);
                        if (value != 0)
                        {
                            return value;
                        }
                    }
                }
                return 0;
            }

            public IEnumerator<int> GetEnumerator()
            {
                // Stack enumeration is last-pushed first, so a path yields the root first and the
                // 999999999 entry last.
                return _stack.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            internal void Push(int value)
            {
                _stack.Push(value);
            }
        }

        public TreeDictionary(Func<TValue, int?> parentValueSelector)
        {
            ParentValueSelector = parentValueSelector;
        }

        private Dictionary<int, TValue> Values { get; } = new Dictionary<int, TValue>();
        private Func<TValue, int?> ParentValueSelector { get; }
        private Dictionary<int, Path> CachedPaths { get; } = new Dictionary<int, Path>();

        public Dictionary<int, TValue>.KeyCollection Keys => Values.Keys;

        /// <summary>
        /// Builds the chain once per key and reuses it afterwards; an unknown start key or parent
        /// key throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public Path GetPath(int startValue)
        {
            if (CachedPaths.TryGetValue(startValue, out var storedLevel))
            {
                return storedLevel;
            }

            var result = new Path();
            // Pushed first, so it ends every path. A parent path [r, p, 999999999] and its child's
            // path [r, p, c, 999999999] differ at that position, where the child's key c, when
            // below 999999999, compares lower.
            result.Push(999999999);
            result.Push(startValue);
            var value = Values[startValue];
            while (true)
            {
                var parentValue = ParentValueSelector(value);
                if (!parentValue.HasValue)
                {
                    break;
                }

                result.Push(parentValue.Value);
                value = Values[parentValue.Value];
            }

            CachedPaths.Add(startValue, result);
            return result;
        }
    }
}
