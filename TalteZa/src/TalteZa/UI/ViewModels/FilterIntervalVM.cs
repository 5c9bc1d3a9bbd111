/*
 * Binds a date-period picker to a filter's date range. The view model holds a DateTimeRange in
 * Period, and SetPeriod raises PeriodChanged whenever it stores a changed value. The constructor
 * subscribes a handler to PeriodChanged that turns Period into a FilterDateTimeRange and pushes it
 * back through the setter delegate. IntervalKind maps Period and IsInfinityStart to a named
 * FilterIntervals choice, and maps a choice back, through the static converters on
 * FilterDateTimeRange. MoveForward and MoveBackward step the period by its own length, and
 * single-day periods jump over Saturday and Sunday.
 */
using System;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;
using TalteZa.UI.Attributes;
using TalteZa.UI.Enums;

namespace TalteZa.UI.ViewModels
{
    public class FilterIntervalVM : TreeRelationModel
    {
        #region Properties

        [UILayout(0)]
        [UIEnumLookup(typeof(FilterIntervals), true)]
        [UILabel(Show = false)]
        public FilterIntervals? IntervalKind
        {
            get
            {
                // part stays null for a custom range, so RangeToFilterKind returns null and no
                // named kind is shown.
                FilterDateTimePart? part = null;
                // Checked first because an UntilToday period is stored as a custom
                // MinDate-to-today range, which would otherwise map to null.
                if (IsInfinityStart)
                    return FilterIntervals.UntilToday;
                else if (!Period.IsCustomRange)
                    part = (FilterDateTimePart)Period.RangeType;
                // For example, a Week range with Offset -1 gives PreviousWeek, while a Week range
                // with Offset 2 has no named kind and gives null.
                return FilterDateTimeRange.RangeToFilterKind(part, Period.Offset);
            }
            set
            {
                SetIntervalKind(value);
            }
        }

        /// <summary>
        /// Only SetPeriod writes this field, so every change passes the SetValue check before
        /// PeriodChanged is raised.
        /// </summary>
        private DateTimeRange _period;
        [UILayout(1)]
        [UILabel(Show = false)]
        public DateTimeRange Period
        {
            get { return _period; }
            set { SetPeriod(value); }
        }

        /// <summary>
        /// Kept apart from Period because the period alone cannot tell "until today" from a plain
        /// custom range that ends today.
        /// </summary>
        [UIBrowsable(false)]
        public bool IsInfinityStart { get; set; }
        #endregion

        #region Events
        /// <summary>
        /// Raised only by SetPeriod after SetValue reports a change; the constructor subscribes the
        /// handler that writes the range back to the filter.
        /// </summary>
        public event EventHandler PeriodChanged;
        #endregion

        #region Ctor
        public FilterIntervalVM(Allaren.UI.ViewModels.IFilterWithDateTimeRange filter)
            : this(() => filter.DateTimeRange, v => filter.DateTimeRange = v)
        {
        }

        public FilterIntervalVM(Func<FilterDateTimeRange> dateTimeRangeGetter, Action<FilterDateTimeRange> dateTimeRangeSetter)
        {
            // Subscribed before the seeding below, so seeding Period from the loaded range can
            // already write a recomputed range back to the filter.
            PeriodChanged += (s, e) =>
            {
                // GetInterval resolves a relative period to concrete dates. DateTimePart stays
                // null for a custom range, so the constructor rebuilds such a range from Start and
                // End.
                var interval = Period.GetInterval();

                dateTimeRangeSetter(new FilterDateTimeRange
                {
                    Start = interval.Start,
                    End = interval.End,
                    Offset = Period.Offset,
                    DateTimePart = Period.IsCustomRange ? null : (FilterDateTimePart?)Period.RangeType,
                    IsInfinityStart = IsInfinityStart
                });
            };
            IsInfinityStart = false;        

            // The range is read once. The branches mirror what the handler writes: IsInfinityStart
            // comes first, then a relative part with an offset, otherwise concrete dates.
            var range = dateTimeRangeGetter();
            if(range.IsInfinityStart)
            {
                SetIntervalKind(FilterIntervals.UntilToday);
            }
            else if (range.DateTimePart != null)
            {
                // The cast converts FilterDateTimePart to DateTimePart by underlying value, as
                // does the reverse cast in IntervalKind, so the two enums' members must line up.
                Period = new DateTimeRange((DateTimePart)range.DateTimePart.Value, range.Offset);
            }
            else
            {
                Period = new DateTimeRange(range.Start, range.End);
            }
        }
        #endregion

        #region Method
        public void SetToday()
        {
            // Cleared before SetPeriod so that the handler it triggers writes IsInfinityStart as
            // false for the Day/0 period.
            IsInfinityStart = false;
            SetPeriod(new DateTimeRange(DateTimePart.Day, 0));
        }

        public void MoveForward()
        {
            MoveBackwardForward(true);
        }

        public void MoveBackward()
        {
            MoveBackwardForward(false);
        }

        /// <summary>
        /// A null value resets to the full MinDate..MaxDate span. UntilToday sets the flag and a
        /// MinDate-to-end-of-today range. Any other kind goes through FilterKindToRange.
        /// </summary>
        private void SetIntervalKind(FilterIntervals? value, bool fromPeriod = false)
        {
            // Cleared first so that, for every kind except UntilToday, the flag is off when
            // PeriodChanged runs.
            IsInfinityStart = false;
            if (value == null)
            {
                Period = new DateTimeRange(FilterDateTimeRange.MinDate, FilterDateTimeRange.MaxDate);
            }
            else if (value == FilterIntervals.UntilToday)
            {
                // Set before Period so that the PeriodChanged handler copies true into the filter.
                IsInfinityStart = true;
                Period = new DateTimeRange(FilterDateTimeRange.MinDate, FilterDateTimeRange.EndOfCurrentDay());
            }
            else
            {
                var range = FilterDateTimeRange.FilterKindToRange(value.Value);
                if(range == null)
                {
                    // FilterKindToRange returns null for any kind missing from its table.
                    throw new InvalidOperationException();
                }
                SetPeriod(new DateTimeRange((DateTimePart)range.Value.Item1, range.Value.Item2));
            }
        }

        private void SetPeriod(DateTimeRange value)
        {
            if (SetValue(nameof(Period), ref _period, value))
            {
                PeriodChanged?.Invoke(this, new EventArgs());
            }
        }

        private void MoveBackwardForward(bool forward)
        {
            var incrementer = forward ? 1 : -1;

            // UntilToday has no length to step by, so both directions jump to Today.
            if (IntervalKind.HasValue)
                if (IntervalKind == FilterIntervals.UntilToday)
                {
                    SetToday();
                    return;
                }
            // A custom range shifts by IntersectDaysCount days; for example, a count of 7 moves
            // Start and End forward by 7 days, or back by 7.
            if (Period.IsCustomRange)
            {
                ELMEVEX.DateTimeInterval interval = Period.GetInterval();

                var e = interval.IntersectDaysCount * incrementer;

                Period = new DateTimeRange(interval.Start.AddDays(e), interval.End.AddDays(e));
            }
            else if (Period.RangeType == DateTimePart.Day)
            {
                var interval = Period.GetInterval();

                // Example: a Day range that starts on Friday, moved forward, gets incrementer
                // 1+2=3 and lands on Monday; moving back from Monday gives -1-2=-3 and lands on
                // Friday.
                if (forward && interval.Start.DayOfWeek == System.DayOfWeek.Friday)
                    incrementer += 2;
                else if (!forward && interval.Start.DayOfWeek == System.DayOfWeek.Monday)
                    incrementer -= 2;

                var offset = Period.Offset + incrementer;
                Period = new DateTimeRange(Period.RangeType, offset);
            }
            else
            {
                // Week, Month and Year ranges move by one unit through the offset alone.
                var offset = Period.Offset + incrementer;
                Period = new DateTimeRange(Period.RangeType, offset);
            }
            IsInfinityStart = false;
        }
        #endregion
    }

    #region Structs
    /// <summary>
    /// Carries a filter's date range: concrete Start and End, plus an optional relative part with
    /// an offset and a flag for an open start.
    /// </summary>
    public struct FilterDateTimeRange
    {
        /// <summary>
        /// Bounds the reset span and the open start; each read builds a new DateTime.
        /// </summary>
        public static DateTime MinDate { get { return new DateTime(2010, 1, 1); } }
        public static DateTime MaxDate { get { return new DateTime(2050, 1, 1); } }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public FilterDateTimePart? DateTimePart { get; set; }
        public int Offset { get; set; }
        public bool IsInfinityStart { get; set; }
        public FilterIntervals? IntervalKind
        {
            get
            {
                return RangeToFilterKind(DateTimePart, Offset);
            }
        }

        #region Static
        /// <summary>
        /// Names an interval only for offsets -1 and 0, and also 1 for Day. Any other offset, or a
        /// null part, gives null.
        /// </summary>
        public static FilterIntervals? RangeToFilterKind(FilterDateTimePart? dateTimePart, int offset)
        {
            if (dateTimePart == null)
                return null;
            switch (dateTimePart)
            {
                case FilterDateTimePart.Day:
                    switch (offset)
                    {
                        case -1:
                            return FilterIntervals.Yesterday;
                        case 0:
                            return FilterIntervals.Today;
                        case 1:
                            return FilterIntervals.Tomorrow;
                        default:
                            break;
                    }
                    break;
                case FilterDateTimePart.Week:
                    switch (offset)
                    {
                        case -1:
                            return FilterIntervals.PreviousWeek;
                        case 0:
                            return FilterIntervals.CurrentWeek;
                        default:
                            break;
                    }
                    break;
                case FilterDateTimePart.Month:
                    switch (offset)
                    {
                        case -1:
                            return FilterIntervals.PreviousMonth;
                        case 0:
                            return FilterIntervals.CurrentMonth;
                        default:
                            break;
                    }
                    break;
                case FilterDateTimePart.Year:
                    switch (offset)
                    {
                        case -1:
                            return FilterIntervals.LastYear;
                        case 0:
                            return FilterIntervals.CurrentYear;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Inverse of RangeToFilterKind for the named kinds; it returns null for any kind it does
        /// not list, such as UntilToday.
        /// </summary>
        public static (FilterDateTimePart filterKind, int offset)? FilterKindToRange(FilterIntervals intervalKind)
        {
            switch (intervalKind)
            {
                case FilterIntervals.Yesterday:
                    return (FilterDateTimePart.Day, -1);
                case FilterIntervals.Today:
                    return (FilterDateTimePart.Day, 0);
                case FilterIntervals.Tomorrow:
                    return (FilterDateTimePart.Day, 1);
                case FilterIntervals.PreviousWeek:
                    return (FilterDateTimePart.Week, -1);
                case FilterIntervals.CurrentWeek:
                    return (FilterDateTimePart.Week, 0);
                case FilterIntervals.PreviousMonth:
                    return (FilterDateTimePart.Month, -1);
                case FilterIntervals.CurrentMonth:
                    return (FilterDateTimePart.Month, 0);
                case FilterIntervals.LastYear:
                    return (FilterDateTimePart.Year, -1);
                case FilterIntervals.CurrentYear:
                    return (FilterDateTimePart.Year, 0);
                default:
                    break;
            }
            return null;
        }

        public static DateTime EndOfCurrentDay()
        {
            // Gives local time 23:59:59.999 of the current day, whatever the time of the call.
            return (DateTime.Now.Date.AddDays(1)).AddMilliseconds(-1);
        }
        #endregion
    }
    #endregion
}
