namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The filter view model of a list (<see cref="FilterVM{T}"/>) as the list sees it.
    /// </summary>
    public interface IFilterVM
    {
        IFilter Filter { get; }

        void ChangeFilter(IFilter filter);
    }
}
