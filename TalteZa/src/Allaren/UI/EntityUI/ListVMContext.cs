namespace Allaren.UI.EntityUI
{
    /// <summary>
    /// The base of the contexts that a list (Allaren.UI.ViewModels.ListVM{TContext,TItem}) is opened with: what the list shows
    /// (an owner record, an article, ...), set by the opener through the derived context's properties.
    /// </summary>
    public class ListVMContext
    {
    }
}
