/*
 * Event list filter holding employee, kind, realization-state flags, grouping (OwnerName by
 * default) and date fields. IsActive, visible only through IFilter, is true when EmployeeId is set
 * or any state flag is on.
 */
using System;

using TalteZa.UI.Enums;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI.ViewModels;

namespace TalteZa.Models.CRM
{
	public class EventListFilter : IFilter
	{
		#region Properties

		bool IFilter.IsActive => EmployeeId != null || Commissioned || InRealization || Executed || Canceled;

		public int? Kind { get; set; }

		/// <summary>
		/// Read when the filter is created; a null user ID becomes 0 rather than null, so
		/// EmployeeId alone makes a new filter count as active.
		/// </summary>
		public int? EmployeeId { get; set; } = ProfileManager.Instance.Profile.AllarenUserID ?? 0;

		/// <summary>The employees the scheduler shows (its rows); all when none.</summary>
		public System.Collections.Generic.IList<int> EmployeesIds { get; set; }

		public bool Commissioned { get; set; }

		public bool InRealization { get; set; } = true;

		public bool Executed { get; set; }

		public bool Canceled { get; set; }

		public EventsGroupByColumn? GroupByColumn { get; set; } = EventsGroupByColumn.OwnerName;

		[Obsolete]
		public FilterIntervals? IntervalKind { get; set; }

		public DateTime? Start { get; set; }
		public DateTime? End { get; set; }

		public FilterDateTimePart? DateTimePart { get; set; }

		public int DateTimeOffset { get; set; }

		public bool IsInfinityStart { get; set; }

		public bool IsCalendarView { get; set; }

		#endregion
	}
}
