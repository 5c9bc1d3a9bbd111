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
    }
}
