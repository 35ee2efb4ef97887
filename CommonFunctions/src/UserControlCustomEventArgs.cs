using System;
using System.Windows;

namespace CommonFunctions
{
    /// <summary>
    /// Payload of the bubbling ChangeCustom events of the CustomControlLibrary controls. Each
    /// raiser fills only the members its constructor takes; the others keep their defaults.
    /// </summary>
    public class UserControlCustomEventArgs : RoutedEventArgs
    {
        private string[] m_strVectorName;
        private string m_strNameControl;
        private RoutedEventArgs m_reaEvent;
        private object m_objUCObject;
        private DependencyObject m_doUCParent;
        private double m_dValue;
        private string m_strMode;

        /// <summary>
        /// {mode, file path} from ExplorerFile and UploadPanel.
        /// </summary>
        public string[] VectorName
        {
            get { return m_strVectorName; }
        }

        public string NameControl
        {
            get { return m_strNameControl; }
        }

        /// <summary>
        /// The mouse or stylus event that made IconButton raise this one.
        /// </summary>
        public RoutedEventArgs REAEvent
        {
            get { return m_reaEvent; }
        }

        public object UCObject
        {
            get { return m_objUCObject; }
        }

        public DependencyObject UCParent
        {
            get { return m_doUCParent; }
        }

        /// <summary>
        /// Value and mode ("Open", "Close", "AssignValue", "BeepButton") sent by PopupKeyboard.
        /// </summary>
        public double Value
        {
            get { return m_dValue; }
        }

        public string Mode
        {
            get { return m_strMode; }
        }

        public UserControlCustomEventArgs(RoutedEvent routedEvent, string[] strVectorName, DependencyObject source) : base(routedEvent, source)
        {
            m_strVectorName = strVectorName;
        }

        public UserControlCustomEventArgs(RoutedEvent routedEvent, object objUCObject, DependencyObject doUCParent, string strNameControl) : base(routedEvent)
        {
            m_objUCObject = objUCObject;
            m_doUCParent = doUCParent;
            m_strNameControl = strNameControl;
        }

        public UserControlCustomEventArgs(RoutedEvent routedEvent, object objUCObject, DependencyObject doUCParent) : base(routedEvent)
        {
            m_objUCObject = objUCObject;
            m_doUCParent = doUCParent;
        }

        public UserControlCustomEventArgs(RoutedEvent routedEvent, object objUCObject) : base(routedEvent)
        {
            m_objUCObject = objUCObject;
        }

        public UserControlCustomEventArgs(RoutedEvent routedEvent, string strNameControl, RoutedEventArgs reaEvent) : base(routedEvent)
        {
            m_strNameControl = strNameControl;
            m_reaEvent = reaEvent;
        }

        public UserControlCustomEventArgs(RoutedEvent routedEvent, string strNameControl) : base(routedEvent)
        {
            m_strNameControl = strNameControl;
        }

        public UserControlCustomEventArgs(RoutedEvent routedEvent, double dValue, string strMode) : base(routedEvent)
        {
            m_dValue = dValue;
            m_strMode = strMode;
        }
    }
}
