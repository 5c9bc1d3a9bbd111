/*
 * Keeps a process-wide cache, guarded by a lock, of user field definitions and dictionaries for
 * each record data type, with each entry stamped with the time it was stored. Get serves an entry
 * younger than 15 minutes. Otherwise it reloads the definitions, and the dictionaries they
 * reference, from the database, and it can filter the definitions by a kind. NeedsReload lets
 * callers that already hold the data refresh the entry through Set without a query. Lookups are
 * skipped for types whose user fields are disabled unless ForceEnabled is set, and the whole cache
 * is emptied when a profile is initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Modules.UserFields
{
    // klasa ta jest wykorzystywana do przechowywania pól użytkownika
    // definicje powinny być zawsze dostępne, dlatego w przypadku wcześniej uruchamianych aktywności wykorzystujemy
    // ForceEnabled = true
    // Domyślnie UserFieldsLookupManager łączy się z bazą i pobiera odpowiednie definicje pól użytkownika. 
    // Jeżeli rekord o danym typie już istnieje i nie minęło 15 minut od poprzedniego pobrania, 
    // definicje zostają ponownie przypisane, bez odwoływania się do bazy i ponownego pobierania.
    public static class UserFieldsLookupManager
    {
        private static readonly object s_locker = new object();
        /// <summary>
        /// The key is the int data type. Item3 is the DateTime.Now stamp used for the freshness
        /// check.
        /// </summary>
        private static readonly IDictionary<int, Tuple< UserFieldDefinition[], UserDictionary[], DateTime>> s_dictionary = new Dictionary<int, Tuple<UserFieldDefinition[], UserDictionary[], DateTime>>();
        /// <summary>
        /// Both freshness checks use &lt;=, so an entry exactly 15 minutes old still counts as
        /// fresh.
        /// </summary>
        private static readonly TimeSpan s_span = TimeSpan.FromMinutes (15);

        /// <summary>
        /// When true, Enabled ignores the per-type setting and treats every type as enabled.
        /// </summary>
        public static bool ForceEnabled { get; set; }

        static UserFieldsLookupManager ()
        {
            // Clearing on profile initialization stops definitions loaded for one profile from
            // being served to the next.
            ProfileManager.Instance.ProfileInitialized += (sender, tuple) => { Clear (); };
        }

        public static void Set (TypDanychRekordu dataType, UserFieldDefinition[] userFields, UserDictionary[] userDictionaries) => Set ((int)dataType, userFields, userDictionaries);

        public static Tuple<UserFieldDefinition[], UserDictionary[]> Get (TypDanychRekordu dataType, int? kindId = null) => Get ((int)dataType, kindId);

        public static bool NeedsReload (TypDanychRekordu dataType) => NeedsReload ((int)dataType);

        public static void Clear ()
        {
            lock (s_locker) {
                s_dictionary.Clear ();
            }
        }

        internal static void Set (int dataType, UserFieldDefinition[] userFields, UserDictionary[] userDictionaries)
        {
            lock (s_locker) {
                // Overwrites any existing entry and restarts its 15-minute window.
                s_dictionary[dataType] = Tuple.Create (userFields, userDictionaries, DateTime.Now);
            }
        }

        internal static Tuple<UserFieldDefinition[], UserDictionary[]> Get (int dataType, int? kindId = null)
        {
            if (!Enabled (dataType))
                return null;
            lock (s_locker) {
                // The empty branch means a fresh entry is used as it is.
                if (s_dictionary.TryGetValue (dataType, out Tuple<UserFieldDefinition[], UserDictionary[], DateTime> tuple) && tuple != null && DateTime.Now - tuple?.Item3 <= s_span) {
                } else {
                    // If the repository returns null, the cache is left untouched: a stale entry
                    // is still served, and a missing one makes Get return null.
                    var defs = UnitOfWork.Instance.UserFieldDefinitionRepository.List ((TypDanychRekordu)dataType);
                    if (defs != null) {
                        // Only positive, distinct DictionaryId values are requested; a definition
                        // without a dictionary maps to 0 and is skipped.
                        var dicts = UnitOfWork.Instance.UserDictionaryRepository
                            .List (defs.Select (x => x.DictionaryId.GetValueOrDefault ()).Where (x => x > 0).Distinct ().ToArray ());
                        s_dictionary[dataType] = tuple = Tuple.Create (defs.ToArray (), dicts?.ToArray (), DateTime.Now);
                    }
                }

                if (tuple != null) {
                    var defs = tuple.Item1?.ToList ();
                    if (kindId != null) {
                        // A definition is kept if it has no owner kind and no exclusions, if its
                        // owner kind equals kindId, or if it has exclusions that do not contain
                        // kindId. For kindId 3: OwnerKind 5 with no exclusions is dropped,
                        // OwnerKind 5 excluding [2] is kept, and no owner excluding [3] is
                        // dropped.
                        defs = defs?.Where (x => ((x.OwnerKind == null && (x.OwnerExcludedKinds?.Length ?? 0) == 0) 
                                                    || x.OwnerKind == kindId.Value)
                                                    || (x.OwnerExcludedKinds?.Length > 0 && !x.OwnerExcludedKinds?.Contains(kindId.Value) == true)).ToList();
                    }
                    // ToArray hands out new arrays rather than the cached ones, and null becomes
                    // an empty array.
                    var userFieldDefinitions = defs?.ToArray() ?? new UserFieldDefinition[0];
                    var userDictionaries = tuple.Item2?.ToArray() ?? new UserDictionary[0];
                    return Tuple.Create(userFieldDefinitions, userDictionaries);
                }
            }
            return null;
        }

        internal static bool NeedsReload (int dataType)
        {
            if (!Enabled (dataType))
                return false;
            lock (s_locker) {
                // Uses the same freshness test as Get but never loads anything.
                if (s_dictionary.TryGetValue (dataType, out Tuple<UserFieldDefinition[], UserDictionary[], DateTime> tuple) && tuple != null && DateTime.Now - tuple.Item3 <= s_span) {
                    return false;
                } else {
                    return true;
                }
            }

        }

        /// <summary>
        /// The settings are read on every call, so a settings change applies straight away.
        /// </summary>
        internal static bool Enabled (int type) => ForceEnabled || SettingsManager.Current.UserFieldsEnabled ((TypDanychRekordu)type);
    }
}
