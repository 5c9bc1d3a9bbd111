namespace Allaren.UI.Controllers
{
    /// <summary>
    /// The base of the controllers of a record's pages: <typeparamref name="TViewModel"/> is the record's view model,
    /// <typeparamref name="TModel"/> its entity; the commands take the page's view model.
    /// </summary>
    public abstract class EntityControllerBase<TViewModel, TModel> : VendoBaseController
        where TModel : class
    {
    }
}
