using System;

namespace ELMEVEX.Utils
{
    public static class NullExtensions
    {
        /// <summary>
        /// Runs <paramref name="action"/> when <paramref name="value"/> is not null.
        /// </summary>
        public static void WhenNotNull<T>(this T value, Action<T> action)
        {
            if (value != null)
                action(value);
        }

        /// <summary>
        /// Runs <paramref name="action"/> when <paramref name="value"/> is not null.
        /// </summary>
        public static void WhenNotNull<T>(this T value, Action action)
        {
            if (value != null)
                action();
        }

        /// <summary>
        /// <paramref name="func"/>(<paramref name="value"/>) when the value is not null, else <paramref name="defaultValue"/>.
        /// </summary>
        public static TResult WhenNotNull<T, TResult>(this T value, Func<T, TResult> func, TResult defaultValue = default(TResult))
        {
            return value != null ? func(value) : defaultValue;
        }

        /// <summary>
        /// Runs <paramref name="action"/> with <paramref name="value"/> when <paramref name="predicate"/> holds for it.
        /// </summary>
        public static void When<T>(this T value, Func<T, bool> predicate, Action<T> action)
        {
            if (predicate(value))
                action(value);
        }
    }
}
