/*
 * Keeps a set of items keyed by their data source index, with at most one item per index. Items is
 * built lazily in ascending index order and stays cached until Add, Remove or Clear changes the
 * map.
 */
using System.Collections.Generic;
using System.Linq;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    public class DataSourceItemHandleSet
    {
        private readonly Dictionary<int, object> _map = new();
        private object[] _items;

        public int Count => _map.Count;
        public IList<object> Items => _items ??= _map.OrderBy(x => x.Key).Select(x => x.Value).ToArray();
        /// <summary>
        /// Indexes follows dictionary order rather than sorted order, and a new array is built on
        /// every read.
        /// </summary>
        public IList<int> Indexes => _map.Keys.ToArray();

        public object GetItem(int index) => _map.TryGetValueDefault(index, null);
        public bool ContainsKey(int index) => _map.Count > 0 && _map.ContainsKey(index);

        public bool Add(DataSourceItemHandle itemHandle) => Add(itemHandle.Index, itemHandle.Item);
        public bool Add(int index, object item)
        {
            // A second item for the same index is refused, and the first one stays in place.
            if (_map.ContainsKey(index))
                return false;

            _map.Add(index, item);
            _items = null;

            return true;
        }

        public bool Remove(DataSourceItemHandle itemHandle) => Remove(itemHandle.Index);
        public bool Remove(int index)
        {
            if (!_map.ContainsKey(index))
                return false;

            _map.Remove(index);
            _items = null;

            return true;
        }

        public void Clear()
        {
            _map.Clear();
            _items = null;
        }
        public void ClearAndAddRange(DataSourceItemHandle[] rows)
        {
            Clear();
            foreach (var row in rows)
                _map[row.Index] = row.Item;
        }
    }
}
