/*
 * Exposes app-wide flags and numbers stored in CentralUnitOfWork.SettingRepository, each with its
 * own default when nothing is stored. Only IsDarkMode is cached: its first read loads the stored
 * value and sets _initialized, and later reads return the cached field. The other getters query
 * the repository on every call. Their setters write to the repository and also assign private
 * fields, but the getters never read those fields.
 */
using Allaren.Data;
using TalteZa.Data.Repositories;

namespace TalteZa.Data.Settings
{
    public static class CentralSettingsManager
    {
        /// <summary>
        /// Guards only the dark-mode cache; once true, _darkMode is returned without touching the
        /// repository.
        /// </summary>
        private static bool _initialized = false;
        private static bool _darkMode;
        private static bool _saveApiErrorDetails;
        private static bool _checkChatOnlyOnDemandForSlowConnection;
        private static bool _checkChatOnlyOnDemand;
        private static int _slowConnectionDefinition;

        public static bool IsDarkMode
        {
            get
            {
                if (!_initialized)
                {
                    _darkMode = CentralUnitOfWork.SettingRepository.GetValue(CentralSettingRepository.DarkMode, false);
                    _initialized = true;
                }

                return _darkMode;
            }
            set
            {
                // Comparing through the property forces the lazy load first, so setting the
                // already stored value writes nothing.
                if (IsDarkMode == value)
                    return;

                CentralUnitOfWork.SettingRepository.SetValue(CentralSettingRepository.DarkMode, value);
                _darkMode = value;
            }
        }

        public static bool SaveApiErrorDetails
        {
            get
            {
                return CentralUnitOfWork.SettingRepository.GetValue(CentralSettingRepository.SaveApiErrorDetails, false);
            }
            set
            {
                CentralUnitOfWork.SettingRepository.SetValue(CentralSettingRepository.SaveApiErrorDetails, value);
                _saveApiErrorDetails = value;
            }
        }

        public static bool CheckChatOnlyOnDemandForSlowConnection
        {
            get
            {
                // Defaults to true when no value is stored, unlike the other flags, which default
                // to false.
                return CentralUnitOfWork.SettingRepository.GetValue(CentralSettingRepository.CheckChatOnlyOnDemandForSlowConnection, true);
                
            }
            set
            {
                CentralUnitOfWork.SettingRepository.SetValue(CentralSettingRepository.CheckChatOnlyOnDemandForSlowConnection, value);
                _checkChatOnlyOnDemandForSlowConnection = value;
            }
        }

        public static bool CheckChatOnlyOnDemand
        {
            get
            {
                return CentralUnitOfWork.SettingRepository.GetValue(CentralSettingRepository.CheckChatOnlyOnDemand, false);

            }
            set
            {
                CentralUnitOfWork.SettingRepository.SetValue(CentralSettingRepository.CheckChatOnlyOnDemand, value);
                _checkChatOnlyOnDemand = value;
            }
        }

        public static int SlowConnectionDefinition
        {
            get
            {
                // Yields 0 when no value has been stored.
                return CentralUnitOfWork.SettingRepository.GetValue(CentralSettingRepository.SlowConnectionDefinition, 0);
            }
            set
            {
                CentralUnitOfWork.SettingRepository.SetValue(CentralSettingRepository.SlowConnectionDefinition, value);
                _slowConnectionDefinition = value;
            }
        }
    }
}
