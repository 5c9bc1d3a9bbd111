using System.Threading.Tasks;

namespace Allaren.Device
{
    /// <summary>
    /// Hashing the platform provides itself (registered in VendoDependencyManager where the runtime has no hashing of its own).
    /// </summary>
    public interface ICryptographyHelper
    {
        Task<string> MD5(string input);
    }
}
