using System.ComponentModel.Composition;

namespace Allaren.Utils
{
    /// <summary>
    /// The default cache profile (<see cref="VendoCacheManager.Default"/>).
    /// </summary>
    [Export(typeof(ICacheProfile))]
    public class CacheProfileDefault : ICacheProfile
    {
    }
}
