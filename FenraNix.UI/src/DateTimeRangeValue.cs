/*
 * Holds a concrete interval as two DateTime values, with the end never earlier than the start.
 * Contains counts the start as inside and the end as outside, and equality and hashing use both
 * ends.
 */
using System;

namespace FenraNix.UI
{
    /// <summary>
    /// An absolute date and time interval (start inclusive, end exclusive).
    /// </summary>
    public readonly struct DateTimeRangeValue : IEquatable<DateTimeRangeValue>
    {
        public DateTime Start { get; }
        public DateTime End { get; }
        public TimeSpan Duration => End - Start;

        public DateTimeRangeValue(DateTime start, DateTime end)
        {
            Start = start;
            // A reversed pair collapses to an empty interval: (10:00, 9:00) becomes (10:00,
            // 10:00), with a zero Duration.
            End = end < start ? start : end;
        }

        public bool Contains(DateTime value) => value >= Start && value < End;

        public bool Equals(DateTimeRangeValue other) => Start == other.Start && End == other.End;
        public override bool Equals(object obj) => obj is DateTimeRangeValue other && Equals(other);
        public override int GetHashCode() => Start.GetHashCode() * 397 ^ End.GetHashCode();
        public static bool operator ==(DateTimeRangeValue left, DateTimeRangeValue right) => left.Equals(right);
        public static bool operator !=(DateTimeRangeValue left, DateTimeRangeValue right) => !left.Equals(right);

        public override string ToString() => Start + " - " + End;
    }
}
