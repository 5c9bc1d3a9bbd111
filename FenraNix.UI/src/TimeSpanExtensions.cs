/*
 * Formats a TimeSpan to hours, minutes, seconds or milliseconds, with an optional day prefix and
 * sign, or as a time of day wrapped into one day.
 */
using System;
using System.Globalization;
using FenraNix.UI.Annotations;

namespace FenraNix.UI
{
    /// <summary>
    /// Formats time spans to a precision (UITimeSpanAttribute): "[-][d.]hh:mm[:ss[.fff]]", or a time of day "hh:mm[:ss[.fff]]".
    /// </summary>
    public static class TimeSpanExtensions
    {
        public static string ToString(this TimeSpan value, UITimeSpanPrecision precision, bool timeOfDay = false)
        {
            // Wraps any value into one day, negative ones too. For -1 h: (-1 h % 1 day) + 1 day =
            // 23 h, then % 1 day = 23 h, giving "23:00". For 25 h the result is 1 h.
            if (timeOfDay)
                value = TimeSpan.FromTicks(((value.Ticks % TimeSpan.TicksPerDay) + TimeSpan.TicksPerDay) % TimeSpan.TicksPerDay);

            // The sign is taken before Duration() drops it, so -1 h 30 min gives "-01:30".
            var sign = value < TimeSpan.Zero ? "-" : "";
            value = value.Duration();
            // For example, 1 d 2 h 30 min gives "1.02:30" at the default precision and "1.02:00"
            // at Hour precision.
            var days = !timeOfDay && value.Days > 0 ? value.Days.ToString(CultureInfo.InvariantCulture) + "." : "";

            switch (precision)
            {
                case UITimeSpanPrecision.Hour:
                    return $"{sign}{days}{value.Hours:00}:00";
                case UITimeSpanPrecision.Second:
                    return $"{sign}{days}{value.Hours:00}:{value.Minutes:00}:{value.Seconds:00}";
                case UITimeSpanPrecision.Millisecond:
                    return $"{sign}{days}{value.Hours:00}:{value.Minutes:00}:{value.Seconds:00}.{value.Milliseconds:000}";
                default:
                    return $"{sign}{days}{value.Hours:00}:{value.Minutes:00}";
            }
        }
    }
}
