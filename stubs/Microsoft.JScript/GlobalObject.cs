// Stand-in for Microsoft.JScript: GlobalObject.escape/unescape with JavaScript's own rules.
using System;
using System.Globalization;
using System.Text;

namespace Microsoft.JScript
{
    public class GlobalObject
    {
        const string Hex = "0123456789ABCDEF";
        const string Unchanged = "@*_+-./";

        // escape: A-Z a-z 0-9 @*_+-./ stay, other chars below 256 become %XX, the rest %uXXXX.
        public static string escape(object @string)
        {
            string s = ToJsString(@string);
            var sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || Unchanged.IndexOf(c) >= 0)
                    sb.Append(c);
                else if (c < 256)
                    sb.Append('%').Append(Hex[c >> 4]).Append(Hex[c & 15]);
                else
                    sb.Append("%u").Append(Hex[c >> 12]).Append(Hex[(c >> 8) & 15]).Append(Hex[(c >> 4) & 15]).Append(Hex[c & 15]);
            }
            return sb.ToString();
        }

        // unescape: %uXXXX and %XX become their chars; a '%' not followed by a whole sequence stays as it is.
        public static string unescape(object @string)
        {
            string s = ToJsString(@string);
            var sb = new StringBuilder(s.Length);
            int n = s.Length;
            for (int k = 0; k < n; k++)
            {
                char c = s[k];
                if (c == '%')
                {
                    if (k + 6 <= n && s[k + 1] == 'u' && IsHex(s, k + 2, 4))
                    {
                        sb.Append((char)Convert.ToInt32(s.Substring(k + 2, 4), 16));
                        k += 5;
                        continue;
                    }
                    if (k + 3 <= n && IsHex(s, k + 1, 2))
                    {
                        sb.Append((char)Convert.ToInt32(s.Substring(k + 1, 2), 16));
                        k += 2;
                        continue;
                    }
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        static bool IsHex(string s, int start, int count)
        {
            for (int i = start; i < start + count; i++)
                if (Uri.IsHexDigit(s[i]) == false) return false;
            return true;
        }

        // JavaScript's ToString for the values .NET callers pass (null is JScript's undefined, DBNull its null).
        static string ToJsString(object o)
        {
            if (o == null) return "undefined";
            if (o is string) return (string)o;
            if (o is DBNull) return "null";
            if (o is bool) return (bool)o ? "true" : "false";
            if (o is double || o is float)
            {
                double d = Convert.ToDouble(o, CultureInfo.InvariantCulture);
                if (double.IsNaN(d)) return "NaN";
                if (double.IsInfinity(d)) return d > 0 ? "Infinity" : "-Infinity";
                // Numbers in exponent form come out in .NET's style here (1E+21, 1E-07), unlike
                // JavaScript, which writes 1e+21 and 1e-7.
                return d.ToString("R", CultureInfo.InvariantCulture);
            }
            var f = o as IFormattable;
            return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : o.ToString();
        }
    }
}
