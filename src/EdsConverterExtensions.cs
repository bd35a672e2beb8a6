using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    /// <summary>
    /// Extension methods for EDS values and IEC texts.
    /// </summary>
    internal static class EdsConverterExtensions
    {
        /// <summary>
        /// Builds an IEC array initializer such as "[16#1400, 16#1401]". Without a formatter each
        /// item's own text is used.
        /// </summary>
        public static string GetIECArrayInitialization<T>(this IEnumerable<T> values, Func<T, string> fnFormat)
        {
            return "[" + string.Join(", ", values.Select(item => fnFormat != null ? fnFormat(item) : item.ToString())) + "]";
        }

        /// <summary>
        /// Cleans a raw EDS string value: the quotes are dropped, a value given as several quoted
        /// pieces ("ab" "cd") is joined into one, and the result is trimmed.
        /// </summary>
        public static string NormalizeEdsString(this string stValue)
        {
            if (stValue.IndexOf('"') < 0)
            {
                return stValue.Trim();
            }
            StringBuilder sbValue = new StringBuilder();
            bool bQuoted = false;
            foreach (char c in stValue)
            {
                if (c == '"')
                {
                    bQuoted = !bQuoted;
                }
                else if (bQuoted)
                {
                    sbValue.Append(c);
                }
            }
            return sbValue.ToString().Trim();
        }
    }
}
