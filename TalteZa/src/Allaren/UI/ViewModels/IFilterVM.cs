namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The filter view model of a list (<see cref="FilterVM{T}"/>) as the list sees it.
    /// </summary>
    public interface IFilterVM
    {
        IFilter Filter { get; }

        void ChangeFilter(IFilter filter);

        /// <summary>Sets the filter's values by name (from a link's query).</summary>
        void ChangeFilter(System.Collections.Generic.IDictionary<string, string> values);

        /// <summary>Keeps the filter as the list's saved filter.</summary>
        void Save();

        /// <summary>The name the filter is kept under (the list's), and the key of the saved filter (the name and the mode, online or offline).</summary>
        string FilterName { get; }
        string FilterKey { get; }

        /// <summary>Keeps the filter under another name from now on (a page opened from a shortcut keeps the shortcut's filter).</summary>
        void ChangeFilterName(string name);

        /// <summary>Whether the filter is kept as the list's filter by itself (false: a filter given by a link).</summary>
        bool AutoSave { get; set; }
    }
}
