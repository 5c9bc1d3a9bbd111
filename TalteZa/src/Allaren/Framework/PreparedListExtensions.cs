using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Allaren.Framework
{
    public static class PreparedListExtensions
    {
        /// <summary>
        /// The list with all its items read (a lazy list of the API loads its pages), read off the calling thread.
        /// </summary>
        public static Task<IList<T>> GetPreparedList<T>(this IList<T> list)
        {
            return Task.Run(() => (IList<T>)(list?.ToList() ?? new List<T>()));
        }
    }
}
