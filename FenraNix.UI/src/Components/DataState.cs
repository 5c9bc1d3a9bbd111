/*
 * Turns a flat list of path-tagged entries into an immutable tree of states and renders that tree
 * as short text for display. Create groups entries by DataStatePath in a dictionary, links each
 * path to its nearest registered ancestor, and then builds the RootState, MemberState and
 * ItemState nodes recursively from the root. Each node's Type is raised to the highest severity
 * found among its own entries and its descendants. The GetDescription overloads flatten the tree
 * again, keep the most severe entries up to a limit, and format them either as a single message or
 * as a dash list.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using FenraNix.Utils;
using Strings = FenraNix.UI.Resources.Strings;

namespace FenraNix.UI.Components
{
    public static class DataState
    {
        /// <summary>
        /// Shared empty result with type None. Its Entries and Children collections are reused as
        /// the empty collections for nodes built by Create.
        /// </summary>
        public static readonly IDataState Empty = new RootState(DataStateType.None, Array.Empty<DataStateEntry>(), Array.Empty<IDataState>());

        /// <summary>
        /// When includePath is false this defers to the extension overload, so the path-labelled
        /// output below is only produced on request.
        /// </summary>
        public static string GetDescription(IDataState modelState, DataStateType minStatus, bool includePath, int limit = 3)
        {
            if (!includePath)
                return GetDescription(modelState, minStatus, limit);

            if (modelState.Type == DataStateType.None)
                return string.Empty;

            // Sorting by descending severity before Take means the limit drops the mildest entries
            // first. For example, with limit 3, one Error and four Warnings yield the Error and
            // two Warnings.
            var entries = modelState.GetAllEntriesWithPath()
                .Where(x => x.Item2.Type >= minStatus)
                .OrderByDescending(x => x.Item2.Type)
                .Take(limit)
                .ToList();

            // A lone entry is returned without a dash, placed under its path label when it has
            // one. If no entry reaches minStatus, the loop below never runs and an empty string
            // results.
            if (entries.Count == 1)
            {
                var item = entries[0];
                return !string.IsNullOrEmpty(item.Item1)
                    ? item.Item1 + ":" + Environment.NewLine + item.Item2.Message
                    : item.Item2.Message;
            }

            var sb = new StringBuilder();
            // Type names are printed only when the selected entries mix severities. If all of them
            // are Warnings, the lines carry just the message.
            var printType = entries.GroupBy(i => i.Item2.Type).Count() > 1;
            // For display the chosen entries are re-sorted in ascending order: by severity, then
            // path label, then message. An Error therefore comes after the Warnings, even though
            // it was picked first.
            foreach (var item in entries.OrderBy(i => i.Item2.Type).ThenBy(i => i.Item1).ThenBy(i => i.Item2.Message))
            {
                if (sb.Length > 0)
                    sb.AppendLine();

                if (!string.IsNullOrEmpty(item.Item1))
                    sb.AppendLine(item.Item1 + ":");

                var prefix = printType ? GetStateText(item.Item2.Type) : null;
                var text = prefix != null ? "- " + prefix + ": " + item.Item2.Message : "- " + item.Item2.Message;
                sb.Append(text);
            }

            return sb.ToString();
        }
        /// <summary>
        /// Same selection and formatting as the path-aware overload, without labels. It walks own
        /// entries and descendant entries through GetAllEntries.
        /// </summary>
        public static string GetDescription(this IDataState modelState, DataStateType minStatus, int limit = 3)
        {
            if (modelState.Type == DataStateType.None)
                return string.Empty;

            var entries = modelState.GetAllEntries()
                .Where(x => x.Type >= minStatus)
                .OrderByDescending(x => x.Type)
                .Take(limit)
                .ToList();

            if (entries.Count == 1)
                return entries[0].Message;

            var sb = new StringBuilder();
            var printType = entries.GroupBy(i => i.Type).Count() > 1;
            foreach (var item in entries.OrderBy(i => i.Type).ThenBy(i => i.Message))
            {
                if (sb.Length > 0)
                    sb.AppendLine();

                var prefix = printType ? GetStateText(item.Type) : null;
                var text = prefix != null ? "- " + prefix + ": " + item.Message : "- " + item.Message;
                sb.Append(text);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Maps each defined severity to its localized resource text. Any other enum value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string GetStateText(DataStateType state)
        {
            switch (state)
            {
                case DataStateType.None: return Strings.DataStateType_None;
                case DataStateType.Success: return Strings.DataStateType_Success;
                case DataStateType.Information: return Strings.DataStateType_Information;
                case DataStateType.Warning: return Strings.DataStateType_Warning;
                case DataStateType.Error: return Strings.DataStateType_Error;
                default: throw new ArgumentOutOfRangeException(nameof(state));
            }
        }

        /// <summary>
        /// Looks only at direct children and returns the first member state whose name matches. It
        /// returns null when there is none.
        /// </summary>
        internal static IDataState GetMemberState(this IDataState state, string memberName)
        {
            for (var i = 0; i < state.Children.Count; i++)
                if (state.Children[i] is IDataMemberState item && item.MemberName == memberName)
                    return item;

            return null;
        }
        /// <summary>
        /// Searches descendants at every depth, not only direct children. Because both operands are
        /// typed as object, == compares references, so an equal but distinct item is not found.
        /// </summary>
        internal static IDataState GetItemState(this IDataState state, object item)
        {
            return state.Children.Recursive(x => x.Children).FirstOrDefault(x => x is IDataItemState dataItemState && dataItemState.Item == item);
        }

        internal static IEnumerable<DataStateEntry> GetAllEntries(this IDataState state)
        {
            return state.Entries.Concat(state.Children.RecursiveMany(x => x.Children, x => x.Entries));
        }
        /// <summary>
        /// Pairs each entry with a readable label. Root entries get a null label. Descendant
        /// entries get a label built from the names of the nodes above them through JoinPathName,
        /// using member names and item ToString text.
        /// </summary>
        private static IEnumerable<(string, DataStateEntry)> GetAllEntriesWithPath(this IDataState state)
        {
            var ownEntries = state.Entries.Select(x => (default(string), x));
            var childEntries = state.Children
                .Select(y => (GetPathName(state), y))
                .RecursiveMany(x => x.Item2.Children.Select(y => (JoinPathName(x.Item1, x.Item2), y)), x => x.Item2.Entries.Select(y => (JoinPathName(x.Item1, x.Item2), y)));
            return ownEntries.Concat(childEntries);
        }

        internal static IDataState Create(IList<(DataStatePath Path, DataStateEntry Entry)> items)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));
            // An empty input returns the shared Empty instance rather than a new tree.
            if (items.Count == 0)
                return Empty;

            var rootEntries = new List<DataStateEntry>();
            var rootItem = new List<DataStatePath>();
            // Created lazily so that root-only input skips the dictionary. It maps each path to
            // its own entries and its child paths. The Root key shares the rootEntries and
            // rootItem lists, so registrations on Root land in those locals.
            var dictionary = (Dictionary<DataStatePath, (List<DataStateEntry> Entries, List<DataStatePath> Items)>)null;
            foreach (var (path, entry) in items)
            {
                if (path.IsRoot)
                {
                    rootEntries.Add(entry);
                    continue;
                }

                if (dictionary == null)
                    dictionary = new Dictionary<DataStatePath, (List<DataStateEntry>, List<DataStatePath>)> { { DataStatePath.Root, (rootEntries, rootItem) } };

                // A repeated path only adds its entry. It was already linked to a parent when
                // first seen, so it is not linked twice.
                if (dictionary.TryGetValue(path, out var value))
                {
                    value.Entries.Add(entry);
                    continue;
                }

                value = (new List<DataStateEntry>(), new List<DataStatePath>());
                value.Entries.Add(entry);
                dictionary.Add(path, value);

                // Walks upward, creating entry-less nodes for missing intermediate paths until an
                // ancestor already in the dictionary is found. Root is always present, so the walk
                // stops there at the latest. For example, Address.Street creates Address and
                // registers Address under Root.
                var child = path;
                var parent = path.Parent;
                while (parent != null)
                {
                    if (dictionary.TryGetValue(parent, out var parentValue))
                    {
                        parentValue.Items.Add(child);
                        break;
                    }
                    else
                    {
                        parentValue = (new List<DataStateEntry>(), new List<DataStatePath>());
                        parentValue.Items.Add(child);
                        dictionary.Add(parent, parentValue);

                        child = parent;
                        parent = parent.Parent;
                    }
                }
            }

            // With no child paths linked to the root, every entry was a root entry, so a flat root
            // state is returned.
            if (rootItem.Count == 0)
                return new RootState(GetType(rootEntries), rootEntries.AsReadOnly(), Empty.Children);

            return Create(DataStatePath.Root, rootEntries, rootItem, ref dictionary);
        }

        /// <summary>
        /// Only member and item nodes have a name. For an item the name is the item's ToString
        /// text.
        /// </summary>
        internal static string GetPathName(IDataState item) => item switch { MemberState memberState => memberState.MemberName, ItemState itemState => itemState.Item?.ToString(), _ => null };
        internal static string JoinPathName(string parent, IDataState item) => DataHelper.JoinWithoutNullOrEmpty(" - ", parent, GetPathName(item));
        /// <summary>
        /// Builds the node for path, then its children depth-first in the order they were first
        /// linked, and raises type to the most severe child type. The cast on pathEntries works
        /// because every list passed in is a List built by the public Create.
        /// </summary>
        private static IDataState Create(DataStatePath path, IList<DataStateEntry> pathEntries, List<DataStatePath> pathElements, ref Dictionary<DataStatePath, (List<DataStateEntry> Entries, List<DataStatePath> Items)> dictionary)
        {
            var type = GetType(pathEntries);

            var entries = pathEntries.Count > 0
                ? ((List<DataStateEntry>)pathEntries).AsReadOnly()
                : Empty.Entries;

            var elements = Empty.Children;
            if (pathElements.Count > 0)
            {
                elements = new IDataState[pathElements.Count];
                for (var i = 0; i < pathElements.Count; i++)
                {
                    var (childEntries, childElements) = dictionary[pathElements[i]];
                    var value = Create(pathElements[i], childEntries, childElements, ref dictionary);

                    elements[i] = value;
                    if (value.Type > type)
                        type = value.Type;
                }
                elements = new ReadOnlyCollection<IDataState>(elements);
            }

            if (path.IsRoot) return new RootState(type, entries, elements);
            if (path.IsCollectionItem) return new ItemState(type, entries, elements, path.Item);
            return new MemberState(type, entries, elements, path.MemberName);
        }
        /// <summary>
        /// Returns the highest severity in the list, or None for an empty list.
        /// </summary>
        internal static DataStateType GetType(IList<DataStateEntry> entries)
        {
            var type = DataStateType.None;
            for (var i = 0; i < entries.Count; i++)
                if (entries[i].Type > type)
                    type = entries[i].Type;
            return type;
        }

        /// <summary>
        /// Immutable node holding the aggregated type, own entries and children. The member and
        /// item variants add only their name or item.
        /// </summary>
        private class RootState : IDataState
        {
            public DataStateType Type { get; }
            public IList<DataStateEntry> Entries { get; }
            public IList<IDataState> Children { get; }
            public RootState(DataStateType type, IList<DataStateEntry> entries, IList<IDataState> elements)
            {
                Type = type;
                Entries = entries;
                Children = elements;
            }
            public override string ToString() => $"{Type}, {Entries.Count} entries, {Children.Count} children";
        }
        private sealed class MemberState : RootState, IDataMemberState
        {
            public string MemberName { get; }
            public MemberState(DataStateType type, IList<DataStateEntry> entries, IList<IDataState> elements, string memberName) : base(type, entries, elements) => MemberName = memberName;
        }
        private sealed class ItemState : RootState, IDataItemState
        {
            public object Item { get; }
            public ItemState(DataStateType type, IList<DataStateEntry> entries, IList<IDataState> elements, object item) : base(type, entries, elements) => Item = item;
        }
    }
}
