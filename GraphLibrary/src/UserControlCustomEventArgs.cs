/*
 * Event data for ChangeCustom: it carries the drawable width and height of the graph, so handlers
 * can scale their points to fit.
 */
using System.Windows;

namespace GraphLibrary
{
    public class UserControlCustomEventArgs : RoutedEventArgs
    {
        private double m_MaxVerticalPoints;

        public double MaxVerticalPoints
        {
            get{ return m_MaxVerticalPoints; }
            set{ m_MaxVerticalPoints = value; }
        }   
            

        private double m_MaxHorizontalPoints;

        public double MaxHorizontalPoints
        {
            get { return m_MaxHorizontalPoints; }
            set { m_MaxHorizontalPoints = value; }
        }

        /// <summary>
        /// Leaves RoutedEvent unset, and WPF's RaiseEvent rejects arguments without one, so it must
        /// be assigned before raising.
        /// </summary>
        public UserControlCustomEventArgs(double MaxHPoints, double MaxVPoints): base()
        {
            m_MaxHorizontalPoints = MaxHPoints;
            m_MaxVerticalPoints = MaxVPoints;
        }

        public UserControlCustomEventArgs(RoutedEvent routedEvent, double MaxHPoints, double MaxVPoints) : base(routedEvent)
        {
            m_MaxHorizontalPoints = MaxHPoints;
            m_MaxVerticalPoints = MaxVPoints;
        }

        /// <summary>
        /// Also fixes the source reported to handlers, instead of letting RaiseEvent set it to the
        /// raising element.
        /// </summary>
        public UserControlCustomEventArgs(RoutedEvent routedEvent, object source, double MaxHPoints, double MaxVPoints) : base(routedEvent, source)
        {
            m_MaxHorizontalPoints = MaxHPoints;
            m_MaxVerticalPoints = MaxVPoints;
        }
    }
}
