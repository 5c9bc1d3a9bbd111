/*
 * Tests RandomHelper by drawing many values and checking each against its bounds. It covers
 * identifiers, strings, integers and dates, and checks that identifiers are distinct. Inverted or
 * negative ranges must throw ArgumentOutOfRangeException.
 */
using System;
using System.Linq;
using ELMEVEX;
using Xunit;

namespace TalteZa.Tests.Elmevex
{
    public class RandomHelperTests
    {
        [Fact]
        public void NextIdentity_GivesDistinctIdentifiersOfTheAskedLength()
        {
            // 500 identifiers of 5 to 12 characters; each must start with a letter and hold only
            // letters and digits.
            var ids = Enumerable.Range(0, 500).Select(_ => RandomHelper.NextIdentity(5, 12)).ToList();

            Assert.All(ids, x => Assert.InRange(x.Length, 5, 12));
            Assert.All(ids, x => Assert.True(char.IsLetter(x[0]) && x.All(char.IsLetterOrDigit), x));
            Assert.Equal(ids.Count, ids.Distinct().Count());
            // With one argument the length runs from 1 up to the given 5.
            Assert.All(Enumerable.Range(0, 50).Select(_ => RandomHelper.NextIdentity(5)), x => Assert.InRange(x.Length, 1, 5));
        }

        [Fact]
        public void NextDateTime_StaysInsideTheInterval_AndReachesItsLastDay()
        {
            var interval = new DateTimeInterval(new DateTime(2024, 3, 10, 12, 0, 0), new DateTime(2024, 3, 20));
            var sameDay = new DateTimeInterval(new DateTime(2023, 12, 31, 8, 0, 0), new DateTime(2023, 12, 31, 9, 0, 0));

            // 2000 draws per interval, each within the bounds, both ends allowed. The same-day
            // interval is one hour long.
            for (int i = 0; i < 2000; i++)
            {
                Assert.InRange(RandomHelper.NextDateTime(interval), interval.Start, interval.End);
                Assert.InRange(RandomHelper.NextDateTime(sameDay), sameDay.Start, sameDay.End);
            }

            var twoDays = new DateTimeInterval(new DateTime(2024, 3, 10, 12, 0, 0), new DateTime(2024, 3, 11, 12, 0, 0));
            // Noon to noon over two days: among 200 draws at least one must fall on 11 March, the
            // end's date.
            Assert.Contains(Enumerable.Range(0, 200).Select(_ => RandomHelper.NextDateTime(twoDays)), x => x.Date == twoDays.End.Date);
        }

        [Fact]
        public void Ranges_AreKept_AndInvertedOrNegativeRangesThrow()
        {
            // The upper bound of Next is exclusive (3 to 6), but NextString's lengths include both
            // ends (2 to 4).
            Assert.All(Enumerable.Range(0, 1000).Select(_ => RandomHelper.Next(3, 7)), x => Assert.InRange(x, 3, 6));
            Assert.All(Enumerable.Range(0, 200).Select(_ => RandomHelper.NextString(2, 4)), x => Assert.InRange(x.Length, 2, 4));

            // An inverted range, a negative bound and an end before the start are all rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => RandomHelper.Next(5, 4));
            Assert.Throws<ArgumentOutOfRangeException>(() => RandomHelper.Next(-1, 4));
            Assert.Throws<ArgumentOutOfRangeException>(() => RandomHelper.NextIdentity(6, 5));
            Assert.Throws<ArgumentOutOfRangeException>(() => RandomHelper.NextString(-1, 5));
            Assert.Throws<ArgumentOutOfRangeException>(() => RandomHelper.NextDateTime(new DateTime(2024, 1, 2), new DateTime(2024, 1, 1)));
        }
    }
}
