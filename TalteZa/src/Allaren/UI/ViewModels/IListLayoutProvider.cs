namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A list that tells its items which columns to show (<see cref="ListLayoutType"/>).
    /// </summary>
    public interface IListLayoutProvider
    {
        ListLayoutType LayoutType();
    }
}
