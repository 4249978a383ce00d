using System.Globalization;

namespace Lormenex.Mobile.DataSource
{
    /// <summary>
    /// ToISOFormat, which the requests call on the 002 namespace Lormenex.Mobile.Additional.Extentions
    /// where it is missing. Being in an enclosing namespace of the requests, this copy is the one
    /// they find even if 002 gains its own.
    /// </summary>
    internal static class DateTimeExtentions
    {
        /// <summary>
        /// UTC date as ISO 8601 to the second, e.g. 2024-05-01T00:00:00Z.
        /// </summary>
        public static string ToISOFormat(this DateTime date) => date.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
    }
}
