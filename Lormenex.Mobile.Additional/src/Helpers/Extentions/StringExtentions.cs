/*
 * String extensions that strip tag-like text and swap a few characters for HTML entities and back.
 */
namespace Lormenex.Mobile.Additional.Helpers.Extentions
{
    public static class StringExtentions
    {
        public static string StripHTML(this string input)
        {
            // The non-greedy match removes each "<...>" span on its own, so text between tags is
            // kept.
            return System.Text.RegularExpressions.Regex.Replace(input, "<.*?>", string.Empty);
        }

        public static string ReplaceToAmpersand(this string input)
        {
            input = input.Replace("\n", System.Environment.NewLine);
            input = input.Replace("\"", "&quot;");
            input = input.Replace("\t", "    ");
            input = input.Replace(">", "&gt;");
            // Runs after the ">" replacement. ReplaceAmpersand is not an exact inverse, because
            // any four spaces already in the text also come back as a tab.
            input = input.Replace("<", "&lt;");
            return input;
        }

        public static string ReplaceAmpersand(this string input)
        {
            input = input.Replace(System.Environment.NewLine, "\n");
            input = input.Replace("&quot;", "\"");
            input = input.Replace("    ", "\t");
            input = input.Replace("&gt;", ">");
            input = input.Replace("&lt;", "<");
            return input;
        }
    }
}
