using System.Collections;
using System.Globalization;
using LiveChartsCore;

namespace Lormenex.Mobile.Converters;

/// <summary>
/// Tells whether chart series have no data: none at all, or none with any value. Argument true
/// answers "no data" (for the placeholder label), false answers "has data" (for the chart).
/// </summary>
public class NoDashboardDataToBoolConverter : IValueConverter
{
    public bool Argument { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var series = (value as IEnumerable)?.OfType<ISeries>() ?? [];
        var noData = !series.Any(s => s.Values is IEnumerable values && values.GetEnumerator().MoveNext());
        return Argument ? noData : !noData;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
