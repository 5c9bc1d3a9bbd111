/*
 * Enumerates every combination of indices for a list of per-position sizes, like an odometer.
 * Position 0 advances fastest and wraps to 0, carrying into the next position, and the sequence
 * ends when every position wraps at once. Each combination is yielded as a fresh array copy, so
 * callers may keep or change it without affecting the counter.
 */
using System.Collections.Generic;
using System.Linq;

using ELMEVEX.Utils;

namespace ELMEVEX
{
    public static class EnumerableHelper
    {
        /// <example>
        /// [0, 0, 0]
        /// [0, 0, 1]
        /// [0, 1, 0]
        /// .....
        /// </example>
        public static IEnumerable<IList<int>> MultiCounter(IList<int> variants)
        {
            Guard.ArgumentNotNull(variants, nameof(variants));

            // An empty list, or any size of zero or less, yields nothing; sizes [2, 3] yield 6
            // arrays: [0,0], [1,0], [0,1], [1,1], [0,2], [1,2].
            if (variants.Count > 0 && variants.All(x => x > 0))
            {
                var counter = new int[variants.Count];

                bool ok;
                do
                {
                    yield return counter.ToArray();

                    ok = false;
                    for (int i = 0; i < counter.Length; i++)
                        if (counter[i] < variants[i])
                        {
                            if (counter[i] + 1 == variants[i])
                                counter[i] = 0;
                            else
                            {
                                ++counter[i];
                                ok = true;
                                break;
                            }
                        }
                } while (ok);
            }
        }
    }
}
