using System.Collections.Generic;
using System.Threading.Tasks;
using Vendo.API.DTO;

namespace Allaren.Data.Repositories
{
    /// <summary>
    /// The saved layouts of lists and windows: by container id, or by container id, owner type (company, department, employee)
    /// and the owner's id.
    /// </summary>
    public interface ILayoutRepository
    {
        Task<T> GetValue<T>(string key);
        Task<T> GetValue<T>((string key, UstawienieWlascicielTyp? ownerType, string ownerId) key);
        Task SetValue<T>(string key, T value);
        Task SetValue<T>((string key, UstawienieWlascicielTyp? ownerType, string ownerId) key, T value);

        /// <summary>The saved values of the keys, in the keys' order, those that stand, at most <paramref name="maxCount"/>.</summary>
        Task<IList<(string key, T value)>> GetValues<T>(string[] keys, int maxCount = int.MaxValue);
        Task<IList<(string key, T value)>> GetValues<T>((string key, UstawienieWlascicielTyp? ownerType, string ownerId)[] keys, int maxCount = int.MaxValue);
        Task SetValues((string key, object value)[] values);
    }
}
