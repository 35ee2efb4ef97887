// Stand-in for NationalInstruments.EngineeringFormatInfo (National Instruments Measurement Studio):
// engineering notation with the SI prefixes p n µ m k M G T, written from what this program's
// callers read back out of the text (gaps/ni-and-hook.md section 2.3).
using System;
using System.Globalization;

namespace NationalInstruments
{
    /// <summary>
    /// Formats and parses numbers in engineering notation. A format is "S" or "s" followed by the
    /// number of decimals of the mantissa: "S2" gives "1.23 m", "s1" gives "50.0m" (upper case
    /// puts a space before the prefix, lower case none). A value without prefix ends in a digit.
    /// </summary>
    public class EngineeringFormatInfo : IFormatProvider, ICustomFormatter
    {
        // Prefixes for the exponents 10^-12 ... 10^12 in steps of 3; index 4 is no prefix.
        private const string PREFIXES = "pnµm\0kMGT";
        private const int NO_PREFIX = 4;

        public static EngineeringFormatInfo Default { get; } = new EngineeringFormatInfo();

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        /// <summary>
        /// Formats arg with format "S&lt;n&gt;" or "s&lt;n&gt;". Any other format or argument is
        /// formatted as .NET does.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            NumberFormatInfo objNumberFormat = NumberFormatInfo.GetInstance(formatProvider);
            int iDecimals;
            if (format == null || format.Length < 2 || (format[0] != 'S' && format[0] != 's') ||
                !int.TryParse(format.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out iDecimals) ||
                !(arg is double || arg is float || arg is int))
            {
                IFormattable objFormattable = arg as IFormattable;
                return objFormattable != null ? objFormattable.ToString(format, objNumberFormat) : Convert.ToString(arg, objNumberFormat);
            }

            double dValue = Convert.ToDouble(arg, CultureInfo.InvariantCulture);
            if (double.IsNaN(dValue) || double.IsInfinity(dValue) || dValue == 0)
            {
                return dValue.ToString("F" + iDecimals, objNumberFormat);
            }

            int iPrefix = NO_PREFIX + (int)Math.Floor(Math.Log10(Math.Abs(dValue)) / 3);
            iPrefix = Math.Max(0, Math.Min(PREFIXES.Length - 1, iPrefix));
            double dMantissa = Mantissa(dValue, iPrefix, iDecimals);
            // Log10 can land one step off, and rounding can carry the mantissa to 1000.
            if (dMantissa >= 1000 && iPrefix < PREFIXES.Length - 1)
            {
                iPrefix++;
                dMantissa = Mantissa(dValue, iPrefix, iDecimals);
            }
            else if (dMantissa < 1 && iPrefix > 0 && Mantissa(dValue, iPrefix - 1, iDecimals) < 1000)
            {
                iPrefix--;
                dMantissa = Mantissa(dValue, iPrefix, iDecimals);
            }

            string strText = (dValue < 0 ? "-" : "") + dMantissa.ToString("F" + iDecimals, objNumberFormat);
            if (iPrefix != NO_PREFIX)
            {
                strText += (format[0] == 'S' ? " " : "") + PREFIXES[iPrefix];
            }
            return strText;
        }

        public double Parse(string format, string value, IFormatProvider culture)
        {
            double dResult;
            if (TryParse(format, value, culture, out dResult) == false)
            {
                throw new FormatException("'" + value + "' is not a number in engineering notation.");
            }
            return dResult;
        }

        /// <summary>
        /// Reads "&lt;number&gt;", "&lt;number&gt;&lt;prefix&gt;" or "&lt;number&gt; &lt;prefix&gt;" with the number
        /// in the given culture (the current one when null). The format does not change the result.
        /// </summary>
        public bool TryParse(string format, string value, IFormatProvider culture, out double result)
        {
            result = 0;
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            int iPrefix = PREFIXES.IndexOf(value[value.Length - 1]);
            string strNumber = value;
            if (iPrefix != -1 && iPrefix != NO_PREFIX)
            {
                strNumber = value.Substring(0, value.Length - 1);
            }
            else
            {
                iPrefix = NO_PREFIX;
            }

            double dNumber;
            if (double.TryParse(strNumber, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                                NumberFormatInfo.GetInstance(culture), out dNumber) == false)
            {
                return false;
            }

            result = Scale(dNumber, iPrefix - NO_PREFIX);
            return true;
        }

        /// <summary>
        /// The absolute value expressed in the prefix, rounded to the shown decimals (a double holds
        /// no more than 15).
        /// </summary>
        private static double Mantissa(double dValue, int iPrefix, int iDecimals)
        {
            return Math.Round(Scale(Math.Abs(dValue), NO_PREFIX - iPrefix), Math.Min(iDecimals, 15), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Multiplies by 1000^iSteps, dividing by an exact power of ten for negative steps.
        /// </summary>
        private static double Scale(double dValue, int iSteps)
        {
            double dFactor = Math.Pow(1000, Math.Abs(iSteps));
            return iSteps < 0 ? dValue / dFactor : dValue * dFactor;
        }
    }
}
