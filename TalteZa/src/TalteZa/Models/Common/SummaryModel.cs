/*
 * Base summary holding only RecordCount; the event, order and document summaries extend it.
 */
namespace TalteZa.Models.Common
{
	public class SummaryModel
	{
		#region Properties

		public int RecordCount { get; set; }

		#endregion
	}
}
