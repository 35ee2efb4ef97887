using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace CommonFunctions
{
    /// <summary>
    /// Visual-tree helpers: find controls of a type under a root (the root included, depth first)
    /// and read or write their properties by name through reflection.
    /// </summary>
    public static class UtilsVisualTree
    {
        /// <summary>
        /// Reads property strProperty of the first control of type tControl under doRoot.
        /// </summary>
        public static bool GetValue(DependencyObject doRoot, Type tControl, string strProperty, out object objValue)
        {
            objValue = null;
            object objControl;
            if (GetObject(doRoot, tControl, out objControl) == false)
            {
                return false;
            }
            PropertyInfo piProperty = objControl.GetType().GetProperty(strProperty);
            if (piProperty == null)
            {
                return false;
            }
            objValue = piProperty.GetValue(objControl);
            return true;
        }

        /// <summary>
        /// Returns the first control of type tControl under doRoot.
        /// </summary>
        public static bool GetObject(DependencyObject doRoot, Type tControl, out object objControl)
        {
            objControl = null;
            if (doRoot == null)
            {
                return false;
            }
            if (tControl.IsInstanceOfType(doRoot))
            {
                objControl = doRoot;
                return true;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(doRoot); i++)
            {
                if (GetObject(VisualTreeHelper.GetChild(doRoot, i), tControl, out objControl))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets strPropertyToSet = objValue on every control of type tControl under doRoot whose
        /// property strPropertyToMatch shows as strMatch. Returns true if at least one was set.
        /// </summary>
        public static bool SetValueByNameControl(DependencyObject doRoot, Type tControl, string strPropertyToSet, string strPropertyToMatch, object objValue, string strMatch)
        {
            bool bFound = false;
            if (doRoot == null)
            {
                return false;
            }
            if (tControl.IsInstanceOfType(doRoot))
            {
                Type tRoot = doRoot.GetType();
                if (Convert.ToString(tRoot.GetProperty(strPropertyToMatch).GetValue(doRoot)) == strMatch)
                {
                    tRoot.GetProperty(strPropertyToSet).SetValue(doRoot, objValue);
                    bFound = true;
                }
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(doRoot); i++)
            {
                if (SetValueByNameControl(VisualTreeHelper.GetChild(doRoot, i), tControl, strPropertyToSet, strPropertyToMatch, objValue, strMatch))
                {
                    bFound = true;
                }
            }
            return bFound;
        }
    }
}
