namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A record's view model whose pages are made of sections (<see cref="RecordPageSectionInfoVM{T}"/>), created when first shown.
    /// </summary>
    public class RecordPageVM<T> : RecordVM<T>
        where T : class, ILogicEntity, new()
    {
        internal void OnSectionCreatedInternal(object view) => OnPageCreatedInternal(view);
    }
}
