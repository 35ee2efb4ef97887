/*
 * Holds a minimum and a maximum as two double dependency properties, so the numeric text box
 * controls can take a whole range as one bindable object while each bound stays a binding target
 * of its own.
 */
using System.Windows;


namespace zallaRen
{
    public class clsRange : DependencyObject
    {
        // clsRange attributes
        public static readonly DependencyProperty m_dpMinimumProperty;
        public double Minimum
        {
            get
            {
                return (double)GetValue(m_dpMinimumProperty);
            }
            set
            {
                SetValue(m_dpMinimumProperty, value);
            }
        }

        public static readonly DependencyProperty m_dpMaximumProperty;
        public double Maximum
        {
            get
            {
                return (double)GetValue(m_dpMaximumProperty);
            }
            set
            {
                SetValue(m_dpMaximumProperty, value);
            }
        }

        /// <summary>
        /// Registration has to finish before any instance reads or writes these fields; both bounds
        /// start at the metadata default 0.0.
        /// </summary>
        static clsRange()
        {
            FrameworkPropertyMetadata stuff = new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.Inherits);
            m_dpMinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(clsRange), stuff);
            FrameworkPropertyMetadata stuff2 = new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.Inherits);
            m_dpMaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(clsRange), stuff2);
        }



        /// <summary>
        /// Overrides the 0.0 default for Maximum, so a new range is 0 to 1 rather than 0 to 0.
        /// </summary>
        public clsRange()
        {
            // Set constructor defaults
            this.Minimum = 0.0;
            this.Maximum = 1.0;
        }

        public clsRange(double dMinimum, double dMaximum)
        {
            this.Minimum = dMinimum;
            this.Maximum = dMaximum;
        }
    }
}
