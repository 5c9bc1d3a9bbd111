/*
 * Fetches user dictionaries by Id from the Vendo API, through the current profile's user context,
 * maps each returned DTO to a UserDictionary and returns them as a materialized list.
 */
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO.PolaUzytkownika;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.UserFields
{
	public class UserDictionariesOnlineRepository : Repository<UserDictionary>, IUserDictionariesRepository
	{
		/// <inheritdoc/>
		public IList<UserDictionary> List(int[] dictionariesIds)
		{
			return ProfileManager.Instance.Api.VendoUserContext.DB.SlownikiUzytkownika(new SlownikUzytkownikaZapytanieDTO
			{
				SlownikID = dictionariesIds
			}).Select(x => VendoMapper.ReadUserFieldDictionary(x)).ToList();
		}
	}
}
