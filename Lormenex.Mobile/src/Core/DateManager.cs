/*
 * Turns dates into weekday and month names; short names come from the app resources under the
 * lowercased English name plus "_short", for example "monday_short" or "january_short".
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Localization;

using System;

namespace Lormenex.Mobile.Core
{
    public static class DateManager
    {
        public static TimeSpan GetOffset()
        {
            // Offset of the device's local time zone at the current moment.
            return new DateTimeOffset(DateTime.Now).Offset;
        }

        //Gets Date day of week name
        public static string GetUserDayName(DateTime date, TimeSpan offset)
        {
            return date.ToUserTimeZone(offset).DayOfWeek.ToString();
        }

        public static string GetUserDayNameShort(DateTime date, TimeSpan offset)
        {
            var result = date.ToUserTimeZone(offset);
            var dayOfWeek = result.DayOfWeek.ToString().ToLower();

            // DayOfWeek.ToString gives the English name, so the resource key does not depend on
            // culture.
            return AppResources.ResourceManager.GetString(dayOfWeek + "_short");
        }

        public static string GetMonthNameShort(string month)
        {
            var result = AppResources.ResourceManager.GetString(month.ToLower() + "_short");
            
            return result;
        }
    }
}
