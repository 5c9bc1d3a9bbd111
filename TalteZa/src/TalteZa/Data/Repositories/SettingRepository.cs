/*
 * Reads and writes key/value settings, converting values to and from strings through ModelManager.
 * Both methods go through the shared UnitOfWork repository instance.
 */
using ELMEVEX.Sql;
using ELMEVEX.Data.DB;
using ELMEVEX.Data;
using ELMEVEX.Data.DB.Entity;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories
{
	public class SettingRepository : OfflineRepository<Setting, SettingTable>
	{
		public T GetValue<T>(string key)
		{
			var setting = UnitOfWork.Instance.SettingRepository.Get(key);
			// A missing key yields default(T), such as 0 or null.
			if (setting == null)
				return default;
			return ModelManager.FromString<T>(setting.Value);
		}

		public void SetValue<T>(string key, T value)
		{
			UnitOfWork.Instance.SettingRepository.Upsert(new Setting() { Key = key, Value = ModelManager.ToString(value) });
		}
	}
}
