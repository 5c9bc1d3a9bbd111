using System.Threading.Tasks;

namespace Allaren.Entities
{
    /// <summary>
    /// The Allaren half reads an item's record asynchronously (<see cref="Allaren.IEntityContainer{T}.GetModel"/>); the
    /// TalteZa half's list items hold it (<see cref="IEntityContainer{T}.Model"/>).
    /// </summary>
    public static class EntityContainerExtensions
    {
        public static Task<T> GetModel<T>(this IEntityContainer<T> item) => Task.FromResult(item.Model);
    }
}
