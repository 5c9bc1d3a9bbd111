/*
 * Adds net and gross value totals to the inherited RecordCount.
 */
using TalteZa.Models.Common;

namespace TalteZa.Models.Documents
{
	public class DocumentSummaryModel : SummaryModel
	{
		#region Properties

		public decimal NetValue { get; set; }

		public decimal GrossValue { get; set; }
		#endregion
	}
}
