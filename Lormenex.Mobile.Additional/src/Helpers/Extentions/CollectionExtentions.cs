using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace Lormenex.Mobile.Additional.Helpers.Extentions
{
    public static class CollectionExtentions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items) => new ObservableCollection<T>(items);

        /// <summary>
        /// SQL LIKE without case: "%" stands for any run of characters and "_" for one, so "%ab%"
        /// finds "ab" anywhere. A null text never matches.
        /// </summary>
        public static bool Like(this string text, string pattern)
        {
            if (text is null || pattern is null)
                return false;
            var regex = "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(text, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// The items whose selected text matches the LIKE pattern.
        /// </summary>
        public static IEnumerable<T> Like<T>(this IEnumerable<T> items, Func<T, string> selector, string pattern) =>
            items.Where(item => selector(item).Like(pattern));
    }
}
