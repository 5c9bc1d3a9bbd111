/*
 * Runs queries asynchronously, returning one scalar or a list of T, which needs a parameterless
 * constructor; each comes in a params form and a cancellable form.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace Allaren.Data
{
    [PublicAPI]
    public interface IAllarenDbManager
    {
        Task<T> ExecuteScalarAsync<T>(string query, params object[] args);
        Task<T> ExecuteScalarAsync<T>(string query, object[] args, CancellationToken token);
        Task<IList<T>> ExecuteAsync<T>(string query, params object[] args) where T : new();
        Task<IList<T>> ExecuteAsync<T>(string query, object[] args, CancellationToken token) where T : new();
    }
}
