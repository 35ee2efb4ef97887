/*
 * A WPF label raises its own CLR ContentChanged event whenever its Content dependency property
 * changes. The static constructor hooks the change callback into the property metadata for this
 * type. NameContainer and AlternateFormat just store values for callers and do not affect the
 * label here.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomControlLibrary
{
    public class MyLabelChanging : Label
    {
        private bool m_bIsAlternateFormat = false;
        private string m_strNameContainer = "";

        public string NameContainer
        {
            get { return m_strNameContainer; }
            set { m_strNameContainer = value; }
        }
        public bool AlternateFormat
        {
            get { return m_bIsAlternateFormat; }
            set { m_bIsAlternateFormat = value; }
        }

        static MyLabelChanging()
        {
            // Custom dependency 
            ContentProperty.OverrideMetadata(typeof(MyLabelChanging), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnContentChanged)));
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MyLabelChanging ucThis = d as MyLabelChanging;
            // Nothing is raised when there are no subscribers.
            if (ucThis.ContentChanged != null)
            {
                // The new args carry the old and new Content for listeners.
                DependencyPropertyChangedEventArgs eventNew = new DependencyPropertyChangedEventArgs(ContentControl.ContentProperty, e.OldValue, e.NewValue);
                ucThis.ContentChanged(ucThis, eventNew);

            }
        }
        public event DependencyPropertyChangedEventHandler ContentChanged;
    }
}
