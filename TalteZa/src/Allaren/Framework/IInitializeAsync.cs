using System.Threading.Tasks;

namespace Allaren.Framework
{
    /// <summary>
    /// A class that <see cref="VendoAsyncClassFactory"/> initializes asynchronously after its construction.
    /// </summary>
    public interface IInitializeAsync
    {
        Task InitializeAsync();
    }
}
