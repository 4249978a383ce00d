/*
 * Checks DateTimeRange arithmetic on hour offsets from one fixed day: the null range,
 * intersection, gaps, splitting, union, difference and merging. Ranges that only touch at a border
 * count as not overlapping.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.Tests.Additional;

public class DateTimeRangeTests
{
    static readonly DateTime Day = new DateTime(2026, 3, 1);

    /// <summary>
    /// R(a, b) spans hours a to b of Day; the Assert.Equal calls need ranges to compare by their
    /// borders.
    /// </summary>
    static DateTimeRange R(int fromHour, int toHour) => new DateTimeRange(Day.AddHours(fromHour), Day.AddHours(toHour));

    [Fact]
    public void ReversedOrEmptyBordersGiveTheNullRange()
    {
        Assert.True(R(5, 5).IsNull);
        Assert.True(R(6, 5).IsNull);
        Assert.False(R(5, 6).IsNull);
    }

    [Fact]
    public void IntersectKeepsTheOverlapAndTouchingRangesDoNotIntersect()
    {
        Assert.Equal(R(4, 6), R(2, 6).Intersect(R(4, 9)));
        Assert.Equal(R(4, 6), R(4, 9).Intersect(R(2, 6)));
        Assert.False(R(2, 4).IsIntersect(R(4, 6)));
        Assert.True(R(2, 4).Intersect(R(4, 6)).IsNull);
        // Only the covered parts count: 1 hour from R(1, 2), plus R(8, 12) clipped at 10 for 2
        // hours, gives 3.
        Assert.Equal(TimeSpan.FromHours(3), R(0, 10).GetIntersectedTime(new[] { R(1, 2), R(8, 12) }));
    }

    [Fact]
    public void CutRangesReturnsTheUncoveredGaps()
    {
        var gaps = R(0, 24).CutRanges(new[] { R(2, 4), R(10, 12) });

        Assert.Equal(new[] { R(0, 2), R(4, 10), R(12, 24) }, gaps);
    }

    [Fact]
    public void SplitCutsTheLastChunkAtTheEnd()
    {
        Assert.Equal(new[] { R(0, 4), R(4, 8), R(8, 10) }, R(0, 10).Split(TimeSpan.FromHours(4)));
        Assert.Equal(new[] { R(0, 3) }, R(0, 3).Split(TimeSpan.FromHours(4)));
    }

    [Fact]
    public void UnionNeedsAnOverlapAndDifferenceKeepsOneSide()
    {
        Assert.Equal(R(1, 6), R(1, 4) + R(3, 6));
        // A union of ranges that do not overlap is the null range; the difference keeps the part
        // of the left range before or after the right one.
        Assert.True((R(1, 2) + R(3, 6)).IsNull);
        Assert.Equal(R(1, 3), R(1, 9) - R(3, 5));
        Assert.Equal(R(5, 9), R(1, 9) - R(0, 5));
    }

    [Fact]
    public void StraightenMergesOverlapsAndSorts()
    {
        // The input is unsorted, and R(1, 3) overlaps R(2, 5), so the two merge into R(1, 5).
        var ranges = new[] { R(10, 12), R(1, 3), R(2, 5) }.Straighten();

        Assert.Equal(new[] { R(1, 5), R(10, 12) }, ranges);
    }
}
