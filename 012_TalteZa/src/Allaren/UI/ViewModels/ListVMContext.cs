namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The base of the contexts that a list (<see cref="ListVM{TContext,TItem}"/>) is opened with: what the list shows
    /// (an owner record, an article, ...), set by the opener through the derived context's properties.
    /// </summary>
    public class ListVMContext
    {
    }
}
