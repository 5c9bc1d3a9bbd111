using System.Threading.Tasks;

namespace Allaren.Framework
{
    /// <summary>
    /// A view model of one entity (<see cref="VendoAsyncClassFactory.CreateEntityVM{TViewModel,TEntity}"/>).
    /// </summary>
    public interface IEntityViewModel<TEntity> where TEntity : class
    {
        TEntity Model { get; }

        Task SetInitializationParameters(TEntity model);
    }
}
