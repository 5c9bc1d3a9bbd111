/*
 * Exposes the Random generator as one process-wide instance behind static methods, each taking a
 * lock on that instance, running the reseed check and then delegating to the matching instance
 * method. The generator reseeds itself after a randomly chosen number of calls between 100 and
 * 50,000, using that count times the current tick count as the new seed. Each static call counts
 * as one use however many values it draws, so a long string or a large byte buffer counts the same
 * as a single integer.
 */
using System;

namespace ELMEVEX
{
    public static class RandomHelper
    {
        #region Const & Static Fields

        /// <summary>
        /// Bounds passed to Random.Next(min, max) when choosing how many calls may pass before the
        /// next reseed.
        /// </summary>
        private const int ReinalitlizeMinUse = 100;
        private const int ReinalitlizeMaxUse = 50_000;

        /// <summary>
        /// Calls since the last reseed, compared with s_maxUse; both are only touched inside the
        /// lock on s_random.
        /// </summary>
        private static int s_use;
        private static int s_maxUse;

        /// <summary>
        /// Also serves as the lock object, so every static method serializes on the same generator
        /// state.
        /// </summary>
        private static readonly Random s_random;

        #endregion

        #region Ctor

        /// <summary>
        /// Seeds from the low 32 bits of DateTime.Now.Ticks, kept by the int cast, then draws the
        /// first reseed threshold from the new generator.
        /// </summary>
        static RandomHelper()
        {
            s_random = new Random((int) DateTime.Now.Ticks);
            s_use = 0;
            s_maxUse = s_random.Next(ReinalitlizeMinUse, ReinalitlizeMaxUse);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Must run under the lock. Once the count passes s_maxUse it restarts at 1, since this
        /// call is the first use of the new cycle; the new threshold is drawn from the old state
        /// before reseeding, and s_maxUse * Environment.TickCount may wrap around under unchecked
        /// int arithmetic.
        /// </summary>
        private static void ReinitalizeIfNeeded()
        {
            if (++s_use > s_maxUse)
            {
                s_use = 1;
                s_maxUse = s_random.Next(ReinalitlizeMinUse, ReinalitlizeMaxUse);
                s_random.Reinitialize(s_maxUse * Environment.TickCount);
            }
        }

        #endregion

        #region Int

        /// <see cref="Random.Next()" />
        public static int Next()
        {
            // Locking s_random makes the count check and the draw one step, so concurrent callers
            // never interleave xorshift updates.
            lock (s_random)
            {
                // The check runs before the draw, so a reseed due on this call already applies to
                // the value returned.
                ReinitalizeIfNeeded();
                return s_random.Next();
            }
        }

        /// <see cref="Random.Next(int)" />
        public static int Next(int max)
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.Next(max);
            }
        }

        /// <see cref="Random.Next(int, int)" />
        public static int Next(int min, int max)
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                // Random.Next(min, max) throws when min > max, but the use has already been
                // counted by then.
                return s_random.Next(min, max);
            }
        }

        #endregion

        #region Double

        /// <see cref="Random.NextDouble()" />
        public static double NextDouble()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextDouble();
            }
        }

        #endregion

        #region Bool

        /// <see cref="Random.NextBool()" />
        public static bool NextBool()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextBool();
            }
        }

        #endregion

        #region Bytes

        /// <see cref="Random.NextByte()" />
        public static byte NextByte()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextByte();
            }
        }

        /// <see cref="Random.NextBytes(byte[])" />
        public static void NextBytes(byte[] buffer)
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                // The whole buffer is filled under a single lock and counts as one use.
                s_random.NextBytes(buffer);
            }
        }

        #endregion

        #region Char

        /// <see cref="Random.NextChar()" />
        public static char NextChar()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextChar();
            }
        }

        /// <see cref="Random.NextLetter()" />
        public static char NextLetter()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextLetter();
            }
        }

        /// <see cref="Random.NextLetterLower()" />
        public static char NextLetterLower()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextLetterLower();
            }
        }

        /// <see cref="Random.NextLetterUpper()" />
        public static char NextLetterUpper()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextLetterUpper();
            }
        }

        /// <see cref="Random.NextDigit()" />
        public static char NextDigit()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextDigit();
            }
        }

        /// <see cref="Random.NextLetterOrDigit()" />
        public static char NextLetterOrDigit()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextLetterOrDigit();
            }
        }

        #endregion

        #region String

        /// <see cref="Random.NextString()" />
        public static string NextString()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                // String draws make many generator steps but count as one use.
                return s_random.NextString();
            }
        }

        /// <see cref="Random.NextString(int)" />
        public static string NextString(int maxLength)
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextString(maxLength);
            }
        }

        /// <see cref="Random.NextString(int, int)" />
        public static string NextString(int minLength, int maxLength)
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextString(minLength, maxLength);
            }
        }

        /// <see cref="Random.NextIdentity()" />
        public static string NextIdentity()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextIdentity();
            }
        }

        /// <see cref="Random.NextIdentity(int)" />
        public static string NextIdentity(int maxLength)
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextIdentity(maxLength);
            }
        }

        /// <see cref="Random.NextIdentity(int, int)" />
        public static string NextIdentity(int minLength, int maxLength)
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextIdentity(minLength, maxLength);
            }
        }

        #endregion

        #region DateTime

        /// <see cref="Random.NextDateTime()" />
        public static DateTime NextDateTime()
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                // DateTime draws go through the same lock, so their year, day and time steps come
                // from one uninterrupted state sequence.
                return s_random.NextDateTime();
            }
        }

        /// <see cref="Random.NextDateTime(DateTime)" />
        public static DateTime NextDateTime(DateTime min)
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextDateTime(min);
            }
        }

        /// <see cref="Random.NextDateTime(DateTimeInterval)" />
        public static DateTime NextDateTime(DateTimeInterval interval)
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextDateTime(interval);
            }
        }

        /// <see cref="Random.NextDateTime(DateTime, DateTime)" />
        public static DateTime NextDateTime(DateTime min, DateTime max)
        {
            lock (s_random)
            {
                ReinitalizeIfNeeded();
                return s_random.NextDateTime(min, max);
            }
        }

        #endregion
    }
}
