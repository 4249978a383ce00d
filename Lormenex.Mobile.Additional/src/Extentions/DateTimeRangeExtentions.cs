/*
 * Extension methods that derive new DateTimeRange values from existing ones: union, intersection,
 * subtraction, shifting and trimming of single ranges, plus merging and extending lists of ranges.
 * Where no result range exists, most methods return a parameterless DateTimeRange. Straighten
 * relies on IsIntersect and the + operator to fold overlapping ranges together. The ExpandRanges
 * methods repeatedly take the outermost range and add a shifted neighbour. Time zone conversion
 * and string output delegate to extension methods from Helpers.
 */
using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.Additional.Extentions;

public static class DateTimeRangeExtentions
{
    /// <summary>
    /// A null side yields the other side; otherwise the result spans from the earlier start to the
    /// later end, e.g. 09:00–11:00 plus 10:00–12:00 gives 09:00–12:00.
    /// </summary>
    public static DateTimeRange Add(this DateTimeRange range, DateTimeRange value)
    {
        if (range.IsNull)
        {
            return value;
        }

        if (value.IsNull)
        {
            return range;
        }

        if (!range.IsIntersect(value))
        {
            return new DateTimeRange();
        }

        return new DateTimeRange(
            new DateTime(Math.Min(range.DateFrom.Ticks, value.DateFrom.Ticks)),
            new DateTime(Math.Max(range.DateTo.Ticks, value.DateTo.Ticks))
            );
    }


    public static DateTimeRange Add(this DateTimeRange range, DateTime dateTime)
    {
        if (range.Contains(dateTime) || range.IsNull)
        {
            return new DateTimeRange();
        }

        if (dateTime < range.DateFrom)
        {
            return new DateTimeRange(dateTime, range.DateTo);
        }
        else
        if (dateTime > range.DateTo)
        {
            return new DateTimeRange(range.DateFrom, dateTime);
        }

        return range;
    }

    public static DateTimeRange Add(this DateTimeRange range, TimeSpan duration)
    {
        if (range.IsNull)
        {
            return new DateTimeRange();
        }

        if (duration == TimeSpan.Zero)
        {
            return range;
        }

        // Only the end moves, so a negative duration shortens the range, e.g. 10:00–11:00 with -15
        // min gives 10:00–10:45.
        return new DateTimeRange(range.DateFrom, range.DateTo + duration);
    }

    public static DateTimeRange Intersect(this DateTimeRange range, DateTimeRange value)
    {
        if (range.IsNull || value.IsNull || !range.IsIntersect(value))
        {
            return new DateTimeRange();
        }

        // Full containment is checked first, so the branches below only see partial overlaps; e.g.
        // range 09:00–11:00 and value 10:00–12:00 reach the last branch and give 10:00–11:00.
        if (range.Contains(value))
        {
            return value;
        }

        if (value.Contains(range))
        {
            return range;
        }

        if (value.Contains(range.DateFrom))
        {
            return new DateTimeRange(range.DateFrom, value.DateTo);
        }

        if (value.Contains(range.DateTo))
        {
            return new DateTimeRange(value.DateFrom, range.DateTo);
        }

        return new DateTimeRange();
    }


    public static List<DateTimeRange> Straighten(this IEnumerable<DateTimeRange> ranges)
    {
        var source = ranges as List<DateTimeRange> ?? ranges.ToList();
        // Indexes of ranges already absorbed into a result; each source range lands in exactly one
        // output range.
        var cludedIndexes = new List<int>();
        var result = new List<DateTimeRange>();
        // Each range is merged with every range that overlaps the growing range; the scan restarts
        // after each merge so a chain collapses into one piece.
        for (var q = 0; q < source.Count; q++)
        {
            if (!cludedIndexes.Contains(q))
            {
                var range = source[q];
                for (var w = 0; w < source.Count; w++)
                {
                    if (w != q && !cludedIndexes.Contains(w))
                    {
                        if (source[w].IsIntersect(range))
                        {
                            range = range + source[w];
                            cludedIndexes.Add(w);
                            // Setting w to -1 restarts the inner scan at 0 after the increment:
                            // for 1–3, 6–8, 2–7, the pass from 1–3 skips 6–8, merges 2–7 into 1–7,
                            // then on the rescan takes 6–8, giving 1–8.
                            w = -1;
                        }
                    }
                }

                if (!cludedIndexes.Contains(q))
                {
                    cludedIndexes.Add(q);
                }

                result.Add(range);
            }
        }

        result.Sort();
        return result;
    }

    public static DateTimeRange Substract(this DateTimeRange range, DateTimeRange value)
    {
        if (!range.IsIntersect(value) || value.IsNull)
        {
            return range;
        }

        if (range == value)
        {
            return new DateTimeRange();
        }

        // If value starts inside, only the part before value.DateFrom is kept, even when value
        // also ends inside: 09:00–12:00 minus 10:00–11:00 gives 09:00–10:00, while minus
        // 08:00–10:00 gives 10:00–12:00.
        if (range.Contains(value.DateFrom))
        {
            return new DateTimeRange(range.DateFrom, value.DateFrom);
        }
        if (range.Contains(value.DateTo))
        {
            return new DateTimeRange(value.DateTo, range.DateTo);
        }
        return new DateTimeRange();
    }
    
    public static DateTimeRange Substract(this DateTimeRange range, TimeSpan duration)
    {
        if (range.IsNull)
        {
            return new DateTimeRange();
        }

        if (duration == TimeSpan.Zero)
        {
            return range;
        }

        return new DateTimeRange(range.DateFrom, range.DateTo - duration);
    }

    public static DateTimeRange Extend(this DateTimeRange range, DateTime value)
    {
        // Unlike Add with a DateTime, a covered time returns the range itself; otherwise an
        // earlier time moves the start and any other the end.
        if (range.IsInclude(value))
        {
            return range;
        }

        if (value < range.DateFrom)
        {
            return new DateTimeRange(value, range.DateTo);
        }
        else
        {
            return new DateTimeRange(range.DateFrom, value);
        }
    }

    public static DateTimeRange CutOffLeft(this DateTimeRange range, DateTime value)
    {
        if (!range.IsInclude(value))
        {
            return range;
        }
        return new DateTimeRange(value, range.DateTo);
    }

    public static DateTimeRange ToUTCRange(this DateTimeRange range, TimeSpan offset)
    {
        return new DateTimeRange(range.DateFrom.ToUtcTimeZone(offset), range.DateTo.ToUtcTimeZone(offset));
    }

    public static DateTimeRange ToUserTimeZoneRange(this DateTimeRange range, TimeSpan offset)
    {
        return new DateTimeRange(range.DateFrom.ToUserTimeZone(offset), range.DateTo.ToUserTimeZone(offset));
    }

    public static DateTimeRange CutOffRight(this DateTimeRange range, DateTime value)
    {
        if (!range.IsInclude(value))
        {
            return range;
        }
        return new DateTimeRange(range.DateFrom, value);
    }

    public static DateTimeRange TurnLeft(this DateTimeRange range, TimeSpan value)
    {
        // The result has length value and ends at the old start, e.g. DateFrom 10:00 and 1 h give
        // 09:00–10:00; the old DateTo plays no part.
        var leftBorder = range.DateFrom.AddSeconds(-value.TotalSeconds);
        var rightBorder = leftBorder.AddSeconds(value.TotalSeconds);
        return new DateTimeRange(leftBorder, rightBorder);
    }

    public static DateTimeRange TurnRight(this DateTimeRange range, TimeSpan value)
    {
        // The result has length value and starts value after the old start, e.g. DateFrom 10:00
        // and 1 h give 11:00–12:00.
        var leftBorder = range.DateFrom.AddSeconds(value.TotalSeconds);
        var rightBorder = leftBorder.AddSeconds(value.TotalSeconds);
        return new DateTimeRange(leftBorder, rightBorder);
    }

    public static DateTimeRange TurnLeftMinutes(this DateTimeRange range, TimeSpan value)
    {
        // The shift uses value truncated to whole minutes and the start is cut to the minute, but
        // the length is the full value: DateFrom 10:00:30 and 90 s give 09:59:30, cut to 09:59:00,
        // so 09:59:00–10:00:30.
        var valueMinutes = TimeSpan.FromMinutes((int)value.TotalMinutes);
        var leftBorder = range.DateFrom.AddSeconds(-valueMinutes.TotalSeconds);
        leftBorder = new DateTime(leftBorder.Year, leftBorder.Month, leftBorder.Day, leftBorder.Hour, leftBorder.Minute, 0);
        var rightBorder = leftBorder.AddSeconds(value.TotalSeconds);
        return new DateTimeRange(leftBorder, rightBorder);
    }

    public static DateTimeRange TurnRightMinutes(this DateTimeRange range, TimeSpan value)
    {
        var leftBorder = range.DateFrom.AddSeconds(value.TotalSeconds);
        // Here the full value shifts the start before the cut: DateFrom 10:00:30 and 90 s give
        // 10:02:00–10:03:30.
        leftBorder = new DateTime(leftBorder.Year, leftBorder.Month, leftBorder.Day, leftBorder.Hour, leftBorder.Minute, 0);
        var rightBorder = leftBorder.AddSeconds(value.TotalSeconds);
        return new DateTimeRange(leftBorder, rightBorder);
    }

    public static DateTimeRange ChangeLeftBorder(this DateTimeRange range, DateTime value)
    {
        return new DateTimeRange(value, range.DateTo);
    }

    public static DateTimeRange ChangeRightBorder(this DateTimeRange range, DateTime value)
    {
        return new DateTimeRange(range.DateFrom, value);
    }

    public static List<DateTimeRange> ExpandRangesLeft(this List<DateTimeRange> ranges, int periodCount, int luftInCeconds = 0)
    {
        // Works on a copy; each pass prepends one range before the earliest start, so the next
        // pass builds on it.
        var returnValues = new List<DateTimeRange>(ranges);
        for (var i = 0; i < periodCount; i++)
        {
            var expandRange = returnValues.OrderBy(val => val.DateFrom)
                .FirstOrDefault();

            if (expandRange.IsFullMonth())
            {
                var dateFrom = expandRange.DateFrom.AddMonths(-1);
                // A range starting at midnight on the 1st with luft 1 gets the 1st of the previous
                // month at midnight up to one second before the original start.
                var dateTo = dateFrom.AddMonths(1).AddSeconds(-luftInCeconds);
                var returnRange = new DateTimeRange(dateFrom, dateTo);
                returnValues.Insert(0, returnRange);
            }
            else
            {
                // Shifts back by the length in whole seconds plus luft, e.g. 10:00–11:00 with luft
                // 60 moves 3660 s to 08:59–09:59.
                var durationInSeconds = (int)expandRange.Duration.TotalSeconds + luftInCeconds;
                var returnRange = new DateTimeRange(
                    expandRange.DateFrom.AddSeconds(-durationInSeconds),
                    expandRange.DateTo.AddSeconds(-durationInSeconds));
                returnValues.Insert(0, returnRange);
            }
        }
        return returnValues.OrderBy(val => val.DateFrom).ToList();
    }

    private static bool IsFullMonth(this DateTimeRange range)
    {
        // Only month numbers are compared, not years; full means DayCount equals the length of
        // DateFrom's month.
        if (range.DateFrom.Month != range.DateTo.Month)
        {
            return false;
        }

        if (range.DayCount() == DateTime.DaysInMonth(range.DateFrom.Year, range.DateFrom.Month))
        {
            return true;
        }

        return false;
    }

    public static List<DateTimeRange> ExpandRangesRight(this List<DateTimeRange> ranges, int periodCount, int luftInCeconds = 0)
    {
        var returnValues = new List<DateTimeRange>(ranges);

        for (var i = 0; i < periodCount; i++)
        {
            // Each pass appends the latest-starting range shifted forward by its whole-second
            // length plus luft, e.g. 10:00–11:00 gives 11:00–12:00; there is no month handling.
            var expandRange = returnValues.OrderBy(val => val.DateFrom)
                .LastOrDefault();

            var durationInSeconds = (int)expandRange.Duration.TotalSeconds + luftInCeconds;
            var returnRange = new DateTimeRange(
                expandRange.DateFrom.AddSeconds(durationInSeconds),
                expandRange.DateTo.AddSeconds(durationInSeconds));
            returnValues.Add(returnRange);
        }
        return returnValues.OrderBy(val => val.DateFrom).ToList();
    }

    public static string ToShortDateString(this DateTimeRange range)
    {
        return range.DateFrom.ToDateOnlyString() + " - " + range.DateTo.ToDateOnlyString();
    }

    public static string ToShortDateTimeString(this DateTimeRange range)
    {
        return range.DateFrom.ToShortReportString() + " - " + range.DateTo.ToShortReportString();
    }

}
