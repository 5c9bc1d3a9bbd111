/*
 * Implements a seedable xorshift generator whose 128 bits of state live in four words, and builds
 * typed draws on it: integers, doubles, bits, bytes, characters, strings and dates. Every draw
 * advances the state by one or more xorshift steps, so the same seed followed by the same call
 * sequence reproduces the same results. Bounded integers come from scaling a 31-bit output into
 * the range rather than from modulo, and character, string and date draws are composed from the
 * private NextInner range draw. The state is mutable and nothing here locks around it.
 */
using System;
using System.Text;

using ELMEVEX.Utils;

namespace ELMEVEX
{
    public class Random
    {
        #region Const & Fields

        private const double IncludeOne = 0.0;

        // 1 / (int.MaxValue + 1)
        private const double DoubleValueInt = 4.656612875245797E-10;

        // 1 / (uint.MaxValue + 1)
        private const double DoubleValueUInt = 2.3283064370807974E-10;

        /// <summary>
        /// Fixed starting words for the other three state words; a seed only sets the first word,
        /// so early outputs after seeding also depend on these constants.
        /// </summary>
        private const uint Y = 842502087;

        private const uint Z = 3579807591;
        private const uint W = 273326509;

        // XorShift PRNG variables
        private uint m_x;

        private uint m_y;
        private uint m_z;
        private uint m_w;

        #endregion

        #region Ctor

        public Random()
        {
            Reinitialize();
        }

        public Random(int seed)
        {
            Reinitialize(seed);
        }

        #endregion

        #region IRandom

        #region Reinitialize

        public void Reinitialize()
        {
            // Seeds from the millisecond tick count, so instances seeded while the tick count has
            // the same value start identically.
            Reinitialize(Environment.TickCount);
        }

        /// <summary>
        /// Resets all four state words, so reseeding with the same value restarts the exact same
        /// sequence.
        /// </summary>
        public void Reinitialize(int seed)
        {
            // This is similar to initializing inside the constructor
            m_x = (uint) seed;
            m_y = Y;
            m_z = Z;
            m_w = W;
        }

        #endregion

        #region Int

        public int Next()
        {
            // One xorshift128 step: the words shift down one place and the old first word is mixed
            // into the new last word, which becomes the output.
            uint t = m_x ^ (m_x << 11);
            m_x = m_y;
            m_y = m_z;
            m_z = m_w;
            m_w = m_w ^ (m_w >> 19) ^ (t ^ (t >> 8));

            // Masking keeps the low 31 bits; the one value equal to int.MaxValue is rejected by
            // drawing again, so results lie in 0 to int.MaxValue - 1.
            uint val = m_w & int.MaxValue;
            return (int) (val == int.MaxValue ? (uint) Next() : val);
        }

        /// <summary>
        /// Scales the 31-bit output by max: DoubleValueInt maps it to a fraction of roughly 0 to 1,
        /// which is multiplied by max and truncated; e.g. an output of 2^30 with max 10 gives 5,
        /// and max 0 gives 0.
        /// </summary>
        public int Next(int max)
        {
            Guard.ArgumentNonNegative(max, nameof(max));

            // Based on different generator of XorShift
            uint t = m_x ^ (m_x << 11);
            m_x = m_y;
            m_y = m_z;
            m_z = m_w;

            uint val = int.MaxValue & (m_w = m_w ^ (m_w >> 19) ^ (t ^ (t >> 8)));
            return (int) (DoubleValueInt * val * max);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when min &gt; max, then delegates to NextInner; min
        /// equal to max gives min because the range length is 0.
        /// </summary>
        public int Next(int min, int max)
        {
            Guard.ArgumentNonNegative(min, nameof(min));

            if (min > max)
                throw new ArgumentOutOfRangeException(nameof(max), "min > max");

            return NextInner(min, max);
        }

        private int NextInner(int min, int max)
        {
            // Based on different generator of XorShift
            uint t = m_x ^ (m_x << 11);
            m_x = m_y;
            m_y = m_z;
            m_z = m_w;

            // len is the width of the range; it goes negative only when max - min overflows int,
            // e.g. min -2,000,000,000 and max 2,000,000,000.
            int len = max - min;
            uint val;
            if (len >= 0)
            {
                // Normal case: the 31-bit output scaled by DoubleValueInt and len is added to min,
                // e.g. min 'a' (97) with len 26 lands from 97 up to about 122.
                return min + (int) (DoubleValueInt * (int.MaxValue & (m_w = m_w ^ (m_w >> 19) ^ (t ^ (t >> 8)))) * len);
            }

            // Overflowed width: the full 32-bit output is scaled by DoubleValueUInt and multiplied
            // by the width computed in long, which cannot overflow.
            return min + (int) (DoubleValueUInt * (val = m_w = m_w ^ (m_w >> 19) ^ (t ^ (t >> 8))) *
                                ((long) max - min));
        }

        #endregion

        #region Double

        /// <summary>
        /// Same step as Next but without rejecting int.MaxValue: the 31-bit output times
        /// DoubleValueInt gives a fraction from 0 up to about 1.
        /// </summary>
        public double NextDouble()
        {
            // Based on different generator of XorShift
            uint t = m_x ^ (m_x << 11);
            m_x = m_y;
            m_y = m_z;
            m_z = m_w;

            uint val = int.MaxValue & (m_w = m_w ^ (m_w >> 19) ^ (t ^ (t >> 8)));
            return DoubleValueInt * val;
        }

        #endregion

        #region Bool

        public bool NextBool()
        {
            int value = Next();
            // The value's low 5 bits choose a bit position, and that bit of the same value is
            // tested; e.g. 37 picks bit 5, and 37 & 32 is nonzero, giving true.
            int bit = value % 32;
            return (value & (1 << bit)) != 0;
        }

        #endregion

        #region Bytes

        /// <summary>
        /// Draws via Next(256) and keeps the low 8 bits through the byte cast.
        /// </summary>
        public byte NextByte()
        {
            return (byte) Next(256);
        }

        /// <summary>
        /// Fills the buffer from successive xorshift outputs, four bytes per output, working on
        /// local copies of the state and storing them back at the end; an empty buffer leaves the
        /// state unchanged.
        /// </summary>
        public void NextBytes(byte[] buffer)
        {
            uint ut = m_x;
            uint uy = m_y;
            uint uz = m_z;
            uint uw = m_w;

            int i = 0;
            uint t;
            // The main loop runs while at least four bytes remain; a 6-byte buffer has commonLen
            // 3, gets one full word in bytes 0-3, and the tail code below writes bytes 4-5.
            int commonLen = buffer.Length - 3;
            while (i < commonLen)
            {
                t = ut ^ (ut << 11);
                ut = uy;
                uy = uz;
                uz = uw;
                uw = uw ^ (uw >> 19) ^ (t ^ (t >> 8));

                // Bytes are taken low byte first, so each output lands in little-endian order on
                // any platform.
                buffer[i++] = (byte) uw;
                buffer[i++] = (byte) (uw >> 8);
                buffer[i++] = (byte) (uw >> 16);
                buffer[i++] = (byte) (uw >> 24);
            }

            // A final output covers the last 1 to 3 bytes; its unused high bytes are discarded,
            // but the step still advances the state.
            if (i < buffer.Length)
            {
                t = ut ^ (ut << 11);
                ut = uy;
                uy = uz;
                uz = uw;
                uw = uw ^ (uw >> 19) ^ (t ^ (t >> 8));

                buffer[i++] = (byte) uw;
                if (i < buffer.Length)
                {
                    buffer[i++] = (byte) (uw >> 8);
                    if (i < buffer.Length)
                    {
                        buffer[i++] = (byte) (uw >> 16);
                        if (i < buffer.Length)
                        {
                            buffer[i] = (byte) (uw >> 24);
                        }
                    }
                }
            }

            // Writing the locals back is what advances the instance; without it the next call
            // would repeat these bytes.
            m_x = ut;
            m_y = uy;
            m_z = uz;
            m_w = uw;
        }

        #endregion

        #region Char

        public char NextChar()
        {
            // Draws a character code between space (32) and 127 through NextInner.
            return (char) NextInner(' ', 127);
        }

        public char NextLetter()
        {
            return NextBool() ? NextLetterUpper() : NextLetterLower();
        }

        public char NextLetterLower()
        {
            // Adding 1 to 'z' lets the truncated result reach 'z' itself; the same pattern serves
            // upper case and digits.
            return (char) NextInner('a', 'z' + 1);
        }

        public char NextLetterUpper()
        {
            return (char) NextInner('A', 'Z' + 1);
        }

        public char NextDigit()
        {
            return (char) NextInner('0', '9' + 1);
        }

        public char NextLetterOrDigit()
        {
            // NextBool first picks digit or letter, so with even odds each digit appears with
            // chance 1/20 and each letter with 1/104.
            return NextBool() ? NextDigit() : NextLetter();
        }

        #endregion

        #region String

        /// <summary>
        /// Length defaults to 1 to 100 characters.
        /// </summary>
        public string NextString()
        {
            return NextString(1, 100);
        }

        public string NextString(int maxLength)
        {
            return NextString(1, maxLength);
        }

        public string NextString(int minLength, int maxLength)
        {
            Guard.ArgumentNonNegative(minLength, nameof(minLength));

            if (minLength > maxLength)
                throw new ArgumentOutOfRangeException(nameof(maxLength), "minLength > maxLength");

            // maxLength + 1 lets the truncated length reach maxLength itself.
            int len = NextInner(minLength, maxLength + 1);
            StringBuilder builder = new StringBuilder(len);
            for (int i = 0; i < len; i++)
                builder.Append(NextChar());

            return builder.ToString();
        }

        public string NextIdentity()
        {
            return NextIdentity(1, 32);
        }

        public string NextIdentity(int maxLength)
        {
            return NextIdentity(1, maxLength);
        }

        public string NextIdentity(int minLength, int maxLength)
        {
            Guard.ArgumentNonNegative(minLength, nameof(minLength));

            if (minLength > maxLength)
                throw new ArgumentOutOfRangeException(nameof(maxLength), "minLength > maxLength");

            int len = NextInner(minLength, maxLength + 1);
            StringBuilder builder = new StringBuilder(len);
            // The first character is always a letter, appended before the loop; the rest mix
            // letters and digits.
            builder.Append(NextLetter());
            for (int i = 1; i < len; i++)
                builder.Append(NextLetterOrDigit());

            return builder.ToString();
        }

        #endregion

        #region DateTime

        public DateTime NextDateTime()
        {
            return NextDateTime(DateTime.MinValue, DateTime.MaxValue);
        }

        public DateTime NextDateTime(DateTime min)
        {
            return NextDateTime(min, DateTime.MaxValue);
        }

        public DateTime NextDateTime(DateTimeInterval interval)
        {
            return NextDateTime(interval.Start, interval.End);
        }

        /// <summary>
        /// Picks a year between the bounds' years, then a day inside that year, then a millisecond
        /// inside that day, clamping each step only where it touches min or max. Each year is
        /// equally likely however many of its days fall in range, and ticks below a millisecond are
        /// dropped.
        /// </summary>
        public DateTime NextDateTime(DateTime min, DateTime max)
        {
            if (min > max)
                throw new ArgumentOutOfRangeException(nameof(max), "min > max");

            // WARNING: Swapped days is not supported

            int minYear = min.Year;
            int maxYear = max.Year;

            // When both bounds share a year no draw is spent on the year, so the call consumes one
            // fewer step than in the multi-year case.
            int year = minYear == maxYear ? minYear : NextInner(minYear, maxYear + 1);
            int days = DateTime.IsLeapYear(year) ? 366 : 365;

            // Only the boundary years are restricted to the bounds' days, e.g. day-of-year 70 to
            // 72 within a single year; inner years use 1 to 365 or 366.
            int minDays = year == minYear ? min.DayOfYear : 1;
            int maxDays = year == maxYear ? max.DayOfYear : days;

            int day = NextInner(minDays, maxDays + 1);
            int milliseconds;
            // Only the exact first day of the range is clipped to min's time of day; any other day
            // starts at midnight.
            if (year == minYear && day == minDays)
            {
                // We need check min time interval
                milliseconds = (int) (min.TimeOfDay.Ticks / TimeSpan.TicksPerMillisecond);
            }
            else
                milliseconds = 0;

            int millisecondsMax;
            // Likewise only the exact last day is clipped to max's time; other days run to
            // 86,400,000 - 1, the last millisecond of a day.
            if (year == maxYear && day == maxDays)
            {
                // We need check max time interval
                millisecondsMax = (int) (max.TimeOfDay.Ticks / TimeSpan.TicksPerMillisecond);
            }
            else
                millisecondsMax = 86400000 - 1;

            int millisecondsRand = NextInner(milliseconds, millisecondsMax + 1);
            // Builds the result from midnight of the year's first day plus (day - 1) whole days
            // and the drawn milliseconds, so day 1 means the first day.
            return new DateTime(year, 1, 1).AddTicks((day - 1) * TimeSpan.TicksPerDay + millisecondsRand * TimeSpan.TicksPerMillisecond);
        }

        #endregion

        #endregion
    }
}
