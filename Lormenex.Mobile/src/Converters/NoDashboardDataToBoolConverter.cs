using System.Collections;
using System.Globalization;
using LiveChartsCore;

namespace Lormenex.Mobile.Converters;

/// <summary>
/// Tells whether chart series have no data: none at all, or no value that makes a bar (all are
/// zero). Argument true answers "no data" (for the placeholder label), false answers "has data"
/// (for the chart).
/// </summary>
public class NoDashboardDataToBoolConverter : IValueConverter
{
    public bool Argument { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var series = (value as IEnumerable)?.OfType<ISeries>() ?? [];
        var noData = !series.Any(s => s.Values is IEnumerable values && values.Cast<object>().Where((v, i) => Height(s, v, i) != 0).Any());
        return Argument ? noData : !noData;
    }

    /// <summary>
    /// A value's bar height as its series maps it; a double or an int is its own height, any other
    /// value without a mapping counts as a bar.
    /// </summary>
    private static double Height(ISeries series, object value, int index) =>
        series.GetType().GetProperty("Mapping")?.GetValue(series) is Delegate map ? ((LiveChartsCore.Kernel.Coordinate)map.DynamicInvoke(value, index)).PrimaryValue
        : value as double? ?? value as int? ?? 1;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
