/*
 * Gathers static helpers for path handling, culture-tolerant number parsing and splitting text
 * lines into tokens. Every InvariantParse overload tries the Czech culture first, then the current
 * culture, then the invariant culture, and keeps the first success. SplitEmpty and SplitEmpty2
 * break a line at spaces, commas, tabs and vertical bars.
 */
using System;
using System.IO;
using System.Globalization;

namespace CyraDex.Lib
{
    public class Tool
    {
        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public static string TestTest(string sekce)
        {
            return sekce;
        }
        /*
         * vraci jmeno jakehokoliv souboru bez pripony (jen jmeno a adresar)
         */
        public static string GetName(string path)
        {
            // For C:\data\teren.bpr this gives C:\data\teren; for a bare teren.bpr the directory
            // is empty and the result is teren.
            return Path.Combine(Path.GetDirectoryName(path),
                Path.GetFileNameWithoutExtension(path));
        }

        public static string GetDirectory(string path, bool lomitko)
        {

            try
            {
                string func_result = Path.GetDirectoryName(path);
                // The last character of the directory decides whether a backslash is added or
                // removed: C:\data with lomitko true becomes C:\data\, and C:\ with lomitko false
                // becomes C:.
                string dirlom = func_result.Substring(func_result.Length - 1, 1);
                if (String.Compare(dirlom, "\\") != 0 && lomitko == true)
                    func_result = func_result + "\\";
                if (String.Compare(dirlom, "\\") == 0 && lomitko == false)
                    func_result = func_result.Substring(0, func_result.Length - 1);
                return func_result;
            }
            catch (Exception ex)
            {
                // On any exception, such as the empty directory of a bare file name, the exception
                // message is returned as the string result in place of a path.
                string inst = ex.Message;
                return inst;
            }
        }
        public static bool InvariantParse(string value, out int result)
        {
            // Each attempt runs only if the previous one failed; if all three fail, result is 0
            // and false is returned.
            if (!Int32.TryParse(value, NumberStyles.Any,
                CultureInfo.GetCultureInfo("cs-CZ"), out result))
                if (!Int32.TryParse(value, NumberStyles.Any,
                    CultureInfo.CurrentCulture, out result))
                    if (!Int32.TryParse(value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out result))
                        return false;
            return true;
        }
        public static bool InvariantParseReal(string value, out double result)
        {
            // Makes the same three attempts as the double InvariantParse overload.
            if (!Double.TryParse(value, NumberStyles.Any,
                CultureInfo.GetCultureInfo("cs-CZ"), out result))
                if (!Double.TryParse(value, NumberStyles.Any,
                    CultureInfo.CurrentCulture, out result))
                    if (!Double.TryParse(value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out result))
                        return false;
            return true;
        }
        public static bool InvariantParse(string value, out double result)
        {
            // The order matters: 1,500 parses in the Czech culture, where the comma separates
            // decimals, as 1.5, and never reaches the invariant culture, where it would mean 1500.
            if(!Double.TryParse(value,NumberStyles.Any,
                CultureInfo.GetCultureInfo("cs-CZ"),out result))
            if(!Double.TryParse(value,NumberStyles.Any,
                 CultureInfo.CurrentCulture,out result))
            if(!Double.TryParse(value,NumberStyles.Any,
                 CultureInfo.InvariantCulture,out result))
			return false;
			return true;
        }
        public static bool InvariantParse(string value, out decimal result)
        {
            if (!Decimal.TryParse(value, NumberStyles.Any,
                CultureInfo.GetCultureInfo("cs-CZ"), out result))
            if (!Decimal.TryParse(value, NumberStyles.Any,
                CultureInfo.CurrentCulture, out result))
            if (!Decimal.TryParse(value, NumberStyles.Any,
                CultureInfo.InvariantCulture, out result))
                return false;
            return true;
        }
        /// <summary>
        /// A value that no culture accepts, null included, yields 0.
        /// </summary>
        public static double InvariantParse(string value)
        {
            double result;
            if (!Double.TryParse(value, NumberStyles.Any,
                CultureInfo.GetCultureInfo("cs-CZ"), out result))
                if (!Double.TryParse(value, NumberStyles.Any,
                    CultureInfo.CurrentCulture, out result))
                    if (!Double.TryParse(value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out result))
                        result = 0;
            return result;
        }
        public static string[] SplitEmpty(string line)
        {
            int i;
            char[] delim={' ',',','\t','|'};
            // The result keeps the length of the raw split: tokens are packed at the front and the
            // remaining slots stay null, so "a  b" gives {"a", "b", null}.
            string[] pom = line.Split(delim);
            int j = pom.Length;
            string[] list = new String[j];
            for (i = j = 0; i < pom.Length; i++)
            {
                if (!String.IsNullOrWhiteSpace(pom[i]))
                {
                    list[j++] = pom[i];
                }
            }
            return list;
        }
        public static string[] SplitEmpty2(string line)
        {
            int i;
            char[] delim ={ ' ', ',', '\t', '|' };
            // Empty entries are already removed, so the loop drops only whitespace-only tokens; "a
            // \r" gives {"a", null}.
            string[] pom = line.Split(delim,StringSplitOptions.RemoveEmptyEntries);
            int j = pom.Length;
            string[] list = new String[j];
            for (i = j = 0; i < pom.Length; i++)
            {
                if (!String.IsNullOrWhiteSpace(pom[i]))
                {
                    list[j++] = pom[i];
                }
            }
            return list;
        }
        /// <summary>
        /// Ořízne mezery na začátku a na konci textu.
        /// </summary>
        public static string TxtClipSpaces(string txt)
        {
            // Trim removes all leading and trailing white space, tabs and line breaks included;
            // null stays null.
            return txt == null ? null : txt.Trim();
        }
    }
}
