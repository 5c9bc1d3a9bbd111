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
    }
}
