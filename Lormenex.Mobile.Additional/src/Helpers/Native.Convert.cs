/*
 * Lazily creates one shared instance whose conversions forward to ConvertOperations. Each call
 * turns one flag that CommonConvert passes as false to true, and the class adds a ToString helper.
 */
using System;

namespace Lormenex.Mobile.Additional.Helpers;

public sealed class NativeConvert
{
    private static NativeConvert _instance;

    internal static NativeConvert Instance => _instance ?? (_instance = new NativeConvert());

    private NativeConvert()
    {
    }


    /// <summary>
    /// The single format is wrapped in a one-element array because ConvertOperations.ToDateTime is
    /// called with an array of formats.
    /// </summary>
    public DateTime ToDateTime(Object value, String format) => ConvertOperations.ToDateTime(value, new[] { format }, true, true, true, default(DateTime));

    public Double ToDouble(Object value) => ConvertOperations.ToDouble(value, true, true, true, false, 0d);


    public Single ToFloat(Object value) => ConvertOperations.ToFloat(value, true, true, true, false, 0f);


    public Int32 ToInt(Object value) => ConvertOperations.ToInt(value, true, true, true, false, 0);


    public Int64 ToLong(Object value) => ConvertOperations.ToLong(value, true, true, true, false, 0L);


    public Nullable<T> ToNullable<T>(Object value) where T : struct => ConvertOperations.ToNullable<T>(value, true, true, default(Nullable<T>));


    /// <summary>
    /// Null and DBNull both give null rather than an empty string; any other value uses its own
    /// ToString, so 5 gives "5".
    /// </summary>
    public String ToString(Object value) => (value == null || DBNull.Value == value) ? null : value.ToString();
}
