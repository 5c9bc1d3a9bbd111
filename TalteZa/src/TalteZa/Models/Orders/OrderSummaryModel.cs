/*
 * Adds in-realization, executed and canceled order counts to the inherited RecordCount.
 */
using TalteZa.Models.Common;

namespace TalteZa.Models.Orders
{
	public class OrderSummaryModel : SummaryModel
	{
		#region Properties

		public int InRealizationCount { get; set; }

		public int ExecutedCount { get; set; }

		public int CanceledCount { get; set; }

		#endregion
	}
}
