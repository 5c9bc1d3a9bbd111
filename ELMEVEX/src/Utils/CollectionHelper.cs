using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using ELMEVEX.Collections.ObjectModel;

namespace ELMEVEX.Utils
{
    /// <summary>
    /// Helpers for collections, dictionaries and recursive (parent/child) walks.
    /// </summary>
    public static class CollectionHelper
    {
        #region Combine / AddRange / ForEach
        /// <summary>
        /// Concatenates the collections in order; null collections are skipped.
        /// </summary>
        public static IEnumerable<T> Combine<T>(params IEnumerable<T>[] collections)
        {
            if (collections == null)
                yield break;
            foreach (var collection in collections)
                if (collection != null)
                    foreach (var item in collection)
                        yield return item;
        }

        /// <summary>
        /// Concatenates two collections; a null collection counts as empty.
        /// </summary>
        public static IEnumerable<T> Combine<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            return Combine(new[] { first, second });
        }

        /// <summary>
        /// A one-item array holding <paramref name="value"/>.
        /// </summary>
        public static T[] ToSingletonArray<T>(this T value)
        {
            return new[] { value };
        }

        /// <summary>
        /// The first item of type <typeparamref name="TResult"/>, or default.
        /// </summary>
        public static TResult FirstOfTypeOrDefault<TResult>(this IEnumerable source)
        {
            return source == null ? default(TResult) : source.OfType<TResult>().FirstOrDefault();
        }

        /// <summary>
        /// The first non-null result of <paramref name="selector"/>, or <paramref name="defaultValue"/>.
        /// </summary>
        public static TResult FirstNotNullOrDefault<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector, TResult defaultValue)
        {
            if (source != null)
                foreach (var item in source)
                {
                    var result = selector(item);
                    if (result != null)
                        return result;
                }
            return defaultValue;
        }

        /// <summary>
        /// Removes the last item that matches <paramref name="predicate"/> and returns it; default when none matches.
        /// </summary>
        public static T RemoveLastOrDefault<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (int i = list.Count - 1; i >= 0; i--)
                if (predicate(list[i]))
                {
                    var item = list[i];
                    list.RemoveAt(i);
                    return item;
                }
            return default(T);
        }

        /// <summary>
        /// The index of the first item that matches <paramref name="predicate"/>; -1 when none matches.
        /// </summary>
        public static int IndexOf<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (int i = 0; i < list.Count; i++)
                if (predicate(list[i]))
                    return i;
            return -1;
        }

        /// <summary>
        /// Sorts the list in place by <paramref name="keySelector"/>; stable (items with equal keys keep their order).
        /// </summary>
        public static void SortBy<T, TKey>(this List<T> list, Func<T, TKey> keySelector)
        {
            var sorted = list.OrderBy(keySelector).ToList();
            list.Clear();
            list.AddRange(sorted);
        }

        /// <summary>
        /// True when <paramref name="predicate"/> (awaited item by item, in order) holds for an item; false for null or none.
        /// </summary>
        public static async Task<bool> AnyAsync<T>(this IEnumerable<T> items, Func<T, Task<bool>> predicate)
        {
            if (items == null)
                return false;
            foreach (var item in items)
                if (await predicate(item).ConfigureAwait(false))
                    return true;
            return false;
        }

        /// <summary>
        /// A read-only copy of the list.
        /// </summary>
        public static IList<T> ToFastReadOnly<T>(this IList<T> list)
        {
            if (list is ReadOnlyCollection<T> || (list is T[] array && array.Length == 0))
                return list;
            return Array.AsReadOnly(list.ToArray());
        }

        /// <summary>
        /// Returns a new array made of <paramref name="array"/> (may be null) and <paramref name="items"/>.
        /// </summary>
        public static T[] ArrayCombine<T>(this T[] array, params T[] items)
        {
            return Combine(array, items).ToArray();
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            Guard.ArgumentNotNull(action, nameof(action));
            if (items == null)
                return;
            foreach (var item in items)
                action(item);
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            Guard.ArgumentNotNull(collection, nameof(collection));
            if (items == null)
                return;
            foreach (var item in items)
                collection.Add(item);
        }
        #endregion

        #region SequenceEqual
        /// <summary>
        /// Compares two sequences item by item; two nulls are equal, null and a sequence are not.
        /// </summary>
        public static bool SequenceEqual<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;
            return Enumerable.SequenceEqual(first, second);
        }

        /// <summary>
        /// Compares two sequences item by item with <paramref name="equals"/>; two nulls are equal, null and a sequence are not.
        /// </summary>
        public static bool SequenceEqual<T>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, T, bool> equals)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;
            using (var e1 = first.GetEnumerator())
            using (var e2 = second.GetEnumerator())
            {
                while (e1.MoveNext())
                    if (!e2.MoveNext() || !equals(e1.Current, e2.Current))
                        return false;
                return !e2.MoveNext();
            }
        }

        /// <inheritdoc cref="SequenceEqual{T}(IEnumerable{T}, IEnumerable{T})"/>
        public static bool SequenceEqual(IEnumerable first, IEnumerable second)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;
            return Enumerable.SequenceEqual(first.Cast<object>(), second.Cast<object>());
        }
        #endregion

        #region Dictionaries
        /// <summary>
        /// Removes the entries of the given <paramref name="keys"/> from the dictionary (keys it doesn't hold are skipped).
        /// </summary>
        public static void RemoveRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
                dictionary.Remove(key);
        }

        public static TValue TryGetValueDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            return dictionary != null && key != null && dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static TValue TryGetValueDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            return dictionary != null && key != null && dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static TValue TryGetValueDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            return dictionary != null && key != null && dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static TValue TryGetValueDefault<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            return dictionary != null && key != null && dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }
        #endregion

        #region Recursive
        /// <summary>
        /// Walks <paramref name="next"/> from <paramref name="start"/> (included) until null.
        /// </summary>
        public static IEnumerable<T> Recursive<T>(this T start, Func<T, T> next)
        {
            for (var item = start; item != null; item = next(item))
                yield return item;
        }

        /// <summary>
        /// Walks <paramref name="next"/> from each of <paramref name="items"/> (included) until null.
        /// </summary>
        [OverloadResolutionPriority(1)]
        public static IEnumerable<T> Recursive<T>(this IEnumerable<T> items, Func<T, T> next)
        {
            if (items == null)
                yield break;
            foreach (var start in items)
                foreach (var item in Recursive(start, next))
                    yield return item;
        }

        /// <summary>
        /// Returns <paramref name="start"/> and all its descendants (depth first) given by <paramref name="children"/>.
        /// </summary>
        public static IEnumerable<T> Recursive<T>(this T start, Func<T, IEnumerable<T>> children)
        {
            return start.GetRecursive(children);
        }

        /// <summary>
        /// Returns each of <paramref name="items"/> followed by its descendants (depth first) given by <paramref name="children"/>.
        /// </summary>
        [OverloadResolutionPriority(1)]
        public static IEnumerable<T> Recursive<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> children)
        {
            return items.RecursiveMany(children);
        }

        /// <inheritdoc cref="Recursive{T}(T, Func{T, T})"/>
        public static IEnumerable<T> GetRecursive<T>(this T start, Func<T, T> next)
        {
            return Recursive(start, next);
        }

        /// <summary>
        /// Returns <paramref name="start"/> and all its descendants (depth first) given by <paramref name="children"/>.
        /// </summary>
        public static IEnumerable<T> GetRecursive<T>(this T start, Func<T, IEnumerable<T>> children)
        {
            if (start == null)
                yield break;
            var stack = new Stack<T>();
            stack.Push(start);
            while (stack.Count > 0)
            {
                var item = stack.Pop();
                yield return item;
                var list = children(item);
                if (list != null)
                    foreach (var child in list.Reverse())
                        if (child != null)
                            stack.Push(child);
            }
        }

        /// <summary>
        /// Returns each of <paramref name="items"/> followed by its descendants (depth first) given by <paramref name="children"/>.
        /// </summary>
        [OverloadResolutionPriority(1)]
        public static IEnumerable<T> GetRecursive<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> children)
        {
            return items.RecursiveMany(children);
        }

        public static bool RecursiveAny<T>(this T start, Func<T, T> next, Func<T, bool> predicate)
        {
            return Recursive(start, next).Any(predicate);
        }

        /// <summary>
        /// How many items the walk from <paramref name="start"/> (included) along <paramref name="next"/> gives; 0 when start is null.
        /// </summary>
        public static int RecursiveCount<T>(this T start, Func<T, T> next)
        {
            return Recursive(start, next).Count();
        }

        /// <summary>
        /// Flattens <paramref name="items"/> with all their descendants (<paramref name="children"/>).
        /// </summary>
        public static IEnumerable<T> RecursiveMany<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> children)
        {
            if (items == null)
                yield break;
            foreach (var item in items)
                foreach (var x in item.GetRecursive(children))
                    yield return x;
        }

        /// <summary>
        /// Selects <paramref name="selector"/> of <paramref name="items"/> and of all their descendants (<paramref name="children"/>).
        /// </summary>
        public static IEnumerable<TResult> RecursiveMany<T, TResult>(this IEnumerable<T> items, Func<T, IEnumerable<T>> children, Func<T, IEnumerable<TResult>> selector)
        {
            return items.RecursiveMany(children).SelectMany(x => selector(x) ?? Enumerable.Empty<TResult>());
        }
        #endregion

        #region Item type
        /// <summary>
        /// Returns the type of the items of a data source: IEnumerable&lt;T&gt;, array, typed IList indexer, or null.
        /// </summary>
        public static Type GetItemType(this object dataSource)
        {
            if (dataSource == null)
                return null;
            return GetItemTypeFromType(dataSource as Type ?? dataSource.GetType());
        }

        private static Type GetItemTypeFromType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type == typeof(string))
                return null;
            var args = TypeUtils.GetGenericArguments(type, typeof(IEnumerable<>));
            if (args != null)
                return args[0];
            if (typeof(IList).IsAssignableFrom(type))
            {
                var indexer = type.GetRuntimeProperties().FirstOrDefault(x => x.Name == "Item" && x.GetIndexParameters().Length == 1 && x.GetIndexParameters()[0].ParameterType == typeof(int));
                if (indexer != null)
                    return indexer.PropertyType;
                return typeof(object);
            }
            if (typeof(IListSource).IsAssignableFrom(type) || typeof(IEnumerable).IsAssignableFrom(type))
                return typeof(object);
            return null;
        }
        #endregion

        #region Proxy lists
        /// <summary>
        /// Wraps <paramref name="source"/> into a list of <typeparamref name="TProxy"/> made by <paramref name="toProxy"/>.
        /// </summary>
        /// <param name="toProxy">Makes the proxy of a source item.</param>
        /// <param name="toNewSource">Makes a source item for a proxy added to the list.</param>
        /// <param name="toSource">Finds the source item of a proxy (IndexOf, Remove, Contains).</param>
        public static TransformProxyList<TSource, TProxy> TransformProxyList<TSource, TProxy>(IList<TSource> source, Func<TSource, TProxy> toProxy, Func<TProxy, TSource> toNewSource, Func<TProxy, TSource> toSource)
        {
            return new TransformProxyList<TSource, TProxy>(source, toProxy, toNewSource, toSource);
        }

        /// <inheritdoc cref="TransformProxyList{TSource, TProxy}(IList{TSource}, Func{TSource, TProxy}, Func{TProxy, TSource}, Func{TProxy, TSource})"/>
        public static TransformProxyList<TSource, TProxy> ToTransformProxyList<TSource, TProxy>(this IList<TSource> source, Func<TSource, TProxy> toProxy, Func<TProxy, TSource> toNewSource, Func<TProxy, TSource> toSource)
        {
            return new TransformProxyList<TSource, TProxy>(source, toProxy, toNewSource, toSource);
        }

        /// <summary>
        /// A view of <paramref name="source"/> as a list of a base type or interface that every item has.
        /// </summary>
        public static IList<TProxy> CastList<TSource, TProxy>(IList<TSource> source)
            where TSource : class, TProxy
            where TProxy : class
        {
            return new TransformProxyList<TSource, TProxy>(source, x => x, x => (TSource)x, x => x as TSource);
        }

        /// <inheritdoc cref="CastList{TSource, TProxy}(IList{TSource})"/>
        public static IList<TProxy> ToCastList<TSource, TProxy>(this IList<TSource> source)
            where TSource : class, TProxy
            where TProxy : class
        {
            return CastList<TSource, TProxy>(source);
        }

        /// <inheritdoc cref="UnsafeCastList{TSource, TProxy}(IList{TSource})"/>
        public static IList<TProxy> ToCastListUnsafe<TSource, TProxy>(this IList<TSource> source)
        {
            return UnsafeCastList<TSource, TProxy>(source);
        }

        /// <summary>
        /// A view of <paramref name="source"/> as a list of <typeparamref name="TProxy"/>; each item is cast when read.
        /// </summary>
        public static IList<TProxy> UnsafeCastList<TSource, TProxy>(IList<TSource> source)
        {
            return new TransformProxyList<TSource, TProxy>(source, x => (TProxy)(object)x, x => (TSource)(object)x, x => x is TSource s ? s : default(TSource));
        }
        #endregion
    }
}
