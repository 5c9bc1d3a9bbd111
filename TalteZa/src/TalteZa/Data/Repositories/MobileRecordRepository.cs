/*
 * Stores change entries in the local database, keyed by record Id and record data type, which
 * OfflineRepository writes and removes as entities are saved and deleted.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories
{
	public class MobileRecordRepository : OfflineRepository<MobileRecord, MobileRecordTable>
	{
		/// <inheritdoc/>
		public IEnumerable<MobileRecord> GetByRecordDataType(Allaren.API.DTO.TypDanychRekordu dataType)
		{
			var type = (int)dataType;
			using (var link = CreateLink())
			{
				// The enum is compared as an int, and ToList runs the query before the link is
				// disposed.
				return link.EntityQuery<MobileRecord>().Where(x => x.RecordDataType == type).ToList();
			}
		}

		/// <summary>Usuwa zapis zmiany rekordu o podanym ID i typie danych.</summary>
		public bool Delete(int? recordId, int recordDataType)
		{
			using (var link = CreateLink())
			{
				return link.DeleteByKey<MobileRecord>(new object[] { recordId, recordDataType }) > 0;
			}
		}
	}
}
