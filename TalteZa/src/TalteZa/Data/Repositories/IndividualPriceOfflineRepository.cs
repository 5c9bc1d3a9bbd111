/*
 * Reads individual prices from the local database that are valid right now for an article, article
 * group, client and client kind. A null criterion on a price row matches any value of that
 * argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data;
using ELMEVEX.Data.DB;
using TalteZa.Data.Settings;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories
{
	/// <summary>
	/// Repozytorium indywidualnych cen w trybie offline.
	/// </summary>
	public class IndividualPriceOfflineRepository : OfflineRepository<IndividualPrice, IndividualPriceTable>
	{
		/// <summary>
		/// Zwraca indywidualne ceny obowiązujące dla podanych kryteriów.
		/// </summary>
		public ICollection<IndividualPrice> GetPrices(int? articleId, int? group1Id, int? clientId, int? clientKindId)
		{
			var now = DateTime.Now;
			using (var dblink = CreateLink())
			{
				// Prices ending soonest come first, and prices ending at the same time are ordered
				// newest first. For example, prices ending on days 5, 9 and 5 come out as the two
				// day-5 prices, then the day-9 price.
				return dblink.EntityQuery<IndividualPrice>()
					.Where(x => 
					(x.ArticleId == null || x.ArticleId == articleId) &&
					(x.ArticleGroupId == null || x.ArticleGroupId == group1Id) &&
					(x.ClientId == null || x.ClientId == clientId) &&
					(x.ClientGroupId == null || x.ClientGroupId == clientKindId) && 
					(x.FromDate <= now && x.ToDate >= now))
					.OrderBy(x => x.ToDate)
					.ThenByDescending(x => x.CreatedDate)
					.ToList();
			}
		}
	}
}
