using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.Additional.Extentions;

/// <summary>
/// Day, week and month bounds of a date, and the report texts of dates and durations.
/// </summary>
public static class DatePeriodExtentions
{
    public static DateTime StartOfDate(this DateTime date) => date.Date;

    /// <summary>The last whole second of the day, as the day ranges end.</summary>
    public static DateTime EndOfDate(this DateTime date) => date.Date.AddDays(1).AddSeconds(-1);

    /// <summary>The start of the week that holds the date, the week beginning on firstDay.</summary>
    public static DateTime StartOfWeek(this DateTime date, DayOfWeek firstDay) => date.Date.AddDays(-(7 + (date.DayOfWeek - firstDay)) % 7);

    public static DateTime StartOfMonth(this DateTime date) => new DateTime(date.Year, date.Month, 1);

    /// <summary>The whole day of the date.</summary>
    public static DateTimeRange ToRange(this DateTime date) => new DateTimeRange(date.StartOfDate(), date.EndOfDate());

    public static string ToReportString(this DateTime date) => date.ToString("dd.MM.yyyy HH:mm:ss");

    public static string ToDurationStringWithDays(this TimeSpan span) => span.ToString(@"d\.hh\:mm");
}
