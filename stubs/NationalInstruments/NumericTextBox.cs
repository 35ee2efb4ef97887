// Stand-in for the numeric text boxes of National Instruments Measurement Studio WPF
// (NationalInstruments.Controls.NumericTextBoxDouble and NumericTextBoxInt32), written from what
// this program calls: a plain WPF box whose inner TextBox shows the value through ValueFormatter.
using System;
using System.Globalization;
using System.Numerics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// A box holding one number inside Range. The inner TextBox shows it through ValueFormatter;
    /// Enter or leaving the box parses an edited text back (an unparsable text is restored). Up and
    /// Down step by Interval when InteractionMode has ArrowKeys. Every change, typed or set through
    /// Value, is clamped to Range, raises ValueChanging (its handlers may change NewValue or
    /// cancel), is committed and raises ValueChanged.
    /// </summary>
    public abstract class NumericTextBox<T> : UserControl where T : struct, INumber<T>
    {
        private readonly TextBox m_txtValue = new TextBox();
        private T m_value;
        /// <summary>
        /// The text last shown: leaving the box without editing it keeps the value, which its
        /// rounded text would not give back exactly.
        /// </summary>
        private string m_strShownText;
        private T m_interval = T.One;
        private Range<T> m_range;
        private ValueFormatter m_valueFormatter;
        private NumericTextBoxInteractionModes m_interactionMode = NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.ButtonClicks |
                                                                   NumericTextBoxInteractionModes.ScrollWheel | NumericTextBoxInteractionModes.TextInput;

        public event EventHandler<ValueChangedEventArgs<T>> ValueChanged;
        public event EventHandler<ValueChangingEventArgs<T>> ValueChanging;

        protected NumericTextBox(Range<T> range)
        {
            m_range = range;
            BorderThickness = new Thickness(1);
            // The frame and background are this control's; the inner box only carries the text.
            m_txtValue.Background = Brushes.Transparent;
            m_txtValue.BorderThickness = new Thickness(0);
            m_txtValue.SetBinding(TextBox.ForegroundProperty, new Binding("Foreground") { Source = this });
            m_txtValue.PreviewKeyDown += new KeyEventHandler(m_txtValue_PreviewKeyDown);
            m_txtValue.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(m_txtValue_LostKeyboardFocus);
            Content = m_txtValue;
            ShowValue();
        }

        public T Value
        {
            get { return m_value; }
            set { ChangeValue(value); }
        }

        public T Interval
        {
            get { return m_interval; }
            set { m_interval = value; }
        }

        /// <summary>
        /// A new range leaves Value as it is (its callers clamp it themselves, through Value); the
        /// text shows it clamped, as CoercedValue. So no change is raised here, and the text is
        /// never a value outside the range that was not typed.
        /// </summary>
        public Range<T> Range
        {
            get { return m_range; }
            set
            {
                m_range = value;
                ShowValue();
            }
        }

        public ValueFormatter ValueFormatter
        {
            get { return m_valueFormatter; }
            set
            {
                m_valueFormatter = value;
                ShowValue();
            }
        }

        public NumericTextBoxInteractionModes InteractionMode
        {
            get { return m_interactionMode; }
            set
            {
                m_interactionMode = value;
                m_txtValue.IsReadOnly = (value & NumericTextBoxInteractionModes.TextInput) == NumericTextBoxInteractionModes.None;
            }
        }

        /// <summary>
        /// The value clamped to the current Range.
        /// </summary>
        public T CoercedValue
        {
            get { return Coerce(m_value); }
        }

        public NumericCoercionMode CoercionMode { get; set; }

        public bool AllowUndefinedValues { get; set; }

        private T Coerce(T value)
        {
            if (value < m_range.Minimum)
            {
                return m_range.Minimum;
            }
            if (value > m_range.Maximum)
            {
                return m_range.Maximum;
            }
            return value;
        }

        private void ChangeValue(T newValue)
        {
            T coerced = Coerce(newValue);
            if (coerced != m_value)
            {
                ValueChangingEventArgs<T> eChanging = new ValueChangingEventArgs<T>(m_value, coerced);
                // The text still holds what was typed while the handlers run.
                if (ValueChanging != null)
                {
                    ValueChanging(this, eChanging);
                }
                if (eChanging.Cancel == false)
                {
                    m_value = Coerce(eChanging.NewValue);
                    ShowValue();
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, new ValueChangedEventArgs<T>(m_value, PropertyChangeSource.Property));
                    }
                    return;
                }
            }
            ShowValue();
        }

        private void ShowValue()
        {
            string strText = m_valueFormatter != null ? m_valueFormatter.FormatValue(CoercedValue, new ValuePresenterArgs())
                                                      : CoercedValue.ToString(null, CultureInfo.CurrentCulture);
            m_strShownText = strText;
            // An unchanged text keeps the caret where it is.
            if (m_txtValue.Text != strText)
            {
                m_txtValue.Text = strText;
            }
        }

        private void CommitText()
        {
            if (m_txtValue.Text == m_strShownText)
            {
                return;
            }
            T parsed;
            bool bParsed = m_valueFormatter != null ? m_valueFormatter.TryParse(m_txtValue.Text, new ValuePresenterArgs(), out parsed)
                                                    : T.TryParse(m_txtValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed);
            if (bParsed)
            {
                ChangeValue(parsed);
            }
            else
            {
                ShowValue();
            }
        }

        private void m_txtValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommitText();
            }
            else if ((e.Key == Key.Up || e.Key == Key.Down) &&
                     (m_interactionMode & NumericTextBoxInteractionModes.ArrowKeys) == NumericTextBoxInteractionModes.ArrowKeys)
            {
                ChangeValue(e.Key == Key.Up ? m_value + m_interval : m_value - m_interval);
                e.Handled = true;
            }
        }

        private void m_txtValue_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            CommitText();
        }
    }

    public class NumericTextBoxDouble : NumericTextBox<double>
    {
        public NumericTextBoxDouble()
            : base(new Range<double>(double.NegativeInfinity, double.PositiveInfinity))
        {
        }
    }

    public class NumericTextBoxInt32 : NumericTextBox<int>
    {
        public NumericTextBoxInt32()
            : base(new Range<int>(int.MinValue, int.MaxValue))
        {
        }
    }
}
