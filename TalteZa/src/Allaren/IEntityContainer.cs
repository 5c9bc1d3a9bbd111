using System.Threading.Tasks;

namespace Allaren
{
    /// <summary>
    /// An item (a list item, a display item) that stands for an entity and reads it on demand. The Allaren half's files name it
    /// through Allaren.Data.Entities.Core; it stands in the root namespace so that, inside the Allaren namespaces, it is found
    /// before the TalteZa half's Allaren.Entities.IEntityContainer&lt;T&gt; (an item that holds its entity), which every file reaches.
    /// </summary>
    public interface IEntityContainer<T>
    {
        Task<T> GetModel();
    }
}
