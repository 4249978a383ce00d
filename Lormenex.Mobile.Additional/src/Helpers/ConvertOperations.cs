using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Lormenex.Mobile.Additional.Helpers
{
    /// <summary>
    /// Helper for converting operation
    /// </summary>
    internal static class ConvertOperations
    {
        /// <summary>
        /// Always "." because the invariant culture is used, so every parse below expects a dot and
        /// the input strings are normalised to it first.
        /// </summary>
        static readonly string DecimalSeparator = CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;

        /// <summary>
        /// Matches an optional minus, digits, an optional separator and optional trailing digits,
        /// so "12." and "-3.5" pass but ".5" and "1e3" do not.
        /// </summary>
        static readonly string FloatRegexPattern = @"^\-?\d+[\" + DecimalSeparator + @"]?\d*$";
        /// <summary>
        /// Matches a single digit with an optional minus only, so "7" and "-7" pass while "12" does
        /// not.
        /// </summary>
        static readonly string IntegerRegexPattern = @"^\-?\d$";

        /// <summary>
        /// Removes every character that is not a digit, minus, question mark, plus or separator,
        /// and also every separator after the first one. For example "1.2.3" becomes "1.23".
        /// </summary>
        static readonly string NonDigitsPattern = @"[^-?\d+\" + DecimalSeparator + @"]|(?<=\" + DecimalSeparator + @"[^" + DecimalSeparator + @"]*)\" + DecimalSeparator;

        /// <summary>
        /// Message for invalid cast exception
        /// </summary>
        static readonly string InvalidCastMessageFormat = "Can not convertion from {0} to type {1}";

        /// <summary>
        /// Message for null value exception
        /// </summary>
        static readonly string NullValueMessageFormat = "Prohibited conversion from NULL to {0}";

        /// <summary>
        /// Prepare to return null value
        /// </summary>
        /// <typeparam name="T">Return type</typeparam>
        /// <param name="ignoreNull">Is null comparison is need?</param>
        /// <param name="defaultValue">Default value that will be returned if ignoreNull is set False repooort value</param>
        /// <returns>Default value in the T type that is passed as ignoreNull vlaue is true</returns>
        static T _PrepareNullValue<T>(bool ignoreNull, T defaultValue) where T : struct
        {
            if (ignoreNull)
            {
                return defaultValue;
            }
            else
            {
                throw new InvalidCastException(string.Format(NullValueMessageFormat, typeof(T)));
            }
        }
        /// <summary>
        /// Helper for raise exception
        /// </summary>
        /// <typeparam name="T">Typeof casting</typeparam>
        /// <param name="value">Object value</param>
        static void _RaiseInvalidCastException<T>(object value)
        {
            throw new InvalidCastException(string.Format(InvalidCastMessageFormat, value, typeof(T)));
        }
        /// <summary>
        /// Helper for convert string to number
        /// </summary>
        /// <param name="value">Value that is converting to number</param>
        /// <param name="allowFloat">Allow to float</param>
        /// <param name="result">combersome result</param>
        static bool _TryConvertToNumber(string value, bool allowFloat, out double result)
        {
            if (allowFloat)
            {
                // With allowFloat, either pattern is accepted, so a plain integer string still
                // parses here.
                if (!Regex.IsMatch(value, FloatRegexPattern) && !Regex.IsMatch(value, IntegerRegexPattern))
                {
                    result = double.NaN;
                    return false;
                }
            }
            else if (!Regex.IsMatch(value, IntegerRegexPattern))
            {
                result = double.NaN;
                return false;
            }

            // The parse only runs after a pattern has matched, so thousands separators or
            // exponents that NumberStyles.Any would accept never get this far.
            if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Can source value to be converted into destination type without loss
        /// </summary>
        /// <param name="source">Source type</param>
        /// <param name="destination">Destination type</param>
        /// <returns>Whether the value can be converted to the given type without loss</returns>
        public static bool HasImplicitConversion(Type source, Type destination)
        {
            if (source == destination)
            {
                return true;
            }

            var sourceType = Type.GetTypeCode(source);
            var destinationType = Type.GetTypeCode(destination);

            switch (sourceType)
            {
                case TypeCode.SByte:
                    switch (destinationType)
                    {
                        case TypeCode.Int16:
                        case TypeCode.Int32:
                        case TypeCode.Int64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            return true;
                        default:
                            return false;
                    }

                case TypeCode.Byte:
                    switch (destinationType)
                    {
                        case TypeCode.Int16:
                        case TypeCode.UInt16:
                        case TypeCode.Int32:
                        case TypeCode.UInt32:
                        case TypeCode.Int64:
                        case TypeCode.UInt64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            return true;
                        default:
                            return false;
                    }

                case TypeCode.Int16:
                    switch (destinationType)
                    {
                        case TypeCode.Int32:
                        case TypeCode.Int64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            return true;
                        default:
                            return false;
                    }

                case TypeCode.UInt16:
                    switch (destinationType)
                    {
                        case TypeCode.Int32:
                        case TypeCode.UInt32:
                        case TypeCode.Int64:
                        case TypeCode.UInt64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            return true;
                        default:
                            return false;
                    }

                case TypeCode.Int32:
                    switch (destinationType)
                    {
                        case TypeCode.Int64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            return true;
                        default:
                            return false;
                    }

                case TypeCode.UInt32:
                    switch (destinationType)
                    {
                        // Includes UInt32 to itself, which the equality check above already
                        // handles, and Int64. So a uint is treated as widening to long.
                        case TypeCode.UInt32:
                        case TypeCode.Int64:
                        case TypeCode.UInt64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            return true;
                        default:
                            return false;
                    }

                case TypeCode.Char:
                    switch (destinationType)
                    {
                        case TypeCode.UInt16:
                        case TypeCode.Int32:
                        case TypeCode.UInt32:
                        case TypeCode.Int64:
                        case TypeCode.UInt64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            return true;
                        default:
                            return false;
                    }

                case TypeCode.Int64:
                case TypeCode.UInt64:
                    switch (destinationType)
                    {
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            return true;
                        default:
                            return false;
                    }

                // Single widens only to Double. Double and Decimal are never sources here, so they
                // fall into the default case and give false.
                case TypeCode.Single:
                    return destinationType == TypeCode.Double;

                default:
                    return false;
            }
        }
        /// <summary>
        /// Convert value to be type of bool
        /// </summary>
        /// <param name="value">Vlaue to be converted</param>
        /// <param name="ignoreNull">Don't have to raise exception when NULL value is passed</param>
        /// <param name="native">Cast operation without any convert operation</param>
        /// <param name="raiseException">Raise exception if Cannot cast to destination type</param>
        /// <param name="defaultValue">Default value that will be returned if the convert operation is not completed yet. It will be returned only when raiseException property is setted false</param>
        /// <returns>bool value</returns>
        public static bool ToBool(object value, bool ignoreNull, bool native, bool raiseException, bool defaultValue)
        {
            if (value == null || DBNull.Value == value)
            {
                return _PrepareNullValue(ignoreNull, defaultValue);
            }
            else if (value is bool)
            {
                return (bool)value;
            }
            else if (native)
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<bool>(value);
                }
                else
                {
                    return defaultValue;
                }
            }

            // Only numbers equal to 0 or 1 map to a bool here. Any other integer falls through and
            // ends in the default or an exception.
            if (HasImplicitConversion(value.GetType(), typeof(long)))
            {
                var valueInt64 = Convert.ToInt64(value);
                if (valueInt64 == 1)
                {
                    return true;
                }
                else if (valueInt64 == 0)
                {
                    return false;
                }
            }

            if (HasImplicitConversion(value.GetType(), typeof(double)))
            {
                // Rounds to the nearest whole number first, so 0.4 gives false and 0.6 gives true,
                // while 2.0 falls through.
                var valueInt64 = (long)Math.Round(Convert.ToDouble(value));
                if (valueInt64 == 1)
                {
                    return true;
                }
                else if (valueInt64 == 0)
                {
                    return false;
                }
            }

            // Strings go through the numeric check before the keyword match, so "0.0" gives false
            // and "2" gives true.
            if (value is string)
            {
                string val = ((string)value).Trim().ToLower();
                val = val.Replace(".", DecimalSeparator);
                val = val.Replace(",", DecimalSeparator);

                if (_TryConvertToNumber(val, true, out double result))
                {
                    // Any nonzero number counts as true. This differs from numeric inputs, where
                    // only 1 is true.
                    return Math.Abs(result) > double.Epsilon;
                }

                switch (val)
                {
                    case "true":
                    case "y":
                        return true;
                    case "false":
                    case "n":
                        return false;
                }
            }

            if (raiseException)
            {
                _RaiseInvalidCastException<bool>(value);
            }

            return defaultValue;
        }
        /// <summary>
        /// Convert value to be type of byte
        /// </summary>
        /// <param name="value">Vlaue to be converted</param>
        /// <param name="ignoreNull">Don't have to raise exception when NULL value is passed</param>
        /// <param name="native">Cast operation without any convert operation</param>
        /// <param name="raiseException">Raise exception if Cannot cast to destination type</param>
        /// <param name="forceConvert">Idestringcates if convert operation sue to be forced or not</param>
        /// <param name="defaultValue">Default value that will be returned if the convert operation is not completed yet. It will be returned only when raiseException property is setted false</param>
        /// <returns>>byte value</returns>
        public static byte ToByte(object value, bool ignoreNull, bool native, bool raiseException, bool forceConvert, byte defaultValue)
        {
            if (value == null || DBNull.Value == value)
            {
                return _PrepareNullValue<byte>(ignoreNull, defaultValue);
            }
            else if (value is byte || HasImplicitConversion(value.GetType(), typeof(byte)))
            {
                return Convert.ToByte(value);
            }
            else if (native)
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<byte>(value);
                }
                else
                {
                    return defaultValue;
                }
            }

            if (value is bool)
            {
                // Booleans map to 1 and 0. This runs only when native is false.
                return (bool)value == true ? (byte)1 : (byte)0;
            }

            if (HasImplicitConversion(value.GetType(), typeof(long)))
            {
                var valueInt64 = Convert.ToInt64(value);
                if (0L <= valueInt64 && valueInt64 <= 255L)
                {
                    return (byte)valueInt64;
                }
            }

            if (HasImplicitConversion(value.GetType(), typeof(double)))
            {
                // Rounds before checking the range, so 255.4 gives 255 while 255.6 is rejected.
                var valueDouble = Math.Round(Convert.ToDouble(value));
                if (0.0 <= valueDouble && valueDouble <= 255.0)
                {
                    return (byte)valueDouble;
                }
            }

            string val = value.ToString().Trim();
            val = val.Replace(".", DecimalSeparator);
            val = val.Replace(",", DecimalSeparator);

            // With forceConvert, stray characters are removed before parsing. For example "12 kg"
            // becomes "12".
            if (forceConvert)
            {
                val = Regex.Replace(val, NonDigitsPattern, string.Empty);
            }

            // When the string is empty after cleaning, raiseException wins over ignoreNull.
            // Otherwise it is treated like null input.
            if (string.IsNullOrEmpty(val))
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<byte>(value);
                }

                return _PrepareNullValue<byte>(ignoreNull, defaultValue);
            }

            if (byte.TryParse(val, out byte result))
            {
                return result;
            }
            else if (_TryConvertToNumber(val, forceConvert, out double doubleResult))
            {
                if (0.0 <= doubleResult && doubleResult <= 255.0)
                {
                    return (byte)Math.Round(doubleResult);
                }
            }

            if (raiseException)
            {
                _RaiseInvalidCastException<byte>(value);
            }

            return defaultValue;
        }
        /// <summary>
        /// Convert value to be type of DateTime
        /// </summary>
        /// <param name="value">Vlaue to be converted</param>
        /// <param name="formats">Frmats of DateTime</param>
        /// <param name="ignoreNull">Don't have to raise exception when NULL value is passed</param>
        /// <param name="native">Cast operation without any convert operation</param>
        /// <param name="raiseException">Raise exception if Cannot cast to destination type</param>
        /// <param name="defaultValue">Default value that will be returned if the convert operation is not completed yet. It will be returned only when raiseException property is setted false</param>
        /// <returns>DateTime value</returns>
        public static DateTime ToDateTime(object value, string[] formats, bool ignoreNull, bool native, bool raiseException, DateTime defaultValue)
        {
            if (value == null || DBNull.Value == value)
            {
                return _PrepareNullValue(ignoreNull, defaultValue);
            }
            else if (value is DateTime)
            {
                return (DateTime)value;
            }
            else if (native)
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<DateTime>(value);
                }
                else
                {
                    return defaultValue;
                }
            }

            // Parsing uses only the exact given formats with the invariant culture.
            // Culture-specific or free-form dates are never accepted.
            if (DateTime.TryParseExact(value.ToString(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
            {
                return result;
            }

            if (raiseException)
            {
                _RaiseInvalidCastException<DateTime>(value);
            }

            return defaultValue;
        }
        /// <summary>
        /// Convert value to be type of double
        /// </summary>
        /// <param name="value">Vlaue to be converted</param>
        /// <param name="ignoreNull">Don't have to raise exception when NULL value is passed</param>
        /// <param name="native">Cast operation without any convert operation</param>
        /// <param name="raiseException">Raise exception if Cannot cast to destination type</param>
        /// <param name="forceConvert">Idestringcates if convert operation sue to be forced or not</param>
        /// <param name="defaultValue">Default value that will be returned if the convert operation is not completed yet. It will be returned only when raiseException property is setted false</param>
        /// <returns>double value</returns>
        public static double ToDouble(object value, bool ignoreNull, bool native, bool raiseException, bool forceConvert, double defaultValue)
        {
            if (value == null || DBNull.Value == value)
            {
                return _PrepareNullValue(ignoreNull, defaultValue);
            }
            else if (value is double || HasImplicitConversion(value.GetType(), typeof(double)))
            {
                return Convert.ToDouble(value);
            }
            else if (native)
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<double>(value);
                }
                else
                {
                    return defaultValue;
                }
            }

            string val = value.ToString().Trim();
            val = val.Replace(".", DecimalSeparator);
            val = val.Replace(",", DecimalSeparator);

            if (forceConvert)
            {
                val = Regex.Replace(val, NonDigitsPattern, string.Empty);
            }

            if (string.IsNullOrEmpty(val))
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<double>(value);
                }

                return _PrepareNullValue(ignoreNull, defaultValue);
            }

            if (double.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
            {
                return result;
            }

            if (raiseException)
            {
                _RaiseInvalidCastException<double>(value);
            }

            return defaultValue;
        }
        /// <summary>
        /// Convert value to be type of float
        /// </summary>
        /// <param name="value">Vlaue to be converted</param>
        /// <param name="ignoreNull">Don't have to raise exception when NULL value is passed</param>
        /// <param name="native">Cast operation without any convert operation</param>
        /// <param name="raiseException">Raise exception if Cannot cast to destination type</param>
        /// <param name="forceConvert">Idestringcates if convert operation sue to be forced or not</param>
        /// <param name="defaultValue">Default value that will be returned if the convert operation is not completed yet. It will be returned only when raiseException property is setted false</param>
        /// <returns>float value</returns>
        public static float ToFloat(object value, bool ignoreNull, bool native, bool raiseException, bool forceConvert, float defaultValue)
        {
            if (value == null || DBNull.Value == value)
            {
                return _PrepareNullValue(ignoreNull, defaultValue);
            }
            else if (value is float || HasImplicitConversion(value.GetType(), typeof(float)))
            {
                return Convert.ToSingle(value);
            }
            else if (native)
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<float>(value);
                }
                else
                {
                    return defaultValue;
                }
            }

            string val = value.ToString().Trim();
            val = val.Replace(".", DecimalSeparator);
            val = val.Replace(",", DecimalSeparator);
            if (forceConvert)
            {
                val = Regex.Replace(val, NonDigitsPattern, string.Empty);
            }

            if (string.IsNullOrEmpty(val))
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<float>(value);
                }

                return _PrepareNullValue(ignoreNull, defaultValue);
            }

            // A number too large for float gives infinity here on .NET Core 3.0 and later, not a
            // failed parse.
            if (float.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out float result))
            {
                return result;
            }

            if (raiseException)
            {
                _RaiseInvalidCastException<float>(value);
            }

            return defaultValue;
        }
        /// <summary>
        /// Convert value to be type of int
        /// </summary>
        /// <param name="value">Vlaue to be converted</param>
        /// <param name="ignoreNull">Don't have to raise exception when NULL value is passed</param>
        /// <param name="native">Cast operation without any convert operation</param>
        /// <param name="raiseException">Raise exception if Cannot cast to destination type</param>
        /// <param name="forceConvert">Idestringcates if convert operation sue to be forced or not</param>
        /// <param name="defaultValue">Default value that will be returned if the convert operation is not completed yet. It will be returned only when raiseException property is setted false</param>
        /// <returns> int value</returns>
        public static int ToInt(object value, bool ignoreNull, bool native, bool raiseException, bool forceConvert, int defaultValue)
        {
            if (value == null || DBNull.Value == value)
            {
                return _PrepareNullValue(ignoreNull, defaultValue);
            }
            else if (value is int || HasImplicitConversion(value.GetType(), typeof(int)))
            {
                return Convert.ToInt32(value);
            }
            else if (native)
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<int>(value);
                }
                else
                {
                    return defaultValue;
                }
            }

            // Long, ulong and float values reach this step because they do not widen to int. They
            // are rounded and range-checked.
            if (value is double || HasImplicitConversion(value.GetType(), typeof(double)))
            {
                var valueDouble = Math.Round(Convert.ToDouble(value));
                if (int.MinValue <= valueDouble && valueDouble <= int.MaxValue)
                {
                    return (int)valueDouble;
                }
            }

            string val = value.ToString().Trim();
            val = val.Replace(".", DecimalSeparator);
            val = val.Replace(",", DecimalSeparator);

            if (forceConvert)
            {
                val = Regex.Replace(val, NonDigitsPattern, string.Empty);
            }

            if (string.IsNullOrEmpty(val))
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<int>(value);
                }

                return _PrepareNullValue(ignoreNull, defaultValue);
            }

            // int.TryParse uses the current culture. It handles whole numbers, and the fallback
            // below handles decimals such as "3.6", which rounds to 4.
            if (int.TryParse(val, out int result))
            {
                return result;
            }
            else if (_TryConvertToNumber(val, forceConvert, out double doubleResult))
            {
                if (int.MinValue <= doubleResult && doubleResult <= int.MaxValue)
                {
                    return (int)Math.Round(doubleResult);
                }
            }

            if (raiseException)
            {
                _RaiseInvalidCastException<int>(value);
            }

            return defaultValue;
        }
        /// <summary>
        /// Convert value to be type of long
        /// </summary>
        /// <param name="value">Vlaue to be converted</param>
        /// <param name="ignoreNull">Don't have to raise exception when NULL value is passed</param>
        /// <param name="native">Cast operation without any convert operation</param>
        /// <param name="raiseException">Raise exception if Cannot cast to destination type</param>
        /// <param name="forceConvert">Idestringcates if convert operation sue to be forced or not</param>
        /// <param name="defaultValue">Default value that will be returned if the convert operation is not completed yet. It will be returned only when raiseException property is setted false</param>
        /// <returns> long value</returns>
        public static long ToLong(object value, bool ignoreNull, bool native, bool raiseException, bool forceConvert, long defaultValue)
        {
            if (value == null || DBNull.Value == value)
            {
                return _PrepareNullValue(ignoreNull, defaultValue);
            }
            else if (value is long || HasImplicitConversion(value.GetType(), typeof(long)))
            {
                return Convert.ToInt64(value);
            }
            else if (native)
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<long>(value);
                }
                else
                {
                    return defaultValue;
                }
            }

            if (value is double || HasImplicitConversion(value.GetType(), typeof(double)))
            {
                var valueDouble = Math.Round(Convert.ToDouble(value));
                if (long.MinValue <= valueDouble && valueDouble <= long.MaxValue)
                {
                    return (long)valueDouble;
                }
            }

            string val = value.ToString().Trim();
            val = val.Replace(".", DecimalSeparator);
            val = val.Replace(",", DecimalSeparator);

            if (forceConvert)
            {
                val = Regex.Replace(val, NonDigitsPattern, string.Empty);
            }

            if (string.IsNullOrEmpty(val))
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<long>(value);
                }

                return _PrepareNullValue(ignoreNull, defaultValue);
            }

            if (long.TryParse(val, out long result))
            {
                return result;
            }
            else if (_TryConvertToNumber(val, forceConvert, out double doubleResult))
            {
                // Values near long.MaxValue pass this check because of double precision, and the
                // cast that follows is then unspecified for out-of-range values.
                if (long.MinValue <= doubleResult && doubleResult <= long.MaxValue)
                {
                    return (long)Math.Round(doubleResult);
                }
            }

            if (raiseException)
            {
                _RaiseInvalidCastException<long>(value);
            }

            return defaultValue;
        }
        /// <summary>
        /// Convert value to be Nullable type
        /// </summary>
        /// <param name="value">Vlaue to be converted</param>
        /// <param name="native">Cast operation without any convert operation</param>
        /// <param name="raiseException">Raise exception if Cannot cast to destination type</param>
        /// <param name="defaultValue">Default value that will be returned if the convert operation is not completed yet. It will be returned only when raiseException property is setted false</param>
        /// <returns>Nullable value</returns>
        public static Nullable<T> ToNullable<T>(object value, bool native, bool raiseException, Nullable<T> defaultValue) where T : struct
        {
            if (value == null || DBNull.Value == value)
            {
                return null;
            }
            else if (value is T || HasImplicitConversion(value.GetType(), typeof(T)))
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }
            else if (native)
            {
                if (raiseException)
                {
                    _RaiseInvalidCastException<T>(value);
                }
                else
                {
                    return defaultValue;
                }
            }

            // Falls back to Convert.ChangeType using the current culture. Any failure is rethrown
            // or replaced by defaultValue.
            try
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                if (raiseException)
                {
                    throw;
                }
                else
                {
                    return defaultValue;
                }
            }
        }
    }
}
