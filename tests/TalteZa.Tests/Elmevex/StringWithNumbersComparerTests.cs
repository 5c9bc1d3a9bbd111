/*
 * Tests StringWithNumbersComparer. It compares runs of digits by their numeric value and the other
 * text by the StringComparison it is given.
 */
using System;
using System.Linq;
using ELMEVEX;
using Xunit;

namespace TalteZa.Tests.Elmevex
{
    public class StringWithNumbersComparerTests
    {
        [Fact]
        public void Sort_OrdersNumbersInsideTextByValue()
        {
            var names = new[] { "FV 10/2024", "FV 2/2024", "FV 1/2025", "Document", "FV 2/2023", "doc 3" };

            var sorted = names.OrderBy(x => x, new StringWithNumbersComparer(StringComparison.Ordinal)).ToArray();

            // Under Ordinal, uppercase sorts before lowercase, so "doc 3" is last. "FV 1/2025"
            // precedes "FV 2/2023" because the first number decides, and 2 sorts before 10.
            Assert.Equal(new[] { "Document", "FV 1/2025", "FV 2/2023", "FV 2/2024", "FV 10/2024", "doc 3" }, sorted);
        }

        /// <summary>
        /// Only the sign is checked. Null sorts before any string, and "x007" equals "x7" because
        /// their numbers have the same value.
        /// </summary>
        [Theory]
        [InlineData("a2", "a10", -1)]
        [InlineData("a10", "a2", 1)]
        [InlineData("a", "a1", -1)]       // shorter runs first
        [InlineData("ab", "a1", 1)]
        [InlineData("x007", "x7", 0)]     // same number value
        [InlineData(null, "a", -1)]
        [InlineData("a", null, 1)]
        [InlineData(null, null, 0)]
        public void Compare_Rules(string x, string y, int expected)
        {
            Assert.Equal(expected, Math.Sign(new StringWithNumbersComparer(StringComparison.Ordinal).Compare(x, y)));
        }

        [Fact]
        public void Compare_UsesTheGivenStringComparison()
        {
            // The same text differing only in case is equal under OrdinalIgnoreCase and unequal
            // under Ordinal.
            Assert.Equal(0, new StringWithNumbersComparer(StringComparison.OrdinalIgnoreCase).Compare("Item 5", "ITEM 5"));
            Assert.NotEqual(0, new StringWithNumbersComparer(StringComparison.Ordinal).Compare("Item 5", "ITEM 5"));
        }
    }
}
