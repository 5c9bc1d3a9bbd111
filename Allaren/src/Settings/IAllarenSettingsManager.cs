/*
 * Reads and writes string settings keyed by SettingKey, asynchronously; two extra methods map an
 * assembly and a type to strings.
 */
using JetBrains.Annotations;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;

namespace Allaren.Settings
{
    [PublicAPI]
    public interface IAllarenSettingsManager
    {
        [MustUseReturnValue]
        Task<string> GetValueAsync(SettingKey key);

        Task SetValueAsync(SettingKey key, string value);

        /// <summary>
        /// Hidden from editor completion lists, though still callable like any public member.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetComponent(Assembly assembly);

        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetContext(Type type);
    }
}
