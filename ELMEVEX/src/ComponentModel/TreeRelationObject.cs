namespace ELMEVEX.ComponentModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// An object in a tree of objects: it knows its <see cref="Parent"/>, finds its ancestors by type and creates its children
    /// (which get this object as their parent).
    /// </summary>
    public class TreeRelationObject
    {
        #region Nested types

        /// <summary>
        /// A list of children: an item added becomes a child of the owner (its <see cref="Parent"/>), an item removed stops being one.
        /// </summary>
        public class ChildCollection<T> : Collection<T>
        {
            private readonly TreeRelationObject m_owner;

            public ChildCollection(TreeRelationObject owner)
            {
                m_owner = owner;
            }

            protected override void InsertItem(int index, T item)
            {
                base.InsertItem(index, item);
                m_owner.SetChild(item as TreeRelationObject, true);
            }

            protected override void SetItem(int index, T item)
            {
                m_owner.SetChild(this[index] as TreeRelationObject, false);
                base.SetItem(index, item);
                m_owner.SetChild(item as TreeRelationObject, true);
            }

            protected override void RemoveItem(int index)
            {
                m_owner.SetChild(this[index] as TreeRelationObject, false);
                base.RemoveItem(index);
            }

            protected override void ClearItems()
            {
                foreach (var item in this)
                    m_owner.SetChild(item as TreeRelationObject, false);
                base.ClearItems();
            }
        }

        #endregion

        #region Fields

        private TreeRelationObject m_parent;

        #endregion

        #region Properties

        /// <summary>
        /// The object this one is a child of; null for a root.
        /// </summary>
        public virtual TreeRelationObject Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The nearest ancestor (through <see cref="Parent"/>) that is a <typeparamref name="T"/>; null when none is.
        /// </summary>
        public T GetParent<T>() where T : class
        {
            for (var parent = Parent; parent != null; parent = parent.Parent)
                if (parent is T result)
                    return result;
            return null;
        }

        /// <summary>
        /// The child kept in <paramref name="field"/>, created (as a child of this object) on first use.
        /// </summary>
        protected T GetOrCreateChild<T>(ref T field) where T : TreeRelationObject, new()
        {
            if (field == null)
            {
                var child = new T();
                SetChild(child, true);
                field = child;
            }
            return field;
        }

        /// <summary>
        /// The child kept in <paramref name="field"/>, made by <paramref name="create"/> (as a child of this object) on first use.
        /// </summary>
        protected T GetOrCreateChild<T>(ref T field, Func<T> create) where T : TreeRelationObject
        {
            if (field == null)
            {
                var child = create();
                SetChild(child, true);
                field = child;
            }
            return field;
        }

        /// <summary>
        /// As <see cref="GetOrCreateChild{T}(ref T, Func{T})"/>, but while <paramref name="canCreate"/> is false nothing is created
        /// and the field (null until then) is returned.
        /// </summary>
        protected T GetOrCreateChild<T>(ref T field, Func<T> create, bool canCreate) where T : TreeRelationObject
        {
            return canCreate ? GetOrCreateChild(ref field, create) : field;
        }

        /// <summary>
        /// The list of children kept in <paramref name="field"/>, created on first use.
        /// </summary>
        protected IList<T> GetOrCreateChildCollection<T>(ref ChildCollection<T> field)
        {
            if (field == null)
                field = new ChildCollection<T>(this);
            return field;
        }

        /// <summary>
        /// Makes <paramref name="child"/> a child of this object (<paramref name="attach"/>) or, when it is one, no longer one.
        /// </summary>
        protected void SetChild(TreeRelationObject child, bool attach = true)
        {
            if (child == null)
                return;
            if (attach)
                child.Parent = this;
            else if (child.Parent == this)
                child.Parent = null;
        }

        #endregion
    }
}
