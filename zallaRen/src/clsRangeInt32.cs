/*
 * Holds an integer minimum and maximum as dependency properties, so the pair can take part in data
 * binding and property value inheritance. The two constructors only assign the bounds and check
 * nothing, so a Minimum above Maximum is stored as given.
 */
using System;
using System.Windows;

namespace zallaRen
{
    public class clsRangeInt32 : DependencyObject
    {
        #region Св-ва зависимости

        #region Св-во зависимости m_dpMinimumProperty
        /// <summary>
        /// Registered under the name "Minimum" rather than the field name, and bindings must use
        /// that name. Its default is 0 and the Inherits flag is set.
        /// </summary>
        public static readonly DependencyProperty m_dpMinimumProperty = DependencyProperty.Register("Minimum",
                                                                                                     typeof(Int32),
                                                                                                     typeof(clsRangeInt32),
                                                                                                     new FrameworkPropertyMetadata((Int32)0,
                                                                                                                                   FrameworkPropertyMetadataOptions.Inherits)
                                                                                                    );
        public Int32 Minimum
        {
            get
            {
                return ((Int32)GetValue(m_dpMinimumProperty));
            }
            set
            {
                SetValue(m_dpMinimumProperty, value);
            }
        }

        #endregion
        #region Св-во зависимости m_dpMaximumProperty        
        /// <summary>
        /// Same registration as Minimum, under the name "Maximum", with default 0 and inheritable.
        /// No coercion ties it to Minimum.
        /// </summary>
        public static readonly DependencyProperty m_dpMaximumProperty = DependencyProperty.Register("Maximum",
                                                                                                     typeof(Int32),
                                                                                                     typeof(clsRangeInt32),
                                                                                                     new FrameworkPropertyMetadata((Int32)0,
                                                                                                                                   FrameworkPropertyMetadataOptions.Inherits)
                                                                                                    );
        public Int32 Maximum
        {
            get
            {
                return ((Int32)GetValue(m_dpMaximumProperty));
            }
            set
            {
                SetValue(m_dpMaximumProperty, value);
            }
        }
     
        #endregion

        #endregion


        /// <summary>
        /// Sets the range to 0..1 instead of leaving both bounds at their registered default of 0.
        /// </summary>
        public clsRangeInt32()
        {
            Minimum = 0;
            Maximum = 1;
        }

        /// <summary>
        /// Stores both bounds in the given order with no validation; for example, (5, 2) yields
        /// Minimum 5 and Maximum 2.
        /// </summary>
        public clsRangeInt32(Int32 i32Minimum, Int32 i32Maximum)
        {
            Minimum = i32Minimum;
            Maximum = i32Maximum;
        }


    }
}
