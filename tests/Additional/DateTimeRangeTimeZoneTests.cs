/*
 * ToUTCRange subtracts the user's offset and ToUserTimeZoneRange adds it back: 03:00 at +3 hours
 * becomes 00:00 UTC, and the round trip gives the original range.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.Tests.Additional;

public class DateTimeRangeTimeZoneTests
{
    [Fact]
    public void UtcAndUserRangesShiftByTheOffsetBothWays()
    {
        var local = new DateTimeRange(new DateTime(2026, 1, 2, 3, 0, 0), new DateTime(2026, 1, 2, 5, 0, 0));
        var offset = TimeSpan.FromHours(3);

        var utc = local.ToUTCRange(offset);

        Assert.Equal(new DateTime(2026, 1, 2, 0, 0, 0), utc.DateFrom);
        Assert.Equal(local, utc.ToUserTimeZoneRange(offset));
    }
}
