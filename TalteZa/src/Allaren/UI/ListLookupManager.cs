/*
 * Resolves record keys to display texts, caching the texts per record data type and key in one of
 * two caches, picked by whether the app context is online at the moment of each access. Lookup
 * normalizes the keys, serves what the active cache already holds, then sends all misses in one
 * GetDisplays call to the repository for that type, storing each name it gets back. Keys still
 * unresolved get a translated fallback text, which is not cached. The Set overloads let callers
 * fill the active cache ahead of a lookup.
 */
using ELMEVEX.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren;
using Allaren.API.DTO;
using Allaren.Collections;
using Allaren.ComponentModel;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Data.Repositories;


namespace Allaren.UI
{
    public static class ListLookupManager
    {
        #region Cache

        private static DoubleDictionary<TypDanychRekordu, object, string> s_OfflineCacheDictionary = new DoubleDictionary<TypDanychRekordu, object, string>();
        private static DoubleDictionary<TypDanychRekordu, object, string> s_onlineCacheDictionary = new DoubleDictionary<TypDanychRekordu, object, string>();
        /// <summary>
        /// Evaluated on every access, so a change of AllarenAppContext.IsOnline between two calls
        /// switches which dictionary is read and written.
        /// </summary>
        private static DoubleDictionary<TypDanychRekordu, object, string> CurrentCache
        {
            get { return AllarenAppContext.IsOnline ? s_onlineCacheDictionary : s_OfflineCacheDictionary; }
        }

        /// <summary>
        /// Empties both caches, not only the one active now.
        /// </summary>
        public static void ClearCache()
        {
            s_OfflineCacheDictionary.Clear();
            s_onlineCacheDictionary.Clear();
        }

        /// <summary>
        /// Ustawia tekst reprezentujacy rekord typu <paramref name="type"/> i kluczu <paramref name="key"/>.
        /// </summary>
        /// <param name="type">Typ rekordu w cache.</param>
        /// <param name="key">Identyfikator rekordu.</param>
        /// <param name="value">Tekst do ustawienia.</param>
        public static void Set(TypDanychRekordu type, object key, string value)
        {
            CurrentCache.Set(type, key, value);
        }

        /// <summary>
        /// The factory runs only when TryGetValueDefault returns null for the pair, so an existing
        /// text is never recomputed.
        /// </summary>
        public static void Set(TypDanychRekordu type, object key, Func<string> action)
        {
            if (CurrentCache.TryGetValueDefault(type, key) == null)
                Set(type, key, action());
        }

        public static async Task Set(TypDanychRekordu type, object key, Func<Task<string>> action)
        {
            if (CurrentCache.TryGetValueDefault(type, key) == null)
                Set(type, key, await action());
        }

        #endregion

        public static async Task<RecordWithDisplayName> Lookup(TypDanychRekordu type, object key)
        {
            // Returns null when the key is null or zero, because the list call then returns an
            // empty result.
            return (await Lookup(type, new List<object>() { key })).FirstOrDefault();
        }

        public static async Task<IList<RecordWithDisplayName>> Lookup(TypDanychRekordu type, IList<object> keys)
        {
            // Only the first key is checked for null here; nulls later in the list are dropped
            // further down.
            if (keys is null || keys.Count == 0 || keys[0] is null)
                return Array.Empty<RecordWithDisplayName>();

            // Boxed long keys are replaced by int in the caller's own list, so 42L matches a
            // cached or repository key stored as int 42.
            for (int i = 0; i < keys.Count; i++)
            {
                var key = keys[i];
                if (key is long lng)
                    keys[i] = (int)lng;
            }

            // Except has set semantics, so besides removing null and int 0 it drops duplicates:
            // {5, 0, 5, 7} becomes {5, 7}.
            keys = keys.Except(keys.Where(x => x is null || x is int xx && xx == 0)).ToList();

            if (!keys.Any())
                return Array.Empty<RecordWithDisplayName>();

            var result = new List<RecordWithDisplayName>();
            var notFoundKeys = new List<object>();

            // Cache hits are added first and misses after them, so the result order can differ
            // from the key order.
            foreach (var key in keys)
            {
                if (CurrentCache.TryGetValue(type, key, out var value))
                    result.Add(new RecordWithDisplayName(key, value ?? NetTranslationsHelper._TX("Obiekt nieudostępniony")));
                else
                    notFoundKeys.Add(key);
            }

            if (notFoundKeys.Count > 0)
            {
                var repository = AllarenUnitOfWork.Instance.GetRepositoryByDataType(type);
                var entities = new Dictionary<object, ILogicEntity>();

                // A repository that is not an IDisplayRepository, or a null result from
                // GetDisplays, leaves the dictionary empty and every miss gets the fallback text.
                if (repository is IDisplayRepository drp)
                    entities = (await drp.GetDisplays(notFoundKeys.ToArray()))?.ToDictionary(x => (object)x.Id) ?? entities;

                foreach (var key in notFoundKeys)
                {
                    if (entities.TryGetValue(key, out var entity))
                    {
                        var displayName = entity.ToString();
                        // Only names that were found are cached, so an unresolved key is queried
                        // again on the next lookup.
                        CurrentCache[type, key] = displayName;
                        result.Add(new RecordWithDisplayName(key, displayName));
                    }
                    else
                    {
                        result.Add(new RecordWithDisplayName(key, NetTranslationsHelper._TX("Obiekt nieudostępniony")));
                    }
                }
            }

            return result;
        }
    }
}
