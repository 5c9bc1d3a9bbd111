using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using ELMEVEX.Utils;

namespace ELMEVEX.Drawing
{
    /// <summary>
    /// Handles cached icon instances (by their sizes).
    /// Icon can have 1 or multiple instances (with different or same sizes).<br/>
    ///   - platform (Sdk) icons should hold multiple instances (for each SDK there may be multiple instances)<br/>
    ///   - embedded icons can have only 1 instance (vector images, fonts)
    /// </summary>
    public sealed class IconInstanceCollection
        : IList<IconInstance>
    {
        [NotNull]
        private readonly List<IconInstance> m_items = new List<IconInstance>(1);

        public int Count => m_items.Count;

        bool ICollection<IconInstance>.IsReadOnly => true;

        IconInstance IList<IconInstance>.this[int index]
        {
            get => m_items[index];
            // ReSharper disable once ValueParameterNotUsed
            set => throw new NotSupportedException();
        }

        [NotNull]
        public IconInstance this[int index] => m_items[index];

        [CanBeNull]
        public IconInstance Find(IconSize size)
        {
            return Find((int)size, IconSizeSerachMode.ExactSize);
        }

        [CanBeNull]
        public IconInstance Find(int size)
        {
            return Find(size, IconSizeSerachMode.ExactSize);
        }

        [CanBeNull]
        public IconInstance Find(IconSize size, IconSizeSerachMode searchMode)
        {
            return Find((int)size, searchMode);
        }

        /// <summary>
        /// For platform icons the size argument along with searchMode argument are used to find/create proper instance for requested size.
        /// For embedded icons the searchMode argument is ignored (an instance with the requested size is created when missing).
        /// </summary>
        [CanBeNull]
        public IconInstance Find(int size, IconSizeSerachMode searchMode)
        {
            if (size != -1 && size <= 0)
                throw new ArgumentException("Invalid size.", nameof(size));

            if (m_items.Count == 0)
                return null;

            // embedded icon instances
            if (m_items[0].Size == -1)
            {
                foreach (var item in m_items)
                    if (item.Size == size)
                        return item;
                var result = new IconInstance(m_items[0].Item, size, m_items[0].ImageProvider);
                AddOrReplace(result, false);
                return result;
            }

            // platform icon instances
            switch (searchMode)
            {
                case IconSizeSerachMode.ExactSize:
                    for (int i = 0; i < m_items.Count;  i++)
                        if (m_items[i].Size == size)
                            return m_items[i];
                    break;

                case IconSizeSerachMode.ExactSizeOrSmaller:
                    for (int i = m_items.Count - 1; i >= 0; i--)
                        if (m_items[i].Size <= size)
                            return m_items[i];
                    break;

                case IconSizeSerachMode.ExactSizeOrLarger:
                    for (int i = 0; i < m_items.Count; i++)
                        if (m_items[i].Size >= size)
                            return m_items[i];
                    break;

                case IconSizeSerachMode.ExactSizeOrClosest:
                    int closestIndex = 0;
                    int min = Math.Abs(m_items[0].Size - size);
                    if (min == 0)
                        return m_items[0];
                    for (int i = 1; i < m_items.Count; i++)
                    {
                        int tmp = Math.Abs(m_items[i].Size - size);
                        if (tmp == 0)
                            return m_items[i];
                        if (tmp <= min)
                        {
                            closestIndex = i;
                            min = tmp;
                        }
                    }
                    return m_items[closestIndex];

                default:
                    throw new ArgumentOutOfRangeException(nameof(searchMode), searchMode, null);
            }

            return null;
        }

        /// <summary>
        /// Determines whether this collection contains the specified item.
        /// </summary>
        public bool Contains(IconInstance item)
        {
            return m_items.Contains(item);
        }

        /// <summary>
        /// Determines the index of a specific item in this collection.
        /// </summary>
        public int IndexOf(IconInstance item)
        {
            return m_items.IndexOf(item);
        }

        /// <summary>
        /// Adds the specified item (orderly inserts it into collection).
        /// </summary>
        public void Add(IconInstance item)
        {
            AddOrReplace(item, true);
        }

        /// <summary>
        /// If old item with same size exists, its replaced by the new one.
        /// Otherwise new icon is orderly inserted into collection.
        /// </summary>
        public void Set(IconInstance item)
        {
            AddOrReplace(item, false);
        }

        private void AddOrReplace(IconInstance item, bool throwException)
        {
            int index = m_items.Count;
            while (index > 0)
            {
                int itemSize = m_items[index - 1].Size;
                if (itemSize < item.Size)
                    break;
                if (itemSize == item.Size)
                {
                    if (throwException)
                        throw new ArgumentException($"Icon with given size is already added.", nameof(item));
                    // replace
                    m_items[index - 1].InternalDispose();
                    m_items[index - 1] = item;
                    return;
                }
                index--;
            }
            m_items.Insert(index, item);
        }

        /// <summary>
        /// Removes the specified item from the collection.
        /// </summary>
        public bool Remove(IconInstance item)
        {
            return m_items.Remove(item);
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            m_items.Clear();
        }

        void ICollection<IconInstance>.CopyTo(IconInstance[] array, int arrayIndex)
        {
            m_items.CopyTo(array, arrayIndex);
        }

        void IList<IconInstance>.Insert(int index, IconInstance item)
        {
            throw new NotSupportedException();
        }

        void IList<IconInstance>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<IconInstance> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
