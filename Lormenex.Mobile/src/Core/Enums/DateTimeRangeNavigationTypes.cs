namespace Lormenex.Mobile.Core.Enums
{
    /// <summary>
    /// How the period control steps: one day, or a run of days, weeks or months.
    /// </summary>
    public enum DateTimeRangeNavigationTypes
    {
        ByDay,
        ByDays,
        ByWeeks,
        ByMonthes
    }
}
