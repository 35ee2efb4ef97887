/*
 * Draws a check box from a square outline and a three-point check mark, exposing their colours,
 * thicknesses and size as properties. Check and UnCheck change the mark's visibility, the square's
 * thickness and the stored flag together, so the visuals and IsChecked stay in step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NationalInstruments.Controls;

namespace CustomControlLibrary
{
    public partial class CustomCheckBox : UserControl
    {
        /// <summary>
        /// Starts false and changes only through Check and UnCheck, since IsChecked has no setter.
        /// </summary>
        bool m_iChecked;
        public CustomCheckBox()
        {
            InitializeComponent();
        }
        public bool IsChecked
        {
            get { return this.m_iChecked; }
        }
        public System.Windows.Media.Brush SetStrokeInnerPath
        {
            set
            {
                rectInnerPath.Stroke = value;
            }

            get { return rectInnerPath.Stroke; }
        }

        public double SetStrokeThickenessInnerPath
        {
            set { rectInnerPath.StrokeThickness = value; }
            get { return rectInnerPath.StrokeThickness; }
        }

        public System.Windows.Media.Brush SetStrokeCheckMark
        {
            set
            {
                polyCheckMark.Stroke = value;
            }
            get { return polyCheckMark.Stroke; }
        }
        public double SetStrokeThicknessCheckMark
        {
            set { polyCheckMark.StrokeThickness = value; }
            get { return polyCheckMark.StrokeThickness; }
        }

        public double SetDimension
        {
            set
            {
                rectInnerPath.Width = value;
                rectInnerPath.Height = value;

                // The mark scales with value: for 50 its box is 60 by 70 and its points are
                // (10,30), (25,50) and (55,10), so the last point extends past the square's right
                // edge.
                polyCheckMark.Width = value + value / 5;
                polyCheckMark.Height = value + (value / 5) * 2;

                Point[] pointsCheckMark = new Point[] { new Point(value / 5, (value / 5) * 3),
                                                           new Point((value / 5) * 2  + value / 10, value),
                                                           new Point((value / 5) * 5 + value / 10 , value / 5)  };
                polyCheckMark.Points = new PointCollection(pointsCheckMark);
            }
        }

        public void Check()
        {
            // Overwrites any thickness set through SetStrokeThickenessInnerPath; UnCheck resets it
            // to 1.
            rectInnerPath.StrokeThickness = 3;
            polyCheckMark.Visibility = Visibility.Visible;
            m_iChecked = true;
        }

        public void UnCheck()
        {
            rectInnerPath.StrokeThickness = 1;
            // Hidden keeps the mark's layout space, so unchecking does not change the control's
            // size.
            polyCheckMark.Visibility = Visibility.Hidden;
            m_iChecked = false;
        }
    }
}
