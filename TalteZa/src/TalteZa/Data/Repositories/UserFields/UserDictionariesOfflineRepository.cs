/*
 * Implements the user dictionary lookup with no data source: List returns null for any ids, so
 * callers get null rather than an empty list.
 */
using TalteZa.Entities;
using System.Collections.Generic;
using ELMEVEX.Sql;
using ELMEVEX.Data.DB;
using ELMEVEX.Data;
using Allaren.Data.Repositories;
using ELMEVEX.Data.DB.Entity;

namespace TalteZa.Data.Repositories.UserFields
{
	public class UserDictionariesOfflineRepository : Repository<UserDictionary>, IUserDictionariesRepository
	{
		/// <inheritdoc/>
		public IList<UserDictionary> List(int[] dictionariesIds)
		{
			return null;
		}
	}
}
