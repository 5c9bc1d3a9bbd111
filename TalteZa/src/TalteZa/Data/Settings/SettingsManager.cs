/*
 * Keeps the current and previous SettingsModel and picks an online source (the API, mapped by
 * VendoMapper) or an offline source (the local repository) from AppContext.IsOnline on each
 * access. Current and Previous load lazily and are cached under one shared lock. Assigning Current
 * first moves the prior settings into Previous. Clear drops only the cached current model. The
 * phone-number and numbering-infix values always use the local repository, and the async wrappers
 * read or write them on the thread pool.
 */
using System;
using Allaren.Logic;
using TalteZa.Data.Integration;
using Vendo.API.DTO.Program.TalteZa;

namespace TalteZa.Data.Settings
{
    /// <summary>
    /// Ignores the name and fetches the whole settings model from the API on every call; SetSetting
    /// does nothing, so while online an assignment changes only the in-memory cache.
    /// </summary>
    class OnlineSettingsSource : ISettingsSource
    {
        /// <summary>
        /// The request sends a fixed version string and the online flag that UnitOfWork currently
        /// reports.
        /// </summary>
        public SettingsModel GetSetting(string name) 
            => VendoMapper.ReadSettings(ProfileManager.Instance.Api.VendoUserContext.ProgramTalteZa.Ustawienia(new TalteZaUstawieniaZapytanieDTO { Wersja = "2017.1", TrybOnline = UnitOfWork.Instance.IsOnline }));

        public void SetSetting(string name, SettingsModel value) { }
    }

    class OfflineSettingsSource : ISettingsSource
    {
        public SettingsModel GetSetting(string name) => UnitOfWork.Instance.SettingRepository.GetValue<SettingsModel>(name);
        public void SetSetting(string name, SettingsModel value) => UnitOfWork.Instance.SettingRepository.SetValue(name, value);
    }

    public static class SettingsManager
    {
        private static readonly ISettingsSource s_online = new OnlineSettingsSource();
        private static readonly ISettingsSource s_offline = new OfflineSettingsSource();

        private const string s_phoneNumbers_TryRecognizeUnknownPhoneNumbersKey = "PhoneNumbers_TryRecognizeUnknownPhoneNumbers";
        private const string s_phoneNumbers_AddEventAfterPhoneCallKey = "PhoneNumbers_AddEventAfterPhoneCall";
        private const string DocumentsNumerationAdditionalInfixKey = "Documents_NumerationAdditionalInfixKey";

        /// <summary>
        /// Re-evaluated on every access, so a connectivity change switches the source for later
        /// loads and writes, but already cached models are not reloaded.
        /// </summary>
        internal static ISettingsSource Source => AppContext.IsOnline ? s_online : s_offline;

        private static string s_currentNameKey = nameof(Current);
        private static string s_previousNameKey = nameof(Previous);

        private static SettingsModel _current;
        private static SettingsModel _previous;
        private static object _locker = new object();

        public static SettingsModel Current
        {
            get
            {
                // Fetches on the first read or after Clear; if the source returns null, nothing is
                // cached and the next read fetches again.
                lock (_locker)
                    return _current ?? (_current = Source.GetSetting(s_currentNameKey));
            }
            set
            {
                lock (_locker)
                {
                    // Reference comparison: assigning the same instance skips the Previous update
                    // and the write.
                    if (_current == value)
                        return;

                    // The getter loads the stored current settings if they are not cached yet; the
                    // C# lock is reentrant, so this nested lock does not block. When no current
                    // settings exist, Previous receives the new value instead.
                    Previous = Current ?? value;
                    // Previous is written before the new current settings, so it keeps the
                    // settings being replaced.
                    Source.SetSetting(s_currentNameKey, value);
                    _current = value;
                }
            }
        }

        public static SettingsModel Previous
        {
            get
            {
                lock (_locker)
                    return _previous ?? (_previous = Source.GetSetting(s_previousNameKey));
            }
            // Private, so only the Current setter moves values into Previous.
            private set
            {
                lock (_locker)
                {
                    if (_previous == value)
                        return;

                    Source.SetSetting(s_previousNameKey, value);
                    _previous = value;
                }
            }
        }

        /// <summary>
        /// Leaves _previous intact; the next Current read loads from whichever source is active
        /// then.
        /// </summary>
        public static void Clear()
        {
            lock (_locker)
                _current = null;
        }

        public static bool TryRecognizeUnknownPhoneNumbers
        {
            // A missing entry comes back as null and is treated as true; the same rule applies to
            // AddEventAfterPhoneCall.
            get => UnitOfWork.Instance.SettingRepository.GetValue<bool?>(s_phoneNumbers_TryRecognizeUnknownPhoneNumbersKey) ?? true;
            set => UnitOfWork.Instance.SettingRepository.SetValue(s_phoneNumbers_TryRecognizeUnknownPhoneNumbersKey, value);
        }

        public static bool AddEventAfterPhoneCall
        {
            get => UnitOfWork.Instance.SettingRepository.GetValue<bool?>(s_phoneNumbers_AddEventAfterPhoneCallKey) ?? true;
            set => UnitOfWork.Instance.SettingRepository.SetValue(s_phoneNumbers_AddEventAfterPhoneCallKey, value);
        }

        public static string DocumentsNumerationAdditionalInfix
        {
            // No default is applied, so this returns whatever the repository gives for an unset
            // key.
            get => UnitOfWork.Instance.SettingRepository.GetValue<string>(DocumentsNumerationAdditionalInfixKey);
            set => UnitOfWork.Instance.SettingRepository.SetValue(DocumentsNumerationAdditionalInfixKey, value);
        }

        // The async forms the Allaren half calls (AllarenSettingsManager/VendoSettingsManager are this class).
        public static System.Threading.Tasks.Task<bool> GetTryRecognizeUnknownPhoneNumbers() => System.Threading.Tasks.Task.Run(() => TryRecognizeUnknownPhoneNumbers);
        /// <summary>
        /// Each wrapper runs the synchronous property inside Task.Run, so the repository access
        /// happens off the calling thread.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> GetAddEventAfterPhoneCall() => System.Threading.Tasks.Task.Run(() => AddEventAfterPhoneCall);
        public static System.Threading.Tasks.Task<string> GetDocumentsNumerationAdditionalInfix() => System.Threading.Tasks.Task.Run(() => DocumentsNumerationAdditionalInfix);
        public static System.Threading.Tasks.Task SetDocumentsNumerationAdditionalInfix(string value) => System.Threading.Tasks.Task.Run(() => DocumentsNumerationAdditionalInfix = value);
    }
}
