/*
 * Identifies a location in a data state tree as an immutable chain of nodes running from a leaf up
 * to the shared Root. Each node names either a member, by string, or a collection item, by any
 * object. Equality and hashing compare the whole chain structurally, which lets paths serve as
 * dictionary keys when DataState.Create groups entries.
 */
using System;

namespace FenraNix.UI.Components
{
    internal sealed class DataStatePath
    {
        public static readonly DataStatePath Root = new DataStatePath(null, null, false);

        /// <summary>
        /// Either a member name string or a collection item. It is null only for Root, because
        /// Member rejects empty names and CollectionItem rejects null.
        /// </summary>
        private readonly object _member;

        public bool IsRoot => _member == null;
        public bool IsCollectionItem { get; }
        public DataStatePath Parent { get; }
        public string MemberName => _member as string;
        public object Item => IsCollectionItem ? _member : null;

        private DataStatePath(DataStatePath parent, object member, bool isCollectionItem)
        {
            Parent = parent;
            _member = member;
            IsCollectionItem = isCollectionItem;
        }

        public DataStatePath Member(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Value cannot be null or empty.", nameof(name));

            return new DataStatePath(this, name, isCollectionItem: false);
        }
        public DataStatePath CollectionItem(object item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            return new DataStatePath(this, item, isCollectionItem: true);
        }

        /// <summary>
        /// Compares node kind and member at each level and recurses through Parent. Two chains
        /// built separately therefore match, while a member named "1" and an item 1 differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            if (!(obj is DataStatePath item))
                return false;
            if (IsCollectionItem != item.IsCollectionItem || !Equals(Parent, item.Parent))
                return false;

            return Equals(_member, item._member);
        }
        public override int GetHashCode()
        {
            var hashCode = _member != null ? _member.GetHashCode() : 0;
            hashCode = (hashCode * 397) ^ IsCollectionItem.GetHashCode();
            hashCode = (hashCode * 397) ^ (Parent != null ? Parent.GetHashCode() : 0);
            return hashCode;
        }
        /// <summary>
        /// Example: Root.Member("Orders").CollectionItem(42) prints as $this.Orders.[42].
        /// </summary>
        public override string ToString()
        {
            if (IsRoot)
                return "$this";

            var name = IsCollectionItem ? $"[{_member}]" : (string)_member;
            return Parent != null ? $"{Parent}.{name}" : name;
        }

        /// <summary>
        /// Rebuilds the nodes of path on top of prefix. For prefix A and path B.C the result is
        /// A.B.C, and a root on either side returns the other unchanged.
        /// </summary>
        public static DataStatePath Combine(DataStatePath prefix, DataStatePath path)
        {
            if (prefix.IsRoot)
                return path;
            if (path.IsRoot)
                return prefix;

            return Apply(path);
            DataStatePath Apply(DataStatePath node)
            {
                if (node.IsRoot)
                    return prefix;

                var parent = Apply(node.Parent);
                return new DataStatePath(parent, node._member, node.IsCollectionItem);
            }
        }
    }
}
