/*
 * GetUserDayNameShort shifts the UTC time by the user's offset before naming the day: 22:30 Monday
 * UTC plus 3 hours is 01:30 Tuesday.
 */
using Lormenex.Mobile.Core;

namespace Lormenex.Mobile.Tests.Core;

public class DateManagerTests
{
    [Fact]
    public void The_short_day_name_is_the_users_day()
    {
        var mondayLateUtc = new DateTime(2026, 12, 14, 22, 30, 0, DateTimeKind.Utc);

        Assert.Equal("monday_short", DateManager.GetUserDayNameShort(mondayLateUtc, TimeSpan.Zero));
        Assert.Equal("tuesday_short", DateManager.GetUserDayNameShort(mondayLateUtc, TimeSpan.FromHours(3)));
    }
}
