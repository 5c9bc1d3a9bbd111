using System;
using System.Diagnostics;
using System.Globalization;

namespace ELMEVEX
{
    /// <summary>
    /// A half-open interval of time [<see cref="Start"/>, <see cref="End"/>); empty when <see cref="End"/> is not after <see cref="Start"/>.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    public struct DateTimeInterval : IEquatable<DateTimeInterval>
    {
        #region Fields

        /// <summary>The empty interval.</summary>
        public static readonly DateTimeInterval Empty = new DateTimeInterval(DateTime.MinValue, DateTime.MinValue);

        /// <summary>The interval of all representable times.</summary>
        public static readonly DateTimeInterval Full = new DateTimeInterval(DateTime.MinValue, DateTime.MaxValue);

        private readonly DateTime m_start;
        private readonly DateTime m_end;

        #endregion

        #region Constructors

        public DateTimeInterval(DateTime start, DateTime end)
        {
            m_start = start;
            m_end = end;
        }

        #endregion

        #region Properties

        /// <summary>The first moment in the interval.</summary>
        public DateTime Start
        { get { return m_start; } }

        /// <summary>The first moment after the interval.</summary>
        public DateTime End
        { get { return m_end; } }

        public bool IsEmpty
        { get { return m_end <= m_start; } }

        public TimeSpan Duration
        { get { return IsEmpty ? TimeSpan.Zero : m_end - m_start; } }

        /// <summary>
        /// The number of calendar days that the interval touches.
        /// </summary>
        public int IntersectDaysCount
        { get { return IsEmpty ? 0 : (m_end.AddTicks(-1).Date - m_start.Date).Days + 1; } }

        #endregion

        #region Methods

        public bool Contains(DateTime dateTime)
        {
            return m_start <= dateTime && dateTime < m_end;
        }

        /// <summary>
        /// True when <paramref name="interval"/> lies wholly inside this interval (an empty one lies nowhere).
        /// </summary>
        public bool Contains(DateTimeInterval interval)
        {
            return !interval.IsEmpty && m_start <= interval.m_start && interval.m_end <= m_end;
        }

        /// <summary>
        /// True when the intervals share some time.
        /// </summary>
        public bool IntersectsWith(DateTimeInterval interval)
        {
            return !IsEmpty && !interval.IsEmpty && m_start < interval.m_end && interval.m_start < m_end;
        }

        /// <summary>
        /// The time both intervals share; <see cref="Empty"/> when none.
        /// </summary>
        public DateTimeInterval Intersect(DateTimeInterval interval)
        {
            var result = new DateTimeInterval(m_start > interval.m_start ? m_start : interval.m_start,
                                              m_end < interval.m_end ? m_end : interval.m_end);
            return result.IsEmpty ? Empty : result;
        }

        /// <summary>
        /// The smallest interval that holds both intervals (an empty one is left out).
        /// </summary>
        public DateTimeInterval Union(DateTimeInterval interval)
        {
            if (interval.IsEmpty)
                return IsEmpty ? Empty : this;
            if (IsEmpty)
                return interval;
            return new DateTimeInterval(m_start < interval.m_start ? m_start : interval.m_start,
                                        m_end > interval.m_end ? m_end : interval.m_end);
        }

        public override string ToString()
        {
            return "[" + m_start.ToString(CultureInfo.InvariantCulture) + " - " + m_end.ToString(CultureInfo.InvariantCulture) + ")";
        }

        #endregion

        #region Equality

        public bool Equals(DateTimeInterval other)
        {
            return (IsEmpty && other.IsEmpty) || (m_start == other.m_start && m_end == other.m_end);
        }

        public override bool Equals(object obj)
        {
            return obj is DateTimeInterval other && Equals(other);
        }

        public override int GetHashCode()
        {
            return IsEmpty ? 0 : m_start.GetHashCode() ^ (m_end.GetHashCode() * 397);
        }

        public static bool operator ==(DateTimeInterval left, DateTimeInterval right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DateTimeInterval left, DateTimeInterval right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// The interval of a (Start, End) pair, as FenraNix.UI's DateTimeRange.GetInterval() gives it.
        /// </summary>
        public static implicit operator DateTimeInterval((DateTime Start, DateTime End) interval)
        {
            return new DateTimeInterval(interval.Start, interval.End);
        }

        #endregion
    }
}
