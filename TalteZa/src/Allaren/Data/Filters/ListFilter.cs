using System.Collections.Generic;

namespace Allaren.Data.Filters
{
    /// <summary>
    /// The base of the lists' filters (the model of FilterVM&lt;T&gt;, saved per list): the keys of the records the list is
    /// restricted to, the date range, the data type and the order of the records.
    /// </summary>
    public class ListFilter : IFilter, Allaren.UI.ViewModels.IFilter
    {
        public IList<object> Keys { get; set; } = new List<object>();

        public virtual DateTimeRange? DateRange { get; set; }

        public virtual object DataType { get; set; }

        public virtual object OrderBy { get; set; }

        /// <summary>Whether the filter restricts the list (to some keys or to a date range).</summary>
        public bool IsActive => Keys?.Count > 0 || DateRange != null;
    }
}
