/*
 * Steps a value to the next point on a 1, 2.5, 5, 7.5 per-decade scale, either up or down. Both
 * methods split the value into a signed mantissa of magnitude 1 to below 10 and a power-of-ten
 * exponent, move the mantissa by one multiple of 2.5 and rebuild the value. When the mantissa
 * would reach 10 or drop below 1, the step carries into the neighbouring decade.
 */
using System;

namespace CustomControlLibrary
{
    public static class clsCoarseIncrement
    {

        /// <summary>
        /// Function to increment a given value to the next value with "single step real number" resolution
        /// </summary>
        public static double Increment(double dStartValue)
        {
            double dApply = 0;

            // Zero is stepped as if it were 1, so Increment(0) returns 2.5.
            if (dStartValue == 0)
            {
                dStartValue = 1;
            }
            double dExponent = Math.Floor(Math.Log10(Math.Abs(dStartValue)));
            double dMantissa = dStartValue / Math.Pow(10, dExponent);

            // Infinite or NaN input gives a NaN mantissa, fails this test and returns 0.
            if (Math.Abs(dMantissa) > 0.0 && Math.Abs(dMantissa) < 10.0)
            {
                double dFactor = 0;
                // Math.Round rounds halves to even, so a mantissa of 6.25 gives factor 2 and steps
                // to 7.5, while 3 gives factor 1 and steps to 5.
                dFactor = Math.Round(dMantissa / 2.5, 0);

                if (dMantissa >= 0)
                {
                    dFactor += 1;
                    //überlauf
                    if (dFactor >= 4)
                    {
                        // Reaching 10 carries into the next decade: 7.5 steps to 10, and 10 then
                        // steps to 25.
                        dMantissa = 1;
                        dExponent += 1;
                    }
                    else
                    {
                        dMantissa = dFactor * 2.5;
                    }
                }
                else
                {
                    // For negative values, -5 steps to -2.5, -2.5 steps to -1, and -1 borrows from
                    // the decade below to give -0.75.
                    dFactor += 1;
                    //überlauf
                    if (dFactor == 0)
                    {
                        dMantissa = -1;
                    }
                    else if (dFactor == 1)
                    {
                        dMantissa = -7.5;
                        dExponent -= 1;
                    }
                    else
                    {
                        dMantissa = dFactor * 2.5;
                    }
                    // Below exponent -12 the sign flips, so a mantissa of -7.5 at exponent -13 is
                    // returned as +7.5e-13.
                    if (dExponent < -12)
                    {
                        dMantissa = -dMantissa;
                    }
                }
                dApply = dMantissa * Math.Pow(10, dExponent);
            }
            return dApply;
        }


        /// <summary>
        /// Function to decrement a given value to the next lower value with "2.5" resolution
        /// </summary>
        public static double Decrement(double dStartValue)
        {
            double dApply = 0;

            // Mirror of Increment: zero is stepped as -1 and gives -2.5, while 5 steps to 2.5, 1
            // to 0.75 and -7.5 to -10.
            if (dStartValue == 0)
            {
                dStartValue = -1;
            }
            double dExponent = Math.Floor(Math.Log10(Math.Abs(dStartValue)));
            double dMantissa = dStartValue / Math.Pow(10, dExponent);

            if (Math.Abs(dMantissa) > 0.0 && Math.Abs(dMantissa) < 10.0)
            {
                double dFactor = 0;
                dFactor = Math.Round(dMantissa / 2.5, 0);

                if (dMantissa >= 0)
                {
                    dFactor -= 1;
                    //überlauf
                    if (dFactor == 0)
                    {
                        dMantissa = 1;
                    }
                    else if (dFactor == -1)
                    {
                        dMantissa = 7.5;
                        dExponent -= 1;
                    }
                    else
                    {
                        dMantissa = dFactor * 2.5;
                    }

                    // The same sign flip below exponent -12 applies here to small positive values.
                    if (dExponent < -12)
                    {
                        dMantissa = -dMantissa;
                    }
                }
                else
                {
                    dFactor -= 1;
                    //überlauf
                    if (dFactor <= -4)
                    {
                        dMantissa = -1;
                        dExponent += 1;
                    }
                    else
                    {
                        dMantissa = dFactor * 2.5;
                    }
                }

                dApply = dMantissa * Math.Pow(10, dExponent);
            }
            return dApply;
        }
    }
}
