/*
 * Wraps a source list held either as IList<TSource> or only as IList; each member uses the typed
 * list when it is set and otherwise the untyped one. Reads map sources to proxies through ToProxy,
 * which caches one proxy per reference-type source. Writes map proxies back through
 * GetOrCreateSource: it asks toSource first, then toNewSource, and records the pairing so that
 * later reads of that source return the same proxy. Removal, Contains and IndexOf depend on
 * toSource alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ELMEVEX.Utils;

namespace ELMEVEX.Collections.ObjectModel
{
    /// <summary>
    /// A list that shows the items of a source list transformed into proxies, one proxy a source item (made when first
    /// read, then kept, so that a proxy keeps its state and compares equal to itself); changes go through to the source list.
    /// </summary>
    /// <typeparam name="TSource">The type of items in the source list.</typeparam>
    /// <typeparam name="TProxy">The type of items shown by this list.</typeparam>
    public class TransformProxyList<TSource, TProxy> : IList<TProxy>, IList, IReadOnlyList<TProxy>
    {
        #region Fields

        /// <summary>
        /// At least one of these two fields is set, and both are set when the source implements
        /// both interfaces.
        /// </summary>
        private readonly IList<TSource> m_list;
        private readonly IList m_untypedList;
        private readonly Func<TSource, TProxy> m_toProxy;
        private readonly Func<TProxy, TSource> m_toNewSource;
        private readonly Func<TProxy, TSource> m_toSource;
        /// <summary>
        /// Keys are compared by reference, so two distinct sources that are Equal still get
        /// separate proxies.
        /// </summary>
        private readonly Dictionary<object, TProxy> m_proxies = new Dictionary<object, TProxy>(ReferenceEqualityComparer.Instance);

        #endregion

        #region Constructors

        /// <param name="sourceCollection">The source list.</param>
        /// <param name="toProxy">Makes the proxy of a source item.</param>
        /// <param name="toNewSource">Makes a source item for a proxy added or set to this list when <paramref name="toSource"/> finds none.</param>
        /// <param name="toSource">Finds the source item of a proxy (IndexOf, Contains, Remove, and Add/Insert/set of a proxy over a source).</param>
        public TransformProxyList(IList<TSource> sourceCollection, Func<TSource, TProxy> toProxy, Func<TProxy, TSource> toNewSource, Func<TProxy, TSource> toSource)
            : this(toProxy, toNewSource, toSource)
        {
            Guard.ArgumentNotNull(sourceCollection, nameof(sourceCollection));

            m_list = sourceCollection;
            // This stays null when the source is not also an IList, and the IList-only members
            // then fall back to their defaults.
            m_untypedList = sourceCollection as IList;
        }

        /// <inheritdoc cref="TransformProxyList{TSource, TProxy}(IList{TSource}, Func{TSource, TProxy}, Func{TProxy, TSource}, Func{TProxy, TSource})"/>
        public TransformProxyList(IList sourceCollection, Func<TSource, TProxy> toProxy, Func<TProxy, TSource> toNewSource, Func<TProxy, TSource> toSource)
            : this(toProxy, toNewSource, toSource)
        {
            Guard.ArgumentNotNull(sourceCollection, nameof(sourceCollection));

            // This stays null when the source is only an IList, so every member takes the untyped
            // path and casts.
            m_list = sourceCollection as IList<TSource>;
            m_untypedList = sourceCollection;
        }

        private TransformProxyList(Func<TSource, TProxy> toProxy, Func<TProxy, TSource> toNewSource, Func<TProxy, TSource> toSource)
        {
            Guard.ArgumentNotNull(toProxy, nameof(toProxy));
            Guard.ArgumentNotNull(toNewSource, nameof(toNewSource));
            Guard.ArgumentNotNull(toSource, nameof(toSource));

            m_toProxy = toProxy;
            m_toNewSource = toNewSource;
            m_toSource = toSource;
        }

        #endregion

        #region Source access

        private TProxy ToProxy(TSource source)
        {
            // Null and value-type sources are not cached, so each read calls toProxy again; with
            // TSource = int, reading index 0 twice makes two proxies.
            if (source == null || typeof(TSource).IsValueType)
                return m_toProxy(source);
            if (!m_proxies.TryGetValue(source, out TProxy proxy))
                m_proxies[source] = proxy = m_toProxy(source);
            return proxy;
        }

        private TSource GetSource(int index)
        {
            // The untyped path casts, so an item that is not a TSource throws
            // InvalidCastException.
            return m_list != null ? m_list[index] : (TSource)m_untypedList[index];
        }

        private int SourceIndexOf(TSource item)
        {
            return m_list != null ? m_list.IndexOf(item) : m_untypedList.IndexOf(item);
        }

        private bool TryGetSource(TProxy proxy, out TSource source)
        {
            // A null proxy never reaches toSource. For a non-nullable value-type TSource the null
            // test is always true, so the result counts as found.
            source = proxy == null ? default(TSource) : m_toSource(proxy);
            return source != null;
        }


        private TSource GetOrCreateSource(TProxy proxy)
        {
            // An existing source wins over making a new one, and the cache entry is then
            // overwritten so that this exact proxy is shown for that source.
            var source = TryGetSource(proxy, out TSource found) ? found : m_toNewSource(proxy);
            if (source != null && !typeof(TSource).IsValueType)
                m_proxies[source] = proxy;   // a proxy put into the list is the one it shows for its source
            return source;
        }
        #endregion

        #region IList<TProxy> Members

        public int Count
        { get { return m_list != null ? m_list.Count : m_untypedList.Count; } }

        public bool IsReadOnly
        { get { return m_list != null ? m_list.IsReadOnly : m_untypedList.IsReadOnly; } }

        public TProxy this[int index]
        {
            get { return ToProxy(GetSource(index)); }
            set
            {
                // The proxy is mapped before the write, so a proxy over a source already in the
                // list stores that source again rather than a new one.
                TSource source = GetOrCreateSource(value);
                if (m_list != null)
                    m_list[index] = source;
                else
                    m_untypedList[index] = source;
            }
        }

        public int IndexOf(TProxy item)
        {
            // The search runs over the source list, so a proxy never read through this list is
            // still found when toSource returns a source that the list holds.
            return TryGetSource(item, out TSource source) ? SourceIndexOf(source) : -1;
        }

        public void Insert(int index, TProxy item)
        {
            TSource source = GetOrCreateSource(item);
            if (m_list != null)
                m_list.Insert(index, source);
            else
                m_untypedList.Insert(index, source);
        }

        public void RemoveAt(int index)
        {
            if (m_list != null)
                m_list.RemoveAt(index);
            else
                m_untypedList.RemoveAt(index);
        }

        public void Add(TProxy item)
        {
            TSource source = GetOrCreateSource(item);
            if (m_list != null)
                m_list.Add(source);
            else
                m_untypedList.Add(source);
        }

        public void Clear()
        {
            if (m_list != null)
                m_list.Clear();
            else
                m_untypedList.Clear();
        }

        public bool Contains(TProxy item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(TProxy[] array, int arrayIndex)
        {
            Guard.ArgumentNotNull(array, nameof(array));

            int count = Count;
            for (int i = 0; i < count; i++)
                array[arrayIndex + i] = this[i];
        }

        public bool Remove(TProxy item)
        {
            // Only the first occurrence of the proxy's source is removed.
            int index = IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public IEnumerator<TProxy> GetEnumerator()
        {
            // The loop enumerates the source itself, not by index, so the source's own rules on
            // changes during enumeration apply.
            IEnumerable source = (IEnumerable)m_list ?? m_untypedList;
            foreach (object item in source)
                yield return ToProxy((TSource)item);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IList Members

        bool IList.IsFixedSize
        { get { return m_untypedList != null && m_untypedList.IsFixedSize; } }

        bool ICollection.IsSynchronized
        { get { return m_untypedList != null && m_untypedList.IsSynchronized; } }

        object ICollection.SyncRoot
        { get { return m_untypedList != null ? m_untypedList.SyncRoot : this; } }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (TProxy)value; }
        }

        int IList.Add(object value)
        {
            Add((TProxy)value);
            // This assumes Add appends at the end; with 3 items, the new item is reported at index
            // 3.
            return Count - 1;
        }

        bool IList.Contains(object value)
        {
            // A value that is not a TProxy returns false without calling toSource.
            return value is TProxy proxy && Contains(proxy);
        }

        int IList.IndexOf(object value)
        {
            return value is TProxy proxy ? IndexOf(proxy) : -1;
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (TProxy)value);
        }

        void IList.Remove(object value)
        {
            // A value of another type is ignored silently instead of throwing.
            if (value is TProxy proxy)
                Remove(proxy);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            // Each copy reads through the indexer, so it creates and caches a proxy for every
            // reference-type source not yet read.
            Guard.ArgumentNotNull(array, nameof(array));

            int count = Count;
            for (int i = 0; i < count; i++)
                array.SetValue(this[i], index + i);
        }

        #endregion
    }
}
