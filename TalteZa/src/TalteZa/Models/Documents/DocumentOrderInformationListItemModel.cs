/*
 * Plain row with code, name, price, currency, unit and the decimal quantities Adopted, Completed,
 * Canceled and Remained, all set from outside.
 */
namespace TalteZa.Models.Documents
{
	public class DocumentOrderInformationListItemModel
	{
		#region Properties

		public string Code { get; set; }

		public string Name { get; set; }

		public decimal Price { get; set; }

		public string CurrencyCode { get; set; }

		public string UnitCode { get; set; }

		public decimal Adopted { get; set; }

		public decimal Completed { get; set; }

		public decimal Canceled { get; set; }

		public decimal Remained { get; set; }
		#endregion
	}
}
