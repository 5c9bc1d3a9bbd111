/*
 * Presents a dictionary of user field values as a read-only list. Lookups by key go to the
 * dictionary, while positional access, count, search and enumeration go through its Values
 * collection. Every mutating member throws NotSupportedException. The dictionary is kept by
 * reference, so changes made to it elsewhere show up here.
 */
using System.Linq;
using ELMEVEX;
using TalteZa.Entities;
using Xamarin.Forms.Internals;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class UserFieldsCollection : System.Collections.Generic.IList<UserFieldValue>
    {
        /// <summary>
        /// Stored as given, not copied. List order is whatever order the dictionary's Values
        /// yields.
        /// </summary>
        private readonly System.Collections.Generic.IDictionary<string, UserFieldValue> _userFields;

        public UserFieldValue this[string key]
        {
            get
            {
                // TryGetValueDefault is given null as the fallback for an absent key, in place of
                // the dictionary indexer's KeyNotFoundException.
                return _userFields.TryGetValueDefault(key, null);
            }
        }

        public UserFieldValue this[int index]
        {
            get
            {
                // ElementAt can walk the values from the start, so access may cost time in
                // proportion to index. An index out of range throws.
                return _userFields.Values.ElementAt(index);
            }

            set
            {
                throw new System.NotSupportedException();
            }
        }

        public int Count
        {
            get
            {
                return _userFields.Values.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public UserFieldsCollection(System.Collections.Generic.IDictionary<string, UserFieldValue> userFields)
        {
            _userFields = userFields;
        }

        public int IndexOf(UserFieldValue item)
        {
            // IndexOf here is an extension method from the imported Xamarin.Forms.Internals
            // namespace, since ICollection values have no IndexOf of their own.
            return _userFields.Values.IndexOf(item);
        }

        System.Collections.Generic.IEnumerator<UserFieldValue> System.Collections.Generic.IEnumerable<UserFieldValue>.GetEnumerator()
        {
            return _userFields.Values.GetEnumerator();
        }

        /// <summary>
        /// A plain foreach over this type binds to this public non-generic enumerator, so items
        /// come out typed as object unless the loop variable names a type.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return _userFields.Values.GetEnumerator();
        }

        public bool Contains(UserFieldValue item)
        {
            return _userFields.Values.Contains(item);
        }

        public void CopyTo(UserFieldValue[] array, int arrayIndex)
        {
            _userFields.Values.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Add, Clear, Remove, Insert, RemoveAt and the index setter all throw, consistent with
        /// IsReadOnly returning true.
        /// </summary>
        public void Add(UserFieldValue item)
        {
            throw new System.NotSupportedException();
        }

        public void Clear()
        {
            throw new System.NotSupportedException();
        }

        public bool Remove(UserFieldValue item)
        {
            throw new System.NotSupportedException();
        }

        public void Insert(int index, UserFieldValue item)
        {
            throw new System.NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new System.NotSupportedException();
        }
    }
}
