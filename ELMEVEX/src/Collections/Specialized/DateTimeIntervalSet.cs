/*
 * Keeps date-time intervals in a list ordered by Start. Add merges an incoming interval with any
 * stored ones it touches, so stored intervals stay apart. A binary search, FindIndex, finds where
 * a time falls, and Add, Remove, Contains, IntersectsWith and GetIntersectIntervals all start from
 * its result. Union rebuilds through Add. Opposite and both Intersect overloads write straight
 * into a new set's private list, relying on their generators to produce already ordered, separate
 * pieces. Equality compares the stored sequences in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ELMEVEX.Collections.Specialized
{
    /// <summary>
    /// Represents a sorted set of non-overlapping <see cref="DateTimeInterval"/> objects.
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
    public sealed class DateTimeIntervalSet : IEnumerable<DateTimeInterval>
    {
        #region Fields

        private readonly IList<DateTimeInterval> m_intervals;

        #endregion

        #region Properties
        /// <summary>
        /// Gets number of date time intervals in this collection.
        /// </summary>
        public int Count
        {
            get { return m_intervals.Count; }
        }

        /// <summary>
        /// Gets the range of this interval set.
        /// </summary>
        public DateTimeInterval Range
        {
            // Spans from the first stored Start to the last stored End, gaps included; Empty when
            // nothing is stored.
            get { return m_intervals.Count == 0 ? DateTimeInterval.Empty : new DateTimeInterval(m_intervals[0].Start, m_intervals[m_intervals.Count - 1].End); }
        }

        #endregion

        #region Constructor

        public DateTimeIntervalSet()
        {
            m_intervals = new List<DateTimeInterval>();
        }

        public DateTimeIntervalSet(DateTimeIntervalSet set)
        {
            m_intervals = new List<DateTimeInterval>(set.Count);
            // Copies the other set's list as it is, with no re-merging, since that list already
            // keeps the class's order.
            m_intervals.AddRange(set.m_intervals);
        }

        public DateTimeIntervalSet(ICollection<DateTimeInterval> intervals)
        {
            m_intervals = new List<DateTimeInterval>(intervals.Count);
            // Pre-sizes the list from the count, then merges through AddRange like the enumerable
            // overload below.
            AddRange(intervals);
        }

        public DateTimeIntervalSet(IEnumerable<DateTimeInterval> intervals)
        {
            m_intervals = new List<DateTimeInterval>();
            AddRange(intervals);
        }

        /// <summary>
        /// Used only by Union, Opposite and Intersect to give their result list an initial
        /// capacity.
        /// </summary>
        private DateTimeIntervalSet(int capacity)
        {
            m_intervals = new List<DateTimeInterval>(capacity);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add another <see cref="DateTimeInterval"/> into the collection.
        /// </summary>
        /// <param name="interval"></param>
        public void Add(DateTimeInterval interval)
        {
            // Empty intervals are dropped, so they never reach the list.
            if (interval.IsEmpty)
                return;

            // Cheap cases come first: after the last stored interval, append; entirely before the
            // first one, insert at 0. Neither needs a search.
            if (m_intervals.Count == 0 || m_intervals[m_intervals.Count - 1].End < interval.Start)
            {
                m_intervals.Add(interval);
            }
            else if (m_intervals[0].Start > interval.End)
            {
                m_intervals.Insert(0, interval);
            }
            else
            {
                // Example with times written as hours and stored [1,3],[5,7],[9,11]; adding [6,10]
                // gives startIndex 1 (6 lies in [5,7]) and endIndex 2 (the search from 1 ends on
                // [9,11]).
                int startIndex = FindIndex(interval.Start);
                int endIndex = FindIndex(interval.End, startIndex);

                // FindIndex can land on a neighbour when a bound falls in a gap, so each end index
                // is moved back inside the span the new interval actually touches.
                if (startIndex < endIndex && m_intervals[endIndex].Start > interval.End)
                    endIndex--;

                if (startIndex < endIndex && m_intervals[startIndex].End < interval.Start)
                    startIndex++;

                // The new interval touches at most one stored slot: it goes before it, after it,
                // or is merged into it.
                if (startIndex == endIndex)
                {
                    if (m_intervals[startIndex].Start > interval.End)
                    {
                        m_intervals.Insert(startIndex, interval);
                    }
                    else if (m_intervals[startIndex].End < interval.Start)
                    {
                        m_intervals.Insert(startIndex + 1, interval);
                    }
                    else
                    {
                        m_intervals[startIndex] = m_intervals[startIndex].Union(interval);
                    }
                    return;
                }

                // Continuing the example, index 1 becomes the Union of [5,7], [9,11] and [6,10],
                // and index 2 is removed.
                m_intervals[startIndex] = m_intervals[startIndex].Union(m_intervals[endIndex]).Union(interval);

                // Removal runs from the high index down so the indexes still to be removed do not
                // shift.
                for (int i = endIndex; i > startIndex; i--)
                {
                    m_intervals.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes interval from this set.
        /// </summary>
        /// <param name="interval"></param>
        /// <returns>Returns flag whether were something removed or not</returns>
        public bool Remove(DateTimeInterval interval)
        {
            // Nothing is removed when the set is empty, the interval is empty, or it lies wholly
            // past either end of the set.
            if (m_intervals.Count == 0 || interval.IsEmpty)
                return false;

            if (m_intervals[m_intervals.Count - 1].End < interval.Start)
                return false;

            if (m_intervals[0].Start > interval.End)
                return false;

            int startIndex = FindIndex(interval.Start);
            int endIndex = FindIndex(interval.End, startIndex);

            if (startIndex < endIndex && m_intervals[endIndex].Start > interval.End)
                endIndex--;

            if (startIndex < endIndex && m_intervals[startIndex].End < interval.Start)
                startIndex++;

            if (startIndex == endIndex)
            {
                if (m_intervals[startIndex].Start > interval.End)
                    return false;
                if (m_intervals[startIndex].End < interval.Start)
                    return false;

                // Stored intervals are removed whole, not trimmed: with [1,3],[5,7] stored,
                // Remove([2,2]) deletes all of [1,3] and returns true.
                m_intervals.RemoveAt(startIndex);
                return true;
            }

            // Every stored interval from startIndex to endIndex is deleted, again from the high
            // index down.
            for (int i = endIndex; i >= startIndex; i--)
            {
                m_intervals.RemoveAt(i);
            }

            return true;
        }

        /// <summary>
        /// Add another <see cref="DateTimeIntervalSet"/> into the collection.
        /// </summary>
        /// <param name="set"></param>
        public void Add(DateTimeIntervalSet set)
        {
            foreach (DateTimeInterval item in set)
            {
                Add(item);
            }
        }

        public void AddRange(IEnumerable<DateTimeInterval> intervals)
        {
            // Sorting by Start means that, starting from an empty set, each item either lands
            // after the last stored interval or overlaps it, so Add mostly takes its append or
            // merge path.
            foreach (DateTimeInterval item in intervals.OrderBy(x => x.Start))
            {
                Add(item);
            }
        }

        /// <summary>
        /// Returns if any <see cref="DateTimeInterval">interval</see> is <see cref="DateTimeInterval.Contains(DateTime)">
        /// <paramref name="dateTime"/> contains </see> in.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public bool Contains(DateTime dateTime)
        {
            // Only the interval FindIndex lands on is tested; Count is checked first because
            // FindIndex returns 0 on an empty list.
            return Count > 0 && m_intervals[FindIndex(dateTime)].Contains(dateTime);
        }

        /// <summary>
        /// Returns if <paramref name="interval"/> is <see cref="DateTimeInterval.Contains(DateTimeInterval)">
        /// included </see> in any <see cref="DateTimeInterval">interval</see>.
        /// </summary>
        /// <param name="interval"></param>
        /// <returns></returns>
        public bool Contains(DateTimeInterval interval)
        {
            // Only the stored interval found for interval.Start is tested, so an interval spanning
            // a gap between two stored intervals gives false.
            return Count > 0 && m_intervals[FindIndex(interval.Start)].Contains(interval);
        }

        /// <summary>
        /// Returns if <paramref name="interval"/> is <see cref="DateTimeInterval.IntersectsWith(DateTimeInterval)">
        /// intersected </see> with any <see cref="DateTimeInterval">interval</see>.
        /// </summary>
        /// <param name="interval"></param>
        /// <returns></returns>
        public bool IntersectsWith(DateTimeInterval interval)
        {
            if (Count == 0)
                return false;

            int index = FindIndex(interval.Start);
            // When Start falls in a gap, FindIndex may return the interval before it, so the next
            // stored interval is checked too.
            return m_intervals[index].IntersectsWith(interval)
                || (index + 1 < Count && m_intervals[index + 1].IntersectsWith(interval));
        }

        /// <summary>
        /// Create union of this and <paramref name="intervals"/> to in <see cref="DateTimeIntervalSet"/> object.
        /// </summary>
        /// <param name="intervals"></param>
        public DateTimeIntervalSet Union(DateTimeIntervalSet intervals)
        {
            // The shortcuts still return new sets, never this or the argument, so the result never
            // shares a list with either input.
            if (Count == 0 && intervals.Count == 0)
                return new DateTimeIntervalSet();

            if (Count == 0)
                return new DateTimeIntervalSet(intervals);

            if (intervals.Count == 0)
                return new DateTimeIntervalSet(this);

            var unionSet = new DateTimeIntervalSet(Math.Max(Count, intervals.Count));

            // Both lists are merged, sorted by Start, and re-added through Add, which joins any
            // pieces that overlap across the two sets.
            foreach (DateTimeInterval item in m_intervals.Concat(intervals).OrderBy(x => x.Start))
            {
                unionSet.Add(item);
            }

            return unionSet;
        }

        /// <summary>
        /// Returns interval set with disjunction
        /// </summary>
        /// <returns></returns>
        public DateTimeIntervalSet Opposite()
        {
            // n stored intervals leave at most n + 1 gaps: one before the first, one between each
            // pair, and one after the last.
            var output = new DateTimeIntervalSet(Count + 1);

            foreach (DateTimeInterval interval in GetOppositeIntervals())
            {
                // Gaps come out in order and do not overlap, so they go straight into the list
                // without Add's merging.
                output.m_intervals.Add(interval);
            }
            return output;
        }

        /// <summary>
        /// Create intersection of this and <paramref name="interval"/> in <see cref="DateTimeIntervalSet"/> object.
        /// </summary>
        /// <param name="interval"></param>
        public DateTimeIntervalSet Intersect(DateTimeInterval interval)
        {
            if (Count == 0 || interval.IsEmpty)
                return new DateTimeIntervalSet();

            // The capacity of 4 is only a starting size; the list grows as GetIntersectIntervals
            // yields more pieces.
            var result = new DateTimeIntervalSet(4);
            result.m_intervals.AddRange(GetIntersectIntervals(interval));
            return result;
        }

        /// <summary>
        /// Create intersection of this and <paramref name="intervals"/> in <see cref="DateTimeIntervalSet"/> object.
        /// </summary>
        /// <param name="intervals"></param>
        public DateTimeIntervalSet Intersect(DateTimeIntervalSet intervals)
        {
            if (Count == 0 || intervals.Count == 0)
                return new DateTimeIntervalSet();

            var intersection = new DateTimeIntervalSet(Math.Max(m_intervals.Count, intervals.Count));

            // For each stored interval, the argument's pieces that meet it are clipped again, and
            // empty results are skipped. Results follow this set's order, then the argument's
            // order.
            foreach (DateTimeInterval item in m_intervals)
            {
                foreach (DateTimeInterval inner in intervals.GetIntersectIntervals(item))
                {
                    DateTimeInterval intr = item.Intersect(inner);
                    if (!intr.IsEmpty)
                        intersection.m_intervals.Add(intr);
                }
            }
            return intersection;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Cannot change method signature - used in Framework")]
        public IEnumerable<DateTimeInterval> GetIntersectIntervals(DateTimeInterval interval)
        {
            if (Count == 0)
                yield break;

            // The first candidate is the interval FindIndex lands on for interval.Start, clipped
            // to the interval and yielded only if not empty.
            int start = FindIndex(interval.Start);
            DateTimeInterval inner = m_intervals[start].Intersect(interval);

            if (!inner.IsEmpty)
                yield return inner;

            for (start++; start < Count; start++)
            {
                inner = m_intervals[start];

                // Later stored intervals that end no later than interval.End are yielded whole.
                // The first that ends later is clipped, and an empty clip stops the walk.
                if (inner.End > interval.End)
                {
                    inner = inner.Intersect(interval);

                    if (inner.IsEmpty)
                        yield break;
                }
                yield return inner;
            }
        }

        public IEnumerable<DateTimeInterval> GetOppositeIntervals()
        {
            if (m_intervals.Count == 0)
            {
                yield return DateTimeInterval.Full;
            }
            else
            {
                // Works on a sorted snapshot taken when enumeration reaches this point, so later
                // changes to the set do not affect this pass.
                List<DateTimeInterval> intervalsCopy = m_intervals.OrderBy(x => x.Start).ThenBy(x => x.End).ToList();
                // The gap from DateTime.MinValue up to the first Start is yielded unless it is
                // empty.
                var interval = new DateTimeInterval(DateTime.MinValue, intervalsCopy[0].Start);

                if (!interval.IsEmpty)
                    yield return interval;

                for (int i = 1; i < intervalsCopy.Count; i++)
                {
                    // Each gap runs from one interval's End to the next one's Start.
                    interval = new DateTimeInterval(intervalsCopy[i - 1].End, intervalsCopy[i].Start);
                    if (!interval.IsEmpty)
                        yield return interval;
                }

                // The last gap runs from the last End to DateTime.MaxValue, again only if it is
                // not empty.
                interval = new DateTimeInterval(intervalsCopy[intervalsCopy.Count - 1].End, DateTime.MaxValue);

                if (!interval.IsEmpty)
                    yield return interval;
            }
        }

        #endregion

        #region IEnumerable<DateTimeInterval>

        public IEnumerator<DateTimeInterval> GetEnumerator()
        {
            return m_intervals.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Private helpers

        private int FindIndex(DateTime intervalStart)
        {
            return FindIndex(intervalStart, 0);
        }

        /// <summary>
        /// Binary search between indexStart and the last index: it returns the index of an interval
        /// whose Start..End holds the time, or else where the bounds met. With [1,3],[5,7],[9,11],
        /// time 4 gives 0 (before the gap) and time 8 gives 2 (after it), which is why callers
        /// check neighbours.
        /// </summary>
        private int FindIndex(DateTime intervalStart, int indexStart)
        {
            int indexEnd = m_intervals.Count - 1;
            int idx = (indexStart + indexEnd) / 2;

            while (indexStart < indexEnd)
            {
                if (intervalStart < m_intervals[idx].Start)
                {
                    indexEnd = idx - 1;
                }
                else if (intervalStart > m_intervals[idx].End)
                {
                    indexStart = idx + 1;
                }
                else
                {
                    indexStart = idx;
                    break;
                }
                idx = (indexStart + indexEnd) / 2;
            }

            return indexStart;
        }

        #endregion

        #region Operators

        public bool Equals(DateTimeIntervalSet other)
        {
            // Compares intervals pairwise in stored order; other.m_intervals is dereferenced, so
            // other must not be null.
            return CollectionHelper.SequenceEqual(m_intervals, other.m_intervals);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return m_intervals.Count == ((DateTimeIntervalSet)obj).m_intervals.Count && CollectionHelper.SequenceEqual(m_intervals, ((DateTimeIntervalSet)obj).m_intervals);
        }

        public override int GetHashCode()
        {
            // All instances share one hash code, which stays consistent with Equals however the
            // contents change.
            return GetType().GetHashCode();
        }

        public static bool operator ==(DateTimeIntervalSet left, DateTimeIntervalSet right)
        {
            // The two-argument object.Equals treats two nulls as equal and one null as unequal,
            // then calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(DateTimeIntervalSet left, DateTimeIntervalSet right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
