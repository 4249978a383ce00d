/*
 * Lazily creates one shared instance whose methods each forward the value to ConvertOperations
 * with a fixed set of flag arguments. The flags differ from those used by the Force, Native and
 * Safe wrappers, and the fallback is always the target type's zero or default value.
 */
using System;

namespace Lormenex.Mobile.Additional.Helpers;

public sealed class CommonConvert
{
    private static CommonConvert _instance;

    /// <summary>
    /// Created on first access through Instance and reused after that; the private constructor
    /// keeps other code from making more instances.
    /// </summary>
    internal static CommonConvert Instance => _instance ?? (_instance = new CommonConvert());

    private CommonConvert()
    {
    }

    public Boolean ToBool(Object value) => ConvertOperations.ToBool(value, true, false, true, false);


    public Byte ToByte(Object value) => ConvertOperations.ToByte(value, true, false, true, false, 0);


    public DateTime ToDateTime(Object value, String format) => ConvertOperations.ToDateTime(value, new[] { format }, true, false, true, default(DateTime));


    public Double ToDouble(Object value) => ConvertOperations.ToDouble(value, true, false, true, false, 0d);


    public Single ToFloat(Object value) => ConvertOperations.ToFloat(value, true, false, true, false, 0f);


    public Int32 ToInt(Object value) => ConvertOperations.ToInt(value, true, false, true, false, 0);


    public Int64 ToLong(Object value) => ConvertOperations.ToLong(value, true, false, true, false, 0L);


    public Nullable<T> ToNullable<T>(Object value) where T : struct => ConvertOperations.ToNullable<T>(value, false, true, default(Nullable<T>));
}
