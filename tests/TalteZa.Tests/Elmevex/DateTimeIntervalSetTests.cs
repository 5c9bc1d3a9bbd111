using System;
using System.Linq;
using ELMEVEX;
using ELMEVEX.Collections.Specialized;
using Xunit;

namespace TalteZa.Tests.Elmevex
{
    public class DateTimeIntervalSetTests
    {
        /// <summary>
        /// Gives midnight of the given March day, or the given hour of it; D(6, 23) is 23:00 on 6
        /// March.
        /// </summary>
        private static DateTime D(int day, int hour = 0) => new DateTime(2024, 3, day, hour, 0, 0);
        /// <summary>
        /// Spans from the start of day `from` to the start of day `to`, so I(5, 5) has no length
        /// and I(6, 4) is inverted.
        /// </summary>
        private static DateTimeInterval I(int from, int to) => new DateTimeInterval(D(from), D(to));

        [Fact]
        public void Add_MergesOverlappingAndTouchingIntervals_KeepsTheSetSorted()
        {
            // The constructor gets the intervals out of order; the array expected below is sorted
            // by start.
            var set = new DateTimeIntervalSet(new[] { I(10, 12), I(1, 3), I(5, 7) });
            set.Add(I(2, 5));      // joins 1-3 and 5-7
            set.Add(I(12, 14));    // touches 10-12
            set.Add(I(20, 21));

            Assert.Equal(new[] { I(1, 7), I(10, 14), I(20, 21) }, set.ToArray());
            // Range runs from the first start to the last end, gaps included: days 1 to 21.
            Assert.Equal(I(1, 21), set.Range);
            Assert.True(set.Contains(D(6, 23)));
            Assert.False(set.Contains(D(7)));          // end is outside (half-open)
            Assert.False(set.Contains(D(8)));
            // An interval is contained only if it lies inside a single member: 11-13 fits in
            // 10-14, but 6-11 crosses the 7-10 gap and only intersects.
            Assert.True(set.Contains(I(11, 13)));
            Assert.False(set.Contains(I(6, 11)));
            Assert.True(set.IntersectsWith(I(6, 11)));
        }

        [Fact]
        public void IntersectsWith_AnIntervalStartingInAGap_FindsTheIntervalAfterTheGap()
        {
            var set = new DateTimeIntervalSet(new[] { I(1, 3), I(5, 7), I(10, 12) });

            // 4-6 starts in the 3-5 gap, so the search has to reach the 5-7 member after it.
            Assert.True(set.IntersectsWith(I(4, 6)));
            // 7-10 exactly fills the gap, and with half-open ends it shares no time with 5-7 or
            // 10-12.
            Assert.False(set.IntersectsWith(I(7, 10)));
        }

        [Fact]
        public void SetOperations_UnionIntersectOppositeRemove()
        {
            var a = new DateTimeIntervalSet(new[] { I(1, 5), I(10, 15) });
            var b = new DateTimeIntervalSet(new[] { I(4, 11), I(20, 22) });

            // 4-11 overlaps both 1-5 and 10-15, so the union joins all three into 1-15.
            Assert.Equal(new[] { I(1, 15), I(20, 22) }, a.Union(b).ToArray());
            Assert.Equal(new[] { I(4, 5), I(10, 11) }, a.Intersect(b).ToArray());
            Assert.Equal(new[] { I(3, 5), I(10, 12) }, a.Intersect(I(3, 12)).ToArray());
            // Opposite is the complement between DateTime.MinValue and DateTime.MaxValue, so the
            // complement of an empty set is Full.
            Assert.Equal(new[] { new DateTimeInterval(DateTime.MinValue, D(1)), I(5, 10), new DateTimeInterval(D(15), DateTime.MaxValue) },
                         a.Opposite().ToArray());
            Assert.Equal(new[] { DateTimeInterval.Full }, new DateTimeIntervalSet().Opposite().ToArray());

            Assert.True(a.Remove(I(2, 3)));            // removes the whole interval it touches
            // Only 10-15 is left, so all of 1-5 went even though just 2-3 was asked.
            Assert.Equal(new[] { I(10, 15) }, a.ToArray());
            Assert.False(a.Remove(I(16, 18)));
            // == compares content: a copy of a set equals the set.
            Assert.True(new DateTimeIntervalSet(a) == a);
            Assert.False(a == b);
        }

        [Fact]
        public void EmptyIntervals_AreIgnored_AndEmptySetsGiveEmptyResults()
        {
            var set = new DateTimeIntervalSet();
            // Zero-length and inverted intervals are dropped rather than stored.
            set.Add(I(5, 5));
            set.Add(I(6, 4));

            Assert.Equal(0, set.Count);
            Assert.Equal(DateTimeInterval.Empty, set.Range);
            Assert.False(set.Contains(D(5)));
            Assert.False(set.Remove(I(1, 9)));
            Assert.Empty(set.Intersect(I(1, 9)));
            Assert.Empty(set.Union(new DateTimeIntervalSet()));
        }

        [Fact]
        public void Interval_IntersectUnionAndDayCount()
        {
            // Touching intervals share no instant, yet Union below joins them into one.
            Assert.Equal(DateTimeInterval.Empty, I(1, 3).Intersect(I(3, 5)));
            Assert.False(I(1, 3).IntersectsWith(I(3, 5)));
            Assert.Equal(I(1, 5), I(1, 3).Union(I(3, 5)));
            Assert.Equal(I(1, 3), I(1, 3).Union(DateTimeInterval.Empty));
            // Counts the calendar days the span touches: 4 to 11 gives 7, 22:00 on the 4th to
            // 01:00 on the 5th gives 2, and an empty span gives 0.
            Assert.Equal(7, I(4, 11).IntersectDaysCount);
            Assert.Equal(2, new DateTimeInterval(D(4, 22), D(5, 1)).IntersectDaysCount);
            Assert.Equal(0, I(4, 4).IntersectDaysCount);
        }
    }
}
