using System.Threading.Tasks;

namespace Allaren.Data.Repositories
{
    /// <summary>The user's own settings of the app (the startup page, ...), by key.</summary>
    public interface IVendoSettingsRepository
    {
        Task<string> GetValue(string key);
        Task SetValue(string key, string value);
    }
}
