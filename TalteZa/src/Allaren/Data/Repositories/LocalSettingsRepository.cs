/*
 * Maps three repository interfaces onto one key-value setting store by putting a different prefix
 * before each key, so a layout, a filter and a setting with the same key are stored apart. Every
 * read and write runs as a thread-pool task over UnitOfWork.Instance.SettingRepository. Because
 * that property is read inside the task, the unit is taken when the task runs, not when the method
 * is called. Owner-scoped layout keys are flattened into one string before the prefix is added,
 * and batch reads go through GetMany one key at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalteZa.Data;
using Vendo.API.DTO;

namespace Allaren.Data.Repositories
{
    /// <summary>
    /// The layouts, list filters and the user's settings kept in the profile database (tb_setting, through
    /// TalteZa.Data.UnitOfWork's SettingRepository), each under its own key prefix; serves both modes.
    /// </summary>
    [RepositoryExport(false)]
    public class LocalSettingsRepository : ILayoutRepository, IListFilterRepository, IVendoSettingsRepository
    {
        private const string LayoutPrefix = "Layout_", FilterPrefix = "ListFilter_", SettingPrefix = "Setting_";

        /// <summary>
        /// Joins the key, the owner type as its integer value and the owner id with '|'. A null
        /// owner type or id leaves its part empty, so ("Grid", null, null) gives "Grid||".
        /// </summary>
        private static string Key((string key, UstawienieWlascicielTyp? ownerType, string ownerId) key) =>
            $"{key.key}|{(int?)key.ownerType}|{key.ownerId}";

        private static Task<T> Get<T>(string key) =>
            Task.Run(() => UnitOfWork.Instance.SettingRepository.GetValue<T>(key));

        private static Task Set<T>(string key, T value) =>
            Task.Run(() => UnitOfWork.Instance.SettingRepository.SetValue(key, value));

        /// <summary>
        /// Reads the stored keys in the given order, one after another, and pairs each value with
        /// the caller's key without the prefix. It stops once maxCount values are collected, so
        /// with maxCount 0 nothing is read.
        /// </summary>
        private static async Task<IList<(string key, T value)>> GetMany<T>(IEnumerable<(string key, string stored)> keys, int maxCount)
        {
            var result = new List<(string key, T value)>();
            foreach (var key in keys)
            {
                if (result.Count >= maxCount)
                    break;
                var value = await Get<T>(key.stored).ConfigureAwait(false);
                // A null value counts as absent, so a missing setting does not use up maxCount.
                if (value != null)
                    result.Add((key.key, value));
            }
            return result;
        }

        Task<T> ILayoutRepository.GetValue<T>(string key) => Get<T>(LayoutPrefix + key);
        Task<T> ILayoutRepository.GetValue<T>((string key, UstawienieWlascicielTyp? ownerType, string ownerId) key) => Get<T>(LayoutPrefix + Key(key));
        Task ILayoutRepository.SetValue<T>(string key, T value) => Set(LayoutPrefix + key, value);
        Task ILayoutRepository.SetValue<T>((string key, UstawienieWlascicielTyp? ownerType, string ownerId) key, T value) => Set(LayoutPrefix + Key(key), value);

        /// <summary>
        /// The plain key is returned to the caller, while the prefixed key is the one read from the
        /// store.
        /// </summary>
        Task<IList<(string key, T value)>> ILayoutRepository.GetValues<T>(string[] keys, int maxCount) =>
            GetMany<T>(keys.Select(x => (x, LayoutPrefix + x)), maxCount);

        Task<IList<(string key, T value)>> ILayoutRepository.GetValues<T>((string key, UstawienieWlascicielTyp? ownerType, string ownerId)[] keys, int maxCount) =>
            GetMany<T>(keys.Select(x => (x.key, LayoutPrefix + Key(x))), maxCount);

        /// <summary>
        /// Writes one value at a time, awaiting each before the next. A failing write stops the
        /// rest, and the values written before it stay stored. Only plain keys are taken here, with
        /// no owner part.
        /// </summary>
        async Task ILayoutRepository.SetValues((string key, object value)[] values)
        {
            foreach (var value in values)
                await Set(LayoutPrefix + value.key, value.value).ConfigureAwait(false);
        }

        Task<T> IListFilterRepository.GetValue<T>(string key) => Get<T>(FilterPrefix + key);

        /// <summary>
        /// Reads a value whose type is known only at run time by building
        /// SettingRepository.GetValue for that type through reflection and invoking it with the
        /// prefixed key.
        /// </summary>
        Task<object> IListFilterRepository.GetValue(Type type, string key) =>
            Task.Run(() => typeof(TalteZa.Data.Repositories.SettingRepository).GetMethod(nameof(TalteZa.Data.Repositories.SettingRepository.GetValue))
                .MakeGenericMethod(type).Invoke(UnitOfWork.Instance.SettingRepository, new object[] { FilterPrefix + key }));

        Task IListFilterRepository.SetValue(string key, object value) => Set(FilterPrefix + key, value);

        Task<string> IVendoSettingsRepository.GetValue(string key) => Get<string>(SettingPrefix + key);

        Task IVendoSettingsRepository.SetValue(string key, string value) => Set(SettingPrefix + key, value);
    }
}
