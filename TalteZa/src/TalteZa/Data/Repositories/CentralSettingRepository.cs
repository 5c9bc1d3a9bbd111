/*
 * Stores settings in the central database as key/value string pairs and converts them to and from
 * typed values with ModelManager. The static strings are the key names callers pass in. Both reads
 * and writes go through CentralUnitOfWork.SettingRepository rather than through this instance.
 */
using ELMEVEX.Data;
using ELMEVEX.Sql;
using Allaren.Data;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories
{
    public class CentralSettingRepository : CentralDbRepository<CentralSetting>
    {
        public static string DarkMode = "DarkMode";

        public static string SaveApiErrorDetails = "SaveApiErrorDetails";

        public static string CheckChatOnlyOnDemandForSlowConnection = "CheckChatOnlyOnDemandForSlowConnection";

        public static string CheckChatOnlyOnDemand = "CheckChatOnlyOnDemand";

        public static string SlowConnectionDefinition = "SlowConnectionDefinition";

        /// <summary>
        /// A missing key returns the caller's default. For a key that exists, the stored string is
        /// always parsed with ModelManager.FromString.
        /// </summary>
        public T GetValue<T>(string key, T @default = default)
        {
            var entity = CentralUnitOfWork.SettingRepository.Get(key);

            if(entity == null)
            {
                return @default;
            }

            return ModelManager.FromString<T>(entity.Value);
        }

        /// <summary>
        /// Upsert replaces the value of an existing key and adds a row when the key is new.
        /// </summary>
        public void SetValue<T>(string key, T value)
        {
            CentralUnitOfWork.SettingRepository.Upsert(new CentralSetting
            {
                Key = key,
                Value = ModelManager.ToString(value)
            });
        }
    }
}
