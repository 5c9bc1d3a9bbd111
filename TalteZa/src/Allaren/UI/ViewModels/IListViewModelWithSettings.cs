namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A list whose list layout (columns, sorting) is saved under <see cref="ListLayoutKey"/> of the view state.
    /// </summary>
    public interface IListViewModelWithSettings : IViewModelWithSettings
    {
        bool PersistListSettings { get; }

        string ListLayoutKey { get; }

        int? RelatedApplicationShortcutId { get; }
    }
}
