/*
 * Reads and writes configuration values keyed by plain string names, asynchronously; reads are
 * annotated so their result must be used.
 */
using JetBrains.Annotations;
using System.Threading.Tasks;

namespace Allaren.Settings
{
    [PublicAPI]
    public interface IAllarenConfigManager
    {
        [MustUseReturnValue]
        Task<string> GetValueAsync(string name);

        Task SetValueAsync(string name, string value);
    }
}
