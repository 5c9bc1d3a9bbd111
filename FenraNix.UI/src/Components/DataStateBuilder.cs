/*
 * Collects messages and exceptions against a current path and hands the collected list to
 * DataState.Create to build an immutable state tree. BeginMember and BeginItem move the path one
 * level deeper, and each must be matched by End, either directly or through a disposed
 * DataStateBuilderSection. StateType tracks the highest severity inside the current section and is
 * merged outward when the section ends.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenraNix.UI.Components
{
    public class DataStateBuilder
    {
        /// <summary>
        /// Current location. Entries added without a member name are stored here, and member-named
        /// entries one level below it.
        /// </summary>
        private DataStatePath _prefix = DataStatePath.Root;
        /// <summary>
        /// Created on first add. Null means nothing was added, which lets Create return
        /// DataState.Empty.
        /// </summary>
        private List<(DataStatePath Path, DataStateEntry Entry)> _items;
        /// <summary>
        /// Stack of the outer StateType values saved at each Begin and restored by End, so that
        /// sections nest.
        /// </summary>
        private Stack<DataStateType> _types;

        private bool IsEmpty => _items == null;
        public DataStateType StateType { get; private set; }

        public IDataState Create()
        {
            return IsEmpty ? DataState.Empty : DataState.Create(_items);
        }

        public void Add(DataStateType type, string message)
        {
            var entry = new DataStateEntry(type, message);
            AddCore(entry);
        }
        public void Add(Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));

            var entry = new DataStateEntry(exception);
            AddCore(entry);
        }
        public void Add(DataStateEntry entry)
        {
            if (entry == null)
                throw new ArgumentNullException(nameof(entry));

            AddCore(entry);
        }

        private void AddCore(DataStateEntry entry)
        {
            AddCore(_prefix, entry);
        }
        private void AddCore(DataStatePath path, DataStateEntry entry)
        {
            if (IsEmpty) _items = new List<(DataStatePath, DataStateEntry)>();
            // Raises only the current section's severity. Enclosing sections receive it at End.
            if (entry.Type > StateType) StateType = entry.Type;
            _items.Add((path, entry));
        }

        public void AddError(string memberName, string message) => Add(memberName, DataStateType.Error, message);
        public void AddError(IEnumerable<string> memberNames, string message) => Add(memberNames, DataStateType.Error, message);
        public void Add(string memberName, DataStateType type, string message)
        {
            var entry = new DataStateEntry(type, message);
            AddCore(memberName, entry);
        }
        public void Add(string memberName, Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));

            var entry = new DataStateEntry(exception);
            AddCore(memberName, entry);
        }
        public void Add(string memberName, DataStateEntry entry)
        {
            if (entry == null)
                throw new ArgumentNullException(nameof(entry));

            AddCore(memberName, entry);
        }
        /// <summary>
        /// A null or empty name stores the entry at the current path instead of under a member.
        /// </summary>
        public void AddCore(string memberName, DataStateEntry entry)
        {
            var prefix = string.IsNullOrEmpty(memberName) ? _prefix : _prefix.Member(memberName);
            AddCore(prefix, entry);
        }

        public void Add(IEnumerable<string> memberNames, DataStateType type, string message)
        {
            var entry = new DataStateEntry(type, message);
            AddCore(memberNames, entry);
        }
        public void Add(IEnumerable<string> memberNames, Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));

            var entry = new DataStateEntry(exception);
            AddCore(memberNames, entry);
        }
        public void Add(IEnumerable<string> memberNames, DataStateEntry entry)
        {
            if (entry == null)
                throw new ArgumentNullException(nameof(entry));

            AddCore(memberNames, entry);
        }
        /// <summary>
        /// The same entry instance is stored under each listed member. A null or empty sequence
        /// stores it once at the current path instead.
        /// </summary>
        public void AddCore(IEnumerable<string> memberNames, DataStateEntry entry)
        {
            if (memberNames is null)
            {
                AddCore(entry);
            }
            else if (memberNames is IList<string> list)
            {
                if (list.Count == 0)
                    AddCore(entry);
                for (var i = 0; i < list.Count; i++)
                    AddCore(list[i], entry);
            }
            else
            {
                var hasAny = false;
                foreach (var memberName in memberNames)
                {
                    AddCore(memberName, entry);
                    hasAny = true;
                }

                if (!hasAny)
                    AddCore(entry);
            }
        }

        [MustUseReturnValue]
        public DataStateBuilderSection BeginMemberSection(string memberName)
        {
            BeginMember(memberName);
            return new DataStateBuilderSection(this);
        }
        [MustUseReturnValue]
        public DataStateBuilderSection BeginItemSection(object item)
        {
            BeginItem(item);
            return new DataStateBuilderSection(this);
        }
        public void BeginMember(string memberName)
        {
            if (memberName == null)
                throw new ArgumentNullException(nameof(memberName));

            BeginCore(_prefix.Member(memberName));
        }
        public void BeginItem(object item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            BeginCore(_prefix.CollectionItem(item));
        }
        /// <summary>
        /// Saves the enclosing severity and starts the new section at None, so StateType reflects
        /// only this section's entries.
        /// </summary>
        private void BeginCore(DataStatePath path)
        {
            _prefix = path;
            if (_types == null)
                _types = new Stack<DataStateType>(2);
            _types.Push(StateType);
            StateType = DataStateType.None;
        }
        /// <summary>
        /// Throws at the root, which catches an End without a matching Begin. The restored value is
        /// the max of both levels: outer Warning plus section Error gives Error, and outer Error
        /// plus section Information keeps Error.
        /// </summary>
        public void End()
        {
            if (_prefix.IsRoot)
                throw new InvalidOperationException();

            _prefix = _prefix.Parent;
            StateType = (DataStateType)Math.Max((int)StateType, (int)_types.Pop());
        }

        /// <summary>
        /// Reports the maximum over every collected entry, which can exceed StateType while a
        /// section is open.
        /// </summary>
        public override string ToString()
        {
            if (IsEmpty)
                return "Empty";

            var type = _items.Max(x => x.Entry.Type);
            return $"{type}, {_items.Count} entries";
        }
    }
}
