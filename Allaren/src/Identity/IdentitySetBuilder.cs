/*
 * Collects identity entries in a hash set using IdentitySet's encoding (users positive, groups
 * negated, 0 for everyone), so duplicates collapse. The Set methods add or remove one entry each,
 * and Create turns the current contents into an IdentitySet.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Allaren.Identity
{
    [PublicAPI]
    public class IdentitySetBuilder
    {
        private readonly HashSet<int> _items;

        public IdentitySetBuilder()
        {
            _items = new HashSet<int>();
        }

        internal IdentitySetBuilder(ICollection<int> value)
        {
            // Copies the entries, so building from an existing set leaves that set unchanged.
            _items = new HashSet<int>(value);
        }

        /// <summary>
        /// Returns the Empty singleton when there are no entries, an array copy for fewer than ten,
        /// and for ten or more passes _items itself without copying.
        /// </summary>
        public IdentitySet Create()
        {
            var count = _items.Count;

            switch (count)
            {
                case 0:
                    return IdentitySet.Empty;
                case < 10:
                {
                    var arrayValue = _items.ToArray();
                    return new IdentitySet(arrayValue);
                }
                default:
                    return new IdentitySet(_items);
            }
        }

        public bool Set(IIdentity identity, bool include)
        {
            return Set(identity.Type, identity.Id, include);
        }

        public bool Set(IdentityType type, int id, bool include)
        {
            var item = type == IdentityType.User ? id : -id;
            return SetCore(item, include);
        }

        public bool SetUser(int userId, bool include)
        {
            return SetCore(userId, include);
        }

        public bool SetGroup(int groupId, bool include)
        {
            return SetCore(-groupId, include);
        }

        /// <summary>
        /// Adds or removes the 0 marker; while it is present, the created set reports HasAll even
        /// if other entries remain.
        /// </summary>
        public bool SetEverybody(bool include)
        {
            return SetCore(0, include);
        }

        /// <summary>
        /// Returns true only when the contents changed: SetUser(5, true) called twice returns true,
        /// then false.
        /// </summary>
        private bool SetCore(int item, bool include)
        {
            if (include)
                return _items.Add(item);
            return _items.Remove(item);
        }

        public void Clear()
        {
            _items.Clear();
        }
    }
}
