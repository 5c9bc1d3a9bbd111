/*
 * Adds counts of in-realization, executed and canceled events to the inherited RecordCount.
 */
using TalteZa.Models.Common;

namespace TalteZa.Models.CRM
{
	public class EventSummaryModel : SummaryModel
	{
		#region Properties

		public int InRealizationCount { get; set; }

		public int ExecutedCount { get; set; }

		public int CanceledCount { get; set; }
		#endregion
	}
}
