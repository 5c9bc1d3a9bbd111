namespace Allaren.Entities
{
    /// <summary>
    /// An object that stands for a record (a list item, a view model) and gives the record itself.
    /// </summary>
    public interface IEntityContainer<out T>
    {
        T Model { get; }
    }
}
