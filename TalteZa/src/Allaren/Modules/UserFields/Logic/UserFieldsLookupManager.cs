/*
 * Caches user field definitions and their dictionaries per record data type, each entry stamped
 * with its load time. Entries are valid for 15 minutes. Get reloads a missing or expired entry
 * from the repositories and filters the fields by kind. GetPrepared returns only what is already
 * cached. NeedsReload reports whether Get would reload. A type counts only when settings enable it
 * or ForceEnabled is set, and all dictionary access is under s_locker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vendo.API.DTO;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Modules.UserFields.Data.Entities;
using Allaren.Modules.UserFields.Data.Repositories;

namespace Allaren.Modules.UserFields.Logic
{
    public static class UserFieldsLookupManager
    {
        private static readonly object s_locker = new object();
        /// <summary>
        /// Each tuple holds the definitions, the dictionaries and the time they were stored.
        /// </summary>
        private static readonly IDictionary<int, Tuple<UserFieldDefinition[], UserDictionary[], DateTime>> s_dictionary = new Dictionary<int, Tuple<UserFieldDefinition[], UserDictionary[], DateTime>>();
        private static readonly TimeSpan s_span = TimeSpan.FromMinutes(15);

        public static void Set(TypDanychRekordu dataType, UserFieldDefinition[] userFields, UserDictionary[] userDictionaries)
        {
            Set((int) dataType, userFields, userDictionaries);
        }

        public static Task<Tuple<UserFieldDefinition[], UserDictionary[]>?> Get(TypDanychRekordu dataType, int? kindId = null)
        {
            return Get((int) dataType, kindId);
        }

        public static bool NeedsReload(TypDanychRekordu dataType)
        {
            return NeedsReload((int) dataType);
        }

        /// <summary>
        /// When true, every data type counts as enabled, whatever the settings say.
        /// </summary>
        public static bool ForceEnabled { get; set; }

        public static void Clear()
        {
            lock (s_locker)
                s_dictionary.Clear();
        }

        internal static void Set(int dataType, UserFieldDefinition[] userFields, UserDictionary[] userDictionaries)
        {
            // Stamping DateTime.Now makes the entry fresh for the next 15 minutes.
            lock (s_locker)
                s_dictionary[dataType] = Tuple.Create(userFields, userDictionaries, DateTime.Now);
        }

        internal static async Task<Tuple<UserFieldDefinition[], UserDictionary[]>?> Get(int dataType, int? kindId = null)
        {
            // A disabled type returns null without reading or filling the cache.
            if (!Enabled(dataType))
                return null;

            bool found;
            Tuple<UserFieldDefinition[], UserDictionary[], DateTime>? tuple;
            // Only the read is locked; the repository loads below run outside the lock.
            lock (s_locker)
                found = s_dictionary.TryGetValue(dataType, out tuple);

            // An entry stored 16 minutes ago exceeds the 15-minute span and is reloaded; one
            // stored 10 minutes ago is used as is.
            if (!found || tuple == null || DateTime.Now - tuple.Item3 > s_span)
            {
                var userFieldsRepository = VendoUnitOfWork.Instance.GetRepository<IUserFieldsDefinitionsRepository>();
                var defs = userFieldsRepository.List((TypDanychRekordu) dataType);
                // If the repository returns null, any existing tuple, even an expired one, is
                // still returned.
                if (defs != null)
                {
                    var dictionaryRepository = VendoUnitOfWork.Instance.GetRepository<IUserDictionariesRepository>();
                    // Null or non-positive DictionaryId values are dropped, and an id shared by
                    // several fields is requested once.
                    var dictionaries = dictionaryRepository.List(defs.Select(x => x.DictionaryId ?? 0).Where(x => x > 0).Distinct().ToArray());

                    lock (s_locker)
                        s_dictionary[dataType] = tuple = Tuple.Create(defs.ToArray(), dictionaries?.ToArray(), DateTime.Now);
                }
            }

            return tuple == null ? null : GetPreparedCore(Tuple.Create(tuple.Item1, tuple.Item2), kindId);
        }

        public static Tuple<UserFieldDefinition[], UserDictionary[]>? GetPrepared(TypDanychRekordu dataType, int? kindId = null)
        {
            // No expiry check or reload happens here, so an expired entry is still returned until
            // Get or Set replaces it.
            lock (s_locker)
            {
                Tuple<UserFieldDefinition[], UserDictionary[], DateTime>? tuple = null;
                s_dictionary.TryGetValue((int) dataType, out tuple);

                return tuple == null ? null : GetPreparedCore(Tuple.Create(tuple.Item1, tuple.Item2), kindId);
            }
        }

        internal static bool NeedsReload(int dataType)
        {
            if (!Enabled(dataType))
                return false;

            lock (s_locker)
            {
                // Returns true when the entry is missing, null or older than 15 minutes.
                if (s_dictionary.TryGetValue(dataType, out var tuple) && tuple != null && DateTime.Now - tuple.Item3 <= s_span)
                    return false;
            }

            return true;
        }

        internal static bool Enabled(int type)
        {
            return EnabledCore(type) || ForceEnabled;
        }

        private static Tuple<UserFieldDefinition[], UserDictionary[]>? GetPreparedCore(Tuple<UserFieldDefinition[], UserDictionary[]>? values, int? kindId = null)
        {
            if (values == null)
                return null;

            var userFields = values.Item1?.ToList();
            if (kindId != null)
                userFields = userFields?.Where(x =>
                {
                    // For kindId 3, a field is kept if it has no OwnerKind and no exclusions, or
                    // if its OwnerKind is 3. A field with exclusions [4] is also kept, but one
                    // with exclusions [3] is dropped. A field with OwnerKind 5 and no exclusions
                    // is dropped.
                    if (x.OwnerKind == null && (x.OwnerExcludedKinds?.Length ?? 0) == 0)
                        return true;

                    if (x.OwnerKind != null && x.OwnerKind.Value == kindId.Value)
                        return true;

                    if (x.OwnerExcludedKinds?.Length > 0)
                        return x.OwnerExcludedKinds?.Contains(kindId.Value) != true;

                    return false;
                }).ToList();

            // Null field or dictionary arrays come back as empty arrays.
            return Tuple.Create(
                userFields?.ToArray() ?? Array.Empty<UserFieldDefinition>(),
                values.Item2?.ToArray() ?? Array.Empty<UserDictionary>());
        }

        private static bool EnabledCore(int type)
        {
            // The data type's setting in VendoSettingsManager.Current decides whether it is
            // enabled.
            return VendoSettingsManager.Current.UserFieldsEnabled((TypDanychRekordu) type);
        }
    }
}
