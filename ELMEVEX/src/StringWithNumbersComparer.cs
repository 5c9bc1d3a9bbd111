using System;
using System.Collections.Generic;

namespace ELMEVEX
{
    /// <inheritdoc />
    public class StringWithNumbersComparer : IComparer<string>
    {
        #region Fields

        private readonly StringComparison m_stringComparison;

        #endregion

        #region Ctor

        public StringWithNumbersComparer()
        {
            m_stringComparison = StringComparison.CurrentCulture;
        }

        /// <summary>
        /// with specified <see cref="StringComparison" />.
        /// </summary>
        /// <param name="stringComparison"><see cref="StringComparison" /> value.</param>
        public StringWithNumbersComparer(StringComparison stringComparison)
        {
            m_stringComparison = stringComparison;
        }

        #endregion

        public int Compare(string x, string y)
        {
            // Check object references quickly
            if (ReferenceEquals(x, y))
                return 0;

            if (x is null)
                return -1;

            if (y is null)
                return 1;

            int ix = 0;
            int ad, bd;

            int iy = 0;

            int compareResult = 0;
            for(;;)
            {
                // Count how many number of equal numbers or nondigits chars
                int ax = Count(x, ix, out ad);
                int ay = Count(y, iy, out bd);

                if (ax == 0 || ay == 0)
                {
                    // char that smaller can be less than another
                    return ax.CompareTo(ay);                
                }
                
                if (ad >= 0 && bd >= 0)
                {
                    // compares equal numbers
                    compareResult = ad.CompareTo(bd);
                    if(compareResult != 0)
                        return compareResult;
                }
                else
                {
                    // compares nondigits chars
                    int min = Math.Min(ax, ay);
                    compareResult = string.Compare(x, ix, y, iy, min, m_stringComparison);
                    if (compareResult != 0)
                        return compareResult;
                        
                    // Check char length
                    if(ax < ay)         
                        return -1;

                    if(ax > ay)         
                        return 1;   
                }

                // Skip already processed chars
                ix += ax;
                iy += ay;
            }
        }

        private int Count(string str, int index, out int value)
        {
            value = -1;
            int len = 0;
            for(; index < str.Length; index++)
            {
                bool isDigit = char.IsDigit(str[index]);
                if(isDigit)
                {
                    // Number state
                    if(len < 0)
                    {
                        // Count char already the oder type
                        // 12a     -> 2 digit and 1nondigit
                        // ^
                        // 12      -> 2 digit
                        //  ^
                        break;
                    }

                    if(len == 0)
                        value = (int)char.GetNumericValue(str[index]);   // Save value of first digit
                    else
                    {
                        value = value * 10 + (int)char.GetNumericValue(str[index]);
                    }

                    len++;
                }
                else
                {
                    // not digit state
                    if(len > 0)
                    {
                        // Count char already the oder type
                        // 12a     -> 2 digit and 1nondigit
                        // ^
                        // 12      -> 2 digit
                        //   ^
                        break;
                    }

                    len--;
                }
            }

            // Return absolute value of length
            return len < 0 ? -len : len;
        }
    }
}
