/*
 * Cash register list filter that always reports IsActive as true and holds an optional RegistryId
 * plus date fields.
 */
using System;

using TalteZa.UI.ViewModels;

using Allaren.UI.ViewModels;

namespace TalteZa.Models.CashRegisters
{
	public class CashRegisterListsFilter : IFilter
	{
		#region Properties

		public bool IsActive => true;

		public int? RegistryId { get; set; }

		public DateTime? Start { get; set; }
		public DateTime? End { get; set; }

		public FilterDateTimePart? DateTimePart { get; set; }

		public int DateTimeOffset { get; set; }

		public bool IsInfinityStart { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// DateTimePart starts as Day, while Start and End come from a Month DateTimeRange at
		/// offset 0; the two are set independently of each other.
		/// </summary>
		public CashRegisterListsFilter()
		{
			DateTimePart = FilterDateTimePart.Day;
			var range = new DateTimeRange(FenraNix.UI.DateTimePrecision.Month, 0);
			var interval = range.GetInterval();
			this.Start = interval.Start;
			this.End = interval.End;
		}

		#endregion
	}
}
