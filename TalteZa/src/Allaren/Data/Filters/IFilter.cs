using System.Collections.Generic;

namespace Allaren.Data.Filters
{
    /// <summary>
    /// The filter of a list as the repositories read it: the keys of the records it is restricted to (none: all).
    /// </summary>
    public interface IFilter
    {
        IList<object> Keys { get; }
    }
}
