using System.Globalization;

namespace Lormenex.Mobile.Additional.Extentions;

/// <summary>
/// Time-zone shifts by the account's offset and the short date texts that ranges and reports print.
/// </summary>
public static class DateTimeExtentions
{
    public static DateTime ToUtcTimeZone(this DateTime date, TimeSpan offset) => date - offset;

    public static DateTime ToUserTimeZone(this DateTime date, TimeSpan offset) => date + offset;

    public static string ToDateOnlyString(this DateTime date) => date.ToString("dd.MM.yyyy");

    public static string ToShortReportString(this DateTime date) => date.ToString("dd.MM HH:mm");

    public static string ToMySqlDateTimeString(this DateTime date) => date.ToString("yyyy-MM-dd HH:mm:ss");

    /// <summary>
    /// UTC date as ISO 8601 to the second, e.g. 2024-05-01T00:00:00Z, as the API's paths and queries take it.
    /// </summary>
    public static string ToISOFormat(this DateTime date) => date.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

    public static string ToDayMonthString(this DateTime date) => date.ToString("dd.MM");

    /// <summary>Whole hours past a day stay hours: 26 h 5 min 3 s gives "26:05:03".</summary>
    public static string ToReportDurationString(this TimeSpan span) => $"{(int)span.TotalHours:00}:{span.Minutes:00}:{span.Seconds:00}";

    public static string ToSmallDurationString(this TimeSpan span) => $"{(int)span.TotalHours}:{span.Minutes:00}";
}
