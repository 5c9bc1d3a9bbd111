using System;
using System.Text;

namespace ELMEVEX.Utils
{
    /// <summary>
    /// Bit flags kept in an int column.
    /// </summary>
    public static class IntExtensions
    {
        public static bool FlagGetBit(this int flag, int bit)
        {
            return (flag & (1 << bit)) != 0;
        }

        public static int FlagSetBit(this int flag, int bit, bool value)
        {
            return value ? flag | (1 << bit) : flag & ~(1 << bit);
        }

        /// <summary>
        /// The number kept in <paramref name="count"/> bits from <paramref name="startBit"/> on.
        /// </summary>
        public static int FlagGetBitsRange(this int flag, int startBit, int count)
        {
            return (flag >> startBit) & ((1 << count) - 1);
        }

        /// <summary>
        /// Puts <paramref name="value"/> into <paramref name="count"/> bits from <paramref name="startBit"/> on.
        /// </summary>
        public static int FlagSetBitsRange(this int flag, int startBit, int count, int value)
        {
            int mask = ((1 << count) - 1) << startBit;
            return (flag & ~mask) | ((value << startBit) & mask);
        }

        /// <summary>
        /// The value written in base <paramref name="toBase"/> (2..36), digits 0-9 then A-Z ("-" first for negatives).
        /// </summary>
        public static string ConvertFromBase10ToAnotherBase(this int value, int toBase)
        {
            if (toBase < 2 || toBase > StringExtensions.BaseDigits.Length)
                throw new ArgumentOutOfRangeException(nameof(toBase));
            if (value == 0)
                return "0";

            var digits = new StringBuilder();
            long rest = Math.Abs((long)value);
            while (rest > 0)
            {
                digits.Insert(0, StringExtensions.BaseDigits[(int)(rest % toBase)]);
                rest /= toBase;
            }
            if (value < 0)
                digits.Insert(0, '-');
            return digits.ToString();
        }
    }
}
