/*
 * An immutable start–end pair of DateTime values whose constructor turns any empty or reversed
 * pair into a "null" range, flagged through a private byte. On top of it sit enumeration by day,
 * hour and month, splitting into fixed spans, cutting out covered parts, intersection tests and
 * durations, and ordering and equality. Several members rely on the Add, Substract and Intersect
 * methods and on ToMySqlDateTimeString from the imported extensions.
 */
using System;
using System.Collections.Generic;
using Lormenex.Mobile.Additional.Extentions;

namespace Lormenex.Mobile.Additional.Helpers
{

    public struct DateTimeRange : IEquatable<DateTimeRange>, IComparable<DateTimeRange>, ICloneable
    {
        /// <summary>
        /// A non-null range from DateTime.MinValue to DateTime.MaxValue.
        /// </summary>
        public static readonly DateTimeRange Infinity = new DateTimeRange(DateTime.MinValue, DateTime.MaxValue);

        public string StringValue
        {
            get { return ToString(); }
        }
        public bool IsNull
        {
            // A default-constructed struct also has _null at 0, so it reads as null.
            get { return _null < 1; }
        }

        private readonly byte _null;

        public readonly DateTime DateFrom;
        public readonly DateTime DateTo;
        public readonly TimeSpan Duration;

        public TimeSpan Range { get { return DateTo - DateFrom; } }

        public DateTimeRange(DateTime dateFrom, DateTime dateTo)
        {
            // A start equal to or after the end collapses to MinValue..MinValue with zero Duration
            // and marks the range null.
            if (dateFrom >= dateTo)
            {
                DateFrom = DateTime.MinValue;
                DateTo = DateTime.MinValue;
                Duration = TimeSpan.Zero;
                _null = 0;
            }
            else
            {
                DateFrom = dateFrom;
                DateTo = dateTo;
                Duration = DateTo - DateFrom;
                _null = 1;
            }
        }

        /// <summary>
        /// Returns every midnight from the start's date up to DateTo, inclusive. For example, day 1
        /// 15:00 to day 3 00:00 gives days 1, 2 and 3.
        /// </summary>
        public List<DateTime> ByDays()
        {
            List<DateTime> days = new List<DateTime>();
            if (IsNull) return days;
            DateTime date = DateFrom.Date;
            while (date <= DateTo)
            {
                days.Add(date);
                date = date.AddDays(1);
            }
            return days;
        }

        /// <summary>
        /// Counts the same midnights as ByDays. For a null range both bounds are MinValue, so the
        /// result is 1.
        /// </summary>
        public int DayCount()
        {
            int days = 0;
            DateTime date = DateFrom.Date;
            while (date <= DateTo)
            {
                days++;
                date = date.AddDays(1);
            }
            return days;
        }

        public List<DateTime> ByHours()
        {
            List<DateTime> hours = new List<DateTime>();
            if (IsNull) return hours;
            // Starts at DateFrom truncated to the whole hour, so the first entry can be before
            // DateFrom. DateTo is included when it falls exactly on an hour.
            DateTime datetime = DateFrom.Date.AddHours(DateFrom.Hour);
            while (datetime <= DateTo)
            {
                hours.Add(datetime);
                datetime = datetime.AddHours(1);
            }
            return hours;
        }

        public List<DateTime> ByMonths(TimeSpan time)
        {
            List<DateTime> months = new List<DateTime>();
            if (IsNull) return months;
            // Shifts the start by time and then truncates to the first of that month, so the first
            // entry can come before DateFrom.
            var date = DateFrom.Add(time);
            date = new DateTime(date.Year, date.Month, 1);
            while (date <= DateTo)
            {
                months.Add(date);
                date = date.AddMonths(1);
            }
            return months;
        }

        /// <summary>
        /// Orders by start and then by end. IsNull is not consulted.
        /// </summary>
        public int CompareTo(DateTimeRange other)
        {
            int compareFrom = DateTime.Compare(DateFrom, other.DateFrom);
            if (compareFrom == 0)
                return DateTime.Compare(DateTo, other.DateTo);
            return compareFrom;
        }

        public bool Contains(DateTime dateTime)
        {
            if (IsNull) return false;
            return DateFrom <= dateTime && dateTime <= DateTo;
        }

        /// <summary>
        /// Both bounds are inclusive, and a null range on either side gives false.
        /// </summary>
        public bool Contains(DateTimeRange range)
        {
            if (IsNull || range.IsNull) return false;
            return DateFrom <= range.DateFrom && range.DateTo <= DateTo;
        }

        /// <summary>
        /// Returns the parts of this range not covered by the given ranges. Gaps are measured
        /// between consecutive intersecting ranges in the order given, so the input is expected
        /// sorted by start. For example, this [0,10] with [2,4] and [6,8] gives [0,2], [4,6] and
        /// [8,10]. If nothing intersects, the result is this range alone.
        /// </summary>
        public List<DateTimeRange> CutRanges(IEnumerable<DateTimeRange> ranges)
        {
            if (ranges == null) throw new ArgumentNullException("ranges");
            List<DateTimeRange> cuttedRanges = new List<DateTimeRange>();
            if (IsNull) return cuttedRanges;
            // last holds the end of the previous intersecting range. first marks whether the
            // leading gap has been handled.
            DateTime? last = null;
            byte first = 1;
            foreach (var range in ranges)
            {
                if (IsIntersect(range))
                {
                    if (first == 1)
                    {
                        if (DateFrom < range.DateFrom)
                        {
                            cuttedRanges.Add(new DateTimeRange(DateFrom, range.DateFrom));
                        }
                        first = 0;
                    }
                    if (last != null && last < range.DateFrom)
                    {
                        cuttedRanges.Add(new DateTimeRange(last.Value, range.DateFrom));
                    }
                    last = range.DateTo;
                }
            }
            if (last != null)
            {
                if (last < DateTo)
                {
                    cuttedRanges.Add(new DateTimeRange((DateTime)last, DateTo));
                }
            }
            else
            {
                cuttedRanges.Add(this);
            }
            return cuttedRanges;
        }

        /// <summary>
        /// Cuts the range into consecutive pieces of length span, with a shorter last piece. For
        /// example, [0h,10h] with 4h gives [0,4], [4,8] and [8,10]. When one span already reaches
        /// DateTo, the result is the range itself.
        /// </summary>
        public List<DateTimeRange> Split(TimeSpan span)
        {
            if (DateFrom.Add(span) >= DateTo)
            {
                return new List<DateTimeRange>() { this };
            }
            List<DateTimeRange> list = new List<DateTimeRange>();
            DateTime dateFrom = DateFrom;
            DateTime dateTo = dateFrom.Add(span);
            while (dateTo < DateTo)
            {
                list.Add(new DateTimeRange(dateFrom, dateTo));
                dateFrom = dateTo;
                dateTo = dateTo.Add(span);
                // This appends the final piece, ending exactly at DateTo, and then ends the loop.
                if (dateTo >= DateTo)
                {
                    list.Add(new DateTimeRange(dateFrom, DateTo));
                }
            }
            return list;
        }

        /// <summary>
        /// Adds up the Duration of the Intersect result for each item that passes IsIntersect.
        /// </summary>
        public TimeSpan GetIntersectedTime(IEnumerable<DateTimeRange> ranges)
        {
            var time = TimeSpan.Zero;
            foreach (var item in ranges)
            {
                if (item.IsIntersect(this))
                {
                    time += item.Intersect(this).Duration;
                }
            }
            return time;
        }

        public TimeSpan GetIntersectedTime(DateTimeRange range)
        {
            var time = TimeSpan.Zero;
            if (range.IsIntersect(this))
            {
                time = range.Intersect(this).Duration;
            }
            return time;
        }

        public bool IsIntersect(DateTimeRange range)
        {
            // Ranges that only touch do not count as intersecting. For [1,5] and [5,8], every
            // clause is false. A shared start or a shared end counts even when it is the only
            // common point.
            return IsInclude(range) || DateFrom == range.DateFrom || DateTo == range.DateTo || DateFrom < range.DateFrom && range.DateFrom < DateTo || range.DateFrom < DateFrom && DateFrom < range.DateTo;
        }

        /// <summary>
        /// Check that this range range is included in any over
        /// </summary>
        /// <param name="range">Date time range</param>
        public bool IsIncludeIn(DateTimeRange range)
        {
            return range.DateFrom <= DateFrom && DateTo <= range.DateTo;
        }

        /// <summary>
        /// Check that this range r cover the range from dateFrom to dateTo
        /// </summary>
        /// <param name="dateFrom">Date from</param>
        /// <param name="dateTo">Date to</param>
        public bool IsIncludeIn(DateTime dateFrom, DateTime dateTo)
        {
            return dateFrom <= DateFrom && DateTo <= dateTo;
        }

        /// <summary>
        /// Check that this r cover the given datetime
        /// </summary>
        /// <param name="dt">DateTime object</param>
        public bool IsInclude(DateTime dt)
        {
            return DateFrom <= dt && dt <= DateTo;
        }

        /// <summary>
        /// Check that this r cover the range from dateFrom to dateTo
        /// </summary>
        /// <param name="dateFrom">Date from</param>
        /// <param name="dateTo">Date to</param>
        public bool IsInclude(DateTime dateFrom, DateTime dateTo)
        {
            return DateFrom <= dateFrom && dateTo <= DateTo;
        }

        /// <summary>
        /// Check that this r cover the any over range
        /// </summary>
        /// <param name="dtr">Date time range</param>
        public bool IsInclude(DateTimeRange dtr)
        {
            return IsInclude(dtr.DateFrom, dtr.DateTo);
        }

        /// <summary>
        /// A null range is never Equals to anything, including another null range.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is DateTimeRange) || IsNull)
            { return false; }
            return Equals((DateTimeRange)obj);
        }

        public bool Equals(DateTimeRange other)
        {
            return !other.IsNull && DateFrom == other.DateFrom && DateTo == other.DateTo;
        }

        /// <summary>
        /// The XOR of the two bounds' hashes; it matches == because both use only DateFrom and
        /// DateTo.
        /// </summary>
        public override int GetHashCode()
        {
            return DateFrom.GetHashCode() ^ DateTo.GetHashCode();
        }

        public override string ToString()
        {
            return $"[{DateFrom.ToMySqlDateTimeString()} - {DateTo.ToMySqlDateTimeString()}]";
        }

        /// <summary>
        /// Rebuilds the range through the constructor, so a null range clones as null.
        /// </summary>
        public object Clone()
        {
            return new DateTimeRange(DateFrom, DateTo);
        }

        /// <summary>
        /// Compares bounds only. Unlike Equals, two null ranges count as equal here.
        /// </summary>
        public static bool operator !=(DateTimeRange range1, DateTimeRange range2)
        {
            return range1.DateFrom != range2.DateFrom || range1.DateTo != range2.DateTo;
        }

        /// <summary>
        /// Each arithmetic operator forwards to the matching Add or Substract method from the
        /// imported extensions.
        /// </summary>
        public static DateTimeRange operator +(DateTimeRange range1, DateTimeRange range2)
        {
            return range1.Add(range2);
        }

        public static DateTimeRange operator +(DateTimeRange range, DateTime dateTime)
        {
            return range.Add(dateTime);
        }

        public static DateTimeRange operator +(DateTimeRange range, TimeSpan duration)
        {
            return range.Add(duration);
        }

        public static bool operator ==(DateTimeRange range1, DateTimeRange range2)
        {
            return range1.DateFrom == range2.DateFrom && range1.DateTo == range2.DateTo;
        }

        public static DateTimeRange operator -(DateTimeRange range1, DateTimeRange range2)
        {
            return range1.Substract(range2);
        }

        public static DateTimeRange operator -(DateTimeRange range, TimeSpan duration)
        {
            return range.Substract(duration);
        }
    }
}
