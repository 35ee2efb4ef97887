/*
 * Snaps a value down onto a grid of allowed steps, and converts between numbers and
 * engineering-format strings with SI prefixes using the NationalInstruments format provider.
 * SetGranularity gets a power-of-ten multiplier from the step's formatted text. It scales both
 * value and step to integers with it, then walks down to a multiple of the step. Both
 * Format_Conversion overloads go through Fconversion, which maps the trailing prefix letter to a
 * factor.
 */
using System;
using System.Windows;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;


namespace CommonFunctions
{
    public static class UtilsShare
    {
        /// <summary>
        /// Verifica se il valore passato al metodo soddisfa la griglia di valori ammessi.
        /// https://forums.ni.com/t5/LabVIEW/Simple-programmatic-definition-of-acceptable-values-for-Gobal/m-p/3742673?profile.language=en
        /// </summary>
        /// <param name="dNewValue">valore da verificare</param>
        /// <param name="dOldValue">valore precedentemente restituito dala funzione</param>
        /// <param name="dGranularity">griglia di valori che deve soddisfare l'ultimo valore passato</param>
        public static double SetGranularity(double dNewValue, double dOldValue, double dGranularity)
        {
            // The arithmetic runs in float, and the result is that float widened to double.
            float fValue = (float)dNewValue;
            float fGranularity = (float)dGranularity ;

            // This turns the step into a whole number; a step formatted as "2.5m" gives 1E3 times
            // 10, which is 1E4.
            long lAttenuationMultiplyer = (long)Search_Multiply_Unit(dGranularity);

            long lRemainder = 0;
            lRemainder = (long)Math.Round((double)fValue * lAttenuationMultiplyer);
            // This adds one that the branches below take away again, so together they give the
            // largest grid multiple at or below the rounded scaled value.
            lRemainder++;
            
            long lDivisor = 0;
            // The scaled step is formatted with no decimals and parsed back as the integer
            // divisor, so 0.0025f times 1E4 gives 25.
            lDivisor = (long)Format_Conversion(string.Format(NationalInstruments.EngineeringFormatInfo.Default, "{0:S0}", fGranularity * lAttenuationMultiplyer));
            // A step that scales to zero would make the modulo below divide by zero, so the
            // divisor falls back to one.
            if (lDivisor == 0)
            {
                lDivisor = 1;
            }
            // For value 0.0137 and step 0.0025, 137 plus one is 138, and 138 mod 25 is 13. The
            // loop then walks down from 137 to 125, giving 0.0125.
            if (lRemainder % lDivisor != 0)
            {
                lRemainder--;
                for (; lRemainder % lDivisor != 0; lRemainder--) ;
                fValue = (float)lRemainder / (float)lAttenuationMultiplyer;
            }
            else if (lDivisor != 1)
            {
                // The scaled value was one unit below this multiple, so the grid point below it is
                // one step lower.
                fValue = (float)(lRemainder - lDivisor) / (float)lAttenuationMultiplyer;
            }
            else if (lDivisor == 1)
            {
                // With a divisor of one every integer is on the grid, so only the added one is
                // removed.
                lRemainder--;
                fValue = (float)lRemainder / (float)lAttenuationMultiplyer;
            }
            return fValue;
        }

        /// <summary>
        /// For the p, n, µ and m prefixes this returns the inverse prefix factor, times ten for
        /// each decimal digit shown; any other ending gives 1.
        /// </summary>
        private static double Search_Multiply_Unit(double dValue)
        {
            string strUnit = string.Format(NationalInstruments.EngineeringFormatInfo.Default, "{0:s1}", dValue);
            double dUnit = 1;
            switch (strUnit.Substring(strUnit.Length - 1))
            {
                case "p":
                    dUnit = 1E12;
                    break;
                case "n":
                    dUnit = 1E09;
                    break;
                case "µ":
                    dUnit = 1E06;
                    break;
                case "m":
                    dUnit = 1E03;
                    break;
                default:
                    dUnit = 1;
                    break;
            }

            int iExponent = 0;
            if (dUnit != 1)
            {
                // Replace removes every occurrence of the prefix letter, which leaves the
                // mantissa.
                string strNumber = strUnit.Replace(strUnit.Substring(strUnit.Length - 1),"");
                int iPoint = strNumber.IndexOf('.');
                if (iPoint != -1)
                {
                    string strLastDigits = strNumber.Substring(iPoint + 1);
                    // A lone zero after the point, as in "5.0m", adds no extra power of ten.
                    if (strLastDigits != "0")
                    {
                        iExponent = strLastDigits.Length;
                    }
                }
            }
            return dUnit * Math.Pow(10, iExponent);
        }

        /// <summary>
        /// This returns the factor, from 1E-12 to 1E12, of the SI prefix that the one-decimal
        /// engineering format ends with, or 1 for any other ending.
        /// </summary>
        public static double Search_Unit_Measure(double dValue)
        {
            string strUnit = string.Format(NationalInstruments.EngineeringFormatInfo.Default, "{0:s1}", dValue);
            double dUnit = 1;
            switch (strUnit.Substring(strUnit.Length - 1))
            {
                case "p":
                    dUnit = 1E-12;
                    break;
                case "n":
                    dUnit = 1E-9;
                    break;
                case "µ":
                    dUnit = 1E-6;
                    break;
                case "m":
                    dUnit = 1E-3;
                    break;
                case "k":
                    dUnit = 1E3;
                    break;
                case "M":
                    dUnit = 1E6;
                    break;
                case "G":
                    dUnit = 1E9;
                    break;
                case "T":
                    dUnit = 1E12;
                    break;
                default:
                    dUnit = 1;
                    break;
            }

            return dUnit;
        }


        /// <summary>
        /// The value makes a round trip through the given format, so it keeps only the precision
        /// that format shows.
        /// </summary>
        public static double Format_Conversion(double dValue, string strFormat)
        {
            return Fconversion(string.Format(NationalInstruments.EngineeringFormatInfo.Default, "{0:" + strFormat + "}", dValue));
        }
        public static double Format_Conversion(string strValue)
        {
            return Fconversion(strValue);
        }
        /// <summary>
        /// The trailing prefix is stripped, the rest is parsed, and the number is scaled by the
        /// prefix factor, so "2.5k" becomes 2500.
        /// </summary>
        private static double Fconversion(string strTraduzione)
        {
            double dValue = 0;
            string strValue = strTraduzione;
            string strUnitOld = "";


            double dUnitOld = 1;
            // An empty string makes Substring throw here.
            switch (strValue.Substring(strValue.Length - 1))
            {
                case "p":
                    dUnitOld = 1E-12;
                    break;
                case "n":
                    dUnitOld = 1E-9;
                    break;
                case "µ":
                    dUnitOld = 1E-6;
                    break;
                case "m":
                    dUnitOld = 1E-3;
                    break;
                case "k":
                    dUnitOld = 1E3;
                    break;
                case "M":
                    dUnitOld = 1E6;
                    break;
                case "G":
                    dUnitOld = 1E9;
                    break;
                case "T":
                    dUnitOld = 1E12;
                    break;
                default:
                    dUnitOld = 1;
                    break;
            }

            if (dUnitOld != 1)
            {
                strUnitOld = strValue.Substring(strValue.Length - 1);
                strValue = strValue.Replace(strUnitOld, "");
            }


            // TryParse uses the current culture and leaves 0 on failure, so text it cannot parse
            // returns 0.
            double.TryParse(strValue, out dValue);
            dValue = dValue * dUnitOld;
            return dValue;
        }

        /// <summary>
        /// This is set once at type initialization from the roaming application data folder plus a
        /// fixed subfolder.
        /// </summary>
        public static string m_strPathData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Contoso Labs";

    }

   

}
