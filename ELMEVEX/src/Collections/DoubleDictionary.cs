using System.Collections;
using System.Collections.Generic;

namespace ELMEVEX.Collections
{
    /// <summary>
    /// A dictionary whose values are found by a pair of keys.
    /// </summary>
    public class DoubleDictionary<TKey1, TKey2, TValue> : IEnumerable<KeyValuePair<(TKey1 Key1, TKey2 Key2), TValue>>
    {
        #region Fields

        private readonly Dictionary<(TKey1 Key1, TKey2 Key2), TValue> m_dictionary = new Dictionary<(TKey1 Key1, TKey2 Key2), TValue>();

        #endregion

        #region Properties

        public int Count => m_dictionary.Count;

        /// <summary>
        /// The value of the pair of keys; getting a pair it doesn't hold throws <see cref="KeyNotFoundException"/>.
        /// </summary>
        public TValue this[TKey1 key1, TKey2 key2]
        {
            get { return m_dictionary[(key1, key2)]; }
            set { m_dictionary[(key1, key2)] = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the value of the pair of keys or replaces it.
        /// </summary>
        public void Set(TKey1 key1, TKey2 key2, TValue value)
        {
            m_dictionary[(key1, key2)] = value;
        }

        public bool TryGetValue(TKey1 key1, TKey2 key2, out TValue value)
        {
            return m_dictionary.TryGetValue((key1, key2), out value);
        }

        /// <summary>
        /// The value of the pair of keys, or <paramref name="defaultValue"/> when it holds none.
        /// </summary>
        public TValue TryGetValueDefault(TKey1 key1, TKey2 key2, TValue defaultValue = default(TValue))
        {
            return m_dictionary.TryGetValue((key1, key2), out var value) ? value : defaultValue;
        }

        public bool ContainsKey(TKey1 key1, TKey2 key2)
        {
            return m_dictionary.ContainsKey((key1, key2));
        }

        public bool Remove(TKey1 key1, TKey2 key2)
        {
            return m_dictionary.Remove((key1, key2));
        }

        public void Clear()
        {
            m_dictionary.Clear();
        }

        public IEnumerator<KeyValuePair<(TKey1 Key1, TKey2 Key2), TValue>> GetEnumerator()
        {
            return m_dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
