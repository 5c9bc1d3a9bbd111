/*
 * Aligns a DateTime to the start of a calendar unit and steps it by whole units, so a one-unit
 * range can be built with RoundTo followed by Add with a count of 1.
 */
using System;
using System.Globalization;

namespace FenraNix.UI
{
    /// <summary>
    /// Rounds dates down to the start of their unit and moves them by whole units.
    /// </summary>
    public static class DateTimePrecisionExtensions
    {
        public static DateTime RoundTo(this DateTime value, DateTimePrecision precision)
        {
            switch (precision)
            {
                case DateTimePrecision.Year:
                    // Year, Month, Hour, Minute and Second rebuild the value from its parts,
                    // keeping Kind and setting smaller parts to their lowest values.
                    return new DateTime(value.Year, 1, 1, 0, 0, 0, value.Kind);
                case DateTimePrecision.Month:
                    return new DateTime(value.Year, value.Month, 1, 0, 0, 0, value.Kind);
                case DateTimePrecision.Week:
                    var firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                    // Steps back to the current culture's first day of the week; with Monday
                    // first, Wednesday goes back (7 + (3 - 1)) % 7 = 2 days and Sunday (7 + (0 -
                    // 1)) % 7 = 6; adding 7 keeps the difference non-negative before the modulo.
                    return value.Date.AddDays(-((7 + (value.DayOfWeek - firstDay)) % 7));
                case DateTimePrecision.Day:
                    // Date keeps Kind and clears the time of day.
                    return value.Date;
                case DateTimePrecision.Hour:
                    return new DateTime(value.Year, value.Month, value.Day, value.Hour, 0, 0, value.Kind);
                case DateTimePrecision.Minute:
                    return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0, value.Kind);
                case DateTimePrecision.Second:
                    return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Kind);
                // Millisecond and any other value return the input unchanged.
                default:
                    return value;
            }
        }

        public static DateTime Add(this DateTime value, DateTimePrecision precision, int count)
        {
            switch (precision)
            {
                // AddMonths and AddYears clamp the day to the target month's length; e.g. 31
                // January plus one month gives the last day of February.
                case DateTimePrecision.Year: return value.AddYears(count);
                case DateTimePrecision.Month: return value.AddMonths(count);
                case DateTimePrecision.Week: return value.AddDays(7 * count);
                case DateTimePrecision.Day: return value.AddDays(count);
                case DateTimePrecision.Hour: return value.AddHours(count);
                case DateTimePrecision.Minute: return value.AddMinutes(count);
                case DateTimePrecision.Second: return value.AddSeconds(count);
                // Millisecond and any unlisted value step by milliseconds.
                default: return value.AddMilliseconds(count);
            }
        }
    }
}
