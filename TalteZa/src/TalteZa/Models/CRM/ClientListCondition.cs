/*
 * Pairs an optional KlientZapytanieKontekstTryb with an optional client Id; either may be null.
 */
using Allaren.API.DTO.CRM;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class ClientListCondition
	{
		#region Properties

		public KlientZapytanieKontekstTryb? ContextType { get; set; }

		public int? ClientId { get; set; }

		#endregion
	}
}
