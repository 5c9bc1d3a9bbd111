using System;
using System.Globalization;

namespace FenraNix.UI
{
    /// <summary>
    /// A range relative to today: Size units of Precision, starting Offset units from the current one (0 = this day/week/month/year, -1 = the previous one).
    /// </summary>
    public readonly struct DateTimeRange : IEquatable<DateTimeRange>
    {
        public DateTimePrecision Precision { get; }
        public int Offset { get; }
        public int Size { get; }

        public DateTimeRange(DateTimePrecision precision, int offset, int size)
        {
            Precision = precision;
            Offset = offset;
            Size = Math.Max(1, size);
        }

        /// <summary>
        /// Start (inclusive) and end (exclusive) of the range for the given day.
        /// </summary>
        public (DateTime Start, DateTime End) GetInterval(DateTime today)
        {
            today = today.Date;
            DateTime start;
            switch (Precision)
            {
                case DateTimePrecision.Week:
                    var firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                    var diff = (7 + (today.DayOfWeek - firstDay)) % 7;
                    start = today.AddDays(-diff).AddDays(7 * Offset);
                    return (start, start.AddDays(7 * Size));
                case DateTimePrecision.Month:
                    start = new DateTime(today.Year, today.Month, 1).AddMonths(Offset);
                    return (start, start.AddMonths(Size));
                case DateTimePrecision.Year:
                    start = new DateTime(today.Year, 1, 1).AddYears(Offset);
                    return (start, start.AddYears(Size));
                default:
                    start = today.AddDays(Offset);
                    return (start, start.AddDays(Size));
            }
        }

        public bool Equals(DateTimeRange other) => Precision == other.Precision && Offset == other.Offset && Size == other.Size;
        public override bool Equals(object obj) => obj is DateTimeRange other && Equals(other);
        public override int GetHashCode() => ((int)Precision * 397 ^ Offset) * 397 ^ Size;
        public static bool operator ==(DateTimeRange left, DateTimeRange right) => left.Equals(right);
        public static bool operator !=(DateTimeRange left, DateTimeRange right) => !left.Equals(right);

        public override string ToString() => $"{Precision} {Offset:+0;-0;0} x{Size}";
    }
}
