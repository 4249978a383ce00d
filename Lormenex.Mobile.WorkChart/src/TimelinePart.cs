/*
 * Holds one immutable time range and its fill colour, the unit that TimelineView draws as a
 * rectangle.
 */
using Lormenex.Mobile.Additional.Helpers;
using SkiaSharp;

namespace Lormenex.Mobile.WorkChart
{
    public class TimelinePart
    {
        public TimelinePart(DateTimeRange range, SKColor color)
        {
            this.Range = range;
            this.Color = color;
        }
        public DateTimeRange Range { get; private set; }

        public SKColor Color { get; private set; }
    }
}
