namespace Lormenex.Mobile.Views.DataTemplates;

/// <summary>
/// Date texts of the vehicle card's rows.
/// </summary>
public static class DateTimeTextExtentions
{
    public static string ToReportStringWithSeconds(this DateTime date) => date.ToString("dd.MM.yyyy HH:mm:ss");
}
