/*
 * Lazily creates one shared instance whose conversions forward to ConvertOperations. Each call
 * passes false in place of a flag that CommonConvert sets to true, and an optional defaultValue
 * parameter lets the caller choose the fallback instead of the fixed zero.
 */
using System;

namespace Lormenex.Mobile.Additional.Helpers;

public sealed class SafeConvert
{
    private static SafeConvert _instance;

    internal static SafeConvert Instance => _instance ?? (_instance = new SafeConvert());

    private SafeConvert()
    {
    }


    public Boolean ToBool(Object value, Boolean defaultValue = false) => ConvertOperations.ToBool(value, true, false, false, defaultValue);

    public Byte ToByte(Object value, Byte defaultValue = 0) => ConvertOperations.ToByte(value, true, false, false, false, defaultValue);


    /// <summary>
    /// When defaultValue is omitted, the fallback passed is DateTime.MinValue, since that is
    /// default(DateTime).
    /// </summary>
    public DateTime ToDateTime(Object value, String format, DateTime defaultValue = default) => ConvertOperations.ToDateTime(value, new[] { format }, true, false, false, defaultValue);


    public Double ToDouble(Object value, Double defaultValue = 0) => ConvertOperations.ToDouble(value, true, false, false, false, defaultValue);


    public Single ToFloat(Object value, Single defaultValue = 0) => ConvertOperations.ToFloat(value, true, false, false, false, defaultValue);


    public Int32 ToInt(Object value, Int32 defaultValue = 0) => ConvertOperations.ToInt(value, true, false, false, false, defaultValue);


    public Int64 ToLong(Object value, Int64 defaultValue = 0) => ConvertOperations.ToLong(value, true, false, false, false, defaultValue);


    /// <summary>
    /// When defaultValue is omitted, the fallback passed is a Nullable&lt;T&gt; with no value,
    /// which is null.
    /// </summary>
    public Nullable<T> ToNullable<T>(Object value, Nullable<T> defaultValue = default) where T : struct => ConvertOperations.ToNullable<T>(value, false, false, defaultValue);
}
