using System;
using System.Threading.Tasks;

namespace Allaren.Data.Repositories
{
    /// <summary>The saved filters of the lists, by filter key.</summary>
    public interface IListFilterRepository
    {
        Task<T> GetValue<T>(string key);
        Task<object> GetValue(Type type, string key);
        Task SetValue(string key, object value);
    }
}
