namespace CustomControlLibrary
{
    /// <summary>
    /// Picks the unit-prefix characters to show, from the resolution's prefix (smallest) up to the
    /// maximum's prefix (largest).
    /// </summary>
    public class clsEnablebUnitButtons
    {
        #region DefinitionVariables
        // ASCII of the characters
        private static readonly char[] m_acMEASURE_UNIT_POSTFIX = new char[8] { 'p', 'n', 'µ', 'm', 'k', 'M', 'G', 'T' };
        // Limits of the unit
        private static readonly double PICO = 1e-12;
        private static readonly double NANO = 1e-9;
        private static readonly double MICRO = 1e-6;
        private static readonly double MILLI = 1e-3;
        private static readonly double KILO = 1e3;
        private static readonly double MEGA = 1e6;
        private static readonly double GIGA = 1e9;
        private static readonly double TERA = 1e12;

        private double m_dResolution;
        private double m_dMaxValue;

        /// <summary>
        /// Index-aligned with the prefixes p, n, µ, m, k, M, G, T; there is no slot for the plain
        /// unit, and unused slots stay a space.
        /// </summary>
        private char[] m_strMeasureUnit = new char[8] { ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ' };
        #endregion

        public clsEnablebUnitButtons(double dResolution, double MaxValue)
        {
            m_dMaxValue = MaxValue;
            m_dResolution = dResolution;
        }

        #region Public methods

        /// <summary>
        /// Function to get the unit of a value based on dResolution
        /// </summary>
        public char[] GetTextButton()
        {
            // Returns the internal array, not a copy; every call returns the same instance.
            CheckResolution();
            return m_strMeasureUnit;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Function to check the dResolution
        /// </summary>
        private void CheckResolution()
        {
            // Stays -1 when the resolution lies in [1, 1000), which has no prefix, or when it is
            // NaN.
            int iStart = -1;
            // Set the min range to pico
            if (m_dResolution < PICO)
            {
                // Resolutions below pico, including zero and negative values, start at pico.
                iStart = 0;
            }
            // Compare the dResolution with the smallest unit available (pico)
            else if (m_dResolution >= PICO && m_dResolution < NANO)
            {
                iStart = 0;
            }
            // Compare the dResolution with the next unit available (nano)
            else if (m_dResolution >= NANO && m_dResolution < MICRO)
            {
                iStart = 1;
            }
            // Compare the dResolution with the next unit available (micro)
            else if (m_dResolution >= MICRO && m_dResolution < MILLI)
            {
                iStart = 2;
            }
            // Compare the dResolution with the next unit available (milli)
            else if (m_dResolution >= MILLI && m_dResolution < 1)
            {
                iStart = 3;
            }
            // Compare the dResolution with the next unit available (kilo)
            else if (m_dResolution >= KILO && m_dResolution < MEGA)
            {
                iStart = 4;
            }
            // Compare the dResolution with the next unit available (mega)
            else if (m_dResolution >= MEGA && m_dResolution < GIGA)
            {
                iStart = 5;
            }
            // Compare the dResolution with the next unit available (giga)
            else if (m_dResolution >= GIGA && m_dResolution < TERA)
            {
                iStart = 6;
            }
            // Compare the dResolution with the next unit available (tera)
            else if (m_dResolution >= TERA)
            {
                iStart = 7;
            }
            // Use the dResolution to determine the lowest required exponent
            CheckMaxValue(iStart);
          
        }

        /// <summary>
        /// Function to check the dMaxValue
        /// </summary>
        private void CheckMaxValue(int iStart)
        {
            // If the maximum is below pico, the end equals the start.
            int iEnd = iStart;
            // ---------------------------------------
            // Check if the MAX value is greater than the biggest available unit value
            if (m_dMaxValue >= TERA)
            {
                iEnd = 7;
            }
            // Compare the dMaxValue with the next unit available (giga)
            else if (m_dMaxValue >= GIGA) 
            {
                iEnd = 6;
            }
            // Compare the dMaxValue with the next unit available (mega)
            else if (m_dMaxValue >= MEGA)
            {
                iEnd = 5;
            }
            // Compare the dMaxValue with the next unit available (kilo)
            else if (m_dMaxValue >= KILO)
            {
                iEnd = 4;
            }
            // Compare the dMaxValue with the next unit available (milli)
            else if (m_dMaxValue >= MILLI)
            {
                iEnd = 3;
            }
            // Compare the dMaxValue with the next unit available (micro)
            else if (m_dMaxValue >= MICRO)
            {
                iEnd = 2;
            }
            // Compare the dMaxValue with the next unit available (nano)
            else if (m_dMaxValue >= NANO) 
            {
                iEnd = 1;
            }
            // Compare the dMaxValue with the next unit available (pico)
            else if (m_dMaxValue >= PICO)
            {
                iEnd = 0;
            }
            // Without a start unit, only enable units when the max value reaches the thousands (kilo) or more
            if((iStart != -1 || iEnd != -1) && (iStart != -1 || iEnd > 3) && (iStart == -1 && iEnd >= 4 || iStart != -1))
            {
                // With a start index, every prefix from start to end is enabled, and none is if
                // the maximum's prefix lies below the resolution's. Without a start, the maximum
                // must reach kilo, and the prefixes from k up are enabled: resolution 1 with
                // maximum 5e6 shows k and M.
                if (iStart == -1)
                {
                    iStart = 4;
                }
                // Resolution 1e-3 with maximum 2000 enables m and k.
                for (int i = iStart; i <= iEnd; i++)
                {
                    m_strMeasureUnit[i] = m_acMEASURE_UNIT_POSTFIX[i];
                }
            } 
        }
        #endregion
    }
}
