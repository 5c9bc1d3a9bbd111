/*
 * Extension overloads that report whether a value equals any of one to seven candidates, comparing
 * each with EqualityComparer<T>.Default. Each overload checks candidates in argument order and
 * stops at the first match through short-circuit ||. Candidates are passed as separate parameters,
 * so no array is built per call.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace FenraNix.Utils
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Tests if object equal any value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool In<T>(this T obj, T value1)
        {
            // The default comparer uses IEquatable<T> when T implements it and Object.Equals
            // otherwise, so null equals null and null never equals a non-null value.
            var comparer = EqualityComparer<T>.Default;

            return comparer.Equals(obj, value1);
        }
        /// <summary>
        /// Tests if object equal any value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool In<T>(this T obj, T value1, T value2)
        {
            var comparer = EqualityComparer<T>.Default;

            // For 3.In(1, 3), the first compare fails and the second succeeds, giving true.
            return comparer.Equals(obj, value1) || comparer.Equals(obj, value2);
        }
        /// <summary>
        /// Tests if object equal any value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool In<T>(this T obj, T value1, T value2, T value3)
        {
            var comparer = EqualityComparer<T>.Default;

            return comparer.Equals(obj, value1) || comparer.Equals(obj, value2) || comparer.Equals(obj, value3);
        }
        /// <summary>
        /// Tests if object equal any value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool In<T>(this T obj, T value1, T value2, T value3, T value4)
        {
            var comparer = EqualityComparer<T>.Default;

            // For "b".In("a", "b", "c", "d"), the match on "b" ends evaluation, so "c" and "d" are
            // never compared.
            return comparer.Equals(obj, value1) || comparer.Equals(obj, value2) || comparer.Equals(obj, value3) || comparer.Equals(obj, value4);
        }
        /// <summary>
        /// Tests if object equal any value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool In<T>(this T obj, T value1, T value2, T value3, T value4, T value5)
        {
            var comparer = EqualityComparer<T>.Default;

            return comparer.Equals(obj, value1) || comparer.Equals(obj, value2) || comparer.Equals(obj, value3) || comparer.Equals(obj, value4) || comparer.Equals(obj, value5);
        }
        /// <summary>
        /// Tests if object equal any value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool In<T>(this T obj, T value1, T value2, T value3, T value4, T value5, T value6)
        {
            var comparer = EqualityComparer<T>.Default;

            // With repeated candidates, such as x.In(1, 1, 2, 2, 3, 3), the same value may be
            // compared more than once; the result is unchanged.
            return comparer.Equals(obj, value1) || comparer.Equals(obj, value2) || comparer.Equals(obj, value3) || comparer.Equals(obj, value4) || comparer.Equals(obj, value5) || comparer.Equals(obj, value6);
        }
        /// <summary>
        /// Tests if object equal any value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool In<T>(this T obj, T value1, T value2, T value3, T value4, T value5, T value6, T value7)
        {
            var comparer = EqualityComparer<T>.Default;

            // The result is false only after all seven comparisons fail; any single match returns
            // true.
            return comparer.Equals(obj, value1) || comparer.Equals(obj, value2) || comparer.Equals(obj, value3) || comparer.Equals(obj, value4) || comparer.Equals(obj, value5) || comparer.Equals(obj, value6) || comparer.Equals(obj, value7);
        }
    }
}
