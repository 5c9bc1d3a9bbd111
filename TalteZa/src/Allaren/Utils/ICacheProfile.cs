namespace Allaren.Utils
{
    /// <summary>
    /// A cache profile (how long and where cached data is kept); the profiles are the exported components
    /// that <see cref="VendoCacheManager"/> collects.
    /// </summary>
    public interface ICacheProfile
    {
    }
}
