using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DrateVex.Common
{
    /// <summary>
    /// The text form of a key/value dictionary: "KEY=VALUE;KEY=VALUE", where a backslash escapes
    /// the next character, so keys and values may hold '=', ';' and '\'.
    /// </summary>
    public static class StringExtensions
    {
        public static string DictionaryToString(this Dictionary<string, string> keyValues)
        {
            return string.Join(";", keyValues.Select(kv => Escape(kv.Key) + "=" + Escape(kv.Value)));
        }

        /// <summary>
        /// Reads what DictionaryToString writes; the keys of the result compare case-insensitively.
        /// </summary>
        public static Dictionary<string, string> StringToDictionary(this string s)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var part = new StringBuilder();
            string key = null;
            s = s ?? "";
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                    part.Append(s[++i]);
                else if (c == '=' && key == null)
                {
                    key = part.ToString();
                    part.Clear();
                }
                else if (c == ';')
                {
                    if (key != null)
                        result[key] = part.ToString();
                    key = null;
                    part.Clear();
                }
                else
                    part.Append(c);
            }
            if (key != null)
                result[key] = part.ToString();
            return result;
        }

        /// <summary>
        /// The whole number in the text, or defaultValue when the text is no number.
        /// </summary>
        public static int ParseNumber(this string s, int defaultValue)
        {
            int value;
            return int.TryParse((s ?? "").Trim(), out value) ? value : defaultValue;
        }

        private static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("=", "\\=").Replace(";", "\\;");
        }
    }
}
