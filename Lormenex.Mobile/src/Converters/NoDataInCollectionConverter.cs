using System.Collections;
using System.Globalization;

namespace Lormenex.Mobile.Converters;

/// <summary>
/// Tells whether a collection has no data (null or no items). Argument true answers "no data"
/// (for the empty-list label), false answers "has data" (for the list itself).
/// </summary>
public class NoDataInCollectionConverter : IValueConverter
{
    public bool Argument { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var noData = value is not IEnumerable items || !items.GetEnumerator().MoveNext();
        return Argument ? noData : !noData;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
