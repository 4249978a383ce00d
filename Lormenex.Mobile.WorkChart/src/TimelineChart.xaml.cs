/*
 * Turns a bound list of timeline elements and a bound period into coloured parts for the timeline
 * view and a range for the ruler. When the elements change, they are sorted by start time. Gaps
 * before them, between them and after them within the period are filled with grey no-data parts.
 * An empty or null list becomes one grey part spanning the whole period. A period change updates
 * only the ruler, so the timeline parts keep whatever Period was set when the elements last
 * changed.
 */
using Lormenex.Mobile.Additional.Helpers;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using System.Collections.ObjectModel;

namespace Lormenex.Mobile.WorkChart;

public partial class TimelineChart : ContentView
{
    /// <summary>
    /// Two-way bindable, and every new value rebuilds the timeline parts through
    /// TimelineElementsChenged.
    /// </summary>
    public static readonly BindableProperty TimelineElementsProperty = BindableProperty.Create(
        "TimelineElements", typeof(ObservableCollection<TimelineElement<object>>), typeof(TimelineChart), default, BindingMode.TwoWay, null, TimelineElementsChenged);

    public static readonly BindableProperty PeriodProperty = BindableProperty.Create(
        "Period", typeof(DateTimeRange), typeof(TimelineChart), default(DateTimeRange), BindingMode.TwoWay, null, PeriodChenged);

    private readonly SKColor NODATA_COLOR = Color.FromHex("#BDBDBD").ToSKColor();

    public TimelineChart()
    {
        InitializeComponent();
    }

    public ObservableCollection<TimelineElement<Object>> TimelineElements
    {
        get => (ObservableCollection<TimelineElement<Object>>)GetValue(TimelineElementsProperty);
        set => SetValue(TimelineElementsProperty, value);
    }

    public DateTimeRange Period
    {
        get => (DateTimeRange)GetValue(PeriodProperty);
        set => SetValue(PeriodProperty, value);
    }

    private static void TimelineElementsChenged(BindableObject bindable, object oldValue, object newValue)
    {
        var elements = (ObservableCollection<TimelineElement<object>>)newValue;
        
        if (elements != null  && elements.Count > 0) 
        {
            var parts = new List<TimelinePart>();
            // The period is read only at this moment, so a Period assigned after the elements does
            // not reshape the leading or trailing gaps.
            var period = (bindable as TimelineChart).Period;
            var sortedElements = elements.OrderBy(val => val.Range.DateFrom).ToList();

            // Leading gap: if the earliest element starts after the period start, grey fills from
            // the period start up to that element.
            if(sortedElements[0].Range.DateFrom > period.DateFrom)
            {
                var timelinePart = new TimelinePart(
                    new DateTimeRange(period.DateFrom, sortedElements[0].Range.DateFrom), (bindable as TimelineChart).NODATA_COLOR);
                parts.Add(timelinePart);
            }    
            
            for (int i = 0; i < sortedElements.Count; i++)
            {
                var timelinePart = new TimelinePart(sortedElements[i].Range, sortedElements[i].ElementColor.ToSKColor());
                parts.Add(timelinePart);
                
                //insert nodata fragment into gap
                if(i < sortedElements.Count - 1)
                {
                    // Only gaps longer than one minute get a grey part. An element ending at 10:00
                    // followed by one starting at 10:00:30 is drawn back to back. Overlapping
                    // elements give a negative difference and add nothing.
                    if(sortedElements[i+1].Range.DateFrom - sortedElements[i].Range.DateTo > TimeSpan.FromMinutes(1))
                    {
                        var timelinePart2 = new TimelinePart(
                            new DateTimeRange(sortedElements[i].Range.DateTo, sortedElements[i+1].Range.DateFrom), (bindable as TimelineChart).NODATA_COLOR);
                        parts.Add(timelinePart2);
                    }
                }
            }

            // Trailing gap: grey fills from the end of the last element in start order up to the
            // period end.
            if (sortedElements[sortedElements.Count - 1].Range.DateTo < period.DateTo)
            {
                var timelinePart = new TimelinePart(
                    new DateTimeRange(sortedElements[sortedElements.Count - 1].Range.DateTo, period.DateTo), (bindable as TimelineChart).NODATA_COLOR);
                parts.Add(timelinePart);                
            }

            (bindable as TimelineChart).timelineView.Add(parts);
        }
        else
        {
            (bindable as TimelineChart).timelineView.Add(new List<TimelinePart>
                {new TimelinePart((bindable as TimelineChart).Period, (bindable as TimelineChart).NODATA_COLOR)});
        }
    }

    private static void PeriodChenged(BindableObject bindable, object oldValue, object newValue)
    {
        // Values that are not a DateTimeRange, including null, leave the ruler unchanged.
        if (newValue is DateTimeRange)
        {
            var val = (DateTimeRange)newValue;

            (bindable as TimelineChart).timerulerView.SetRange(val);
        }
    }
}

/// <summary>
/// Pairs an arbitrary value with a time range and a colour; this chart reads only Range and
/// ElementColor.
/// </summary>
public class TimelineElement<T>
{
    public TimelineElement(T value, DateTimeRange dateTimeRange, Color elementColor)
    {
        Value = value;
        Range = dateTimeRange;
        ElementColor = elementColor;
    }

    public DateTimeRange Range { get; private set; }

    public Color ElementColor { get; private set; }

    public T Value { get; private set; }
}
