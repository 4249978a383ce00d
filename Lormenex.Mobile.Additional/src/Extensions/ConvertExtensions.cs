using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.Additional.Extensions;

/// <summary>
/// Text values from the server read through the safe converter: what does not parse gives the default.
/// </summary>
public static class ConvertExtensions
{
    public static int ToInt(this object value, int defaultValue = 0) => ConvertHelper.Safe.ToInt(value, defaultValue);

    public static double ToDouble(this object value, double defaultValue = 0) => ConvertHelper.Safe.ToDouble(value, defaultValue);

    public static bool ToBool(this object value, bool defaultValue = false) => ConvertHelper.Safe.ToBool(value, defaultValue);

    public static DateTime ToDateTime(this object value, string format) => ConvertHelper.Safe.ToDateTime(value, format);
}
