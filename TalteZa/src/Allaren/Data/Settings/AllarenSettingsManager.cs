/*
 * Keeps the account's current and previous SettingsModel in static fields and persists them
 * through a settings source. One SemaphoreSlim guards the fields: the public getters, Reload and
 * Clear each take it, and the private setters run only inside Reload while it is held. Reload
 * fills missing values from the source or installs a given model, which moves the old current
 * model into Previous. Source picks the online or offline store each time it is used. The
 * remaining methods read and write single device settings through ISettingRepository, with
 * defaults for missing booleans.
 */
using System.Threading.Tasks;
using Allaren.Data.Repositories.Dictionaries;
using System.Threading;
using Allaren.Data.Integration;
using Allaren.Data.Offline.Data;
using Allaren.Data.Offline.Logic;

namespace Allaren.Data.Settings
{
    /// <summary>
    /// Class for managing TalteZa associated with specified company account settings.
    /// </summary>
    public static class AllarenSettingsManager
    {
        #region Members

        private static SettingsModel _current;
        private static SettingsModel _previous;

        private static string s_currentNameKey = "Current";
        private static string s_previousNameKey = "Previous";

        /// <summary>
        /// This semaphore has a count of one and is not reentrant. Code that already holds it must
        /// use _current and _previous directly, because calling the Current or Previous getter
        /// there would wait forever.
        /// </summary>
        private static SemaphoreSlim s_semaphore = new SemaphoreSlim(1);

        private static readonly ISettingsSource s_online = new SettingsSource();
        private static readonly ISettingsSource s_offline = new OfflineSettingsSource();

        #endregion

        #region Public

        /// <summary>
        /// Returns TalteZa associated account configuration. 
        /// </summary>
        public static SettingsModel Current
        {
            get
            {
                s_semaphore.Wait();
                try
                {
                    return _current;
                }
                finally
                {
                    s_semaphore.Release();
                }
            }
            private set
            {
                // This check uses reference equality, so assigning the same model again writes
                // nothing and leaves Previous unchanged.
                if (_current == value)
                    return;

                // On the first assignment there is no old model, so Previous also receives the new
                // one. After that, Previous gets the model being replaced. Example: setting A and
                // then B leaves Current as B and Previous as A.
                Previous = _current ?? value;
                Source.SetSetting(s_currentNameKey, value);
                _current = value;
            }
        }
        /// <summary>
        /// Returns configuration associated with the account before the last synchronization.
        /// </summary>
        public static SettingsModel Previous
        {
            get
            {
                s_semaphore.Wait();
                try
                {
                    return _previous;
                }
                finally
                {
                    s_semaphore.Release();
                }
            }
            private set
            {
                if (_previous == value)
                    return;

                Source.SetSetting(s_previousNameKey, value);
                _previous = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reloads settings from the settings source.
        /// </summary>
        public static async Task Reload()
        {
            // Same as Reload with a null model: it loads only what is not yet in memory.
            await Reload(null).ConfigureAwait(false);
        }
        /// <summary>
        /// Reloads settings. Uses specified model or the settings source.
        /// </summary>
        public static async Task Reload(SettingsModel model)
        {
            // The semaphore is held across the awaited source reads, so getters on other threads
            // block until loading finishes.
            s_semaphore.Wait();
            try
            {
                // With no model, only fields that are still null are read from the source, so
                // models already loaded are kept. Clear followed by Reload() reloads Current
                // alone.
                if (model == null)
                {
                    if (_current == null)
                        _current = await Source.GetSetting(s_currentNameKey).ConfigureAwait(false);

                    if (_previous == null)
                        _previous = await Source.GetSetting(s_previousNameKey).ConfigureAwait(false);
                }
                else
                    Current = model;
            }
            finally
            {
                s_semaphore.Release();
            }
        }

        /// <summary>
        /// Clears current settings.
        /// </summary>
        public static void Clear()
        {
            s_semaphore.Wait();
            try
            {
                // Only the current model is dropped; Previous keeps its value.
                _current = null;
            }
            finally
            {
                s_semaphore.Release();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// This is evaluated on every call. The online source is used only when the app is online
        /// and no synchronization is running; otherwise the offline source is used.
        /// </summary>
        internal static ISettingsSource Source => AllarenAppContext.IsOnline && !AllarenSynchronizer.IsSynchronizing ? s_online : (ISettingsSource)s_offline;
        #endregion

        #region Access methods

        private const string s_phoneNumbers_TryRecognizeUnknownPhoneNumbersKey = "PhoneNumbers_TryRecognizeUnknownPhoneNumbers";
        private const string s_phoneNumbers_AddEventAfterPhoneCallKey = "PhoneNumbers_AddEventAfterPhoneCall";
        private const string DocumentsNumerationAdditionalInfixKey = "Documents_NumerationAdditionalInfixKey";

        /// <summary>
        /// Returns true if the phone number should be recognized.
        /// </summary>
        public static async Task<bool> GetTryRecognizeUnknownPhoneNumbers()
        {
            // If GetValue yields null, the ?? gives the default true.
            return await AllarenUnitOfWork.Instance.GetRepository<ISettingRepository>().GetValue<bool?>(s_phoneNumbers_TryRecognizeUnknownPhoneNumbersKey).ConfigureAwait(false) ?? true;
        }
        /// <summary>
        /// Sets true if the phone number should be recognized.
        /// </summary>
        public static async Task SetTryRecognizeUnknownPhoneNumbers(bool value)
        {
            await AllarenUnitOfWork.Instance.GetRepository<ISettingRepository>().SetValue(s_phoneNumbers_TryRecognizeUnknownPhoneNumbersKey, value);
        }

        /// <summary>
        /// Returns true if the event should be added after phone call.
        /// </summary>
        public static async Task<bool> GetAddEventAfterPhoneCall()
        {
            // The same rule applies here: null reads as true.
            return await AllarenUnitOfWork.Instance.GetRepository<ISettingRepository>().GetValue<bool?>(s_phoneNumbers_AddEventAfterPhoneCallKey).ConfigureAwait(false) ?? true;
        }

        /// <summary>
        /// Sets true if the event should be added after phone call.
        /// </summary>
        public static async Task SetAddEventAfterPhoneCall(bool value)
        {
            await AllarenUnitOfWork.Instance.GetRepository<ISettingRepository>().SetValue(s_phoneNumbers_AddEventAfterPhoneCallKey, value);
        }

        public static async Task<string> GetDocumentsNumerationAdditionalInfix()
        {
            // There is no default here, so whatever GetValue returns, including null, is passed
            // on.
            return await AllarenUnitOfWork.Instance.GetRepository<ISettingRepository>().GetValue<string>(DocumentsNumerationAdditionalInfixKey).ConfigureAwait(false);
        }

        public static async Task SetDocumentsNumerationAdditionalInfix(string value)
        {
            await AllarenUnitOfWork.Instance.GetRepository<ISettingRepository>().SetValue(DocumentsNumerationAdditionalInfixKey, value);
        }
        #endregion
    }
}
