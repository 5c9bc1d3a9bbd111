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
    }
}
