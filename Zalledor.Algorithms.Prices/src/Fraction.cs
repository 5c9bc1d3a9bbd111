namespace Zalledor.Algorithms.Prices
{
    /// <summary>
    /// Ułamek (licznik / mianownik) - przelicznik ilości jednostek.
    /// </summary>
    public struct Fraction
    {
        public Fraction(long numerator, long denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }

        /// <summary>
        /// Licznik
        /// </summary>
        public long Numerator { get; }

        /// <summary>
        /// Mianownik
        /// </summary>
        public long Denominator { get; }

        public override string ToString()
        {
            return Numerator + "/" + Denominator;
        }
    }
}
