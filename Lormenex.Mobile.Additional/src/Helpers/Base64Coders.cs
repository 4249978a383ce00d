/*
 * Converts between bytes and the URL-safe base64 alphabet without padding, decoding back to a
 * UTF-8 string.
 */
using System;
using System.Text;

namespace Lormenex.Mobile.Additional.Helpers
{
    public static class Base64Coders
    {
        public static string Base64UrlEncode(this byte[] arg)
        {
            return Convert.ToBase64String(arg).Split('=')[0].Replace('+', '-').Replace('/', '_');
        }

        public static string Base64UrlDecode(this string arg)
        {
            var s = arg;
            s = s.Replace('-', '+');
            s = s.Replace('_', '/');
            // Padding is restored from the length, e.g. 6 characters get "=="; a remainder of 1
            // can never come from valid input and throws.
            switch (s.Length % 4)
            {
                case 2: s += "=="; break;
                case 3: s += "="; break;
                default:
                    throw new Exception("Illegal base64url string!");
                case 0: break;
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(s));
        }
    }
}
