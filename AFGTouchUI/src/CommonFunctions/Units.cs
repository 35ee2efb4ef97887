/*
 * Two WPF value converters: one maps a bool to Visibility and back, and the other inverts bools in
 * both directions.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CommonFunctions
{

    public class clsBool2VisibilityConverter : IValueConverter
    {

        /// <summary>
        /// Returns Visible only for a true bool when the binding target is Visibility; false, null,
        /// non-bool values or any other target type give Hidden, which keeps the element's layout
        /// space.
        /// </summary>
        public object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility returnValue = Visibility.Hidden;

            if (value != null)
            {
                var retVal = value as bool?;
                if (retVal != null && targetType.FullName == "System.Windows.Visibility" && (bool)retVal.Value)
                {
                    returnValue = Visibility.Visible;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Only Visible with a Boolean target gives true; Hidden, Collapsed, null or any other
        /// target type give false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            bool returnValue = false;

            if (value != null)
            {
                var retVal = value as Visibility?;
                if (retVal != null && targetType.FullName == "System.Boolean" && retVal == Visibility.Visible)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

    }
    
    public class clsBoolConverter : IValueConverter
    {

        /// <summary>
        /// Non-bool values pass through unchanged both ways, so Convert and ConvertBack undo each
        /// other.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                return !(bool)value;
            }
            return value;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                return !(bool)value;
            }
            return value;

        }
    }

}
