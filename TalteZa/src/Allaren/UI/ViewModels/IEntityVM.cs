namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A view model of one entity whatever its type (<see cref="EntityVM{T}"/>): the entity it shows.
    /// </summary>
    public interface IEntityVM
    {
        object Model { get; }
    }
}
