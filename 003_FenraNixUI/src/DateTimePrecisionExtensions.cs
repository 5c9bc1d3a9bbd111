using System;
using System.Globalization;

namespace FenraNix.UI
{
    /// <summary>
    /// Rounds dates down to the start of their day, week, month or year.
    /// </summary>
    public static class DateTimePrecisionExtensions
    {
        public static DateTime RoundTo(this DateTime value, DateTimePrecision precision)
        {
            switch (precision)
            {
                case DateTimePrecision.Year:
                    return new DateTime(value.Year, 1, 1, 0, 0, 0, value.Kind);
                case DateTimePrecision.Month:
                    return new DateTime(value.Year, value.Month, 1, 0, 0, 0, value.Kind);
                case DateTimePrecision.Week:
                    var firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                    return value.Date.AddDays(-((7 + (value.DayOfWeek - firstDay)) % 7));
                default:
                    return value.Date;
            }
        }
    }
}
