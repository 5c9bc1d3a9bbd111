/*
 * Describes a time range in one of four modes, picked by the constructor that builds it: custom
 * (two stored dates), infinite, fixed at now, or relative to now. GetInterval turns the range into
 * concrete bounds against a given moment. It checks custom first, then infinite, then fixed, then
 * relative, and the open-start and open-end flags are applied only to the last two. ToCodeString
 * and TryParseCodeString round-trip each mode through pipe-separated invariant text, tagged by a
 * leading letter. Equality compares every stored field.
 */
using System;

namespace FenraNix.UI
{
    /// <summary>
    /// A date and time range: relative to now (Size units of RangeType, Offset units from the current one: 0 = this day/week/month/year,
    /// -1 = the previous one), optionally open at its start or end; fixed at now (the last or next Size units up to/from the current
    /// FixedType unit); custom (two dates); or infinite both ways. GetInterval gives start (inclusive) and end (exclusive).
    /// </summary>
    public readonly struct DateTimeRange : IEquatable<DateTimeRange>
    {
        /// <summary>
        /// Used only in custom mode; the other constructors leave these at default.
        /// </summary>
        private readonly DateTime _start;
        private readonly DateTime _end;
        /// <summary>
        /// Set only by the parameterless constructor. Note that default(DateTimeRange) skips that
        /// constructor, so it yields a relative range with Size 0, not an infinite one.
        /// </summary>
        private readonly bool _isInfinite;

        public DateTimePrecision RangeType { get; }
        public DateTimePrecision Precision => RangeType;
        public int Offset { get; }
        public int Size { get; }
        public bool IsInfinityStart { get; }
        public bool IsInfinityEnd { get; }
        public bool IsCustomRange { get; }
        public bool IsFixedNow { get; }
        public bool FixedNowForward { get; }
        public DateTimePrecision FixedType { get; }

        /// <summary>
        /// Infinite both ways.
        /// </summary>
        public DateTimeRange()
        {
            // Zeroes every field first so each backing field is definitely assigned before the few
            // that this mode needs are set.
            this = default;
            _isInfinite = true;
            IsInfinityStart = true;
            IsInfinityEnd = true;
            Size = 1;
        }
        public DateTimeRange(DateTimePrecision rangeType, int offset = 0, int size = 1, bool isInfinityStart = false, bool isInfinityEnd = false)
        {
            this = default;
            RangeType = rangeType;
            Offset = offset;
            // Size is clamped to at least 1, so 0 or -5 becomes 1.
            Size = Math.Max(1, size);
            IsInfinityStart = isInfinityStart;
            IsInfinityEnd = isInfinityEnd;
        }
        public DateTimeRange(DateTime start, DateTime end)
        {
            this = default;
            _start = start;
            // An end earlier than the start collapses to an empty range, so (10:00, 9:00) is
            // stored as (10:00, 10:00).
            _end = end < start ? start : end;
            IsCustomRange = true;
            Size = 1;
        }
        public DateTimeRange(DateTimeRangeValue value)
            : this(value.Start, value.End)
        {
        }
        public DateTimeRange(DateTimePrecision rangeType, bool fixedNowForward, int size, DateTimePrecision fixedType)
        {
            this = default;
            RangeType = rangeType;
            Size = Math.Max(1, size);
            IsFixedNow = true;
            FixedNowForward = fixedNowForward;
            FixedType = fixedType;
        }

        /// <summary>
        /// Uses local DateTime.Now; pass a moment explicitly for repeatable results.
        /// </summary>
        public (DateTime Start, DateTime End) GetInterval() => GetInterval(DateTime.Now);
        public (DateTime Start, DateTime End) GetInterval(DateTime now)
        {
            if (IsCustomRange)
                return (_start, _end);
            if (_isInfinite)
                return (DateTime.MinValue, DateTime.MaxValue);

            DateTime start, end;
            if (IsFixedNow)
            {
                // In forward mode the range starts at the anchor and runs Size RangeType units. In
                // backward mode the end is one FixedType unit after the anchor, so the anchor's
                // own unit is included. For example, FixedType and RangeType day with Size 7 gives
                // end = anchor + 1 day and start = end - 7 days.
                var anchor = now.RoundTo(FixedType);
                if (FixedNowForward)
                {
                    start = anchor;
                    end = anchor.Add(RangeType, Size);
                }
                else
                {
                    end = anchor.Add(FixedType, 1);
                    start = end.Add(RangeType, -Size);
                }
            }
            else
            {
                // The Offset shift is applied before Size. With Offset -1 and Size 3, start is the
                // rounded now moved back one unit, and end is three units after that.
                start = now.RoundTo(RangeType).Add(RangeType, Offset);
                end = start.Add(RangeType, Size);
            }

            // The open flags replace a computed bound with DateTime.MinValue or DateTime.MaxValue
            // only after the bound has been worked out.
            return (IsInfinityStart ? DateTime.MinValue : start, IsInfinityEnd ? DateTime.MaxValue : end);
        }

        public bool Equals(DateTimeRange other) =>
            RangeType == other.RangeType && Offset == other.Offset && Size == other.Size && IsInfinityStart == other.IsInfinityStart && IsInfinityEnd == other.IsInfinityEnd
            && IsCustomRange == other.IsCustomRange && _start == other._start && _end == other._end && _isInfinite == other._isInfinite
            && IsFixedNow == other.IsFixedNow && FixedNowForward == other.FixedNowForward && FixedType == other.FixedType;
        public override bool Equals(object obj) => obj is DateTimeRange other && Equals(other);
        /// <summary>
        /// Hashes a subset of the fields that Equals compares, so equal ranges always hash alike.
        /// _start is included only for custom ranges.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(RangeType, Offset, Size, IsCustomRange ? _start : default, IsFixedNow, FixedType);
        public static bool operator ==(DateTimeRange left, DateTimeRange right) => left.Equals(right);
        public static bool operator !=(DateTimeRange left, DateTimeRange right) => !left.Equals(right);

        /// <summary>
        /// The range as text to store in settings (read back by <see cref="TryParseCodeString"/>).
        /// </summary>
        public string ToCodeString()
        {
            // Only ticks are written, so a parsed custom range comes back with
            // DateTimeKind.Unspecified.
            if (IsCustomRange) return FormattableString.Invariant($"C|{_start.Ticks}|{_end.Ticks}");
            if (_isInfinite) return "I";
            // Enums are written as their integer values and bools as True or False, which is what
            // bool.Parse reads back.
            if (IsFixedNow) return FormattableString.Invariant($"F|{(int)RangeType}|{FixedNowForward}|{Size}|{(int)FixedType}");
            return FormattableString.Invariant($"R|{(int)RangeType}|{Offset}|{Size}|{IsInfinityStart}|{IsInfinityEnd}");
        }
        public static bool TryParseCodeString(string code, out DateTimeRange range)
        {
            // A null code gives null parts, and the switch then falls to the default case and
            // returns false.
            range = default;
            var parts = code?.Split('|');
            try
            {
                switch (parts?[0])
                {
                    // Each when clause checks the part count, so indexing stays in range. A custom
                    // range goes through the constructor, so an end before the start is collapsed
                    // again.
                    case "C" when parts.Length == 3: range = new DateTimeRange(new DateTime(long.Parse(parts[1])), new DateTime(long.Parse(parts[2]))); return true;
                    case "I" when parts.Length == 1: range = new DateTimeRange(); return true;
                    case "F" when parts.Length == 5: range = new DateTimeRange((DateTimePrecision)int.Parse(parts[1]), bool.Parse(parts[2]), int.Parse(parts[3]), (DateTimePrecision)int.Parse(parts[4])); return true;
                    case "R" when parts.Length == 6: range = new DateTimeRange((DateTimePrecision)int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]), bool.Parse(parts[4]), bool.Parse(parts[5])); return true;
                    default: return false;
                }
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }

        public override string ToString()
        {
            if (IsCustomRange) return _start + " - " + _end;
            if (_isInfinite) return "-∞ - ∞";
            if (IsFixedNow) return $"{(FixedNowForward ? "next" : "last")} {Size} {RangeType} ({FixedType})";
            // The offset is printed with its sign: +1, -1 or 0.
            return $"{RangeType} {Offset:+0;-0;0} x{Size}";
        }
    }
}
