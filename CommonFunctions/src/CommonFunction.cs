using System;
using NationalInstruments;

namespace CommonFunctions
{
    public static class CommonFunction
    {
        /// <summary>
        /// Text of a step value in engineering notation with its SI prefix, as PopupKeyboard shows
        /// it in its "Δ Fine = " and "Δ COARSE = " labels (0.0025 gives "2.500 m").
        /// </summary>
        public static string ConvertNumericValueToStringFormat(double dValue)
        {
            return String.Format(EngineeringFormatInfo.Default, "{0:S3}", dValue);
        }
    }
}
