/*
 * Result of the date range dialog; it wraps the chosen DateTimeRange in a new
 * DateTimeRangeContainer at construction.
 */
using Lormenex.Mobile.Additional.Helpers;
using System;

namespace Lormenex.Mobile.Models.PopupResult
{
    public class DateTimeRangeDialogResult
    {
        public DateTimeRangeContainer Range { get; private set; }

        public DateTimeRangeDialogResult(DateTimeRange dateTimeRange)
        {
            Range = new(dateTimeRange);
        }
    }
}
