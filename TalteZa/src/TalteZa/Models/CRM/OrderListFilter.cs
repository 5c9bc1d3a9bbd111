/*
 * Holds the criteria for filtering an order list: status flags, optional client, supervisor, kind
 * and type ids, and a date range. A new filter starts with only in-realization orders selected and
 * a year-precision date interval.
 */
using System;

using ELMEVEX;

using TalteZa.Entities;
using TalteZa.UI.Enums;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.Models.CRM
{
	public class OrderListFilter : IFilter
	{
		#region Properties

		/// <summary>
		/// The filter counts as active only when it differs from the default status selection. For
		/// example, a fresh filter (InRealization true, the rest false) is inactive, but clearing
		/// InRealization or ticking Suspended makes it active.
		/// </summary>
		public bool IsActive => Executed || Cancelled || InRealization == false || Suspended;

		public bool Executed { get; set; }

		public bool InRealization { get; set; } = true;

		public bool Cancelled { get; set; }
		public bool Suspended { get; set; }

		public int? ClientId { get; set; }

		public int? SupervisorId { get; set; }

		public int? KindId { get; set; }

		public EOrderType? EOrderType { get; set; }

		[Obsolete]
		public FilterIntervals? IntervalKind { get; set; }

		public DateTime? Start { get; set; }
		public DateTime? End { get; set; }

		public FilterDateTimePart? DateTimePart { get; set; }

		public int DateTimeOffset { get; set; }

		public bool IsInfinityStart { get; set; }

		#endregion

		#region Constructor

		public OrderListFilter()
		{
			FilterIntervals interval = FilterIntervals.CurrentYear;
			// The year-precision range with offset 0 supplies Start and End below. IntervalKind is
			// still set alongside it even though it is marked obsolete.
			var part = new DateTimeRange(FenraNix.UI.DateTimePrecision.Year, 0);
			DateTimePart = FilterDateTimePart.Year;
			IntervalKind = interval;

			var interval1 = part.GetInterval();
			Start = interval1.Start;
			End = interval1.End;
		}

		#endregion
	}
}
