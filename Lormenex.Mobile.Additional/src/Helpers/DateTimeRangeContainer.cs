/*
 * Wraps a DateTimeRange in a reference type whose range can only be set by its constructors, from
 * a range, from two dates, or empty.
 */
namespace Lormenex.Mobile.Additional.Helpers
{
    public class DateTimeRangeContainer
    {
        public DateTimeRange DateTimeRange { get; private set; }
        public DateTimeRangeContainer(DateTimeRange dateTimeRange)
        {
            this.DateTimeRange = dateTimeRange;
        }
        public DateTimeRangeContainer(System.DateTime from, System.DateTime to)
        {
            this.DateTimeRange = new DateTimeRange(from, to);
        }
        public DateTimeRangeContainer()
        {
            // The struct's parameterless constructor leaves _null at 0, so this range reads as
            // null.
            this.DateTimeRange = new DateTimeRange();
        }
    }
}
