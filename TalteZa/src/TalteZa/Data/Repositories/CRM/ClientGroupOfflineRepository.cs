/*
 * Reads client groups from the local database through a link that is disposed after the query,
 * returning them ordered by Code.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.CRM
{
	public class ClientGroupOfflineRepository : OfflineRepository<ClientGroup, ClientGroupTable>, IDictionaryRepository<ClientGroup>
	{
		public IList<ClientGroup> GetList() 
		{ 
			using (IDbLink link = CreateLink())
			{
				return link.EntityQuery<ClientGroup>().OrderBy(x => x.Code).ToList();
			}
		}
	}
}
