/*
 * Parse text to numbers, giving a default instead of throwing. GetDouble accepts either '.' or ','
 * as the decimal mark by rewriting the text to the current culture's separator before parsing. The
 * other helpers parse with the current culture as is; the IsPositive checks require a value above
 * zero.
 */
using System.Globalization;

namespace SelroLia.Nesting.Core
{
    public static class ParseNumbers
    {
        public static double GetDouble(string str, double defaultValue = 0.0)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return defaultValue;
            }

            string soughtStr = str;
            double outValue = defaultValue;

            // Under a culture whose separator is ",", "2.5" becomes "2,5" and parses as 2.5. A "."
            // culture turns "1,000.5" into "1.000.5", which fails and returns the default.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
            {
                soughtStr = soughtStr.Replace(".", ",");
            }
            else if(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
            {
                soughtStr = soughtStr.Replace(",", ".");
            }

            if (double.TryParse(soughtStr, out outValue))
            {
                return outValue;
            }
            return defaultValue;
        }

        public static int GetInt(string str, int defaultValue = 0)
        {
            int value;

            // A null or non-integer string gives the default value.
            if (int.TryParse(str, out value))
            {
                return value;
            }
            return defaultValue;
        }

        public static bool IsPositiveDouble(string str)
        {
            double value = 0.0;
            return double.TryParse(str, out value) && value > 0.0;
        }

        public static bool IsPositiveInt(string str)
        {
            int value = 0;
            return int.TryParse(str, out value) && value > 0;
        }

        /// <summary>
        /// True for zero, negative and unparsable input: "0" and "abc" both give true.
        /// </summary>
        public static bool NotANumber(string str)
        {
            return !ParseNumbers.IsPositiveDouble(str);
        }
    }
}
