using NationalInstruments.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using System.Windows.Media;
using Microsoft.Windows.Themes;
using Microsoft.Win32;
using CommonFunctions;
using NationalInstruments;
using FPMap;
using zallaRen;

namespace CustomControlLibrary
{
    public partial class ucHighlightTextBoxDoubleWPF : UserControl
    {
        /// <summary>
        /// Delegate represents the method to be invoked when the event is raised.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void UserControlCustomEventHandler(object sender, UserControlCustomEventArgs e);

        private clsEnablebUnitButtons objEnabledUnitButtons = null;

        private static readonly char[] astrMEASURE_UNIT_POSTFIX = { 'p', 'n', 'µ', 'm', 'k', 'M', 'G', 'T' };

        private static readonly double PICO = Math.Pow(10, -12);
        private static readonly double NANO = Math.Pow(10, -9);
        private static readonly double MICRO = Math.Pow(10, -6);
        private static readonly double MILLI = Math.Pow(10, -3);
        private static readonly double KILO = Math.Pow(10, 3);
        private static readonly double MEGA = Math.Pow(10, 6);
        private static readonly double GIGA = Math.Pow(10, 9);
        private static readonly double TERA = Math.Pow(10, 12);

        private static readonly double[] adMEASURE_UNIT_FACTOR = { PICO, NANO, MICRO, MILLI, KILO, MEGA, GIGA, TERA };

        private const int m_iTotalButtonMeasure = 8; // p, n, µ, m, k, M, G, T

        // maximum span of decades that can be displayed
        private const double NOT_POSSIBLE_TO_DISPLAY = 12;

        private char[] m_strMeasureUnit = { ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ' };

        private int m_iExpFormat; // dimension in base 10 of the value format
                                  // the value format refers only to digit after the point, so if you want to common use that value
                                  // you need to consider also the value itself for managing the prefix.

        private char[] m_strBothUnit = { 'p', 'n', 'µ', 'm' };

        private double m_dDefaultValue = 0.0;

        /// <summary>
        /// Registered under the name of the mouse event but owned by this class. It serves only as
        /// the RoutedEvent of the synthetic click in ForceFocus.
        /// </summary>
        public static readonly RoutedEvent ClickButtonUpForced =
            EventManager.RegisterRoutedEvent(
            "PreviewMouseLeftButtonUp", RoutingStrategy.Bubble,
            typeof(UserControlCustomEventHandler), typeof(ucHighlightTextBoxDoubleWPF));

        public static readonly RoutedEvent ChangeCustomEvent =
            EventManager.RegisterRoutedEvent(
            "ChangeCustom", RoutingStrategy.Bubble,
            typeof(UserControlCustomEventHandler), typeof(ucHighlightTextBoxDoubleWPF));

        private int m_iIndexButton = -1;

        /// <summary>
        /// Replaced in UserControl_Loaded by the inner text box of the numeric control; until then,
        /// reads go to this detached box.
        /// </summary>
        private TextBox m_objTextBox = new TextBox();

        private string m_strFormat = "s2";
        private string m_strNameLabelAssociated = "";
        private string m_strContentLabelAssociated = "";
        private string m_strActualUnitMeasure = " ";

        private Brush m_brushTxtDoubleBackground = (Brush)(new BrushConverter()).ConvertFromString("#ECF0F1");
        private Brush m_brushTxtDoubleBorder = Brushes.Gray;
        private Brush m_brushTxtDoubleForeground = Brushes.Black;

        private double m_dLimitButtonLocation;

        private bool m_bFirstClick = true;
        private bool m_bStateOnScreenKeyboard = true;

        private NumericTextBoxInteractionModes m_Imode;

        private System.Windows.Threading.DispatcherTimer m_dispatcherTimerKnob = new System.Windows.Threading.DispatcherTimer();
        private int m_iIntervalTimer = 200;

        private bool m_fGranularity = false;

        private string strTextPrec = "";

        private int iNewStart = -1;

        /// <summary>
        /// This thread is never started, so IsAlive is false and the first timer tick creates the
        /// real worker.
        /// </summary>
        private System.Threading.Thread m_threadKnob = new System.Threading.Thread(FakeThreadInit);

        MouseButtonEventArgs eventMouseForcedClick = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);

        public event EventHandler<ValueChangedEventArgs<double>> ValueChanged;

        public event EventHandler<ValueChangingEventArgs<double>> ValueChanging;

        private bool m_bOpenKeyboard = false;

        private bool m_bForward = true;

        private double m_dIncrement = 0;

        private bool m_bJumpPointLeftRight = true;

        private bool m_bFromInterval = false;

        private bool m_bChangingWithoutKeyboard = false;

        private int m_iSelectionStartPrec = 0;

        private bool m_bExceedRange = false;

        private double m_dInsertedValue = 0.0;

        private double m_dTimeValue = 0.0;

        // number of characters before to change interactively the text
        int iPrecLengthText = 0;
        // Previous cursor position
        int iOldStart = 0;
        // Index of point in the textbox value before to roll knob or inserting a value and roll
        int iIndexOldPoint = 0;
        // Measure unit in the textbox before to roll knob or inserting a value and roll
        int iUnitBefore = 0;
        // Index of point in the textbox value after to roll knob or a value adjusted and roll
        int iIndexPoint = 0;
        // Measure unit in the textbox after to roll knob or a value adjusted and roll
        int iUnitAfter = 0;
        // Flag which indicate the insertion of another measure unit:
        // True if the number of characters after having rolling knob or 
        // having adjusted the value is higher or equal tha before
        // False, if the number of characters before is higher than the new's        
        bool bUnit = false;

        #region Constructors
        public ucHighlightTextBoxDoubleWPF()
        {
            InitializeComponent();
            // KnobScroll and the Interval setter cast ValueFormatter to
            // clsEngineeringValueFormatter. A formatter of another type set through ValueFormatter
            // makes those casts throw InvalidCastException.
            m_numericTextBoxDouble.ValueFormatter = new clsEngineeringValueFormatter("S0");

            #region Spin setting

            // The synthetic click used by ForceFocus has this control as Source, which
            // TextboxClicked requires before notifying the parent.
            eventMouseForcedClick.RoutedEvent = ucHighlightTextBoxDoubleWPF.ClickButtonUpForced;
            eventMouseForcedClick.Source = this;

            // Replaces the timer created at the field, so only this instance has the Tick handler.
            m_dispatcherTimerKnob = new DispatcherTimer();
            m_dispatcherTimerKnob.Tick += new EventHandler(M_dispatcherTimerKnob_Tick);
            m_dispatcherTimerKnob.Interval = new TimeSpan(0, 0, 0, 0, m_iIntervalTimer);
            m_dispatcherTimerKnob.Stop();

            #endregion Spin setting

        }

        /// <summary>
        /// Empty start method for the initial knob thread
        /// </summary>
        private static void FakeThreadInit()
        {
        }

        /// <summary>
        /// The tick stops the timer, so it runs once per timer start. Knob steps that arrive within
        /// the 200 ms interval only add to m_dTimeValue in KnobScroll and are applied here
        /// together. Three right turns at a step of 0.01 inside one interval give a single change
        /// of 0.03.
        /// </summary>
        private void M_dispatcherTimerKnob_Tick(object sender, EventArgs e)
        {
            // A new worker is created only when the previous one has finished, so at most one
            // pending apply exists at a time.
            if (!m_threadKnob.IsAlive)
            {
                m_threadKnob = new Thread(new ThreadStart(this.WorkThreadFunction));
                m_threadKnob.Start(); //and while is started, will perfom when thread is started
            }

            m_dispatcherTimerKnob.Stop();
        }

        /// <summary>
        /// This runs on the worker thread but does all its work through Dispatcher.Invoke, because
        /// the text box and Value belong to the UI thread. The order is fixed. First it records the
        /// text, cursor, separator and prefix. Then it sets Value. Then it places the cursor by
        /// comparing the new text with the recorded one.
        /// </summary>
        public void WorkThreadFunction()
        {
            try
            {
                //work done here  
                this.Dispatcher.Invoke((Action)(() =>
                {
                    if (m_bForward)
                    {
                        // increment
                        DigitIncrementAcquireDataSelection();
                    }
                    else
                    {
                        // decrement
                        DigitDecrementAcquireDataSelection();
                    }

                    // the value changing is due by digit rolling
                    m_bChangingWithoutKeyboard = true;
                    // Setting Value rounds through AdaptableConversionFormatToResolution and
                    // overwrites m_dTimeValue with the rounded result, so the next knob step
                    // starts from the displayed value.
                    Value = m_dTimeValue;

                    if (m_bForward)
                    {
                        // increment
                        DigitIncrementChangeSelection();
                    }
                    else
                    {
                        // decrement
                        DigitDecrementChangeSelection();
                    }
                }));
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }
        #endregion Constructors

        public event RoutedEventHandler ChangeCustom
        {
            add { this.AddHandler(ChangeCustomEvent, value); }
            remove { this.RemoveHandler(ChangeCustomEvent, value); }
        }

        /// <summary>
        /// Raises the new info custom event.
        /// </summary>
        /// <param name="UCparent">The usercontrol source of the event</param>
        /// <param name="strTouchEntry">The label name associated to the textbox if any, otherwise empty</param>
        private void RaiseNewInfoCustomEvent(DependencyObject UCparent, string strTouchEntry)
        {
            // Create a Dispatcher routed event to trigger textchanging
            UserControlCustomEventArgs newEventArgs = new UserControlCustomEventArgs(ucHighlightTextBoxDoubleWPF.ChangeCustomEvent, this, UCparent, strTouchEntry);
            // Dispatcher thread raises the routed event
            this.RaiseEvent(newEventArgs);
        }                

        private void GetLimitButtonLocation()
        {
            object objLimitHorizontalPosition;

            // Reads the ActualWidth of a ListBoxChrome inside the numeric control.
            // m_dLimitButtonLocation keeps its previous value when none is found or the width is
            // not a double.
            if (UtilsVisualTree.GetValue(m_numericTextBoxDouble, typeof(ListBoxChrome), "ActualWidth", out objLimitHorizontalPosition) == true)
            {
                if (objLimitHorizontalPosition is double)
                {
                    m_dLimitButtonLocation = (double)objLimitHorizontalPosition;
                }
            }
        }

        #region ValueChanging_ValueChanged
        /// <summary>
        /// Runs the ValueChanging and ValueChanged handlers by hand with the given values. The
        /// inner control's subscriptions are removed first, so setting Value does not run the
        /// handlers a second time.
        /// </summary>
        private void ManageEventChange(double dOldValue, double dNewValue)
        {
            m_numericTextBoxDouble.ValueChanging -= new EventHandler<ValueChangingEventArgs<double>>(m_numericTextBoxDouble_ValueChanging);
            /*This is done in order to manage the rounding of the value, using the generation of the events stated. The aims are avoiding a wrong calculation and create a wrong value whereby the user has inserted*/
            m_numericTextBoxDouble.ValueChanged -= new EventHandler<ValueChangedEventArgs<double>>(m_numericTextBoxDouble_ValueChanged);


            ValueChangingEventArgs<double> e = new ValueChangingEventArgs<double>(dOldValue, dNewValue);
            m_numericTextBoxDouble_ValueChanging(m_numericTextBoxDouble, e);

            // A subscriber can cancel through e.Cancel; Value is then not assigned here.
            if (e.Cancel == false)
            {
                this.Value = 0.0; //it is for avoiding a loop with ValueChanging (ValueChanged too) and ValueChanged: this query to 0.0 is for that but it isn't used
                Value = dNewValue;
                ValueChangedEventArgs<double> eChanged = new ValueChangedEventArgs<double>(m_numericTextBoxDouble.Value, PropertyChangeSource.Property);
                // Passes the control's value after rounding and clamping, not dNewValue.
                m_numericTextBoxDouble_ValueChanged(m_numericTextBoxDouble, eChanged);
            }

            // The handlers must be re-attached on every path. Returning early between the detach
            // and this point would leave them removed.
            m_numericTextBoxDouble.ValueChanging += new EventHandler<ValueChangingEventArgs<double>>(m_numericTextBoxDouble_ValueChanging);
            m_numericTextBoxDouble.ValueChanged += new EventHandler<ValueChangedEventArgs<double>>(m_numericTextBoxDouble_ValueChanged);
        }
        #endregion ValueChanging_ValueChanged

        #region event

        #region ValueChanged
        /// <summary>
        /// This event raising depends on: external call to Value property or value changing by the user through the interactive insertion
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_numericTextBoxDouble_ValueChanged(object sender, ValueChangedEventArgs<double> e)
        {
            if (ValueChanged != null)
            {
                ValueChanged.Invoke(sender, e);
            }

            // Only marked changes reach the parent, as "UpdateGraph_" plus ContentLabelAssociated.
            // They are marked in ValueChanging, by the knob or by the sign toggle.
            if (m_bChangingWithoutKeyboard == true)
            {
                TextboxClicked(this, "UpdateGraph_" + m_strContentLabelAssociated);
            }

            // The flag is reset on every change, so each mark covers one value change only.
            m_bChangingWithoutKeyboard = false;
        }        
        #endregion ValueChanged

        #region ValueChanging
        /// <summary>
        /// This event raising depends on: external call to CoercedValue property or value changing by the user through the interactive insertion
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_numericTextBoxDouble_ValueChanging(object sender, ValueChangingEventArgs<double> e)
        {
            // Kept to detect a ValueChanging subscriber that changes Interval while the event
            // runs.
            double dIntervalPrec = this.Interval;

            double newValue = e.NewValue;

            m_dInsertedValue = 0;

            // Refreshes the prefixes, m_strFormat and m_iExpFormat before rounding, because
            // AdaptableConversionFormatToResolution reads them.
            SetUnitMeasureVector(e.NewValue);

            // check for Range
            if (ConvertTextBoxToDouble(m_objTextBox.Text, out m_dInsertedValue) == true)
            {
                // The inner control has already clamped the new value to the range. If the value
                // equals a bound while the typed text parses beyond that bound, the entry was out
                // of range. The typed number stays in m_dInsertedValue for GetInsertedValue, and
                // the parent is told through ChangeCustom.
                if ((m_numericTextBoxDouble.Range.Maximum == newValue && m_dInsertedValue > newValue) ||
                   (m_numericTextBoxDouble.Range.Minimum == newValue && m_dInsertedValue < newValue))
                {
                    e.NewValue = this.AdaptableConversionFormatToResolution(newValue);
                    m_bExceedRange = true;
                    TextboxClicked(this, "");
                }
                else
                {
                    e.NewValue = this.AdaptableConversionFormatToResolution(newValue);
                }
            }
            else
            {
                e.NewValue = this.AdaptableConversionFormatToResolution(newValue);
            }

            // Changes that come neither from the on-screen keyboard nor from the Interval setter
            // are marked, so ValueChanged sends the "UpdateGraph_" notification.
            if (m_bOpenKeyboard == false && m_bFromInterval == false)
            {
                m_bChangingWithoutKeyboard = true;
            }

            if (m_fGranularity == true)
            {
                e.NewValue = UtilsShare.SetGranularity(e.NewValue, m_numericTextBoxDouble.Value, this.Interval);
            }

            // below is raising the event
            if (ValueChanging != null)
            {
                ValueChanging.Invoke(sender, e);
            }

            // When a subscriber changed Interval, granularity is applied again from the unrounded
            // newValue, so the result follows the new interval.
            if (dIntervalPrec != this.Interval && m_fGranularity == true)
            {
                e.NewValue = UtilsShare.SetGranularity(newValue, m_numericTextBoxDouble.Value, this.Interval);
            }
        }
        #endregion ValueChanging

        #region ConstructorUserControl
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RectCover.Visibility = Visibility.Visible;
            // Assigning Interval to itself runs the setter. The setter rounds the interval to the
            // display format and fills the prefix table before the first value change.
            this.Interval = m_numericTextBoxDouble.Interval;

            // Set colors for numbox
            m_numericTextBoxDouble.Background = m_brushTxtDoubleBackground;
            m_numericTextBoxDouble.BorderBrush = m_brushTxtDoubleBorder;
            m_numericTextBoxDouble.Foreground = m_brushTxtDoubleForeground;

            m_numericTextBoxDouble.Opacity = 1;

            GetLimitButtonLocation();

            object objHeight;
            if (UtilsVisualTree.GetObject(m_numericTextBoxDouble, typeof(TextBox), out objHeight) == true)
            {
                if (objHeight is TextBox)
                {
                    m_objTextBox = objHeight as TextBox;
                    // Filters typed characters so the text always stays parseable.
                    m_objTextBox.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.m_txtValue_PreviewTextInput);
                }
            }
        }
        #endregion ConstructorUserControl

        #endregion event

        #region Digit decrement
        private void DigitDecrement()
        {            
            m_bForward = false;
            KnobScroll();
        }

        /// <summary>
        /// Records the text, cursor, separator and prefix before the knob step.
        /// DigitDecrementChangeSelection compares them with the text after the step.
        /// </summary>
        private void DigitDecrementAcquireDataSelection()
        {
            iPrecLengthText = m_objTextBox.Text.Length;
            strTextPrec = m_objTextBox.Text;
            iOldStart = m_objTextBox.SelectionStart;
            iIndexOldPoint = m_objTextBox.Text.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            iNewStart = -1;
            iUnitBefore = SearchUnitMeasure(m_objTextBox.Text);

            // old cursor between decimal point and following value
            if (iIndexOldPoint != -1 && iOldStart > iIndexOldPoint)
            {
                // Within the first three fraction places, iNewStart is the offset past the
                // separator, from 0 to 2. Beyond them it is the cursor position less one for the
                // separator. It is used only when the text got shorter with a different prefix, or
                // when a prefix appeared.
                if (iOldStart >= iIndexOldPoint + 1 && iOldStart <= iIndexOldPoint + 3)
                {
                    iNewStart = iOldStart - (iIndexOldPoint + 1);
                    return;
                }
                else if (iOldStart > iIndexOldPoint + 3)
                {
                    iNewStart = iOldStart - 1;
                }
            }
        }
        private void DigitDecrementChangeSelection()
        {
            iIndexPoint = m_objTextBox.Text.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            iUnitAfter = SearchUnitMeasure(m_objTextBox.Text);

            bUnit = false;

            // Here bUnit means that the text became shorter.
            if (iPrecLengthText > m_objTextBox.Text.Length &&
                iPrecLengthText - m_objTextBox.Text.Length >= 0)
            {
                bUnit = true;
            }

            if (bUnit == true && iNewStart != -1 &&
                iUnitBefore != iUnitAfter)
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iNewStart;
            }
            // old selection before value index point and mine decreasing value, when value changes
            else if (bUnit == true && iOldStart < iIndexOldPoint)
            {
                // With the cursor left of the separator, one character fewer moves it one place
                // left. At index 0 it stays there and is reselected.
                if (iOldStart > 0)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = iOldStart - 1;
                }
                else if (iOldStart == 0)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = 0;
                    TextSelected();
                }

            }
            // old cursor position before the index point and mine decrease by one unit of measure, value selection updates
            else if (bUnit == true && iUnitBefore == iUnitAfter)
            {
                if (iOldStart > 0)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = iOldStart - 1;
                }
                else if (iOldStart == 0)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = 0;
                    TextSelected();
                }
            }
            // create a number and trespass negative value
            else if (bUnit == false && iNewStart != -1 && iUnitBefore == -1 && iUnitAfter != -1)
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iNewStart;
            }
            // changing negative sign with same number digits after change (no new number inserted)
            else if (m_objTextBox.Text.Length > iPrecLengthText &&
                    strTextPrec.Contains("-") && m_objTextBox.Text.Contains("-"))
            {
                if (m_iSelectionStartPrec + 1 < m_objTextBox.Text.Length)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = m_iSelectionStartPrec + 1;
                }
                TextSelected();
            }
            // delete all digit and take the first one after value changes
            else if (m_objTextBox.Text.Length == 1 ||
                (m_objTextBox.Text.Length == 3 && this.SearchUnitMeasure(m_objTextBox.Text) != -1))
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = 0;
                TextSelected();
            }
            // removing unit measure, without changing integer part, changing the value of a number after entering a negative sign
            else if (bUnit == false && iNewStart == -1 && iUnitBefore != -1 && iUnitAfter == -1 &&
                    iIndexOldPoint == -1 && iIndexPoint != -1 &&
                    strTextPrec.Contains("-") && m_objTextBox.Text.Contains("-"))
            {
                if (m_iSelectionStartPrec + 2 < m_objTextBox.Text.Length)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = m_iSelectionStartPrec + 2;
                }
            }
            else
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec;
            }

            // One character stays selected so the changed digit is highlighted; an empty text gets
            // no selection.
            if (m_objTextBox.Text.Length > 0)
            {
                m_objTextBox.SelectionLength = 1;
            }
            m_objTextBox.Focus();
        }        
        #endregion Digit decrement
        #region Digit increment
        private void DigitIncrement()
        {
            m_bForward = true;
            KnobScroll();
        }

        private void DigitIncrementAcquireDataSelection()
        {
            iPrecLengthText = m_objTextBox.Text.Length;
            // Previous text just before knob rolling
            strTextPrec = m_objTextBox.Text;
            iOldStart = m_objTextBox.SelectionStart;
            iIndexOldPoint = m_objTextBox.Text.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            iUnitBefore = SearchUnitMeasure(m_objTextBox.Text);
        }
        private void DigitIncrementChangeSelection()
        {
            iIndexPoint = m_objTextBox.Text.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            // On increment, iNewStart is computed after the step; on decrement it is set before
            // the step.
            iNewStart = -1;

            // old cursor positioned at left side of mine separator and new law has moved, generating a decimal number
            if (iIndexPoint != -1 && iIndexOldPoint != -1 &&
                iIndexPoint - iOldStart <= 0 && iIndexOldPoint - iOldStart > 0)
            {                
                // When the separator moved to the cursor's position or before it, the cursor goes
                // past the new separator at its old offset.
                iNewStart = iIndexPoint + 1 + iOldStart;
            }

            iUnitAfter = SearchUnitMeasure(m_objTextBox.Text);

            bUnit = false;

            // Here bUnit means that the text grew by exactly one character.
            if (m_objTextBox.Text.Length > iPrecLengthText &&
                m_objTextBox.Text.Length - iPrecLengthText <= 1)
            {                
                bUnit = true;
            }

            // mine increasing value from interactive knob and new measure unit inserted before
            if (bUnit == true && iNewStart != -1)
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iNewStart;
            }
            // old selection pointer is before the point and value changing, move by one the cursor pointer
            else if (bUnit == true && (iIndexPoint - iOldStart >= 0) && iIndexOldPoint != -1)
            {
                if (iUnitBefore != iUnitAfter)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = iIndexPoint + 1;
                }
                // both before and after the insertion of decimal point, the measure unit does not change
                else if (iUnitBefore == iUnitAfter && iOldStart != 0)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
                }
                // both before and after the insertion of decimal point, the measure unit does not change
                else if (iUnitBefore == iUnitAfter && iIndexPoint > iIndexOldPoint)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
                }
                // both before and after the insertion of decimal point, the measure unit does not change and the cursor is at the left
                else if (iUnitBefore == iUnitAfter && iOldStart == 0)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec;
                }
            }
            // before, the integer value does not exist and the unit prefix does, after it exist, old point does not exist but after its present
            else if (bUnit == true && iIndexPoint != -1 && iIndexOldPoint == -1 &&
                     iUnitBefore != -1 && iUnitAfter != -1 && iUnitAfter != iUnitBefore)
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iIndexPoint + 1 + iOldStart;
            }
            // new number is created without unit prefix: old point does not exist but after its present and previous unit exist, now it does not
            else if (bUnit == false && (iUnitBefore != -1 && iUnitAfter == -1 && iIndexPoint != -1))
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iIndexPoint + 1 + iOldStart;
            }
            // same measure unit, point is before the value changed, no selection
            else if (bUnit == true && iUnitBefore == iUnitAfter && iOldStart != 0 && iOldStart != iPrecLengthText)
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
            }
            // normal procedure with insertion of value before the value completely proper
            else if (bUnit == true && Math.Abs(iUnitBefore - iUnitAfter) == 1 && iOldStart - iIndexOldPoint >= 1 &&
                     iIndexPoint != -1 && iOldStart != 0)
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
            }
            // a new unit measure was inserted
            else if (bUnit == true && iUnitBefore == -1 && iUnitAfter != -1 && iOldStart - iIndexOldPoint >= 1 &&
                     iIndexPoint != -1 && iOldStart != 0)
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
            }
            // value created, the cursor is at right side and unit prefix does not change
            else if (bUnit == true && iUnitBefore == iUnitAfter && iIndexOldPoint == -1 && iIndexPoint == -1)
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
            }
            // decreasing total target length, no old and new point, they don't exist and actual number is negative
            else if (m_objTextBox.Text.Length < iPrecLengthText &&
                     iIndexOldPoint == -1 && iIndexPoint == -1 &&
                     m_objTextBox.Text.Contains("-") && strTextPrec.Contains("-"))
            {
                if (m_iSelectionStartPrec - 1 >= 1)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = m_iSelectionStartPrec - 1;
                }
                TextSelected();
            }
            // decreasing total target length, the old point doesn't exist, and the actual number is negative
            else if (m_objTextBox.Text.Length <= iPrecLengthText && iIndexOldPoint != -1 &&
                     iIndexPoint == -1 && iOldStart > iIndexOldPoint &&
                     m_objTextBox.Text.Contains("-") && strTextPrec.Contains("-"))
            {
                if (m_iSelectionStartPrec - 2 >= 1)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = m_iSelectionStartPrec - 2;
                }
                TextSelected();
            }
            // moving to the left of one cursor pointer and the old has not a point inside and only negative sign remain
            else if (m_objTextBox.Text.Length <= iPrecLengthText &&
                     iIndexOldPoint != -1 && iIndexPoint == -1 && iOldStart < iIndexOldPoint &&
                     m_objTextBox.Text.Contains("-") && strTextPrec.Contains("-"))
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = 1;
                TextSelected();
            }
            // delete all digit and take the first one when value changes
            else if (m_objTextBox.Text.Length == 1 ||
                (m_objTextBox.Text.Length == 3 && this.SearchUnitMeasure(m_objTextBox.Text) != -1))
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = 0;
                TextSelected();
            }
            // here no unit prefix yet, a new unit prefix was inserted and to the left of the old pointer a new point is present
            else if (m_objTextBox.Text.Length >= iPrecLengthText &&
                     iIndexOldPoint == -1 && iIndexPoint != -1 && iOldStart < iIndexPoint && iIndexPoint > 1)
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iOldStart + (iIndexPoint - iPrecLengthText);
                TextSelected();
            }
            // selection moves to left one step inside the decimal part
            else if (m_objTextBox.Text.Length >= iPrecLengthText &&
                iIndexOldPoint != -1 && iIndexPoint != -1 && iOldStart < iIndexOldPoint)
            {
                m_objTextBox.SelectionStart = m_iSelectionStartPrec;
                TextSelected();
            }
            // selection moves to right one step from cursor position to the left of old point, the inside the decimal part
            else if (m_objTextBox.Text.Length >= iPrecLengthText &&
                     iIndexOldPoint != -1 && iIndexPoint != -1 && iOldStart > iIndexOldPoint)
            {
                // The cursor keeps its distance from the separator. With the old separator at 2,
                // the cursor at 4 and the new separator at 3, the cursor goes to 5.
                m_objTextBox.SelectionStart = m_iSelectionStartPrec = iIndexPoint + (iOldStart - iIndexOldPoint);
                TextSelected();
            }
            else
            {
                // pointer does not move if the selection is at the left of the point (but on right side of sign)
                m_objTextBox.SelectionStart = m_iSelectionStartPrec;
            }

            if (m_objTextBox.Text.Length > 0)
            {
                m_objTextBox.SelectionLength = 1;
            }
            m_objTextBox.Focus();
        }       
        #endregion Digit increment
        /// <summary>
        /// Reset the scroll parameter that affect the cursor position.
        /// Used when a button related unit measure is pressed
        /// </summary>
        private void ResetScrollParameter()
        {
            // A zero step makes the next knob turn reselect from the first digit.
            m_iSelectionStartPrec = 0;
            m_objTextBox.SelectionStart = 0;
            m_dIncrement = 0;
        }

        /// <summary>
        /// MouseKey down event handler
        /// </summary>
        /// <param name="sender">Source of this event, the FrontPanelKeys object </param>
        /// <param name="e">contains the characteristic information about the event</param>
        private void m_numericTextBoxDouble_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every key starts as handled. Only keys released further down reach the text box.
            e.Handled = true;

            m_iIndexButton = -1;

            // Front-panel keys arrive as a key plus modifiers and are mapped to panel buttons.
            // Keys with no mapping fall through to the keyboard switch below.
            int iIdentifierButton = MapSimplified.FindKey((int)e.KeyboardDevice.Modifiers, (int)e.Key);

            int iEventManagedFront = -1;

            if (iIdentifierButton != FPMap.MapSimplified.ERROR_NOT_FOUND)
            {
                MapSimplified.GetFpKeyName((int)e.KeyboardDevice.Modifiers, (int)e.Key);

                if (iIdentifierButton == MapSimplified.FPKEY_BUTTON_TP)
                {
                    // Resets the cursor and the step, so the next knob turn starts again from the
                    // first digit of the rescaled value.
                    this.ResetScrollParameter();

                    // The T/p button, like the G/n, M/µ and k/m buttons below, chooses between two
                    // prefixes. When the text holds no T, a press selects T. Otherwise the letter
                    // stored in m_strBothUnit decides, and each choice stores the other letter, so
                    // repeated presses alternate: a text ending in T turns to p and then back to
                    // T. With only one of the two enabled, that one is used.
                    if (this.CheckUnitMeasure('T') == true && this.CheckUnitMeasure('p') == true)
                    {
                        if ((this.CheckUnitMeasure('T') == true && m_strBothUnit[0] == 'T') ||
                             m_objTextBox.Text.Contains("T") == false)
                        {
                            m_iIndexButton = 7;
                            m_strBothUnit[0] = 'p';
                        }
                        else if (this.CheckUnitMeasure('p') == true && m_strBothUnit[0] == 'p')
                        {
                            m_iIndexButton = 0;
                            m_strBothUnit[0] = 'T';
                        }
                    }
                    else if (this.CheckUnitMeasure('T') == true)
                    {
                        m_iIndexButton = 7;
                    }
                    else if (this.CheckUnitMeasure('p') == true)
                    {
                        m_iIndexButton = 0;
                    }
                }
                else if (iIdentifierButton == MapSimplified.FPKEY_BUTTON_GN)
                {
                    this.ResetScrollParameter();

                    if (this.CheckUnitMeasure('G') == true && this.CheckUnitMeasure('n') == true)
                    {
                        if ((this.CheckUnitMeasure('G') == true && m_strBothUnit[1] == 'G') ||
                             m_objTextBox.Text.Contains("G") == false)
                        {
                            m_iIndexButton = 6;
                            m_strBothUnit[1] = 'n';
                        }
                        else if (this.CheckUnitMeasure('n') == true && m_strBothUnit[1] == 'n')
                        {
                            m_iIndexButton = 1;
                            m_strBothUnit[1] = 'G';
                        }
                    }
                    else if (this.CheckUnitMeasure('G') == true)
                    {
                        m_iIndexButton = 6;
                    }
                    else if (this.CheckUnitMeasure('n') == true)
                    {
                        m_iIndexButton = 1;
                    }
                }
                else if (iIdentifierButton == MapSimplified.FPKEY_BUTTON_MU)
                {
                    this.ResetScrollParameter();

                    if (this.CheckUnitMeasure('M') == true && this.CheckUnitMeasure('µ') == true)
                    {
                        if ((this.CheckUnitMeasure('M') == true && m_strBothUnit[2] == 'M') ||
                             m_objTextBox.Text.Contains("M") == false)
                        {
                            m_iIndexButton = 5;
                            m_strBothUnit[2] = 'µ';
                        }
                    else if (this.CheckUnitMeasure('µ') == true && m_strBothUnit[2] == 181)
                    {
                        m_iIndexButton = 2;
                        m_strBothUnit[2] = 'M';
                    }
                }
                else if (this.CheckUnitMeasure('M') == true)
                {
                    m_iIndexButton = 5;
                }
                else if (this.CheckUnitMeasure('µ') == true)
                {
                    m_iIndexButton = 2;
                }
            }
            else if (iIdentifierButton == MapSimplified.FPKEY_BUTTON_KM)
            {
                this.ResetScrollParameter();

                if (this.CheckUnitMeasure('k') == true && this.CheckUnitMeasure('m') == true)
                {
                    if ((this.CheckUnitMeasure('k') == true && m_strBothUnit[3] == 'k') ||
                         m_objTextBox.Text.Contains("k") == false)
                    {
                        m_iIndexButton = 4;
                        m_strBothUnit[3] = 'm';
                    }
                    else if (this.CheckUnitMeasure('m') == true && m_strBothUnit[3] == 'm')
                    {
                        m_iIndexButton = 3;
                        m_strBothUnit[3] = 'k';
                    }
                }
                else if (this.CheckUnitMeasure('k') == true)
                {
                    m_iIndexButton = 4;
                }
                else if (this.CheckUnitMeasure('m') == true)
                {
                    m_iIndexButton = 3;
                }
            }
            else if (iIdentifierButton == MapSimplified.FPKEY_BUTTON_PLUS_MINUS)
            {
                this.NumericSignToggle();

                iEventManagedFront = 1;
            }
            else if (iIdentifierButton == MapSimplified.FPKEY_KNOB_LEFT_ROTATE)
            {
                DigitDecrement();

                iEventManagedFront = 1;
            }
            else if (iIdentifierButton == MapSimplified.FPKEY_KNOB_RIGHT_ROTATE)
            {
                DigitIncrement();

                iEventManagedFront = 1;
            }
            else if (iIdentifierButton == MapSimplified.FPKEY_BUTTON_ARROW_RIGHT)
            {
                // GetLineLength(0) lets the cursor reach the position after the last character;
                // TextSelected then steps back off a trailing prefix.
                if (m_iSelectionStartPrec + 1 <= m_objTextBox.GetLineLength(0))
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec + 1;
                    // The direction flag tells TextSelected which way to skip the decimal
                    // separator.
                    m_bJumpPointLeftRight = true;
                }

                // After the cursor has been moved, a digit typed next is inserted instead of
                // replacing the whole text.
                m_bFirstClick = false;

                this.TextSelected();

                iEventManagedFront = 1;
            }
            else if (iIdentifierButton == MapSimplified.FPKEY_BUTTON_ARROW_LEFT)
            {
                if (m_iSelectionStartPrec - 1 >= 0)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec - 1;
                    m_bJumpPointLeftRight = false;
                }

                m_bFirstClick = false;

                this.TextSelected();

                iEventManagedFront = 1;
            }
            else if (iIdentifierButton == MapSimplified.FPKEY_BUTTON_CUSTOM1 ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_CUSTOM2 ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_CUSTOM3 ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_CUSTOM4 ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_CUSTOM5 ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_CUSTOM6 ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_CUSTOM7 ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_CUSTOM8 ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_CUSTOM9 ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_TRIGGER ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_HOME ||
                    iIdentifierButton == MapSimplified.FPKEY_BUTTON_RUN ||
                    iIdentifierButton == MapSimplified.FPKEY_KNOB_PRESS)
            {
                iEventManagedFront = 1;
            }
        }// end if predefined key, -1 if key not found

        // A prefix button changes only the scale. m_bFirstClick is set, so the next digit typed
        // starts a new entry.
        if (m_iIndexButton > -1)
            {
                // unit button clicked, no value change
                UnitFromFrontPanel(m_iIndexButton);
                m_bFirstClick = true;
            }
            else if (iEventManagedFront == -1)    // key not managed, execute the event of the keyboard
            {
                Key KEYPRESSED = e.Key;
                switch (KEYPRESSED)
                {
                    case Key.Up:
                        // Goes through Value, so the result is rounded to the current resolution.
                        this.Value += this.Interval;
                        break;
                    case Key.Down:
                        this.Value -= this.Interval;
                        break;
                    case Key.OemMinus:
                    case Key.Subtract:
                        this.SetMinusSign();
                        break;
                    case Key.OemPlus:
                    case Key.Add:
                        this.SetPlusSign();
                        break;
                    // Delete empties the text and clears m_bFirstClick, so digits typed next are
                    // appended instead of clearing the text again.
                    case Key.Delete:
                        // first click of the application is for selection only
                        this.ResetScrollParameter();
                        m_objTextBox.Text = "";
                        m_bFirstClick = false;
                        break;
                    case Key.Tab:
                    case Key.Escape:
                    // Released to the text box for its own editing and navigation.
                    case Key.Back:
                    case Key.Left:
                    case Key.Right:
                    case Key.Home:
                    case Key.End:
                        // Ignore
                        e.Handled = false;
                        break;
                    case Key.Return:
                        // If press enter with NumBox focus is equal to press "OK" 
                        e.Handled = false;
                        // After confirming, the next digit starts a new entry.
                        m_bFirstClick = true;
                        break;
                    case Key.M:
                    case Key.K:
                    case Key.P:
                    case Key.N:
                    case Key.T:
                    case Key.G:
                        //Ignore letters like p,n,m,k,T, etc
                        e.Handled = false;
                        break;
                    case Key.U:
                        // MICRO measure unit
                        if (this.CheckUnitMeasure('µ') == true &&
                            MICRO >= UtilsShare.Search_Unit_Measure(Interval))  // so divided by maximum value
                        {
                            m_iIndexButton = 2;
                            UnitFromFrontPanel(m_iIndexButton);
                            m_bFirstClick = true;
                            e.Handled = true;
                        }
                        else
                        {
                            //Ignore 
                            e.Handled = false;
                        }
                        break;

                    case Key.OemPeriod:
                    case Key.Decimal:
                        InsertDecimalSeparator();
                        break;
                    case Key.Oem4:
                        NumericSignToggle();
                        break;
                }
                // Digits match no case above, so they still carry Handled = true from the start
                // and are recognised here. Keys released by a case never get here.
                if (e.Handled == true)  // this is because on previous writing cases
                {
                    Key KEY_NUMBER = e.Key;
                    if ((KEY_NUMBER >= Key.D0 && KEY_NUMBER <= Key.D9) ||
                        (KEY_NUMBER >= Key.NumPad0 && KEY_NUMBER <= Key.NumPad9))
                    {
                        // On the first digit after a click or a confirmation, the whole text is
                        // replaced instead of edited.
                        if (m_bFirstClick)
                        {
                            this.ResetScrollParameter(); // KnobScroll is not used and this method resets the scroll parameter
                            m_objTextBox.Text = "";
                            m_bFirstClick = false;
                        }
                        // Releasing the digit lets the text box insert it, subject to
                        // PreviewTextInput.
                        e.Handled = false;
                    }
                }
            }
        }

        #region KnobScroll
        /// <summary>
        /// Moves the value by one step of the selected digit. m_dIncrement is zero after
        /// ResetScrollParameter, so the first rotation selects the first digit (after a leading
        /// minus sign). TextSelected then computes the step from that position.
        /// </summary>
        private void KnobScroll()
        {
            if (m_dIncrement == 0) // here after text selection
            {
                if (m_objTextBox.Text.Contains("-")) // no unit prefixes managed, negative sign ("-" not existing with unit prefix)
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = 1;
                }
                else
                {
                    m_objTextBox.SelectionStart = m_iSelectionStartPrec = 0;
                }

                TextSelected();
            }

            if (m_bForward == true)
            {
                // Steps accumulate in m_dTimeValue until the timer tick applies them.
                m_dTimeValue = m_dTimeValue + m_dIncrement;
            }
            else // decrement
            {
                m_dTimeValue = m_dTimeValue - m_dIncrement;
            }

            string format = ((clsEngineeringValueFormatter)m_numericTextBoxDouble.ValueFormatter).Format.ToString(); // "s3"

            // The bounds check uses the value as formatted, with a tolerance of half an interval.
            // With Minimum 0 and Interval 1, a preview of -0.5 or lower snaps to 0. Anything
            // between that and the bound is left to the inner control's range coercion.
            double dPreview = CommonFunctions.UtilsShare.Format_Conversion(m_dTimeValue, format);

            if (dPreview <= m_numericTextBoxDouble.Range.Minimum - m_numericTextBoxDouble.Interval / 2.0)
            {
                m_dTimeValue = m_numericTextBoxDouble.Range.Minimum;
            }
            if (dPreview >= m_numericTextBoxDouble.Range.Maximum + m_numericTextBoxDouble.Interval / 2.0)
            {
                m_dTimeValue = m_numericTextBoxDouble.Range.Maximum;
            }

            // Only a stopped timer is started, so its 200 ms deadline does not move while the knob
            // keeps turning.
            if (m_dispatcherTimerKnob.IsEnabled == false)
            {
                m_dispatcherTimerKnob.Start();
            }                            
        }
        #endregion KnobScroll
        #region UnitFromFrontPanel
        /// <summary>
        /// Manages the unit measure according to buttons
        /// </summary>
        /// <param name="iIndexButton">The indext of the button</param>
        private void UnitFromFrontPanel(int iIndexButton)
        {
            // A space marks a prefix that the current range and interval do not allow; its button
            // does nothing.
            if (m_strMeasureUnit[iIndexButton] != ' ' && m_objTextBox != null)
            {
                string strValue = m_objTextBox.Text;
                // Remove unit measure
                strValue = strValue.TrimEnd(astrMEASURE_UNIT_POSTFIX);
                // Remove space
                strValue = strValue.TrimEnd(' ');
                // Add new unit measure
                strValue += m_strMeasureUnit[iIndexButton].ToString();

                // Call changed value
                // First convert value in double
                EngineeringFormatInfo engFormatInfo = new EngineeringFormatInfo();
                double dValue = 0;
                // The text with the new prefix is parsed as engineering notation, so "1.5" with k
                // becomes 1500.
                if (engFormatInfo.TryParse("s0", strValue, null, out dValue) == true)
                {
                    // must neglect the insertion
                    m_dInsertedValue = 0;

                    // The old value is read before the assignment, so the manual ValueChanging
                    // sees the real transition.
                    double dValueOld = this.m_numericTextBoxDouble.Value;
                    SetUnitMeasureVector(dValue);
                    Value = dValue;

                    ManageEventChange(dValueOld, Value);

                    // A difference after the assignment means the inner control changed the value.
                    // Only an out-of-range request is reported as exceeded, not a rounding
                    // difference.
                    if (Value != dValue)
                    {
                        if (dValue > this.Range.Maximum ||
                            dValue < this.Range.Minimum)
                        {
                            if (ConvertTextBoxToDouble(m_objTextBox.Text, out m_dInsertedValue) == true)
                            {
                                m_bExceedRange = true;
                                TextboxClicked(this, "");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check in the vector if the unit is present
        /// </summary>
        private bool CheckUnitMeasure(char strCheck)
        {
            bool bResult = false;
            // A space entry never matches a prefix letter, so a disabled prefix returns false.
            for (int iIndexMeasureUnit = 0; iIndexMeasureUnit < m_iTotalButtonMeasure; iIndexMeasureUnit++)
            {
                if (m_strMeasureUnit[iIndexMeasureUnit] == strCheck)
                {
                    bResult = true;
                    break;
                }
            }
            return bResult;
        }

        #region Plus_Minus
        /// <summary>
        /// Digit + sign handling
        /// </summary>
        private void SetPlusSign()
        {
            // Only a negative text changes. The minus is removed and the cursor moves one place
            // left to stay on the same digit. If the positive magnitude is outside the range,
            // Value stays untouched and the entry is reported as exceeded.
            if (m_objTextBox.Text != "")
            {
                m_dInsertedValue = 0;
                // Original position of the cursor
                int iOldStart = m_objTextBox.SelectionStart;

                double NewValue = CommonFunctions.UtilsShare.Format_Conversion(m_objTextBox.Text); // convert the actual text in DOUBLE

                if (NewValue < 0)   // has been pressed negative sign
                {
                    NewValue *= -1;

                    if (NewValue >= m_numericTextBoxDouble.Range.Minimum &&
                        NewValue <= m_numericTextBoxDouble.Range.Maximum)
                    {
                        Value = NewValue;

                        if (iOldStart == 0)
                        {
                            m_objTextBox.SelectionStart = iOldStart;
                        }
                        else if (iOldStart > 0)
                        {
                            m_objTextBox.SelectionStart = iOldStart - 1;
                        }
                    }
                    else
                    {
                        m_dInsertedValue = NewValue;
                        m_bExceedRange = true;
                        TextboxClicked(this, "");
                    }
                }
            }
        }

        /// <summary>
        /// Change the scale value according to the max and the minimum,
        /// ask uthe units of measure essentials for manage the actual value
        /// </summary>
        /// <param name="dPreviewValue"></param>
        private void SetUnitMeasureVector(double dPreviewValue)
        {
            // Instance object to manage units of measure
            objEnabledUnitButtons =
                new clsEnablebUnitButtons(this.Interval, this.m_numericTextBoxDouble.Range.Maximum);

            // The enabled prefixes depend on Interval and Range.Maximum. They are rebuilt on every
            // call, including every ValueChanging, so they follow range and interval changes
            // without further calls.
            m_strMeasureUnit = objEnabledUnitButtons.GetTextButton();

            double dDivUpper = UtilsShare.Search_Unit_Measure(this.m_numericTextBoxDouble.Range.Maximum);
            double dInterval = this.Interval;
            double dDivLower = UtilsShare.Search_Unit_Measure(dInterval); // unit measure value

            int iUpper = (int)(Math.Log10(dDivUpper));  // storing magnitude of the upper bound
            int iLower = (int)(Math.Log10(dDivLower));  // storing magnitude of the lower bound (working for reporting the true unit measure of max value)

            // Span in decades between the prefix of the range maximum and the prefix of the
            // interval; it becomes the digit count of m_strFormat. Example: a maximum in k (3) and
            // an interval in m (-3) give 6 and the format "S6".
            double dTotalLength = Math.Abs(iUpper - iLower);

            // More than NOT_POSSIBLE_TO_DISPLAY decades cannot be shown at once. In that case the
            // span is measured from the value being displayed instead of the maximum, and the
            // interval is coarsened until the span fits.
            if ((Math.Abs(Math.Log10(dDivUpper)) + Math.Abs(Math.Log10(dDivLower))) > NOT_POSSIBLE_TO_DISPLAY)
            {
                int iDivPreview = (int)Math.Log10(UtilsShare.Search_Unit_Measure(dPreviewValue));

                dTotalLength = Math.Abs(iDivPreview - iLower);

                int iCount = 1;
                while (dTotalLength > NOT_POSSIBLE_TO_DISPLAY)
                {
                    // The factor compounds: the interval is multiplied by 10, then by 100, then by
                    // 1000. After three passes it is 10^6 times its start value.
                    dInterval *= Math.Pow(10, iCount);
                    dDivLower = UtilsShare.Search_Unit_Measure(dInterval);

                    iLower = (int)(Math.Log10(dDivLower));  // storing magnitude of the lower bound
                    dTotalLength = Math.Abs(iDivPreview - iLower);

                    iCount++;
                }

                // Written to the inner control directly, not through this.Interval, because that
                // setter calls this method again.
                this.m_numericTextBoxDouble.Interval = dInterval;
            }

            m_strFormat = "S" + ((int)dTotalLength).ToString(); // set format automatically for fitting display

            string strFormat = "{0:" + m_strFormat + "}";
            string strRes = string.Format(EngineeringFormatInfo.Default, strFormat, m_numericTextBoxDouble.Interval);

            // Last coded value
            int iIndexResult = this.ReturnUnitMeasure(strRes.Substring(strRes.Length - 1).ToCharArray()[0]);
            char cUnitSelected = ' ';

            if (iIndexResult != -1)
            {
                cUnitSelected = m_strMeasureUnit[iIndexResult];
            }

            m_iExpFormat = this.ReturnIntegerFromUnitMeasure(cUnitSelected);
        }

        /// <summary>
        /// Digit - sign handling
        /// </summary>
        private void SetMinusSign()
        {
            // Only a non-negative text changes. The cursor moves one place right because a minus
            // is added in front.
            if (m_objTextBox.Text != "")
            {
                m_dInsertedValue = 0;
                // Original position of the cursor
                int iOldStart = m_objTextBox.SelectionStart;

                double NewValue = CommonFunctions.UtilsShare.Format_Conversion(m_objTextBox.Text); // actual textbox text value

                if (NewValue >= 0)
                {
                    NewValue *= -1;

                    if (NewValue >= m_numericTextBoxDouble.Range.Minimum &&
                        NewValue <= m_numericTextBoxDouble.Range.Maximum)
                    {
                        Value = NewValue;
                        // Moves pointer one step to the right
                        m_objTextBox.SelectionStart = iOldStart + 1;
                    }
                    else
                    {
                        m_dInsertedValue = NewValue;
                        m_bExceedRange = true;
                        TextboxClicked(this, "");
                    }
                }

            }
        }
        #endregion Plus_Minus

        #endregion UnitFromFrontPanel
        #region NumericSign

        /// <summary>
        /// Try to toggle the plus or minus
        /// </summary>
        private void NumericSignToggle()
        {
            // Here an out-of-range result is clamped to the nearer bound and still reported, with
            // the unclamped number in m_dInsertedValue. SetPlusSign and SetMinusSign do not clamp.
            // Example: with range -5 to 10, the text 8 gives Value -5 and GetInsertedValue -8.
            if (m_objTextBox.Text != "")
            {
                // Original position of the cursor
                int iOldStart = m_objTextBox.SelectionStart;
                m_dInsertedValue = 0;
                int flag = -1;
                double NewValue = CommonFunctions.UtilsShare.Format_Conversion(m_objTextBox.Text);

                if (NewValue >= 0)
                {
                    NewValue = flag * NewValue;
                    m_objTextBox.SelectionStart = iOldStart + 1;
                }
                else
                {
                    NewValue = flag * NewValue;
                    if (iOldStart == 0)
                    {
                        m_objTextBox.SelectionStart = iOldStart;
                    }
                    else if (iOldStart > 0)
                    {
                        m_objTextBox.SelectionStart = iOldStart - 1;
                    }
                }

                // Marked like a knob change, so the parent gets "UpdateGraph_" on the resulting
                // ValueChanged.
                if (m_bOpenKeyboard == false && m_bFromInterval == false)
                {
                    m_bChangingWithoutKeyboard = true;
                }

                if (NewValue > m_numericTextBoxDouble.Range.Maximum ||
                    NewValue < m_numericTextBoxDouble.Range.Minimum)
                {
                    if (NewValue > m_numericTextBoxDouble.Range.Maximum)
                    {
                        Value = m_numericTextBoxDouble.Range.Maximum;
                    }
                    else if (NewValue < m_numericTextBoxDouble.Range.Minimum)
                    {
                        Value = Range.Minimum;
                    }

                    m_dInsertedValue = NewValue;
                    m_bExceedRange = true;

                    TextboxClicked(this, "");
                }
                else
                {
                    Value = NewValue;
                }
            }
        }
        #endregion NumericSign
        #region Textbox_form_control
        /// <summary>
        /// All text checks use this parser, so text accepted by PreviewTextInput also converts for
        /// the range checks and for TextSelected.
        /// </summary>
        private bool ConvertTextBoxToDouble(string strValue, out double dValue)
        {
            EngineeringFormatInfo engFormatInfo = new EngineeringFormatInfo();
            return engFormatInfo.TryParse("S0", strValue, null, out dValue);
        }
        #endregion Textbox_form_control
        #region Methods        
        #region SearchUnitMeasure
        /// <summary>
        /// It gets the char which identify the unit measure having the following at the end
        /// </summary>
        /// <param name="strCheck">The string to make the inspection</param>
        /// <returns>The integer of measure unit</returns>
        private int ReturnUnitMeasure(char strCheck)
        {
            int iIndexMeasureUnitRetur = -1;
            for (int iIndexMeasureUnitTotal = 0; iIndexMeasureUnitTotal < m_iTotalButtonMeasure; iIndexMeasureUnitTotal++)
            {
                if (m_strMeasureUnit[iIndexMeasureUnitTotal] == strCheck)
                {
                    iIndexMeasureUnitRetur = iIndexMeasureUnitTotal;
                    break;
                }
            }
            return iIndexMeasureUnitRetur;
        }

        /// <summary>
        /// Returns the index of the first unit measure prefix contained in the text
        /// </summary>
        /// <param name="strText">The text to inspect</param>
        /// <returns>The index of the unit prefix, -1 if no prefix is found</returns>
        private int SearchUnitMeasure(string strText)
        {
            int iIndexUnitFound = -1;
            // Returns the first prefix found in astrMEASURE_UNIT_POSTFIX order, anywhere in the
            // text.
            for (int iUnit = 0; iUnit < astrMEASURE_UNIT_POSTFIX.Length; iUnit++)
            {
                if (strText.Contains(astrMEASURE_UNIT_POSTFIX[iUnit].ToString()))
                {
                    iIndexUnitFound = iUnit;
                    break;
                }
            }
            return iIndexUnitFound;
        }

        /// <summary>
        /// Returns the exponent index in vector measure char according to character
        /// </summary>
        /// <param name="cUnitMeasure">The character of unit measure to check</param>
        /// <returns>It returns the index related to unit measure char</returns>
        private int ReturnIntegerFromUnitMeasure(char cUnitMeasure)
        {
            int iExpResult = 0;
            // Any other character, including the space of a disabled prefix, gives 0.
            switch (cUnitMeasure)
            {
                case 'p':
                    iExpResult = -12;
                    break;
                case 'n':
                    iExpResult = -9;
                    break;
                case 'µ':
                    iExpResult = -6;
                    break;
                case 'm':
                    iExpResult = -3;
                    break;
                case 'k':
                    iExpResult = 3;
                    break;
                case 'M':
                    iExpResult = 6;
                    break;
                case 'G':
                    iExpResult = 9;
                    break;
                case 'T':
                    iExpResult = 12;
                    break;
            }

            return iExpResult;
        }
        #endregion SearchUnitMeasure

        /// <summary>
        /// Select the text of the textbox
        /// </summary>
        private void TextSelected()
        {
            // Keeps the cursor on a digit and sets m_dIncrement to that digit's place value. The
            // cursor is moved off a trailing prefix (one place left), off a leading minus sign (to
            // index 1) and off the decimal separator (in the direction given by
            // m_bJumpPointLeftRight). The method calls itself again after each move.
            string strRemaining = "";
            string strUnit = "";
            int iOldStart = 0;
            if (m_objTextBox.Text != "")
            {
                // Original position of the cursor
                iOldStart = m_objTextBox.SelectionStart;
                if (m_objTextBox.SelectionLength == 0)
                {
                    // At least one character stays selected, so the digit under the cursor is
                    // highlighted.
                    m_objTextBox.SelectionLength = 1;
                }
                strRemaining = m_objTextBox.Text.Substring(iOldStart);
                double isNumeric = 0;
                bool bFoundUnit = false;
                for (int iUnit = 0; iUnit < (astrMEASURE_UNIT_POSTFIX.Length); iUnit++)
                {
                    if (m_objTextBox.Text.Contains(astrMEASURE_UNIT_POSTFIX[iUnit].ToString()))
                    {
                        // If last character is a unit measurement, decrement selection start
                        if (strRemaining.Length == 1)
                        {
                            int iStart = m_objTextBox.SelectionStart - 1;
                            if (iStart < 0)
                            {
                                // A text made only of the prefix leaves the cursor at 0 with
                                // nothing selected and m_dIncrement unchanged.
                                iStart = 0;
                                m_objTextBox.SelectionStart = iStart;
                                m_objTextBox.SelectionLength = 0;
                                return;
                            }
                            else
                            {
                                m_objTextBox.SelectionStart = iStart;
                                m_objTextBox.SelectionLength = 1;
                                TextSelected();
                                return;
                            }
                        }

                        // When several prefix letters are present, the last one in
                        // astrMEASURE_UNIT_POSTFIX order is used.
                        strUnit = astrMEASURE_UNIT_POSTFIX[iUnit].ToString();
                        bFoundUnit = true;
                    }
                }
                if (ConvertTextBoxToDouble(m_objTextBox.Text, out isNumeric) == true && strRemaining.Length > 0)
                    if (Convert.ToChar(strRemaining[0]) == '-') // cursor at the left side of the negative sign
                    {
                        m_objTextBox.SelectionStart = 1;
                        m_objTextBox.SelectionLength = 0;                        
                        TextSelected();
                    }
                    else if ((Convert.ToChar(strRemaining[0]) ==
                                CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0]))    // cursor at left side of the decimal separator
                    {
                        if (m_bJumpPointLeftRight == true)
                        {
                            m_objTextBox.SelectionStart = m_objTextBox.SelectionStart + 1; // cursor to the first digit at the right side of the decimal separator
                        }
                        else
                        {
                            int istart = m_objTextBox.SelectionStart - 1; // cursor to the second to the last digit at the right side of the decimal separator
                            if (istart < 0)
                            {
                                istart = m_objTextBox.SelectionStart + 1;
                            }
                            m_objTextBox.SelectionStart = istart;
                        }

                        m_objTextBox.SelectionLength = 0;
                        TextSelected();
                    }
                    else
                    {
                        //find the first point whereby the number begin
                        int iIndexPoint = m_objTextBox.Text.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                        // if point is not found yet it refers the integer number
                        if (iIndexPoint == -1)
                        {
                            // control if it is negative
                            int iLength = 0;
                            if (bFoundUnit)
                            {
                                iLength = m_objTextBox.Text.Length - 2;
                            }
                            else
                            {
                                iLength = m_objTextBox.Text.Length;
                            }

                            // Without a separator, the step is 10 raised to the number of digits
                            // right of the cursor; a found prefix takes two characters off the
                            // length. Example: "1500" with the cursor on the 5 gives 10^(4-1-1) =
                            // 100.
                            m_dIncrement = Math.Pow(10, (iLength - iOldStart - 1));
                        }
                        // the radix is between the number and the point, that means between the number and the lowest decimal place
                        else if (iOldStart > iIndexPoint)
                        {
                            //the argument of power is negative because the radix is between the number and the decimal point
                            m_dIncrement = Math.Pow(10, (-(iOldStart - iIndexPoint)));
                        }
                        // the radix has passed the point, the argument is positive for number greater than zero
                        else
                        {
                            // Examples for "12.34": the cursor on the 1 (index 0) gives 10^(2-0-1)
                            // = 10. The cursor on the 4 (index 4) uses the branch above and gives
                            // 10^-(4-2) = 0.01.
                            m_dIncrement = Math.Pow(10, (iIndexPoint - iOldStart - 1));
                        }
                        // The step is converted with the displayed prefix appended, so it has the
                        // same scale as the text: 0.01 on a k value becomes 10.
                        if (bFoundUnit == true)
                        {
                            // check also in case of negative sum or subtraction but not delete the sign, check if there are problem with "µ"
                            m_dIncrement = UtilsShare.Format_Conversion(m_dIncrement.ToString() + strUnit);
                        }
                    }

                // Stored as the base position for the arrow keys and for restoring the cursor
                // after a knob step.
                m_iSelectionStartPrec = m_objTextBox.SelectionStart;
            }
        }
        #endregion Methods
        /// <summary>
        /// Method called when a button is clicked or pressed on UserControl
        /// </summary>
        private void UserControl_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Stylus input is also promoted to mouse events. Skipping those keeps a pen tap from
            // being handled twice, here and in UserControl_StylusUp.
            if (e.StylusDevice == null)
            {
                this.EventClick(e);

                if (m_bFirstClick == true)
                {
                    m_objTextBox.SelectionLength = 0;
                }
            }
        }
        /// <summary>
        /// Method called when a button is clicked or pressed on UserControl
        /// </summary>
        private void UserControl_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.EventClick(e);

            if (m_bFirstClick == true)
            {
                m_objTextBox.SelectionLength = 0;
            }
            e.Handled = true;
        }
        /// <summary>
        /// Call when there is an event of the type specified
        /// </summary>
        /// <param name="eventClick">Event (pressed or clicked)</param>
        private void EventClick(RoutedEventArgs eventClick)
        {
            // While the cover is shown, a click only resets the knob state. The cover is lifted
            // only when the on-screen keyboard is off; otherwise it stays and catches the next
            // click as well.
            if (RectCover.Visibility == Visibility.Visible)
            {
                // reset of rolling knob
                ResetScrollParameter();
                if (!m_bStateOnScreenKeyboard)
                {
                    RectCover.Visibility = Visibility.Collapsed;
                    m_objTextBox.Focus();
                    m_objTextBox.SelectionLength = 0;                    
                }
                m_bFirstClick = true;
            }
            else
            {
                // With the cover gone, the click selects the digit at the cursor and computes its
                // knob step.
                m_objTextBox.Focus();
                m_bFirstClick = false;
                this.TextSelected();
            }

            TextboxClicked(eventClick.Source, "");
        }   

        /// <summary>
        /// The event of the parent are raised
        /// </summary>
        /// <param name="objSource">Object source source of the event/param>
        /// <param name="strTouchEntry">String indicating the label associated to the textbox</param>
        private void TextboxClicked(object objSource, string strTouchEntry)
        {
            // Raised only when the source is this control itself, as with ForceFocus and range
            // reports. Clicks whose source is an inner element raise nothing.
            if (objSource is ucHighlightTextBoxDoubleWPF)
            {
                DependencyObject dependencyObject = VisualTreeHelper.GetParent((DependencyObject)this);

                // The event goes to the nearest ancestor that derives from UserControl; without
                // one, nothing is raised.
                while (dependencyObject != null && dependencyObject.GetType().IsSubclassOf(typeof(UserControl)) == false)
                {
                    dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                    if (dependencyObject == null)
                    {
                        break;
                    }
                }

                if (dependencyObject != null)
                {
                    // Raise user control event on GUI
                    this.RaiseNewInfoCustomEvent(dependencyObject, strTouchEntry);
                }
            }
        }

        /// <summary>
        /// Event on insertion text, constoms for digit insert handle and management
        /// </summary>
        private void m_txtValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Take text and position of the cursor
            string str = m_objTextBox.Text;
            int iStart = m_objTextBox.SelectionStart;
            // Remove the selected string
            if (m_objTextBox.SelectionLength > 0)
            {
                // The candidate is built as the text would look after the input, replacing any
                // selection. It is rejected unless it parses in engineering notation.
                str = str.Remove(iStart, m_objTextBox.SelectionLength);
            }
            // Add the pressed key
            str = str.Insert(iStart, e.Text);
            // Convert to double
            // "-" can be used only for "-" first, "-1, -10,..."
            if (str != "-")
            {
                double dVal = 0.0;
                if (ConvertTextBoxToDouble(str, out dVal) == false)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Forces the focus on the textbox as if it was clicked
        /// </summary>
        public void ForceFocus()
        {
            // Goes through the same path as a real click, so the cover and m_bFirstClick follow
            // the same rules.
            EventClick(eventMouseForcedClick);
            m_objTextBox.SelectionLength = 0;
        }

        /// <summary>
        /// Insert a decimal separator for allowing an entry of a floating point in a simple way
        /// </summary>
        private void InsertDecimalSeparator()
        {
            if (m_objTextBox != null)
            {
                // The text holds at most one separator. Typing one replaces the selection and
                // moves the cursor past it.
                if (m_objTextBox.Text.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) == false)
                {
                    int istart = m_objTextBox.SelectionStart;
                    m_objTextBox.Text = m_objTextBox.Text.Remove(istart, m_objTextBox.SelectionLength);
                    m_objTextBox.Text = m_objTextBox.Text.Insert(istart, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    m_objTextBox.SelectionStart = istart + 1;
                }
            }
        }

        #region Properties
        #region FirstClick
        /// <summary>
        /// Gets or sets whether the next click is the first one on the textbox
        /// </summary>
        public bool FirstClick
        {
            get
            {
                return m_bFirstClick;
            }
            set
            {
                m_bFirstClick = value;
            }
        }
        #endregion FirstClick
        #region SelectionLengthOfText
        /// <summary>
        /// Gets or sets the selection length of the inner textbox
        /// </summary>
        public int SelectionLengthOfText
        {
            get
            {
                return m_objTextBox.SelectionLength;
            }
            set
            {
                m_objTextBox.SelectionLength = value;
            }
        }
        #endregion SelectionLengthOfText
        #region StateOnScreenKeyboard
        /// <summary>
        /// Gets or sets whether the on screen keyboard is used for the entry
        /// </summary>
        [Category("Values")]
        public bool StateOnScreenKeyboard
        {
            get
            {
                return m_bStateOnScreenKeyboard;
            }
            set
            {
                m_bStateOnScreenKeyboard = value;
            }
        }
        #endregion StateOnScreenKeyboard
        #region ExceedRange
        /// <summary>
        /// Gets or sets whether the inserted value has exceeded the range
        /// </summary>
        [Category("Values")]
        public bool ExceedRange
        {
            get
            {
                return m_bExceedRange;
            }
            set
            {
                m_bExceedRange = value;
            }
        }
        #endregion ExceedRange
        #region OpenKeyboard
        /// <summary>
        /// Variable read from properties of textbox, getting if the user has pressed the OK button 
        /// changing the value otherwise in true the coercion does not manage the ValueChanged.
        /// </summary>
        [Category("Values")]
        public bool OpenKeyboard
        {
            get
            {
                return m_bOpenKeyboard;
            }
            set
            {
                m_bOpenKeyboard = value;
            }
        }
        #endregion OpenKeyboard
        #region Background
        /// <summary>
        /// Getting or setting the value of the background
        /// </summary>
        [Category("Values")]
        public Brush SetBackground
        {
            get
            {
                return m_numericTextBoxDouble.Background;
            }
            set
            {
                m_brushTxtDoubleBackground = value;
                m_numericTextBoxDouble.Background = m_brushTxtDoubleBackground;
            }
        }
        #endregion Background
        #region BorderBrush
        /// <summary>
        /// Getting or setting the value of the border brush
        /// </summary>
        [Category("Values")]
        public Brush SetBorderBrush
        {
            get
            {
                return m_numericTextBoxDouble.BorderBrush;
            }
            set
            {
                m_brushTxtDoubleBorder = value;
                m_numericTextBoxDouble.BorderBrush = m_brushTxtDoubleBorder;
            }
        }
        #endregion BorderBrush
        #region Foreground
        /// <summary>
        /// Getting or setting the value of the foreground
        /// </summary>
        [Category("Values")]
        public Brush SetForeground
        {
            get
            {
                return m_numericTextBoxDouble.Foreground;
            }
            set
            {
                m_brushTxtDoubleForeground = value;
                m_numericTextBoxDouble.Foreground = m_brushTxtDoubleForeground;
            }
        }
        #endregion Foreground
        #region Format
        /// <summary>
        /// Getting or setting the format
        /// </summary>
        [Category("Values")]
        public string SetFormat
        {
            get
            {
                return m_strFormat;
            }
            set
            {
                m_strFormat = value;
            }
        }
        #endregion Format
        #region NameLabelAssociated        
        /// <summary>
        /// Get or set the value of umeric textbox associated to the label name
        /// </summary>
        [Category("Values")]
        public string NameLabelAssociated
        {
            get
            {
                return m_strNameLabelAssociated;
            }
            set
            {
                m_strNameLabelAssociated = value;
            }
        }
        #endregion NameLabelAssociated
        #region ContentLabelAssociated        
        /// <summary>
        /// Get or set the value of umeric textbox content associated to the label name
        /// </summary>
        [Category("Values")]
        public string ContentLabelAssociated
        {
            get
            {
                return m_strContentLabelAssociated;
            }
            set
            {
                m_strContentLabelAssociated = value;
            }
        }
        #endregion DisplayedValue
        #region Unit_of_measure
        /// <summary>
        /// Manage the unit of measure in the keyboard
        /// </summary>
        [Category("ConfigureKeyboard")]
        public string strActualUnitMeasure
        {
            get
            {
                return m_strActualUnitMeasure;
            }
            set
            {
                m_strActualUnitMeasure = value;
            }
        }
        #endregion Unit_of_measure
        #region Changing modality
        #region Arrow Keys
        ///<summary>
        /// Enables changing the value by using the arrow keys. 
        /// Shift (Up and Right) or Ctrl (Down and Left) entry acts as increment multiplier
        ///</summary>          
        [Category("Values")]
        public bool AllowArrowKeys
        {
            get
            {
                bool bRes = false;
                bRes = false;
                if ((m_numericTextBoxDouble.InteractionMode & NumericTextBoxInteractionModes.ArrowKeys) == NumericTextBoxInteractionModes.ArrowKeys)
                {
                    bRes = true;
                }
                return bRes;
            }
            set
            {
                if (value)
                {
                    // m_Imode decides whether the mode is already present, not the inner control.
                    if ((m_Imode & NumericTextBoxInteractionModes.ArrowKeys) == NumericTextBoxInteractionModes.None)
                    {
                        m_Imode |= NumericTextBoxInteractionModes.ArrowKeys;
                        m_numericTextBoxDouble.InteractionMode = m_Imode;
                    }
                }
                else
                {
                    DeleteInteractionMode(NumericTextBoxInteractionModes.ArrowKeys);
                }
            }
        }
        #endregion Arrow Keys
        #region Allow button clicks    
        ///<summary>
        /// Enables changing the value by using the up and down buttons in the control. 
        /// Also analogous to shift (up) and ctrl (down) multipliers
        ///</summary>        
        [Category("Values")]
        public bool AllowButtonClicks
        {
            get
            {
                bool bRes = false;
                bRes = false;
                if ((m_numericTextBoxDouble.InteractionMode & NumericTextBoxInteractionModes.ButtonClicks) == NumericTextBoxInteractionModes.ButtonClicks)
                {
                    bRes = true;
                }
                return bRes;
            }
            set
            {
                if (value)
                {
                    if ((m_Imode & NumericTextBoxInteractionModes.ButtonClicks) == NumericTextBoxInteractionModes.None)
                    {
                        m_Imode |= NumericTextBoxInteractionModes.ButtonClicks;
                        m_numericTextBoxDouble.InteractionMode = m_Imode;
                    }
                }
                else
                {
                    DeleteInteractionMode(NumericTextBoxInteractionModes.ButtonClicks);
                }
            }
        }
        #endregion Allow button clicks
        #region Scroll Wheel
        /// <summary>
        /// Enables changing the value by using the wheel of the mouse
        /// </summary>        
        [Category("Values")]
        public bool AllowScrollWheel
        {
            get
            {
                bool bRes = false;
                bRes = false;
                if ((m_numericTextBoxDouble.InteractionMode & NumericTextBoxInteractionModes.ScrollWheel) == NumericTextBoxInteractionModes.ScrollWheel)
                {
                    bRes = true;
                }
                return bRes;
            }
            set
            {
                if (value)
                {
                    if ((m_Imode & NumericTextBoxInteractionModes.ScrollWheel) == NumericTextBoxInteractionModes.None)
                    {
                        m_Imode |= NumericTextBoxInteractionModes.ScrollWheel;
                        m_numericTextBoxDouble.InteractionMode = m_Imode;
                    }
                }
                else
                {
                    DeleteInteractionMode(NumericTextBoxInteractionModes.ScrollWheel);
                }
            }
        }
        #endregion Scroll Wheel
        #region Text Input
        ///<summary>
        /// Enables changing the value by typing new values in the text box
        ///</summary>       
        [Category("Values")]
        public bool AllowTextInput
        {
            get
            {
                bool bRes = false;
                bRes = false;
                if ((m_numericTextBoxDouble.InteractionMode & NumericTextBoxInteractionModes.TextInput) == NumericTextBoxInteractionModes.TextInput)
                {
                    bRes = true;
                }
                return bRes;
            }
            set
            {
                if (value)
                {
                    if ((m_Imode & NumericTextBoxInteractionModes.TextInput) == NumericTextBoxInteractionModes.None)
                    {
                        m_Imode |= NumericTextBoxInteractionModes.TextInput;
                        m_numericTextBoxDouble.InteractionMode = m_Imode;
                    }
                }
                else
                {
                    DeleteInteractionMode(NumericTextBoxInteractionModes.TextInput);
                }
            }
        }
        #endregion Text Input

        /// <summary>
        /// Removes the given interaction mode, keeping the other enabled ones
        /// </summary>
        /// <param name="interactionToDelete">The interaction mode to remove</param>
        private void DeleteInteractionMode(NumericTextBoxInteractionModes interactionToDelete)
        {
            // The mode is rebuilt from m_Imode, which holds only the modes set through these
            // properties. m_Imode starts as None, so the first change replaces whatever mode the
            // inner control had.
            NumericTextBoxInteractionModes newMode = NumericTextBoxInteractionModes.None;

            if ((m_Imode & NumericTextBoxInteractionModes.ArrowKeys) == NumericTextBoxInteractionModes.ArrowKeys &&
                interactionToDelete != NumericTextBoxInteractionModes.ArrowKeys)
            {
                newMode |= NumericTextBoxInteractionModes.ArrowKeys;
            }
            if ((m_Imode & NumericTextBoxInteractionModes.ButtonClicks) == NumericTextBoxInteractionModes.ButtonClicks &&
                interactionToDelete != NumericTextBoxInteractionModes.ButtonClicks)
            {
                newMode |= NumericTextBoxInteractionModes.ButtonClicks;
            }
            if ((m_Imode & NumericTextBoxInteractionModes.ScrollWheel) == NumericTextBoxInteractionModes.ScrollWheel &&
                interactionToDelete != NumericTextBoxInteractionModes.ScrollWheel)
            {
                newMode |= NumericTextBoxInteractionModes.ScrollWheel;
            }
            if ((m_Imode & NumericTextBoxInteractionModes.TextInput) == NumericTextBoxInteractionModes.TextInput &&
                interactionToDelete != NumericTextBoxInteractionModes.TextInput)
            {
                newMode |= NumericTextBoxInteractionModes.TextInput;
            }

            m_Imode = newMode;
            m_numericTextBoxDouble.InteractionMode = m_Imode;
        }
        #endregion Changing modality
        #region DefaultValue
        /// <summary>
        /// Get/Set the value of the defaultvalue.
        /// Coercion property, which has higher priority than the value or default. 
        /// This property should return/receive values from the UI and not values stored 
        /// in the backing model. In one-way binding cases where the UI coerced value 
        /// differs from the model, this property will surface the UI value. In two-way binding cases, 
        /// this property is equivalent to the next highest priority property, DefaultValue.
        /// </summary>
        [Category("Values")]
        public double DefaultValue
        {
            get
            {
                return m_dDefaultValue;
            }
            set
            {
                // Depends on Range being set first. A value outside the range is replaced by the
                // midpoint, so with range 0 to 10 a value of 20 becomes 5.
                if (this.Range.Minimum <= value &&
                    this.Range.Maximum >= value)
                {
                    m_dDefaultValue = value;
                }
                else
                {
                    m_dDefaultValue = (this.Range.Minimum + this.Range.Maximum) / 2;
                }
            }
        }
        #endregion DefaultValue
        #region Interval
        ///<summary>
        /// Sets the amount that is added to the new field value to calculate the next value.
        /// Must be a positive number
        ///</summary>       
        [Category("Values")]
        public double Interval
        {
            get
            {
                return m_numericTextBoxDouble.Interval;
            }
            set
            {
                int iPrecision = 0;
                // The precision is the number after the format letter, whether the letter is lower
                // or upper case. When both parses fail, iPrecision stays 0 and the interval is
                // used as given.
                if (int.TryParse(((clsEngineeringValueFormatter)m_numericTextBoxDouble.ValueFormatter).Format.ToString().Replace("s", ""),
                                out iPrecision) == false)
                {
                    int.TryParse(((clsEngineeringValueFormatter)m_numericTextBoxDouble.ValueFormatter).Format.ToString().Replace("S", ""),
                                 out iPrecision);
                }

                string strFormat = "{0:" + ((clsEngineeringValueFormatter)m_numericTextBoxDouble.ValueFormatter).Format.ToString() + "}";

                //among the unit of measure, previous and actual
                if (iPrecision > 0)
                {
                    double dInterval = 0;
                    // With a precision, the interval is rounded to what the format can show, by
                    // formatting it and parsing the text back. Example: format "S2" and 0.0012345
                    // give "1.23m", which becomes 1.23 × 10^-3 = 0.00123.
                    string strRet = string.Format(EngineeringFormatInfo.Default, strFormat, value);

                    for (int i = 0; i < astrMEASURE_UNIT_POSTFIX.Length; i++)
                    {
                        if (strRet.Contains(astrMEASURE_UNIT_POSTFIX[i].ToString()))
                        {
                            dInterval = 0;
                            double.TryParse(strRet.Replace(astrMEASURE_UNIT_POSTFIX[i].ToString(), ""),
                                     out dInterval);
                            dInterval *= adMEASURE_UNIT_FACTOR[i];
                            break;
                        }
                        else
                        {
                            // Until a prefix is found, dInterval holds the raw value, so a text
                            // without a prefix keeps the value unchanged.
                            dInterval = value;
                        }
                    }
                    m_numericTextBoxDouble.Interval = dInterval;
                }
                else
                {
                    // Up and Down add Interval to the value, so a zero interval becomes 1 to keep
                    // those keys moving the value.
                    if (value == 0)
                    {
                        m_numericTextBoxDouble.Interval = 1;
                    }
                    else
                    {
                        m_numericTextBoxDouble.Interval = value;
                    }
                }

                // Set unit of measure to displayed in textbox
                SetUnitMeasureVector(m_numericTextBoxDouble.Value);

                string strResNumb = string.Format(EngineeringFormatInfo.Default, strFormat, m_numericTextBoxDouble.Interval);

                // Last coded value
                int iIndexResult = this.ReturnUnitMeasure(strResNumb.Substring(strResNumb.Length - 1).ToCharArray()[0]);
                char cUnitSelected = ' ';

                if (iIndexResult != -1)
                {
                    cUnitSelected = m_strMeasureUnit[iIndexResult];
                }

                m_iExpFormat = this.ReturnIntegerFromUnitMeasure(cUnitSelected);

                // The flag stops ValueChanging from marking this re-rounding as a user change, so
                // no "UpdateGraph_" notification follows an Interval change.
                m_bFromInterval = true;

                // Reassigning the current value re-rounds it to the new resolution and rebuilds
                // the display format.
                this.Value = m_numericTextBoxDouble.Value;

                m_bFromInterval = false;
            }
        }
        #endregion Interval
        #region Range
        ///<summary>
        /// Gets or sets the valid range of this instance, which is a range of doubles.
        ///</summary>        
        [Category("Values")]
        public Range<double> Range
        {
            get
            {
                return m_numericTextBoxDouble.Range;
            }
            set
            {
                // The range is stored before clamping. Clamping goes through Value, so the bound
                // is also rounded to the resolution.
                m_numericTextBoxDouble.Range = value;
                if (m_numericTextBoxDouble.Value > value.Maximum)
                {
                    this.Value = value.Maximum;
                }
                else if (m_numericTextBoxDouble.Value < value.Minimum)
                {
                    this.Value = value.Minimum;
                }

                // Set unit of measure to displayed in textbox
                SetUnitMeasureVector(m_numericTextBoxDouble.Value);
            }
        }
        #endregion Range
        #region Value
        /// <summary>
        /// It always returns the actual value of the numerictextbox with the property code.
        /// </summary>
        /// <returns>The actual value of the numericTextBoxDouble control.</returns>
        [Category("Values")]
        public double Value
        {
            get
            {
                return m_numericTextBoxDouble.Value;
            }
            set
            {
                this.m_numericTextBoxDouble.Value = AdaptableConversionFormatToResolution(value);
            }
        }
        /// <summary>
        /// Rounds a value to the resolution kept in m_iExpFormat and picks a display format so the
        /// shown decimals reach that resolution. Example: with m_iExpFormat -6 (µ), 0.00123456789
        /// rounds to 0.001235. Formatted with an m prefix (-3), the difference -3 - (-6) = 3 gives
        /// "S3", so the text shows 1.235m.
        /// </summary>
        private double AdaptableConversionFormatToResolution(double dValuePassed)
        {
            string strFormatNumb = "{0:" + this.m_strFormat + "}";
            double dValue = dValuePassed;

            string strResNumb = string.Format(EngineeringFormatInfo.Default, strFormatNumb, dValuePassed);

            // Last coded value
            int iIndexResult = this.ReturnUnitMeasure(strResNumb.Substring(strResNumb.Length - 1).ToCharArray()[0]);
            char cUnitSelected = ' ';

            if (iIndexResult != -1)
            {
                // The index found in m_strMeasureUnit is used on astrMEASURE_UNIT_POSTFIX, so both
                // arrays must keep the same order. A disabled prefix is a space at its own
                // position. The button indices 0 to 7 in PreviewKeyDown rely on the same order.
                cUnitSelected = astrMEASURE_UNIT_POSTFIX[iIndexResult];
            }

            int iDifferenceFormat = this.ReturnIntegerFromUnitMeasure(cUnitSelected) - m_iExpFormat;
            // The absolute value of m_iExpFormat is at most 12, which stays inside the 0 to 15
            // digits that Math.Round accepts.
            dValue = Math.Round(dValue, Math.Abs(m_iExpFormat));
            // A value whose prefix is finer than the resolution prefix cannot show extra decimals,
            // so it gets "S0". A zero value also gets "S0".
            if (iDifferenceFormat < 0 || dValue == 0)
            {
                iDifferenceFormat = 0;
            }
            // The formatter is replaced on every Value assignment, so a formatter set through the
            // ValueFormatter property lasts only until the next value change.
            this.m_numericTextBoxDouble.ValueFormatter = new clsEngineeringValueFormatter("S" + iDifferenceFormat.ToString());
            // m_dTimeValue is the base for knob steps. Keeping it equal to the last rounded value
            // makes steps add onto the displayed value.
            m_dTimeValue = dValue;
            return dValue;
        }
        #endregion Value
        #region CoercedValue
        ///<summary>
        /// Gets the coerced value of the numeric textbox.
        ///</summary>        
        [Category("Values")]
        public double CoercedValue
        {
            get
            {
                return m_numericTextBoxDouble.CoercedValue;
            }
        }
        #endregion CoercedValue
        #region CoercionMode
        /// <summary>
        /// Gets or sets the mode used to coerce the value in the ValueChanging event.
        /// </summary>       
        [Category("Values")]
        public NumericCoercionMode CoercionMode
        {
            get
            {
                return m_numericTextBoxDouble.CoercionMode;
            }
            set
            {
                m_numericTextBoxDouble.CoercionMode = value;
            }
        }
        #endregion CoercionMode
        #region ValueFormatter
        ///<summary>
        /// Gets or sets the formatter used to display the value.
        ///</summary>       
        [Category("Values")]
        public NationalInstruments.Controls.Primitives.ValueFormatter ValueFormatter
        {
            get
            {
                return m_numericTextBoxDouble.ValueFormatter;
            }
            set
            {
                m_numericTextBoxDouble.ValueFormatter = value;
            }
        }
        #endregion ValueFormatter
        #region AllowUndefinedValues
        ///<summary>
        /// Gets or sets a value indicating whether the user can set the value of this instance to undefined.        
        ///</summary>       
        [Category("Values")]
        public bool AllowUndefinedValues
        {
            get
            {
                return m_numericTextBoxDouble.AllowUndefinedValues;
            }
            set
            {
                m_numericTextBoxDouble.AllowUndefinedValues = value;
            }
        }
        #endregion AllowUndefinedValues   
        #region Granlurity
        ///<summary>
        /// Allow to manage the number shown in according to set the visual quantisation effect for linear sweeps
        ///</summary>       
        [Category("Values")]
        public bool Granularity
        {
            get
            {
                return m_fGranularity;
            }
            set
            {
                m_fGranularity = value;
            }
        }
        #endregion Granlurity
        #region Cover
        ///<summary>
        /// Hides or shows the cover of the textbox.
        ///</summary>
        public Visibility SetCover
        {
            get
            {
                return RectCover.Visibility;
            }
            set
            {
                RectCover.Visibility = value;
            }
        }
        #endregion Cover        
        #region Max distance
        /// <summary>
        /// It returns the formatted value of the maximum of start sweeping distance.
        /// </summary>
        /// <returns>Maximum value allowed in the corresponding textbox</returns>
        public string GetTextValueMax
        {
            get
            {
                return string.Format(EngineeringFormatInfo.Default, "{0:S0}", this.Range.Maximum);
            }
        }
        #endregion Max distance
        #region Min distance
        /// <summary>
        /// It returns the formatted value of the minimum of start sweeping distance.
        /// </summary>
        /// <returns>Minimum value allowed in the corresponding textbox</returns>
        public string GetTextValueMin
        {
            get
            {
                return string.Format(EngineeringFormatInfo.Default, "{0:S0}", this.Range.Minimum);
            }
        }    
        #endregion Min distance
        #region InsertedValue
        /// <summary>
        /// Return the value manually insert to track the the exceed
        /// </summary>
        [Category("Values")]
        public double GetInsertedValue
        {
            get
            {
                return m_dInsertedValue;
            }
        }
        #endregion
        #endregion Properties
    }
}
