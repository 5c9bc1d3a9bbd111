namespace Allaren.Data.Repositories
{
    /// <summary>
    /// A repository of entities, whatever their type.
    /// </summary>
    public interface IRepository
    {
        /// <summary>The entity with the key, or null.</summary>
        object Get(params object[] key);
    }
}
