/*
 * Lazily creates one shared instance that forwards numeric conversions to ConvertOperations, with
 * zero as the fallback. It passes the same flags as CommonConvert except that the last flag is
 * true.
 */
using System;

namespace Lormenex.Mobile.Additional.Helpers;

public sealed class ForceConvert
{
    private static ForceConvert _instance;

    internal static ForceConvert Instance => _instance ?? (_instance = new ForceConvert());

    private ForceConvert()
    {
    }


    /// <summary>
    /// Only numeric targets are offered here; there is no Bool, DateTime or Nullable counterpart.
    /// </summary>
    public Byte ToByte(Object value) => ConvertOperations.ToByte(value, true, false, true, true, 0);


    public Double ToDouble(Object value) => ConvertOperations.ToDouble(value, true, false, true, true, 0d);


    public Single ToFloat(Object value) => ConvertOperations.ToFloat(value, true, false, true, true, 0f);


    public Int32 ToInt(Object value) => ConvertOperations.ToInt(value, true, false, true, true, 0);


    public Int64 ToLong(Object value) => ConvertOperations.ToLong(value, true, false, true, true, 0L);
}
