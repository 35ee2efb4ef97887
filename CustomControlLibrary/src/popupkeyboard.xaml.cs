/*
 * Runs a popup numeric keypad that edits one double in a text box, with engineering prefixes from
 * p to T, min/default/max presets, fine and coarse stepping, a slider whose deflection sets a
 * repeat rate, and keys mapped through MapSimplified. The text box text is the value of record:
 * the m_dValue getter parses it and the setter formats into it. m_dTimeValue holds a pending value
 * that the arrows, knob and slider change, and 100 ms dispatcher timers later write it back
 * through m_dValue. On Loaded and whenever the control becomes visible, the prefix buttons are
 * rebuilt, InitializeKeyboard derives Format, m_iExpFormat and the enabled buttons from
 * PreviewInterval and MaxValue, and then CreateGridButton lays the buttons out, in that order.
 * Results leave through the bubbling ChangeCustom routed event, tagged with a mode string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CommonFunctions;
using NationalInstruments;
using FPMap;
using System.Globalization;

namespace CustomControlLibrary
{
    public partial class PopupKeyboard : UserControl
    {
        // Postfix characters of the unit measure
        private readonly static char[] acMEASURE_UNIT_POSTFIX = { 'p', 'n', 'µ', 'm', 'k', 'M', 'G', 'T' };

        // Constants for value engineering measure
        private static readonly Double PICO = 1e-012;
        private static readonly Double NANO = 1e-009;
        private static readonly Double MICRO = 1e-006;
        private static readonly Double MILLI = 1e-003;
        private static readonly Double KILO = 1e003;
        private static readonly Double MEGA = 1e006;
        private static readonly Double GIGA = 1e009;
        private static readonly Double TERA = 1e012;

        // Multiple factor of value engineering measure
        private static readonly Double[] adMEASURE_UNIT_FACTOR = { PICO, NANO, MICRO, MILLI, KILO, MEGA, GIGA, TERA };

        // Font size of the buttons
        private double m_dFontSizeButton = 20;

        // Character string for the unit measure 
        private char[] m_strMeasureUnit = new char[8] { ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ' };

        // Character string of two buttons that only scroll values
        private char[] m_strBothUnit = new char[4] { 'p', 'n', 'µ', 'm' };

        // Decimal separator character
        private string m_strNumberDecimalSeparator = ".";

        // Pressing control button
        private bool m_fIsFirstChange = true;

        // Fine Value to use in interval of change of value of texbox
        private Double m_dInterval = 1;
        /// <summary>
        /// Index into acMEASURE_UNIT_POSTFIX of the prefix found when Interval was last set; it
        /// stays -1 until a prefix is found, and GetIntervalUnit exposes it.
        /// </summary>
        private Int32 m_dIntervalUnit = -1;

        // External variable handled
        int m_iExpFormat = 0;

        /// <summary>
        /// Number of prefix slots. It sizes m_btnMeasureVector and bounds the scans in
        /// CheckUnitMeasure and ReturnUnitMeasure, so it has to match the eight entries of
        /// acMEASURE_UNIT_POSTFIX and adMEASURE_UNIT_FACTOR.
        /// </summary>
        const int m_iTotalButtonMeasure = 8;

        /// <summary>
        /// S-format last chosen for the text. ConvertTextBoxToDouble parses with it, and the knob
        /// and slider pass it to Format_Conversion for their limit tests. The m_dValue setter
        /// rewrites it on every assignment, for example to S0 or S3, and the Interval setter copies
        /// Format into it.
        /// </summary>
        private string m_strReturnFormatChanged = "S0";

        // Button's measure vector
        Button[] m_btnMeasureVector = new Button[m_iTotalButtonMeasure];

        // Represent the RoutedEvent
        public delegate void UserControlCustomEventHandler(object sender, UserControlCustomEventArgs e);
        /// <summary>
        /// Registered with the bubbling strategy, so any ancestor of the keyboard can handle
        /// ChangeCustom without a reference to it; RaiseNewInfoCustomEvent raises it with the value
        /// and a mode.
        /// </summary>
        public static readonly RoutedEvent ChangeCustomEvent = EventManager.RegisterRoutedEvent("ChangeCustom", RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler), typeof(PopupKeyboard));

        // Actual unit measure
        string m_strActualUnitMeasure = " ";

        // Labael associated
        DependencyObject m_objParentAssociatedTxt;
        string m_strNameTextboxDouble = "";
        string m_strNameLabelAssociated = "";
        string m_strContentLabelAssociated = "";

        /// <summary>
        /// Tick counter for the slider repeat. ScrollFastTick steps the value when the counter is a
        /// multiple of the current period and then resets it to 0; releasing the slider also resets
        /// it.
        /// </summary>
        int m_iIndexScroll = 0;
        /// <summary>
        /// Step applied per knob or slider tick. m_txtValueReleaseMouseOrFinger sets it to the
        /// weight of the selected digit. KnobScroll and ScrollFastTick replace it with m_dInterval
        /// or m_dCoarseIncrement when no single digit is selected or coarse mode is on.
        /// ResetScrollParameter and the mode toggles set it to 0.
        /// </summary>
        Double m_dIncrement = 0;
        /// <summary>
        /// Direction of the next knob or slider step. DigitIncrement and DigitDecrement set it for
        /// the knob, and ScrollFast_ValueChanged sets it from the last slider movement.
        /// </summary>
        bool m_bForward = true;
        /// <summary>
        /// Says which way to skip the decimal separator when the caret lands on it: true skips to
        /// the right after ButtonRightPressed, false skips to the left after ButtonLeftPressed.
        /// </summary>
        bool m_bJumpPointLeftRight = true;

        Double m_dMinValue = 0;
        Double m_dMaxValue = 100;

        /// <summary>
        /// Caret position remembered between selection moves. The left and right keys step from it,
        /// and the Digit*ChangeSelection methods restore or adjust it after the text is rewritten.
        /// </summary>
        int m_iSelectionStartPrec = 0;

        /// <summary>
        /// Slider repeat timer. The constructor sets its interval to 1 ms; it runs from the slider
        /// press until release.
        /// </summary>
        DispatcherTimer m_dispatcherTimer;
        /// <summary>
        /// Knob timer. KnobScroll and ScrollFastTick start it only when it is stopped, so all steps
        /// within one 100 ms interval add up in m_dTimeValue and M_dispatcherTimerKnob_Tick writes
        /// them to the text once.
        /// </summary>
        DispatcherTimer m_dispatcherTimerKnob = new DispatcherTimer();
        /// <summary>
        /// Arrow and wheel timer. It delays the write of an UpDownArr result by one interval and
        /// stops itself in its Tick handler.
        /// </summary>
        DispatcherTimer m_dispatcherTimerUpDownArrow = new DispatcherTimer();
        /// <summary>
        /// Pending value. InsertString, Backspace and the m_dValue setter copy the shown value into
        /// it; the arrows, knob and slider change it; the timers and ReturnValueConverted read it.
        /// </summary>
        Double m_dTimeValue = 0;
        /// <summary>
        /// Interval in milliseconds for the knob and arrow timers.
        /// </summary>
        int m_iIntervalTimer = 100;

        // Section useful for Knob and arrows  // On LostFocus textbox
        int iPrecLengthText = 0;
        /// <summary>
        /// Snapshot of the text before a knob step: its length, the text itself, the caret, the
        /// separator index and the prefix index. The Digit*AcquireDataSelection methods take it,
        /// and the Digit*ChangeSelection methods compare it with the text after m_dValue rewrote
        /// it, so the caret can follow the digit of the same weight.
        /// </summary>
        string strTextPrec = "";
        int iOldStart = 0;
        int iNewStart = -1;
        int iIndexOldPoint = 0;
        int iUnitBefore = 0;

        /// <summary>
        /// Separator index, prefix index and length-change flag, measured after the rewrite on the
        /// same terms as the snapshot above.
        /// </summary>
        int iIndexPoint = 0;
        int iUnitAfter = 0;
        bool bUnit = false;
        // End

        // Management of the coarse and fine
        bool m_bKnobCoarse = false;
        /// <summary>
        /// Value saved when a knob press starts delta editing (m_bKnobCoarse). PreviewKeyUp writes
        /// it back when that mode ends, because the textbox shows the delta text in the meantime.
        /// </summary>
        double m_dSaveValue = 0;

        // Delta value
        double m_dCoarseIncrement;
        /// <summary>
        /// Prefix of the text shown in the textbox while the coarse delta is edited with the knob.
        /// </summary>
        string m_strDelta = "Set Δ = ";

        //Equipment
        string m_strActualValue = "";
        /// <summary>
        /// Two parsers. obj serves the m_dValue and m_dActualValue getters with Format;
        /// objEngineeringFormatInfo serves ConvertTextBoxToDouble with m_strReturnFormatChanged.
        /// </summary>
        EngineeringFormatInfo obj = new EngineeringFormatInfo();
        EngineeringFormatInfo objEngineeringFormatInfo = new EngineeringFormatInfo();

        #region Events Management

        /// <summary>
        /// NewInfoCustomEvent
        /// </summary>
        public event RoutedEventHandler ChangeCustom
        {
            add { AddHandler(ChangeCustomEvent, value); }
            remove { RemoveHandler(ChangeCustomEvent, value); }
        }
    
        /// <summary>
        /// Metodo per lanciare l'evento ad altri user control
        /// </summary>
        /// <param name="dVal">Valore da comunicare agli altri</param>
        /// <param name="strMode">modalità di apertura/chiusura</param>
        private void RaiseNewInfoCustomEvent(double dVal, string strMode)
        {
            // The mode tells handlers why the event fired. Knob ticks send 'Open'. OK, Enter and
            // Exit send 'Close'. The prefix, preset and mouse arrow buttons send 'AssignValue'.
            // Digit, sign, dot, clear, back and toggle presses send 'BeepButton'. Enter and
            // assignments report the parsed text, while Exit reports m_dActualValue.
            UserControlCustomEventArgs newEventArgs = new UserControlCustomEventArgs(PopupKeyboard.ChangeCustomEvent, dVal, strMode);
            RaiseEvent(newEventArgs);
        }
    
        /// <summary>
        /// On enter button pressed
        /// </summary>
        public void EnterButtonPressed(String strMode)
        {
            // Up new value to layout principal
            RaiseNewInfoCustomEvent(this.m_dValue, strMode);
        }

        /// <summary>
        /// On close button pressed
        /// </summary>
        public void ExitButtonPressed(String strMode)
        {
            // Up new value to layout principal
            RaiseNewInfoCustomEvent(this.m_dActualValue, strMode);
        }

        /// <summary>
        /// On assign value
        /// </summary>
        public void AssignValue()
        {
            // Up new value to layout principal
            RaiseNewInfoCustomEvent(this.m_dValue, "AssignValue");
        }

        /// <summary>
        /// Beep
        /// </summary>
        public void BeepButtonPressed()
        {
            // Up new value to layout principal
            RaiseNewInfoCustomEvent(this.m_dValue, "BeepButton");
        }

        #endregion

        #region Properties

        [System.ComponentModel.Category("ConfigureKeyboard")]
        public int SetFineCoarse
        {
            get
            {
                // 0 means fine stepping with m_dInterval; 1 means coarse stepping with
                // m_dCoarseIncrement.
                return tglCoarse.SelectButton;
            }
            set
            {
                // Clamps any input to 0 or 1, e.g. -3 becomes 0 and 7 becomes 1. The coarse-delta
                // buttons are enabled only for 1.
                int iModeFineCoarse = value;

                if (iModeFineCoarse <= 0)
                {
                    iModeFineCoarse = 0;
                    this.GCoarseDelta.IsEnabled = false;
                }
                else if (iModeFineCoarse >= 1)
                {
                    iModeFineCoarse = 1;
                    this.GCoarseDelta.IsEnabled = true;
                }

                tglCoarse.SelectButton = iModeFineCoarse;
            }
        }

        /// <summary>
        /// Property for determine or not the first time
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public bool FirstClick 
        {
            // When true, the next digit typed clears the text first (see ReplaceInput). The
            // m_dValue setter sets it false, and InitializeKeyboard and the preset buttons set it
            // true again. A host that writes m_dValue and wants the first digit to replace that
            // value therefore has to set this property afterwards.
            get { return m_fIsFirstChange; }
            set { m_fIsFirstChange = value; }
        }
        /// <summary>
        /// Property for enable or not the button MAX
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public bool EnableDisableMAXButton
        {
            // Enabling the MAX button also turns on the maximum limit: ReturnValueConverted,
            // KnobScroll and ScrollFastTick compare against MaxValue only while this button is
            // enabled.
            get { return m_bttn_SetMax.IsEnabled; }
            set { m_bttn_SetMax.IsEnabled = value; }
        }
        /// <summary>
        /// Property for enable or not the button MIN
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public bool EnableDisableMINButton
        {
            // Enabling the MIN button also turns on the minimum limit in the same three places.
            get { return m_bttn_SetMin.IsEnabled; }
            set { m_bttn_SetMin.IsEnabled = value; }
        }
        /// <summary>
        /// Property for the font size of the textbox
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public double SetFontSizeTEXTBOX
        {
            get { return m_txtValue.FontSize; }
            set
            {
                m_txtValue.FontSize = value;
            }
        }
        /// <summary>
        /// Property for the font size of the title info
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public double SetFontSizeTitle
        {
            get { return LTitle.FontSize; }
            set
            {
                // One size goes to the title, the unit label and the spacer label, so they stay
                // level on one row.
                LTitle.FontSize = value;
                LUnitMeasure.FontSize = value;
                LSpace.FontSize = value;
            }
        }
        /// <summary>
        /// Property for the font size of the buttons
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public double SetFontSizeButton
        {
            get { return m_dFontSizeButton; }
            set
            {
                m_dFontSizeButton = value;
                // Written into the control's resources under FontSizeLabel for elements that look
                // it up. The toggle gets half the size and the delta info two thirds, e.g. 30
                // gives 15 and 20.
                this.Resources["FontSizeLabel"] = m_dFontSizeButton;
                tglCoarse.SetFontSize = m_dFontSizeButton/2;

                this.TBDeltaInfo.FontSize = (m_dFontSizeButton / 3)*2;                
                this.LDelta.FontSize = m_dFontSizeButton;
            }
        }
        /// <summary>
        /// Property for the title info
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public string strTitle
        {
            // Returns the label content, which no longer holds any bracketed suffix the setter
            // removed.
            get { return LTitle.Content.ToString(); }
            set 
            {
                string str = value;

                //Reset title
                int iIndex = str.IndexOf("[");
                // Everything from the first '[' to the end is dropped, e.g. 'Frequency [Hz]'
                // becomes 'Frequency '. A title without '[' is kept as is.
                if (iIndex >= 0)
                {
                    str = str.Replace(str.Substring(iIndex), "");
                }

                LTitle.Content = str;
            }
        }
        /// <summary>
        /// Property for set name textbox double associated
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public string strNameTextbox
        {
            get { return m_strNameTextboxDouble; }
            set { m_strNameTextboxDouble = value; }
        }
        /// <summary>
        /// Property for set name label associated
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public string NameLabelAssociated 
        {
            get { return m_strNameLabelAssociated; }
            set { m_strNameLabelAssociated = value; }
        }

        /// <summary>
        /// Property for set content name label associated
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public string ContentLabelAssociated
        {
            get { return m_strContentLabelAssociated; }
            set { m_strContentLabelAssociated = value; }
        }
        /// <summary>
        /// Property for get parent associated txt 
        /// </summary>
        /// <returns></returns>
        public DependencyObject UCParent
        {
            get { return m_objParentAssociatedTxt; }
            set { m_objParentAssociatedTxt = value; }
        }
        /// <summary>
        /// Property for specify the measure unit
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Category("ConfigureKeyboard")]
        public string strActualUnitMeasure 
        {
            get { return m_strActualUnitMeasure; }
            set 
            {
                // Actual unit measure
                m_strActualUnitMeasure = value;

                // Set on label unit measure
                LUnitMeasure.Content = value;

                // Puts the caret on the first digit (after a leading '-') and clears the step. A
                // later knob step then falls back to the fine or coarse interval until a digit is
                // selected again.
                ResetScrollParameter();
            }
        }
        /// <summary>
        /// Forma con la quale rappresentere il valore immesso sulla tastiera,layout a 6 cifre decimali
        /// S0 checks the exponent part
        /// D0 Disables the exponent1
        /// </summary>
        public String Format { get; set; }
        /// <summary>
        /// Valore di default da assegnare in caso il valore immesso non sia accettabile
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public Double PreviewValue { get; set; }
        /// <summary>
        /// Interval that InitializeKeyboard measures against MaxValue to choose the prefix slots
        /// and Format. It is separate from Interval, whose setter runs InitializeKeyboard.
        /// </summary>
        public Double PreviewInterval { set; get; }

        public double CoarseValue 
        {
            get { return m_dCoarseIncrement; }
            set {
                m_dCoarseIncrement = value;
                // The label text is built from m_dInterval. The stored coarse step shows in LDelta
                // once the coarse toggle, the knob press or the delta buttons rewrite that label.
                LDelta.Content = "Δ Fine = " + CommonFunctions.CommonFunction.ConvertNumericValueToStringFormat(m_dInterval);
            }
            
        }

        /// <summary>
        /// Popup Keyboard expressed as a value Read Write
        /// </summary>
        [System.ComponentModel.DefaultValue(1)]
        public Double Interval
        {
            get
            {
                return m_dInterval;
            }
            set
            {

                // Reads the digit count from Format. 'S3' fails the first parse, because only
                // lowercase s is stripped there, and gives 3 once 'S' is stripped; a lowercase
                // 's3' parses at once. Format has to be set before this setter runs, since
                // Format.Replace is called on it.
                int iKeyS = 0;
                if(!int.TryParse(Format.Replace("s",""), out iKeyS))
                {
                    int.TryParse(Format.Replace("S", ""), out iKeyS);
                }

                // Returns only important values
                string strFormat = "{0:" + Format + "}";
                // The current Format also becomes the parse format until the next m_dValue write
                // replaces it.
                m_strReturnFormatChanged = Format;

                // With a positive digit count, the interval goes through a format and parse round
                // trip and keeps only the digits the format shows. With S0, or a format that gives
                // no positive number, it is stored unchanged.
                if (iKeyS > 0)
                {
                    Double dValue = 0;
                    String strResult = String.Format(EngineeringFormatInfo.Default, strFormat, value);

                    // Prefixes are tried in the order p, n, µ, m, k, M, G, T. The first one found
                    // anywhere in the text is removed, the rest is parsed and scaled by the
                    // matching factor: text holding 5 and 'm' gives 5 × 1e-3 = 0.005 and
                    // m_dIntervalUnit 3. If no prefix is found, dValue ends as the unrounded
                    // input.
                    for (int i = 0; i < acMEASURE_UNIT_POSTFIX.Length; i++)
                    {
                        if (strResult.Contains(acMEASURE_UNIT_POSTFIX[i].ToString()))
                        {
                            dValue = 0;
                            Double.TryParse(strResult.Replace(acMEASURE_UNIT_POSTFIX[i].ToString(), ""), out dValue);

                            dValue = dValue * adMEASURE_UNIT_FACTOR[i];

                            m_dIntervalUnit = i;
                            break;
                        }
                        dValue = value;
                    }

                    m_dInterval = dValue;
                }
                else
                {
                    m_dInterval = value;
                }

                // InitializeKeyboard recomputes Format, and may replace m_dInterval when the span
                // exceeds twelve decades. For that reason m_iExpFormat is derived below from the
                // interval and Format that InitializeKeyboard leaves.
                InitializeKeyboard(PreviewValue);

                String strNextResult = String.Format(EngineeringFormatInfo.Default, strFormat, m_dInterval);
                // The last character of the formatted interval is looked up among the prefix
                // slots: a result ending in 'k' gives exponent +3, and one ending without a prefix
                // gives 0. The m_dValue setter subtracts this exponent to decide how many digits
                // to show.
                int strIndex = ReturnUnitMeasure(strNextResult.Substring(strNextResult.Length - 1).ToCharArray()[0]);
                char strUnitMeasureNext = ' ';
                if (strIndex != -1)
                {
                    strUnitMeasureNext = m_strMeasureUnit[strIndex];
                }
                m_iExpFormat = ReturnIntegerFromUnitMeasure(strUnitMeasureNext);
            }
        }

        public int GetIntervalUnit()
        {
            return m_dIntervalUnit;
        }

        /// <summary>
        /// Popup Keyboard expressed as a value Read Write
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public Double m_dDefaultValue
        {
            get;
            set;
        }

        /// <summary>
        /// Popup Keyboard expressed as a value Read Write
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public Double MinValue
        {
            get
            {
                return m_dMinValue;
            }
            set
            {
                m_dMinValue = value;
            }
        }

        /// <summary>
        /// Popup Keyboard expressed as a value Read Write
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public Double MaxValue
        {
            get
            {
                return m_dMaxValue;
            }
            set
            {
                m_dMaxValue = value;
                // Unlike MinValue, a new maximum re-runs InitializeKeyboard, because the prefix
                // slots and Format are derived from MaxValue and PreviewInterval.
                InitializeKeyboard(PreviewValue);
            }
        }
        /// <summary>
        /// Popup Keyboard expressed as a value Read Write
        /// </summary>
        public Double m_dResolution
        {
            get;
            set;
        }
        /// <summary>
        /// Popup Keyboard expressed as a value Write Only
        /// </summary>       
        [System.ComponentModel.DefaultValue(0)]
        public Double m_dActualValue
        {
            get
            {
                // Parses back the text stored by the setter, using the current Format.
                // ExitButtonPressed reports this value, so leaving without accepting returns the
                // last value written here, as it was formatted.
                Double dConvert = 0;
                obj.TryParse(Format, m_strActualValue, null, out dConvert);

                return dConvert;
            }
            set
            {
                // Returns only important values
                string strFormat = "{0:" + Format + "}";
                // Stores formatted text rather than the double, so the getter returns only the
                // digits Format showed.
                m_strActualValue = String.Format(EngineeringFormatInfo.Default, strFormat, value);
            }
        }

        /// <summary>
        /// Popup Keyboard expressed as a value Read Write
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public Double m_dValue
        {
            get
            {
                // Every read parses the current text, so the value reflects partial input and the
                // last reformat, not a cached number.
                Double dConvert = 0;
                obj.TryParse(Format, m_txtValue.Text, null, out dConvert);

                return dConvert;
            }
            set
            {
                // Writing a value counts as the first change, so the next digit typed is inserted
                // instead of clearing the text; see FirstClick.
                m_fIsFirstChange = false;

                // Returns only important values
                string strFormat = "{0:S0}";
                // S0 is used while Format is still null.
                if (Format != null)
                {
                    strFormat = "{0:" + Format + "}";
                }
                
                String strResult = String.Format(EngineeringFormatInfo.Default, strFormat, value);

                // The last character of the formatted value is searched in m_strMeasureUnit, and
                // the slot found selects a character from acMEASURE_UNIT_POSTFIX. If that
                // character is not in any slot, the index is -1 and the prefix stays blank.
                int strIndex = ReturnUnitMeasure(strResult.Substring(strResult.Length - 1).ToCharArray()[0]);
                char strUnitMeasure = ' ';
                if (strIndex != -1)
                {
                    strUnitMeasure = acMEASURE_UNIT_POSTFIX[strIndex];
                }

                // Digits shown = prefix exponent of the value minus that of the interval. With
                // m_iExpFormat -3 (a milli interval), a value ending in 'm' gets 0 digits and a
                // value with no prefix gets 3, so both show down to the interval. A negative
                // result or a zero value falls back to 0 digits.
                int iexp = ReturnIntegerFromUnitMeasure(strUnitMeasure) - m_iExpFormat;
                Double dConvertNewValue = value;
                double expondse =Math.Abs(m_iExpFormat);
                // Rounds to as many decimals as the absolute interval exponent, e.g. 3 for
                // m_iExpFormat -3 and also for +3, before formatting.
                dConvertNewValue = Math.Round(dConvertNewValue, (int)expondse);

                if (iexp < 0 || dConvertNewValue == 0)
                {
                    iexp = 0;
                }

                // The chosen format is saved for ConvertTextBoxToDouble and the limit tests, and
                // below it also becomes Format. The next getter and setter calls therefore both
                // use it.
                m_strReturnFormatChanged = "S" + iexp.ToString();
                
                m_txtValue.Text = String.Format(EngineeringFormatInfo.Default, "{0:S" + iexp + "}", dConvertNewValue);

                // Keeps the pending value equal to what is now shown, so the next knob, slider or
                // arrow step starts from here.
                m_dTimeValue = dConvertNewValue;
                Format = "S" + iexp.ToString();
            }
        }

        public string GetFormatChanged
        {
            get { return m_strReturnFormatChanged; }
        }

        /// <summary>
        /// Return Integer from unit measure
        /// </summary>
        private int ReturnIntegerFromUnitMeasure(char cUnitMeasure)
        {
            // Maps a prefix character to its power of ten, e.g. 'µ' to -6 and 'G' to +9. A blank
            // or any other character gives 0.
            int iExpFormat = 0;
            switch (cUnitMeasure)
            {
                case 'p': iExpFormat = -12;
                    break;
                case 'n': iExpFormat = -9;
                    break;
                case 'µ': iExpFormat = -6;
                    break;
                case 'm': iExpFormat = -3;
                    break;
                case 'k': iExpFormat = +3;
                    break;
                case 'M': iExpFormat = +6;
                    break;
                case 'G': iExpFormat = +9;
                    break;
                case 'T': iExpFormat = +12;
                    break;
                default:
                    break;
            }

            return iExpFormat;
        }

        #endregion

        #region Constructor

        public PopupKeyboard()
        {
            // InitializeComponent has to run first, because the rest of the constructor uses named
            // elements such as m_bttn_dot and GCoarseDelta.
            InitializeComponent();

            m_dispatcherTimerKnob = new DispatcherTimer();
            // The knob and arrow timers each stop themselves in their Tick handler, so each one
            // acts as a single 100 ms delay that batches the steps made before it fires.
            m_dispatcherTimerKnob.Tick += new EventHandler(M_dispatcherTimerKnob_Tick);
            m_dispatcherTimerKnob.Interval = new TimeSpan(0, 0, 0, 0, m_iIntervalTimer);
            m_dispatcherTimerKnob.Stop();

            m_dispatcherTimerUpDownArrow = new DispatcherTimer();
            m_dispatcherTimerUpDownArrow.Tick += new EventHandler(M_dispatcherTimerUpDownArrow_Tick);
            m_dispatcherTimerUpDownArrow.Interval = new TimeSpan(0, 0, 0, 0, m_iIntervalTimer);
            m_dispatcherTimerUpDownArrow.Stop();

            // The decimal separator follows the current culture, e.g. ',' where commas are used.
            // The dot button shows it, and the Digit* methods search the text for the same
            // separator.
            m_strNumberDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            m_bttn_dot.Content = m_strNumberDecimalSeparator;

            // Initialize the variable
            m_dResolution = -1;

            // inizializzazione timer
            m_dispatcherTimer = new DispatcherTimer();
            m_dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // The slider timer asks for 1 ms. Each tick calls DigitIncrement or DigitDecrement,
            // and ScrollFastTick decides from the slider position whether that tick changes the
            // value.
            m_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);
            m_dispatcherTimer.Stop();

            // The coarse-delta group stays visible; SetFineCoarse and the toggle handlers decide
            // whether it accepts input.
            GCoarseDelta.Visibility = Visibility.Visible;
            TBDeltaInfo.Visibility = Visibility.Hidden;
        }

        private void M_dispatcherTimerUpDownArrow_Tick(object sender, EventArgs e)
        {
            // Writes the pending arrow or wheel result to the text.
            // UpDownArr_PreviewMouseLeftButtonUp also calls this directly, so a mouse click is
            // applied before AssignValue reports it.
            m_dValue = m_dTimeValue;

            m_dispatcherTimerUpDownArrow.Stop();
        }

        private void M_dispatcherTimerKnob_Tick(object sender, EventArgs e)
        {
            // In fine mode with one character selected, the layout of the digit is recorded, the
            // value is written, and the caret is moved back onto the digit of the same weight.
            // This is needed because rewriting the text can add or drop digits, the separator or
            // the prefix.
            if (tglCoarse.SelectButton == 0)
            {
                if (m_txtValue.SelectionLength == 1)
                {
                    if (m_bForward)
                    {
                        DigitIncrementAcquireDataSelection();
                    }
                    else
                    {
                        DigitDecrementAcquireDataSelection();
                    }

                    m_dValue = m_dTimeValue;

                    if (m_bForward)
                    {
                        DigitIncrementChangeSelection();
                    }
                    else
                    {
                        DigitDecrementChangeSelection();
                    }
                }
                else if (m_txtValue.SelectionLength == 0)
                {
                    // With no digit selected the value is just written. In fine mode a selection
                    // longer than one character writes nothing here.
                    m_txtValue.SelectionLength = 0;
                    m_dValue = m_dTimeValue;
                }
            }
            else if (tglCoarse.SelectButton == 1)
            {
                // Coarse mode keeps no digit selection, because its step is m_dCoarseIncrement
                // rather than a digit weight.
                m_txtValue.SelectionLength = 0;
                m_dValue = m_dTimeValue;
            }

            // Once the timer is stopped, ReturnValueConverted applies the enabled limits to
            // m_dTimeValue and raises the event with mode 'Open'.
            m_dispatcherTimerKnob.Stop();
            ReturnValueConverted("Open");
        }

        /// <summary>
        /// Method for insert a string into the textbox at the position of the caret
        /// </summary>
        /// <param name="strText"></param>
        private void InsertString(string strText)
        {
            String strNewValue = "";
            // acquisizione indice del primo carattere immesso
            int iIndex = m_txtValue.SelectionStart;
            // rimozione del testo selezionato all'interno della textbox
            m_txtValue.Text = m_txtValue.Text.Remove(iIndex, m_txtValue.SelectionLength);
            // lettura del valore da inserire
            strNewValue = m_txtValue.Text.Insert(iIndex, strText);

            double dValue = 0;
            // The new text is kept only if the whole result still parses with
            // m_strReturnFormatChanged. If the parse fails, the selected text stays removed but
            // nothing is inserted.
            if (ConvertTextBoxToDouble(strNewValue, out dValue))
            {
                // inserimento del valore nella textbox
                m_txtValue.Text = m_txtValue.Text.Insert(iIndex, strText);
                // aggiornamento dell'indice all'interno della textbox
                m_txtValue.SelectionStart = iIndex + strText.Length;
            }

            // Syncs the pending value with the parsed text, so ReturnValueConverted and the next
            // knob step start from what was typed.
            m_dTimeValue = m_dValue;
        }

        /// <summary>
        /// Method for invert sign in positive
        /// </summary>
        private void SetPlusSign()
        {
            // legge il valore inserito nella textbox
            Double dValueNew = m_dValue;
            // verifica se il valore è negativo
            if (dValueNew < 0)
            {
                // inverte il segno
                dValueNew = dValueNew * (-1);
                // scrive il valore all'interno della textbox
                m_dValue = dValueNew;

                // Only a negative value changes, so the plus key leaves a positive or zero value
                // as it is. The rewrite reformats the whole text, so the caret goes to the end, or
                // just before a trailing prefix.
                ResetSelectionIndex();
            }
        }

        /// <summary>
        /// Metodo per mettere il segno meno
        /// </summary>
        private void SetMinusSign()
        {
            // legge il valore inserito nella textbox
            Double dValueNew = m_dValue;
            // verifica se il valore è positivo
            if (dValueNew > 0)
            {
                // inverte il segno
                dValueNew = dValueNew * (-1);
                // scrive il valore all'interno della textbox
                m_dValue = dValueNew;

                // Only a positive value changes, so the minus key leaves a negative or zero value
                // as it is; the caret is reset as for the plus key.
                ResetSelectionIndex();
            }
        }

        /// <summary>
        /// Accende o spegne il tasto del segno meno
        /// </summary>
        private void NumericSignToggle()
        {
            // legge il valore inserito nella textbox
            Double dValueNew = m_dValue;
            // verifica se il valore è diverso da 0
            if (dValueNew != 0)
            {
                // inverte il segno
                dValueNew = dValueNew * (-1);
                // scrive il valore all'interno della textbox
                m_dValue = dValueNew;

                // Zero has no sign and is left untouched. Any other value is negated, rewritten
                // through m_dValue, and the caret goes to the end or just before a trailing
                // prefix.
                ResetSelectionIndex();
            }
        }

        private void SetMeasureUnit(String strMeasureUnit) 
        {
            int iIndex = -1;
            // Trailing prefix characters and spaces are removed first, so switching from 'm' to
            // 'k' turns '12 m' into '12' and then '12 k', and prefixes do not pile up.
            String strTextBox = m_txtValue.Text;

            // Rimuove i caratteri di unità di misura dalla textbox
            strTextBox = strTextBox.TrimEnd(acMEASURE_UNIT_POSTFIX);
            // Rimuove lo spazio libero all'interno della textbox
            strTextBox = strTextBox.TrimEnd(new char[] { ' ' });

            // cerca indice del carattere di misura da aggiungere
            switch (strMeasureUnit)
            {
                // Maps the key to its slot in the fixed order p, n, µ, m, k, M, G, T. Any other
                // string leaves -1 and changes nothing.
                case "p": iIndex = 0;
                    break;
                case "n": iIndex = 1;
                    break;
                case "µ": iIndex = 2;
                    break;
                case "m": iIndex = 3;
                    break;
                case "k": iIndex = 4;
                    break;
                case "M": iIndex = 5;
                    break;
                case "G": iIndex = 6;
                    break;
                case "T": iIndex = 7;
                    break;
            }

            // The prefix is applied only when InitializeKeyboard placed a non-blank character in
            // that slot of m_strMeasureUnit, and only if the new text parses. InitializeKeyboard
            // then runs with the parsed value before m_dValue writes it back reformatted.
            if (iIndex > -1 && m_strMeasureUnit[iIndex] != ' ')
            {
                strTextBox = strTextBox + " " + m_strMeasureUnit[iIndex].ToString();

                //conversione valore della textbox
                double dValue = 0;
                if (ConvertTextBoxToDouble(strTextBox, out dValue))
                {
                    // inizializza la tastiera
                    InitializeKeyboard(dValue);
                    // scrivi nella textbox il valore
                    m_dValue = dValue;
                    // posiziona il cursore alla fine della textbox
                    m_txtValue.SelectionStart = m_txtValue.ToString().Length;
                }
            }


        }

        /// <summary>
        /// Method for insert decimal separator in textbox
        /// </summary>
        private void InsertDecimalSeparator()
        {
            // At most one separator is allowed, and never at position 0, so the text cannot start
            // with it.
            if (!m_txtValue.Text.Contains(m_strNumberDecimalSeparator) && m_txtValue.SelectionStart > 0)
            {
                InsertString(m_strNumberDecimalSeparator);
            }
        }

        private bool ConvertTextBoxToDouble(String strValue, out Double dValue)
        {
            bool fResult = false;
            // Parses with the format last chosen by the m_dValue or Interval setter, so typed text
            // is checked against the same number of digits that is displayed.
            fResult = objEngineeringFormatInfo.TryParse(m_strReturnFormatChanged, strValue, null, out dValue);

            return fResult;
        }

        private void UpDownArr(object sender, RoutedEventArgs e)
        {
            // Direction code: 0 none, 1 up, 2 down. Buttons are told apart by name, the wheel by
            // the sign of Delta and keys by Up or Down; any other source leaves 0 and nothing
            // happens.
            int iButtonType = 0;
            if (e.Source is Button)
            {
                Button btn = e.Source as Button;

                // Up arrow
                if (btn.Name == this.m_bttn_UpArr.Name)
                {
                    iButtonType = 1;
                }
                    // Down arrow
                else if (btn.Name == this.m_bttn_DownArr.Name)
                {
                    iButtonType = 2;
                }
            }
            else if (e is MouseWheelEventArgs)
            {
                MouseWheelEventArgs mouse = e as MouseWheelEventArgs;

                // Up scroll
                if (mouse.Delta > 0)
                {
                    iButtonType = 1;
                }
                    // Down scroll
                else if (mouse.Delta < 0)
                {
                    iButtonType = 2;
                }
            }
            else if (e is KeyEventArgs)
            {
                KeyEventArgs keys = e as KeyEventArgs;

                // Up arrow keys
                if (keys.Key == Key.Up)
                {
                    iButtonType = 1;
                }
                    // Down arrow keys
                else if (keys.Key == Key.Down)
                {
                    iButtonType = 2;
                }
            }

            // Case to execute
            if (iButtonType > 0)
            {
                // Each call starts from the parsed text, not from a pending m_dTimeValue, and adds
                // or subtracts one fine or coarse step: text 4.5 with m_dInterval 0.1 gives 4.6 in
                // fine mode. No limit is applied here.
                Double dNewValue = m_dValue;

                //Fine
                if (tglCoarse.SelectButton == 0)
                {
                    // Up arrow case
                    if (iButtonType == 1)
                    {
                        dNewValue += m_dInterval;
                    }
                        // Down arrow case
                    else if (iButtonType == 2)
                    {
                        dNewValue -= m_dInterval;
                    }
                }
                else //Coarse
                {
                    if (iButtonType == 1)
                    {
                        dNewValue += m_dCoarseIncrement;
                    }
                        // Down arrow case
                    else if (iButtonType == 2)
                    {
                        dNewValue -= m_dCoarseIncrement;
                    }
                }


                // Assign value on textbox
                m_dTimeValue = dNewValue;

                // The arrow timer writes the result to the text after its interval. Starting it
                // only when it is stopped keeps a single write pending.
                if (!m_dispatcherTimerUpDownArrow.IsEnabled)
                {
                    m_dispatcherTimerUpDownArrow.Start();
                }
                
                // The caret moves to the end of the text, leaving no digit selected.
                m_txtValue.SelectionStart = this.m_txtValue.Text.Length;
            }
        }

        private void UnitButton_Click(object sender, RoutedEventArgs e)
        {
            // The button names are the bare prefix characters set in InitiliazeButtonMeasure, so a
            // name can be passed straight to SetMeasureUnit.
            if (e.Source is Button)
            {
                Button btn = e.Source as Button;
                SetMeasureUnit(btn.Name);
            }
        }
        private void NumericButton_Click(object sender, RoutedEventArgs e)
        {
            if (e.Source is Button)
            {
                Button btn = e.Source as Button;
                // The button content is the string inserted, so each digit button has to show
                // exactly the character it adds.
                ReplaceInput(btn.Content.ToString());
            }
        }

        private void Backspace()
        {
            string strText = m_txtValue.Text;
            int iIndex = m_txtValue.SelectionStart;
            if (m_txtValue.Text.Length > 0)
            {
                // inner control: in case there is some character selected, remove them
                if (m_txtValue.SelectionLength > 0)
                {
                    // A selection is deleted as a whole and the caret stays at its start.
                    strText = strText.Remove(iIndex, m_txtValue.SelectionLength);
                    m_txtValue.Text = strText;
                    m_txtValue.SelectionStart = iIndex;
                }
                // remove the character of unit measure
                else
                {
                    String strRigthString = "";
                    String strLeftString = "";
                    // With no selection, the character before the caret is removed: '12.5' with
                    // the caret at 3 becomes '125' with the caret at 2. At caret 0 nothing
                    // happens.
                    if (iIndex - 1 >= 0)
                    {
                        strLeftString = m_txtValue.Text.Substring(0, iIndex - 1);

                        if (iIndex < m_txtValue.Text.Length)
                        {
                            strRigthString = m_txtValue.Text.Substring(iIndex);
                        }

                        m_txtValue.Text = strLeftString + strRigthString;
                        m_txtValue.SelectionStart = iIndex - 1;
                    }
                }
            }

            // As after InsertString, the limit test and the knob start from what the text shows.
            m_dTimeValue = m_dValue;
        }

        private void ResetSelectionIndex()
        {
            bool fUnitChar = false;

            // Called after the m_dValue setter has rewritten the text, so the text is not empty.
            // The caret stops before a trailing prefix, so a digit typed next lands in the number.
            for (int i = 0; i < acMEASURE_UNIT_POSTFIX.Length; i++)
                if (acMEASURE_UNIT_POSTFIX[i].ToString() == m_txtValue.Text.Substring(m_txtValue.Text.Length - 1))
                {
                    fUnitChar = true;
                }

            if (fUnitChar)
            {
                m_txtValue.SelectionStart = m_txtValue.Text.Length - 1;
            }
            else
            {
                m_txtValue.SelectionStart = m_txtValue.Text.Length;
            }
        }

        private bool CheckUnitMeasure(char strCheck)
        {
            bool fResult = false;

            // Scans the m_iTotalButtonMeasure slots of m_strMeasureUnit; a blank slot matches only
            // a blank argument.
            for (int i = 0; i < m_iTotalButtonMeasure; i++)
            {
                if (m_strMeasureUnit[i] == strCheck)
                {
                    fResult = true;
                    break;
                }
            }

            return fResult;
        }

        private int ReturnUnitMeasure(char strCheck)
        {
            int iResult = -1;

            // Returns the slot of the first match, or -1. The setters pass the last character of a
            // formatted value to find its prefix slot.
            for (int i = 0; i < m_iTotalButtonMeasure; i++)
            {
                if (m_strMeasureUnit[i] == strCheck)
                {
                    iResult = i;
                    break;
                }
            }

            return iResult;
        }

        private void m_txtValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Stops typed characters from reaching the textbox directly, so every edit goes
            // through InsertString, Backspace and the other handlers that check or rebuild the
            // text.
            e.Handled = true;
        }

        private void ReplaceInput(string strText)
        {
            // The first digit after initialization or after a preset replaces the whole text
            // instead of being inserted into it.
            if (m_fIsFirstChange)
            {
                m_txtValue.Text = string.Empty;
                m_fIsFirstChange = false;
            }

            InsertString(strText);
        }

        private void ReturnValueConverted(string strModality)
        {
            CommonFunctions.UtilsShare.Format_Conversion(m_dTimeValue, m_strReturnFormatChanged);

            // The MIN and MAX buttons also switch the limits: while a button is disabled, its
            // limit is not applied. The test uses m_dTimeValue, which InsertString, Backspace, the
            // timers and the m_dValue setter keep in step with the text.
            if (m_bttn_SetMin.IsEnabled)
            {
                // The bound is inclusive: a pending value equal to the minimum is written back as
                // the minimum, which also reformats the text.
                if (m_dTimeValue <= m_dMinValue)
                {
                    m_dValue = m_dMinValue;
                }
            }

            if (m_bttn_SetMax.IsEnabled)
            {
                if (m_dTimeValue >= m_dMaxValue)
                {
                    m_dValue = m_dMaxValue;
                }
            }

            // The event reports m_dValue, the parsed text, so any limit written above is what the
            // host receives. Without a limit the event reports the text as it stands.
            EnterButtonPressed(strModality);
        }
        /// <summary>
        /// Imposta i valori massimo, predefinito o minimo
        /// </summary>
        private void SetValue(object sender, RoutedEventArgs e)
        {
            // A source that is not a Button leaves a new unnamed button, which falls to the
            // default case and changes nothing.
            Button btn = new Button();
            if (e.Source is Button)
            {
                btn = e.Source as Button;
            }

            switch (btn.Name)
            {
                case "m_bttn_SetMin":
                    {
                        m_dValue = m_dMinValue;

                        // Each preset writes its value through m_dValue, which clears the
                        // first-change flag, so the flag is set again here. The next digit then
                        // replaces the preset instead of extending it.
                        m_fIsFirstChange = true;
                    }
                    break;
                case "m_bttn_SetDef":
                    {
                        m_dValue = (Double)m_dDefaultValue;

                        m_fIsFirstChange = true;
                    }
                    break;
                case "m_bttn_SetMax":
                    {
                        m_dValue = m_dMaxValue;

                        m_fIsFirstChange = true;
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Load event

        /// <summary>
        /// Load event of the Popup UserControl
        /// </summary>
        private void UCPopupKeyboard_Loaded(object sender, RoutedEventArgs e)
        {
            //Initializing
            InitiliazeButtonMeasure();
            //Initialize keyboard
            this.InitializeKeyboard(this.PreviewValue);
            //Initialize grid
            this.CreateGridButton();

            // Resize finger scroll
            if (this.UCPopupKeyboard.Width != 0)
            {
                // A declared width of at least 10 makes the slider 10 units narrower; the
                // SizeChanged handler later resizes it from the actual width.
                if (this.UCPopupKeyboard.Width >= 10)
                {
                    this.ScrollFast.Width = this.UCPopupKeyboard.Width - 10;
                }
            }

            // Set max, min and actual value finger scroll
            this.ScrollFast.Maximum = 100;
            // The range is -100 to 100 with rest at 0. The direction comes from
            // ScrollFast_ValueChanged, and the distance from 0 sets the repeat period in
            // ScrollFastTick.
            this.ScrollFast.Minimum = -100;
            this.ScrollFast.Value = 0;
            this.ScrollFast.Interval = 1;
        }

        /// <summary>
        /// Method for initialize final measure button
        /// </summary>
        private void InitiliazeButtonMeasure()
        {
            // FindResource throws if the OtherButton style cannot be found, so that style has to
            // be reachable from this control.
            Style buttonStyle = this.FindResource("OtherButton") as Style;
            Thickness blockYmargin = new Thickness(1);

            // block of the initialization 
            for (Int32 i = 0; i < m_iTotalButtonMeasure; i++)
            {
                // Handlers are detached from the previous buttons before they are replaced, so
                // rebuilding on each visibility change does not leave the old buttons wired to
                // these handlers.
                if (m_btnMeasureVector[i] != null)
                {
                    m_btnMeasureVector[i].PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(this.UnitButton_MouseLeftButtonUp);
                    m_btnMeasureVector[i].StylusUp -= new System.Windows.Input.StylusEventHandler(UnitButton_StylusUp);
                }

                Button btn_unit = new Button();

                // The label joins the prefix and the unit text, e.g. 'k' and 'V' give 'kV'. It
                // uses the unit current at creation, so a later strActualUnitMeasure change
                // appears on the buttons only after the next rebuild.
                btn_unit.Content = acMEASURE_UNIT_POSTFIX[i].ToString() + m_strActualUnitMeasure;
                btn_unit.Name = acMEASURE_UNIT_POSTFIX[i].ToString();
                btn_unit.Margin = blockYmargin;
                btn_unit.Style = buttonStyle;

                m_btnMeasureVector[i] = btn_unit;

                m_btnMeasureVector[i].PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.UnitButton_MouseLeftButtonUp);
                m_btnMeasureVector[i].StylusUp += new System.Windows.Input.StylusEventHandler(UnitButton_StylusUp);
            }
        }
        #endregion

        #region Keyboard's three fundamental methods

        /// <summary>
        /// Method for initialize popup keyboard and it's properties
        /// </summary>
        public void InitializeKeyboard(Double dPreviewValue)
        {
            // Sets the first-change flag, so the next digit typed after initialization replaces
            // the shown value.
            m_fIsFirstChange = true;

            //rilevazione dato attendibile
            clsEnablebUnitButtons objEnableButtons = new clsEnablebUnitButtons(PreviewInterval, m_dMaxValue);
            // The prefix slots come from clsEnablebUnitButtons, given PreviewInterval and
            // MaxValue. A blank slot marks a prefix that stays unavailable.
            m_strMeasureUnit = objEnableButtons.GetTextButton();

            Double dSearchUnit = CommonFunctions.UtilsShare.Search_Unit_Measure(m_dMaxValue);
            Double dSearchUnitInter = PreviewInterval;

            Double dSearchUnitInt = CommonFunctions.UtilsShare.Search_Unit_Measure(dSearchUnitInter);

            // Format's digit count is the number of decades between the magnitudes
            // Search_Unit_Measure returns for MaxValue and PreviewInterval. If those are 100 and
            // 1, dExp is 2 and Format becomes S2.
            int iMaxUnitMeasure = (int)(Math.Log10(dSearchUnit));           // 1e2
            int iMinUnitMeasure = (int)(Math.Log10(dSearchUnitInt));       // 1e0
            Double dExp = Math.Abs(iMaxUnitMeasure - iMinUnitMeasure);

            // Grande numero cambio Coarse e fine
            if (dExp > 12)
            {
                // For spans over twelve decades, the preview value becomes the reference. The
                // interval is multiplied by 10, then 100, then 1000 and so on (total exponents 1,
                // 3, 6, 10) until it lies within twelve decades of that reference, and the scaled
                // value replaces m_dInterval.
                int iMinUnitMeasurePrv = (int)(Math.Log10(CommonFunctions.UtilsShare.Search_Unit_Measure(dPreviewValue)));
                dExp = Math.Abs(iMinUnitMeasurePrv - iMinUnitMeasure);

                int iIndexFactor = 1;
                while (dExp > 12)
                {
                    dSearchUnitInter = dSearchUnitInter * (Math.Pow(10.0, (Double)iIndexFactor));
                    iMinUnitMeasure = (int)(Math.Log10(CommonFunctions.UtilsShare.Search_Unit_Measure(dSearchUnitInter)));
                    dExp = Math.Abs(iMinUnitMeasurePrv - iMinUnitMeasure);

                    iIndexFactor++;
                }

                this.m_dInterval = dSearchUnitInter;
            }

            // Format keyboard
            Format = "S" + dExp.ToString();

            // Returns only important values
            string strFormat = "{0:" + Format + "}";
            String strResult = String.Format(EngineeringFormatInfo.Default, strFormat, m_dInterval);

            // m_iExpFormat comes from the prefix at the end of the formatted interval, or is 0
            // when there is none. The m_dValue setter uses it to size the displayed digits.
            int strIndex = ReturnUnitMeasure(strResult.Substring(strResult.Length - 1).ToCharArray()[0]);
            char strUnitMeasure = ' ';
            if (strIndex != -1)
            {
                strUnitMeasure = m_strMeasureUnit[strIndex];
            }

            m_iExpFormat = ReturnIntegerFromUnitMeasure(strUnitMeasure);

            // Loops for enable the buttons
            for (int i = 0; i < m_strMeasureUnit.Length; i++)
            {
                // A prefix character found in a slot enables the button at that prefix's fixed
                // position. A blank or unknown character disables the button at the slot's own
                // position. The buttons are null until InitiliazeButtonMeasure has run, hence the
                // checks.
                switch (m_strMeasureUnit[i])
                {
                    case 'p':
                        if (m_btnMeasureVector[0] != null)
                        {
                            this.m_btnMeasureVector[0].IsEnabled = true;
                        }
                        break;
                    case 'n':
                        if (m_btnMeasureVector[1] != null)
                        {
                            this.m_btnMeasureVector[1].IsEnabled = true;
                        }

                        break;
                    case 'µ':
                        if (m_btnMeasureVector[2] != null)
                        {
                            this.m_btnMeasureVector[2].IsEnabled = true;
                        }

                        break;
                    case 'm':
                        if (m_btnMeasureVector[3] != null)
                        {
                            this.m_btnMeasureVector[3].IsEnabled = true;
                        }

                        break;
                    case 'k':
                        if (m_btnMeasureVector[4] != null)
                        {
                            this.m_btnMeasureVector[4].IsEnabled = true;
                        }

                        break;
                    case 'M':
                        if (m_btnMeasureVector[5] != null)
                        {
                            this.m_btnMeasureVector[5].IsEnabled = true;
                        }

                        break;
                    case 'G':
                        if (m_btnMeasureVector[6] != null)
                        {
                            this.m_btnMeasureVector[6].IsEnabled = true;
                        }

                        break;
                    case 'T':
                        if (m_btnMeasureVector[7] != null)
                        {
                            this.m_btnMeasureVector[7].IsEnabled = true;
                        }
                        break;

                    default:
                        if (m_btnMeasureVector[i] != null)
                        {
                            this.m_btnMeasureVector[i].IsEnabled = false;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Method for create grid unit measure button
        /// </summary>
        private void CreateGridButton()
        {
            //Clear grid
            this.ClearGrid();

            int counterRow = 0;
            int counterColumn = 1;
            int totalBottonGrigla = 1;
            int index = 0;

            // Insert into the grid the arrows up and down buttons
            this.GridMeasureUnit.Children.Add(this.GArrowUpDown);
            // The arrow groups sit in row 0. ClearGrid has just removed them, which is required
            // because a WPF element can have only one parent panel at a time.
            Grid.SetColumn(this.GArrowUpDown, 1);
            Grid.SetRow(this.GArrowUpDown, 0);

            // Insert into the grid the arrows left and right buttons
            this.GridMeasureUnit.Children.Add(this.GArrowLeftRight);
            Grid.SetColumn(this.GArrowLeftRight, 2);
            Grid.SetRow(this.GArrowLeftRight, 0);

            // Walks the prefixes from T down to p and places each enabled one whose slot is not
            // blank. The first four fill column 1, rows 1 to 4; the next ones start again at row 1
            // in column 2. With T, G, M, k and m enabled, m lands in column 2, row 1.
            for (counterRow = 7; counterRow >= 0; counterRow--)
            {
                if (m_btnMeasureVector[counterRow].IsEnabled && m_strMeasureUnit[counterRow] != ' ')
                {
                    if (index < 4)
                    {
                        this.GridMeasureUnit.Children.Add(m_btnMeasureVector[counterRow]);
                        Grid.SetColumn(m_btnMeasureVector[counterRow], totalBottonGrigla);
                        Grid.SetRow(m_btnMeasureVector[counterRow], counterColumn);
                        index = index + 1;
                        counterColumn = counterColumn + 1;
                    }
                    else if (index >= 4)
                    {
                        index = 0;
                        counterColumn = 1;
                        totalBottonGrigla = 2;
                        this.GridMeasureUnit.Children.Add(m_btnMeasureVector[counterRow]);
                        Grid.SetColumn(m_btnMeasureVector[counterRow], totalBottonGrigla);
                        Grid.SetRow(m_btnMeasureVector[counterRow], counterColumn);
                        index = index + 1;
                        counterColumn = counterColumn + 1;
                    }
                }
            }
        }

        /// <summary>
        ///Method for clear the grid
        /// </summary>
        private void ClearGrid()
        {
            // Removes index 0 as many times as there were children, which empties the grid,
            // including the arrow groups that CreateGridButton adds back.
            int iChildrenCount = this.GridMeasureUnit.Children.Count;
            for (int counter = 0; counter < iChildrenCount; counter++)
            {
                this.GridMeasureUnit.Children.RemoveAt(0);
            }
        }

        /// <summary>
        /// Method for update the state property of the visibility of the popup
        /// </summary>
        private void UCPopupKeyboard_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible triggers a rebuild, so the prefix buttons match the
            // current unit, interval and maximum each time the popup is shown.
            if (e.NewValue.Equals(true))
            {
                this.UpdateUnitVisible();
            }
        }

        /// <summary>
        /// Update the button's state unit and reset the grid
        /// </summary>
        public void UpdateUnitVisible()
        {
            // Skipped until Loaded has built the buttons for the first time. After that the three
            // steps run in this order because the layout reads the IsEnabled values that
            // InitializeKeyboard sets.
            if (m_btnMeasureVector[0] != null)
            {
                //Inizitialize unit measure buttons
                this.InitiliazeButtonMeasure();

                // Intialize keyboard
                this.InitializeKeyboard(this.PreviewValue);

                //Create grid
                this.CreateGridButton();
            }
        }

        /// <summary>
        /// Gestione PreviewMouseLeftButtonUp sui Numeric button
        /// </summary>
        private void NumericButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.NumericButton_Click(sender, e);
            // Each key press is followed by a BeepButton event carrying the current parsed value.
            this.BeepButtonPressed();
        }

        /// <summary>
        /// Gestione StylusUp sui Numeric button
        /// </summary>
        private void NumericButton_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.NumericButton_Click(sender, e);
            this.BeepButtonPressed();
        }

        /// <summary>
        /// Gestione PreviewMouseLeftButtonUp sui UnitButton
        /// </summary>
        private void UnitButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The caret and step are reset before the prefix changes the text; AssignValue then
            // reports the new value.
            this.ResetScrollParameter();
            this.UnitButton_Click(sender, e);

            m_iSelectionStartPrec = 0;
            AssignValue();
        }

        /// <summary>
        /// Gestione StylusUp sui Unit button
        /// </summary>
        private void UnitButton_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.ResetScrollParameter();
            this.UnitButton_Click(sender, e);

            m_iSelectionStartPrec = 0;
            AssignValue();
        }

        /// <summary>
        /// Gestione PreviewMouseLeftButtonUp sul Point button
        /// </summary>
        private void m_bttn_dot_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.InsertDecimalSeparator();
            this.BeepButtonPressed();
        }

        /// <summary>
        /// Gestione StylusUp sul Point button
        /// </summary>
        private void m_bttn_dot_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.InsertDecimalSeparator();
            this.BeepButtonPressed();
        }

        /// <summary>
        /// Gestione PreviewMouseLeftButtonUp sul Plus Minus button
        /// </summary>
        private void m_bttn_plus_minus_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.NumericSignToggle();
            this.BeepButtonPressed();
        }

        /// <summary>
        /// Gestione StylusUp sul Plus Minus button
        /// </summary>
        private void m_bttn_plus_minus_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.NumericSignToggle();
            this.BeepButtonPressed();
        }

        /// <summary>
        /// Gestione PreviewMouseLeftButtonUp sui SetValue button
        /// </summary>
        private void SetValue_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.SetValue(sender, e);

            // Emette segnale di assegnamento finale
            AssignValue();
        }

        /// <summary>
        /// Gestione StylusUp sui SetValue button
        /// </summary>
        private void SetValue_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.SetValue(sender, e);
            // Emette segnale di assegnamento finale
            AssignValue();
        }

        /// <summary>
        /// PreviewMouseLeftButtonUp event on bttn OK, button succesfully changing value typed
        /// </summary>
        private void m_bttn_ok_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Stopping the knob timer keeps a queued tick from writing again and raising 'Open'
            // after the 'Close' event.
            m_dispatcherTimerKnob.Stop();
            this.ReturnValueConverted("Close");
        }

        /// <summary>
        /// StylusUp event on bttn OK, button succesfully changing value typed
        /// </summary>
        private void m_bttn_ok_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            m_dispatcherTimerKnob.Stop();
            this.ReturnValueConverted("Close");
        }

        /// <summary>
        /// Gestione PreviewMouseLeftButtonUp sul Clear button
        /// </summary>
        private void m_bttn_clr_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ResetScrollParameter();
            // Clearing empties the text but leaves m_dTimeValue as it was; the first digit typed
            // next goes into the empty text.
            this.m_txtValue.Text = String.Empty;

            m_iSelectionStartPrec = 0;
            this.BeepButtonPressed();
        }

        private void m_bttn_clr_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.ResetScrollParameter();
            m_txtValue.Text = String.Empty;

            m_iSelectionStartPrec = 0;
            this.BeepButtonPressed();
        }

        /// <summary>
        /// Gestione PreviewMouseLeftButtonUp sul Exit button
        /// </summary>
        private void m_bttn_exit_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_dispatcherTimerKnob.Stop();
            // Exit reports m_dActualValue, the value last written to that property, instead of the
            // edited text.
            this.ExitButtonPressed("Close");
        }

        private void m_bttn_exit_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            m_dispatcherTimerKnob.Stop();
            this.ExitButtonPressed("Close");
        }

        /// <summary>
        /// Gestione PreviewMouseLeftButtonUp sul Back button
        /// </summary>
        private void m_bttn_back_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Backspace();
            this.BeepButtonPressed();
        }

        /// <summary>
        /// Gestione StylusUp sul Back button
        /// </summary>
        private void m_bttn_back_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.Backspace();
            this.BeepButtonPressed();
        }

        /// <summary>
        /// Gestione PreviewMouseLeftButtonUp sui ARROROW button
        /// </summary>
        private void UpDownArr_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ResetScrollParameter();
            this.UpDownArr(sender, e);

            if (m_dispatcherTimerUpDownArrow.IsEnabled)
            {
                // A running arrow timer is fired at once here, so AssignValue reports the stepped
                // value. The stylus path below leaves the write to the timer.
                M_dispatcherTimerUpDownArrow_Tick(null, EventArgs.Empty);
            }

            AssignValue();
        }

        /// <summary>
        /// Gestione StylusUp sui ARROROW button
        /// </summary>
        private void UpDownArr_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.ResetScrollParameter();
            this.UpDownArr(sender, e);

            AssignValue();
        }

        /// <summary>
        /// PreviewMouseWheel event for plus and minus
        /// </summary>
        private void UCPopupKeyboard_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel steps go through UpDownArr like the arrow buttons but raise no event; the
            // arrow timer writes them after 100 ms.
            this.ResetScrollParameter();
            this.UpDownArr(sender, e);
        }

        /// <summary>
        /// ValueChanged event on Slider
        /// </summary>
        private void ScrollFast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            // The direction follows the last movement of the thumb, not which side of zero it is
            // on: moving from 60 back to 40 steps down.
            if (e.NewValue > e.OldValue)
            {
                m_bForward = true;
            }
            else
            {
                m_bForward = false;
            }
        }

        /// <summary>
        /// Preview mouse down event on scroll fast
        /// </summary>
        private void ScrollFast_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing the slider starts the repeat timer; releasing it moves the thumb back to 0
            // and stops the timer.
            m_dispatcherTimer.Start();
        }

        /// <summary>
        /// Preview Stylus down event on scroll fast
        /// </summary>
        private void ScrollFast_StylusDown(object sender, StylusDownEventArgs e)
        {
            m_dispatcherTimer.Start();
            e.Handled = true;
        }

        /// <summary>
        /// Preview mouse up event on scroll fast
        /// </summary>
        private void ScrollFast_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing resets the tick counter and the thumb, so the next press starts at the
            // slowest rate.
            this.m_iIndexScroll = 0;
            this.m_bForward = true;
            this.ScrollFast.Value = 0;
            m_dispatcherTimer.Stop();
        }

        /// <summary>
        /// Preview Stylus up event on scroll fast
        /// </summary>
        private void ScrollFast_StylusUp(object sender, StylusEventArgs e)
        {
            this.m_iIndexScroll = 0;
            this.m_bForward = true;
            this.ScrollFast.Value = 0;
            m_dispatcherTimer.Stop();
        }

        /// <summary>
        /// Event for ticking
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The slider path of DigitIncrement and DigitDecrement keeps m_bForward as
            // ScrollFast_ValueChanged set it.
            if (m_bForward == false)
            {
                this.DigitDecrement("ScrollFast");
            }
            else
            {
                this.DigitIncrement("ScrollFast");
            }
        }

        /// <summary>
        /// Event Tick for finger ScrollFast
        /// </summary>
        private void ScrollFastTick()
        {
            Double dTmpFinger = 0.0;

            // Unless one digit is selected in fine mode, the selection is dropped and the step
            // becomes the fine interval or the coarse delta. With one digit selected, the weight
            // from m_txtValueReleaseMouseOrFinger stays.
            if (m_txtValue.SelectionLength != 1 || tglCoarse.SelectButton != 0)
            {
                m_txtValue.SelectionLength = 0;

                if (tglCoarse.SelectButton == 0)
                {
                    m_dIncrement = m_dInterval;
                }
                else if (tglCoarse.SelectButton == 1)
                {
                    m_dIncrement = m_dCoarseIncrement;
                }
            }

            if (this.ScrollFast.Value != 0)
            {
                // The ends are pulled in by one. At ±100 the period below would be 10 - 10 = 0,
                // and the remainder by zero would be NaN, so no step would ever fire.
                if (this.ScrollFast.Value == this.ScrollFast.Maximum)
                {
                    dTmpFinger = this.ScrollFast.Value - 1;
                }
                else if (this.ScrollFast.Value == this.ScrollFast.Minimum)
                {
                    dTmpFinger = this.ScrollFast.Value + 1;
                }
                else
                {
                    dTmpFinger = this.ScrollFast.Value;
                }

                // The value changes every period ticks, where period = 10 - floor(|position| /
                // 10). At position 5 that is every 10th tick, at 55 every 5th, and at 95 or the
                // clamped 99 every tick.
                if ((this.m_iIndexScroll % (this.ScrollFast.Maximum / 10 - ((Int32)(Math.Abs(dTmpFinger) / 10)))) == 0)
                {
                    if (m_bForward)
                    {
                        m_dTimeValue += m_dIncrement;
                    }
                    else
                    {
                        m_dTimeValue -= m_dIncrement;
                    }

                    this.m_iIndexScroll = 0;

                    // The limits are tested on the value converted with the shown format. When a
                    // limit is enabled, the pending value is pinned to its bound, and the knob
                    // timer then writes it to the text.
                    double dFalseDouble = CommonFunctions.UtilsShare.Format_Conversion(m_dTimeValue, m_strReturnFormatChanged);

                    // Control value min
                    if (m_bttn_SetMin.IsEnabled)
                    {
                        if (dFalseDouble <= m_dMinValue)
                        {
                            m_dTimeValue = m_dMinValue;
                        }
                    }

                    // Control value max
                    if (m_bttn_SetMax.IsEnabled)
                    {
                        if (dFalseDouble >= m_dMaxValue)
                        {
                            m_dTimeValue = m_dMaxValue;
                        }
                    }

                    if (!m_dispatcherTimerKnob.IsEnabled)
                    {
                        m_dispatcherTimerKnob.Start();
                    }
                }
                m_iIndexScroll = m_iIndexScroll + 1;
            }
        }

        /// <summary>
        /// Method for reset parameter on click buttons
        /// </summary>
        private void ResetScrollParameter()
        {
            // A leading minus sign is skipped so the caret starts on the first digit.
            if (m_txtValue.Text.Contains('-'))
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = 1;
            }
            else
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = 0;
            }

            m_dIncrement = 0;
            m_txtValue.SelectionLength = 0;
        }

        /// <summary>
        ///  Method for increment and decrement value
        /// </summary>
        private void KnobScroll()
        {
            // Same step choice as ScrollFastTick: a single selected digit in fine mode keeps its
            // digit weight, and anything else uses the fine interval or the coarse delta.
            if (m_txtValue.SelectionLength != 1 || tglCoarse.SelectButton != 0)
            {
                m_txtValue.SelectionLength = 0;

                if (tglCoarse.SelectButton == 0)
                {
                    m_dIncrement = m_dInterval;
                }
                else if (tglCoarse.SelectButton == 1)
                {
                    m_dIncrement = m_dCoarseIncrement;
                }
            }

            if (m_bForward)
            {
                // Steps add up in m_dTimeValue, so several knob clicks within one 100 ms timer
                // interval reach the text as a single change.
                m_dTimeValue += m_dIncrement;
            }
            else
            {
                m_dTimeValue -= m_dIncrement;
            }

            // A value at or beyond an enabled bound, as converted with the shown format, is
            // replaced by the bound: 101 against MaxValue 100 becomes 100.
            double dFalseDouble = CommonFunctions.UtilsShare.Format_Conversion(m_dTimeValue, m_strReturnFormatChanged);

            // Control value min
            if (m_bttn_SetMin.IsEnabled)
            {
                if (dFalseDouble <= m_dMinValue)
                {
                    m_dTimeValue = m_dMinValue;
                }
            }

            // Control value max
            if (m_bttn_SetMax.IsEnabled)
            {
                if (dFalseDouble >= m_dMaxValue)
                {
                    m_dTimeValue = m_dMaxValue;
                }
            }

            if (!m_dispatcherTimerKnob.IsEnabled)
            {
                m_dispatcherTimerKnob.Start();
            }
        }
        /// <summary>
        /// Gestione PreviewMouseLeftButtonUp sulla textbox
        /// </summary>
        private void m_txtValue_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Digit selection exists only in fine mode; in coarse mode a click leaves the caret
            // alone and the step stays the coarse delta.
            if (tglCoarse.SelectButton == 0)
            {
                this.m_txtValueReleaseMouseOrFinger();
            }
        }

        /// <summary>
        /// Gestione StylusUp sulla textbox
        /// </summary>
        private void m_txtValue_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            if (tglCoarse.SelectButton == 0)
            {
                this.m_txtValueReleaseMouseOrFinger();
            }
        }

        private void m_txtValueReleaseMouseOrFinger()
        {
            // First time
            if (m_fIsFirstChange)
            {
                m_fIsFirstChange = false;
            }

            String strSubStringRight = "";
            String strUnitMeasureActual = "";
            int iIndexStartPrec = 0;

            // Initialize value
            if (m_txtValue.Text != "")
            {
                // Start text
                iIndexStartPrec = m_txtValue.SelectionStart;

                // With a bare caret, the character after it is selected, so the digit tapped
                // becomes the one the knob changes.
                if (m_txtValue.SelectionLength == 0)
                {
                    m_txtValue.SelectionLength = 1;
                }

                // Text from the caret to the end. Its length and first character show whether the
                // caret sits on the last character, a minus sign or the separator.
                strSubStringRight = m_txtValue.Text.Substring(iIndexStartPrec);

                Double dValue = 0;
                bool isUnit = false;

                // isUnit is set when any prefix character appears anywhere in the text. If the
                // caret is on the last character of such a text, the selection moves one left and
                // the method runs again; for a one-character text it is cleared at 0 instead.
                for (int i = 0; i < acMEASURE_UNIT_POSTFIX.Length; i++)
                {
                    if ((m_txtValue.Text.Contains(acMEASURE_UNIT_POSTFIX[i].ToString())))
                    {
                        if (strSubStringRight.Length == 1)
                        {
                            int iStart = m_txtValue.SelectionStart - 1;
                            if (iStart < 0)
                            {
                                iStart = 0;
                                m_txtValue.SelectionStart = iStart;
                                m_txtValue.SelectionLength = 0;
                                return;
                            }
                            else
                            {
                                m_txtValue.SelectionStart = iStart;
                                m_txtValue.SelectionLength = 1;
                                // The re-entry goes through the mouse handler, so the fine-mode
                                // check runs again for the new position.
                                m_txtValue_PreviewMouseLeftButtonUp(null, null);
                            }

                            return;
                        }

                        strUnitMeasureActual = acMEASURE_UNIT_POSTFIX[i].ToString();

                        isUnit = true;
                    }
                }

                if (ConvertTextBoxToDouble(m_txtValue.Text, out dValue))
                {
                    if (strSubStringRight.Length > 0)
                    {
                        // A minus sign is skipped: the caret moves to 1 and the method runs again.
                        if (strSubStringRight[0] == '-')
                        {
                            m_txtValue.SelectionStart = 1;
                            m_txtValue.SelectionLength = 0;
                            m_txtValue_PreviewMouseLeftButtonUp(null, null);
                        }
                        else if (strSubStringRight[0] == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0])
                        {
                            // A separator is skipped in the direction of the last left or right
                            // key. Right moves past it, and left moves before it but not below 0.
                            if (m_bJumpPointLeftRight)
                            {
                                m_txtValue.SelectionStart = m_txtValue.SelectionStart + 1;
                            }
                            else
                            {
                                int iStart = m_txtValue.SelectionStart - 1;
                                if (iStart < 0)
                                {
                                    iStart = 0;
                                }
                                m_txtValue.SelectionStart = iStart;
                            }

                            m_txtValue.SelectionLength = 0;
                            m_txtValue_PreviewMouseLeftButtonUp(null, null);
                        }
                        else
                        {
                            int iIndexOfPoint = m_txtValue.Text.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            // Not exist decimal separator in textbox
                            if (iIndexOfPoint == -1)
                            {
                                // Without a separator, the weight counts positions to the end of
                                // the number, leaving out a trailing space and prefix. In '1234'
                                // the caret at 0 gives 10^3 = 1000, and in '12 k' at 0 gives 10^1
                                // = 10.
                                int iTotalSize = 0;
                                if (isUnit)
                                {
                                    iTotalSize = m_txtValue.Text.Length - 2;
                                }
                                else
                                {
                                    iTotalSize = m_txtValue.Text.Length;
                                }

                                m_dIncrement = Math.Pow(10.0, (Double)(iTotalSize - iIndexStartPrec - 1));
                            }
                            else // Exist decimal separator
                            {
                                // Decimal value
                                if (iIndexStartPrec > iIndexOfPoint)
                                {
                                    // Right of the separator the weight is 10^-(distance); left of
                                    // it, 10^(distance - 1). In '123.45', the caret at 4 gives 0.1
                                    // and at 1 gives 10.
                                    m_dIncrement = Math.Pow(10.0, (Double)(-(iIndexStartPrec - iIndexOfPoint)));
                                }
                                else // Integer value
                                {
                                    m_dIncrement = Math.Pow(10.0, (Double)(iIndexOfPoint - iIndexStartPrec - 1));
                                }
                            }

                            if (isUnit)
                            {
                                // With a prefix present, the weight followed by the prefix
                                // character, e.g. '10k', is passed to Format_Conversion, and its
                                // result becomes the step.
                                m_dIncrement = CommonFunctions.UtilsShare.Format_Conversion(m_dIncrement.ToString() + strUnitMeasureActual);
                            }
                        }
                    }
                }
                
                // The final caret is remembered so the left and right keys and the Digit* methods
                // step from it.
                m_iSelectionStartPrec = m_txtValue.SelectionStart;
            }
        }

        private int SearchUnitMeasure(string str)
        {
            int iResult = -1;

            // Returns the first prefix, in p..T order, found anywhere in the text, or -1. 'm' and
            // 'M' are distinct.
            for (int i = 0; i < acMEASURE_UNIT_POSTFIX.Length; i++)
            {
                if ((str.Contains(acMEASURE_UNIT_POSTFIX[i].ToString())))
                {
                    iResult = i;
                    break;
                }
            }

            return iResult;
        }

        /// <summary>
        /// Method for decrement value in the textbox coarse and fine
        /// </summary>
        private void DigitDecrement(string strTypeInterrupt)
        {
            // A knob turn sets the direction and takes one step. The slider path leaves the
            // direction to the slider and lets ScrollFastTick pace the steps.
            if (strTypeInterrupt == "KnobScroll")
            {
                m_bForward = false;
                KnobScroll();
            }
            else if (strTypeInterrupt == "ScrollFast")
            {
                ScrollFastTick();
            }
        }

        /// <summary>
        /// Method for decrement texbox without changing values
        /// </summary>
        private void DigitDecrementAcquireDataSelection()
        {
            iPrecLengthText = (int)m_txtValue.Text.Length;
            strTextPrec = m_txtValue.Text;

            iOldStart = (int)m_txtValue.SelectionStart;
            iIndexOldPoint = (int)m_txtValue.Text.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            iNewStart = -1;

            iUnitBefore = SearchUnitMeasure(m_txtValue.Text);

            // When the caret is in the decimal part, iNewStart records where it should land if the
            // prefix changes. Within three places after the separator it becomes the offset after
            // the separator, e.g. caret 3 in '1.234' gives 1; further right it becomes one less
            // than the caret.
            if (iIndexOldPoint != -1 && iOldStart > iIndexOldPoint)
            {
                if (iOldStart >= (iIndexOldPoint + 1) && iOldStart <= (iIndexOldPoint + 3))
                {
                    iNewStart = iOldStart - (iIndexOldPoint + 1);
                }
                else if (iOldStart > (iIndexOldPoint + 3))
                {
                    iNewStart = iOldStart - 1;
                }
            }
        }

        /// <summary>
        /// Method for decrement texbox changing values
        /// </summary>
        private void DigitDecrementChangeSelection()
        {
            iIndexPoint = m_txtValue.Text.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            iUnitAfter = SearchUnitMeasure(m_txtValue.Text);

            bUnit = false;
            // bUnit is set whenever the text got shorter after the value was rewritten.
            if (iPrecLengthText > m_txtValue.Text.Length)
            {
                if ((iPrecLengthText - m_txtValue.Text.Length) >= 0)
                {
                    bUnit = true;
                }
            }

            // Cases are tried in order. A shorter text with a changed prefix uses iNewStart. A
            // shorter text with the caret in the integer part moves the caret one left, so '10.5'
            // stepping down by 1 to '9.5' moves from the ones digit at 1 to the '9' at 0.
            if (bUnit && iNewStart != -1 && iUnitBefore != iUnitAfter)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iNewStart;
            }
            else if (bUnit && iOldStart < iIndexOldPoint)
            {
                if (iOldStart > 0)
                {
                    // Integer part
                    m_txtValue.SelectionStart = m_iSelectionStartPrec = iOldStart - 1;
                }
                else if (iOldStart == 0)
                {
                    // Integer part
                    m_txtValue.SelectionStart = m_iSelectionStartPrec = 0;

                    // A synthetic left-button event runs the mouse handler again, which selects
                    // the digit at the new caret and recomputes its weight.
                    MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                    m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
                }
            }
            else if (bUnit && iUnitBefore == iUnitAfter)
            {
                if (iOldStart > 0)
                {
                    m_txtValue.SelectionStart = m_iSelectionStartPrec = iOldStart - 1;
                }
                else if (iOldStart == 0)
                {
                    // Integer part
                    m_txtValue.SelectionStart = m_iSelectionStartPrec = 0;

                    MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                    m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
                }
            }
            else if (!bUnit && iNewStart != -1 && iUnitBefore == -1 && iUnitAfter != -1)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iNewStart;
            }
            else if (m_txtValue.Text.Length > iPrecLengthText && strTextPrec.Contains('-') && m_txtValue.Text.Contains('-'))
            {
                // A negative value whose text grew moves the caret one right, when there is room.
                if (m_iSelectionStartPrec + 1 < m_txtValue.Text.Length)
                {
                    m_txtValue.SelectionStart = m_iSelectionStartPrec = m_iSelectionStartPrec + 1;
                }

                MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
            }

            else if ((m_txtValue.Text.Length == 1) || (m_txtValue.Text.Length == 3 && SearchUnitMeasure(m_txtValue.Text) != -1))
            {
                // A one-character text, or a three-character text with a prefix such as '5 m',
                // resets to the first character.
                m_txtValue.SelectionStart = m_iSelectionStartPrec = 0;
                MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
            }
            else if (!bUnit && iNewStart == -1 && iUnitBefore != -1 && iUnitAfter == -1 && iIndexOldPoint == -1 && iIndexPoint != -1 && strTextPrec.Contains('-') && m_txtValue.Text.Contains('-'))
            {
                if (m_iSelectionStartPrec + 2 < m_txtValue.Text.Length)
                {
                    m_txtValue.SelectionStart = m_iSelectionStartPrec = m_iSelectionStartPrec + 2;
                }
            }
            else
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec;
            }

            // Whichever case ran, one character is selected again when the text is not empty, and
            // focus returns to the textbox.
            if (m_txtValue.Text.Length > 0)
            {
                m_txtValue.SelectionLength = 1;
            }
            m_txtValue.Focus();
        }

        /// <summary>
        /// Method for increment value in the textbox coarse and fine
        /// </summary>
        private void DigitIncrement(string strTypeInterrupt)
        {
            if (strTypeInterrupt == "KnobScroll")
            {
                m_bForward = true;
                KnobScroll();
            }
            else if (strTypeInterrupt == "ScrollFast")
            {
                ScrollFastTick();
            }
        }

        /// <summary>
        /// Method for increment texbox without changing values
        /// </summary>
        private void DigitIncrementAcquireDataSelection()
        {
            // Records the text before an increment. Unlike the decrement snapshot, iNewStart is
            // worked out after the rewrite.
            iPrecLengthText = (int)m_txtValue.Text.Length;
            strTextPrec = m_txtValue.Text;

            iOldStart = (int)m_txtValue.SelectionStart;
            iIndexOldPoint = (int)m_txtValue.Text.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            iUnitBefore = SearchUnitMeasure(m_txtValue.Text);
        }

        /// <summary>
        /// Method for increment texbox changing values
        /// </summary>
        private void DigitIncrementChangeSelection()
        {
            iIndexPoint = m_txtValue.Text.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            iNewStart = -1;
            // If the separator moved to or left of the old caret while the caret was left of the
            // old separator, the caret goes to iIndexPoint + 1 + iOldStart.
            if (iIndexPoint != -1 && iIndexOldPoint != -1 && (iIndexPoint - iOldStart) <= 0 && (iIndexOldPoint - iOldStart) > 0)
            {
                iNewStart = iIndexPoint + 1 + iOldStart;
            }

            iUnitAfter = SearchUnitMeasure(m_txtValue.Text);

            bUnit = false;
            // bUnit marks a text that grew by exactly one character.
            if (m_txtValue.Text.Length > iPrecLengthText)
            {
                if ((m_txtValue.Text.Length - iPrecLengthText) <= 1)
                {
                    bUnit = true;
                }
            }

            if (bUnit && iNewStart != -1)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iNewStart;
            }
            else if (bUnit && (iIndexPoint - iOldStart) >= 0 && iIndexOldPoint != -1)
            {
                // A longer text with the caret left of the separator: a changed prefix puts the
                // caret just after the separator, otherwise it moves one right. '9.5' stepping up
                // by 1 to '10.5' moves from the '9' at 0 to the ones digit at 1.
                if (iUnitBefore != iUnitAfter)
                {
                    m_txtValue.SelectionStart = m_iSelectionStartPrec = iIndexPoint + 1;
                }
                else
                {
                    if (iUnitBefore == iUnitAfter && iOldStart != 0)
                    {
                        m_txtValue.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
                    }
                    else if (iUnitBefore == iUnitAfter && iIndexPoint > iIndexOldPoint)
                    {
                        m_txtValue.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
                    }
                    else if (iUnitBefore == iUnitAfter && iOldStart == 0)
                    {
                        m_txtValue.SelectionStart = m_iSelectionStartPrec;
                    }
                }
            }
            // Aggiunto in data: 11/11/2013
            else if (bUnit && iIndexPoint != -1 && iIndexOldPoint == -1 && iUnitBefore != -1 && iUnitAfter != -1 && iUnitAfter != iUnitBefore)
            {
                // A prefix change that added a separator puts the caret at iIndexPoint + 1 +
                // iOldStart, measured from the new separator.
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iIndexPoint + 1 + iOldStart;
            }
            else if (!bUnit && iUnitBefore != -1 && iUnitAfter == -1 && iIndexPoint != -1)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iIndexPoint + 1 + iOldStart;
            }
            else if (bUnit && iUnitBefore == iUnitAfter && iOldStart != 0 && iOldStart != iPrecLengthText)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
            }
            else if (bUnit && Math.Abs(iUnitBefore - iUnitAfter) == 1 && (iOldStart - iIndexOldPoint) >= 1 && iIndexPoint != -1 && iOldStart != 0)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
            }
            else if (bUnit && iUnitBefore == -1 && iUnitAfter != -1 && (iOldStart - iIndexOldPoint) >= 1 && iIndexPoint != -1 && iOldStart != 0)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
            }
            else if (bUnit && iUnitBefore == iUnitAfter && iIndexOldPoint == -1 && iIndexPoint == -1)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iOldStart + 1;
            }

            else if (m_txtValue.Text.Length < iPrecLengthText && iIndexOldPoint == -1 && iIndexPoint == -1 && m_txtValue.Text.Contains('-') && strTextPrec.Contains('-'))
            {
                // A negative value that got shorter with no separator moves the caret one left,
                // but not onto the minus sign at 0.
                if ((m_iSelectionStartPrec - 1) >= 1)
                {
                    m_txtValue.SelectionStart = m_iSelectionStartPrec = m_iSelectionStartPrec - 1;
                }

                MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
            }
            else if (m_txtValue.Text.Length <= iPrecLengthText && iIndexOldPoint != -1 && iIndexPoint == -1 && iOldStart > iIndexOldPoint && m_txtValue.Text.Contains('-') && strTextPrec.Contains('-'))
            {
                if ((m_iSelectionStartPrec - 2) >= 1)
                {
                    m_txtValue.SelectionStart = m_iSelectionStartPrec = m_iSelectionStartPrec - 2;
                }

                MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
            }
            else if ((m_txtValue.Text.Length == 1) || (m_txtValue.Text.Length == 3 && SearchUnitMeasure(m_txtValue.Text) != -1))
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = 0;
                MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
            }
            else if (m_txtValue.Text.Length <= iPrecLengthText && iIndexOldPoint != -1 && iIndexPoint == -1 && iOldStart < iIndexOldPoint && m_txtValue.Text.Contains('-') && strTextPrec.Contains('-'))
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = 1;
                MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
            }
            else if (m_txtValue.Text.Length >= iPrecLengthText && iIndexOldPoint == -1 && iIndexPoint != -1 && iOldStart < iIndexPoint && iIndexPoint > 1)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iOldStart + (iIndexPoint - iPrecLengthText);
                MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
            }
            else if (m_txtValue.Text.Length >= iPrecLengthText && iIndexOldPoint != -1 && iIndexPoint != -1 && iOldStart < iIndexOldPoint)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec;
                MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
            }
            else if (m_txtValue.Text.Length >= iPrecLengthText && iIndexOldPoint != -1 && iIndexPoint != -1 && iOldStart > iIndexOldPoint)
            {
                // In the decimal part the caret keeps its distance from the separator: one place
                // after it stays one place after it when the separator moves from 1 to 2.
                m_txtValue.SelectionStart = m_iSelectionStartPrec = iIndexPoint + (iOldStart - iIndexOldPoint);
                MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);
            }
            else
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec;
            }

            if (m_txtValue.Text.Length > 0)
            {
                m_txtValue.SelectionLength = 1;
            }
            m_txtValue.Focus();
        }
        #endregion

        #region Coarse increment value
        /// <summary>
        /// Coarse increment value
        /// 
        /// 1,2,5,10,20,50,100
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        private double CoarseIncrement(double dValue)
        {
            // Splits the value into a mantissa and a power of ten, rounds the mantissa, and moves
            // it up the 1, 2, 5 sequence: 1 gives 2, 2 gives 5, 5 gives 10, 20 gives 50 and 0.05
            // gives 0.1. A mantissa in between is raised too, e.g. 3 gives 7, since 2 to below 5
            // maps to twice plus one.
            Double dCoarse = dValue;
            int nExp = 0;
            float nDivisionFactor = 1;

            if (dCoarse < 1)
            {
                // Below 1, the value is multiplied by 10 until the next multiplication would reach
                // 1, and nExp counts the shifts. 0.05 becomes mantissa 5 with nExp 2 and factor
                // 1e-2.
                while ((dCoarse * 10) < 1)
                {
                    dCoarse = dCoarse * 10;
                    nExp++;
                }

                dCoarse = dCoarse * 10;
                nExp++;

                // The factor is held as a float; the final Math.Round to nExp decimals removes the
                // small error this adds for values below 1. At 1 or more nExp stays 0 and the
                // result is rounded to a whole number.
                nDivisionFactor = (Single)Math.Pow(10.0, (Double)(-nExp));
                dCoarse = Math.Round(dCoarse, 0);

            }
            else if (dCoarse >= 1)
            {
                int nExpInteger = 0;
                while ((dCoarse / 10) >= 1)
                {
                    dCoarse = dCoarse / 10;
                    nExpInteger++;
                }

                nDivisionFactor = (Single)Math.Pow(10.0, (Double)nExpInteger);
                dCoarse = Math.Round(dCoarse, 0);
            }

            if (dCoarse >= 1 && dCoarse < 2)
            {
                dCoarse = dCoarse * 2;
            }
            else if (dCoarse >= 2 && dCoarse < 5)
            {
                dCoarse = (dCoarse * 2) + 1;
            }
            else if (dCoarse >= 5 && dCoarse < 10)
            {
                dCoarse = dCoarse * 2;
            }

            dCoarse = dCoarse * nDivisionFactor;
            dCoarse = Math.Round(dCoarse, nExp);

            return dCoarse;
        }

        /// <summary>
        /// Coarse decrement value
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        private double CoarseDecrement(double dValue)
        {
            // Same normalization, stepping down: mantissa 5 gives 2, 2 gives 1, and 1 gives 0.5
            // with one more rounding decimal. So 50 gives 20, 10 gives 5 and 0.1 gives 0.05; other
            // mantissas come back unchanged after rescaling.
            Double dCoarse = dValue;
            int nExp = 0;
            float nDivisionFactor = 1;

            if (dCoarse < 1)
            {
                while ((dCoarse * 10) < 1)
                {
                    dCoarse = dCoarse * 10;
                    nExp++;
                }

                dCoarse = dCoarse * 10;
                nExp++;

                nDivisionFactor = (Single)Math.Pow(10.0, (Double)(-nExp));
                dCoarse = Math.Round(dCoarse, 0);
            }
            else if (dCoarse >= 1)
            {
                // Here nExp also counts the divisions for values of 10 and more, so the final
                // rounding keeps that many decimals.
                while ((dCoarse / 10) >= 1)
                {
                    dCoarse = dCoarse / 10;
                    nExp++;
                }

                nDivisionFactor = (Single)Math.Pow(10.0, (Double)nExp);
                dCoarse = Math.Round(dCoarse, 0);
            }

            if (dCoarse == 1)
            {
                dCoarse = dCoarse / 2;
                nExp++;
            }
            else if (dCoarse == 2)
            {
                dCoarse = dCoarse / 2;
            }
            else if (dCoarse == 5)
            {
                dCoarse = (dCoarse - 1) / 2;
            }

            dCoarse = dCoarse * nDivisionFactor;
            dCoarse = Math.Round(dCoarse, nExp);

            return dCoarse;
        }

        #endregion Coarse Incremente value

        #region Keyboard button

        private void UCPopupKeyboard_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            Int32 iKeyboard = MapSimplified.FindKey((Int32)e.KeyboardDevice.Modifiers, (Int32)e.Key);

            // Releasing D6 during delta editing ends it and writes back the value saved on entry,
            // which replaces the delta text in the textbox.
            if (m_bKnobCoarse && e.Key == Key.D6)
            {
                m_bKnobCoarse = false;
                e.Handled = true;
                m_dValue = m_dSaveValue;
            }
        }

        /// <summary>
        /// Action to perform when button for increment delta coarse is pressed
        /// </summary>
        private void IncrementCoarseDelta()
        {
            // The new coarse step is capped at MaxValue.
            m_dCoarseIncrement = CoarseIncrement(m_dCoarseIncrement);

            if (m_dCoarseIncrement > m_dMaxValue)
                m_dCoarseIncrement = m_dMaxValue;

            LDelta.Content = "Δ COARSE = " + CommonFunctions.CommonFunction.ConvertNumericValueToStringFormat(m_dCoarseIncrement);
        }

        /// <summary>
        /// Action to perform when button for decrement delta coarse is pressed
        /// </summary>
        private void DecrementCoarseDelta()
        {
            m_dCoarseIncrement = CoarseDecrement(m_dCoarseIncrement);

            // The coarse step never drops below the fine interval. With m_dInterval 0.1, stepping
            // down from 0.1 gives 0.05 from CoarseDecrement and is raised back to 0.1.
            if (m_dCoarseIncrement < m_dInterval)
                m_dCoarseIncrement = m_dInterval;

            this.LDelta.Content = "Δ COARSE = " + CommonFunctions.CommonFunction.ConvertNumericValueToStringFormat(m_dCoarseIncrement);
        }

        private void UCPopupKeyboard_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key is marked handled first. Only a key MapSimplified does not know, outside
            // delta editing, is released to the rest of the tree at the end.
            e.Handled = true;
            Int32 iKeyboard = MapSimplified.FindKey((Int32)e.KeyboardDevice.Modifiers, (Int32)e.Key);

            // During delta editing, the Right and Left keys change the coarse step and show it in
            // the textbox; every other key is swallowed.
            if (m_bKnobCoarse == true)
            {
                if (e.Key == Key.Right)
                {
                    IncrementCoarseDelta();

                    m_txtValue.Text = m_strDelta + CommonFunctions.CommonFunction.ConvertNumericValueToStringFormat(m_dCoarseIncrement);
                }
                else if (e.Key == Key.Left)
                {
                    DecrementCoarseDelta();

                    m_txtValue.Text = m_strDelta + CommonFunctions.CommonFunction.ConvertNumericValueToStringFormat(m_dCoarseIncrement);

                }
            }
            else if (iKeyboard != MapSimplified.ERROR_NOT_FOUND)
            {
                string str = MapSimplified.GetFpKeyName((Int32)e.KeyboardDevice.Modifiers, (Int32)e.Key);

                if (iKeyboard == MapSimplified.FPKEY_KNOB_LEFT_ROTATE)
                {
                    DigitDecrement("KnobScroll");
                }
                else if (iKeyboard == MapSimplified.FPKEY_KNOB_RIGHT_ROTATE)
                {
                    DigitIncrement("KnobScroll");
                }
                else if (iKeyboard == MapSimplified.FPKEY_KNOB_PRESS)
                {
                    // A knob press switches to coarse mode, saves the current value, and shows the
                    // coarse step in place of the value until the key-up handler restores it.
                    tglCoarse.SelectButton = 1;
                    m_bKnobCoarse = true;
                    m_dSaveValue = m_dValue;

                    // Set delta value on textbox
                    m_txtValue.Text = m_strDelta + CommonFunctions.CommonFunction.ConvertNumericValueToStringFormat(m_dCoarseIncrement);

                    // Set delta value on internal label
                    this.LDelta.Content = "Δ COARSE = " + CommonFunctions.CommonFunction.ConvertNumericValueToStringFormat(m_dCoarseIncrement);
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_PLUS_MINUS)
                {
                    NumericSignToggle();
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_POINT)
                {
                    InsertDecimalSeparator();
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_CANCEL)
                {
                    // Calls the clear handler directly; that handler does not read its arguments.
                    m_bttn_clr_PreviewMouseLeftButtonUp(null, null);
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_BKSP)
                {
                    Backspace();
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_ENTER)
                {
                    // Enter applies the enabled limits and reports the value with mode 'Close', as
                    // the OK button does.
                    ReturnValueConverted("Close");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_NUM_0)
                {
                    // Digit keys go through ReplaceInput, so the first one after initialization
                    // clears the text just as the on-screen digits do.
                    ReplaceInput("0");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_NUM_1)
                {
                    ReplaceInput("1");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_NUM_2)
                {
                    ReplaceInput("2");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_NUM_3)
                {
                    ReplaceInput("3");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_NUM_4)
                {
                    ReplaceInput("4");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_NUM_5)
                {
                    ReplaceInput("5");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_NUM_6)
                {
                    ReplaceInput("6");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_NUM_7)
                {
                    ReplaceInput("7");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_NUM_8)
                {
                    ReplaceInput("8");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_NUM_9)
                {
                    ReplaceInput("9");
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_TP)
                {
                    this.ResetScrollParameter();

                    // Scroll T maggiore di p event
                    if (CheckUnitMeasure('T') && CheckUnitMeasure('p'))
                    {
                        // Scroll Forward
                        if ((m_btnMeasureVector[7].IsEnabled) && (CheckUnitMeasure('T') && m_strBothUnit[0] == 'T') || (!m_txtValue.Text.Contains('T')))
                        {
                            // Since && binds tighter than ||, the forward branch runs when the T
                            // button is enabled and the toggle reads 'T', or whenever the text has
                            // no 'T'. Starting from toggle 'p', the first press applies T and
                            // leaves the toggle 'p'; the second, with T shown, applies p and sets
                            // it to 'T'; the third applies T again.
                            SetMeasureUnit("T");
                            m_strBothUnit[0] = 'p';
                        }
                        // Scroll Backward
                        else if (m_btnMeasureVector[0].IsEnabled && (CheckUnitMeasure('p') && m_strBothUnit[0] == 'p'))
                        {
                            SetMeasureUnit("p");
                            m_strBothUnit[0] = 'T';
                        }
                    }
                    else
                    {
                        // Normal Scroll Forward
                        if (m_btnMeasureVector[7].IsEnabled && CheckUnitMeasure('T'))
                        {
                            // When only one prefix of the pair is present, the key applies
                            // whichever is available, trying T first.
                            SetMeasureUnit("T");
                        }
                        // Normal Scroll Backward
                        else if (m_btnMeasureVector[0].IsEnabled && CheckUnitMeasure('p'))
                        {
                            SetMeasureUnit("p");
                        }
                    }
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_GN)
                {
                    // The same pairing for G and n, using slot 1 of m_strBothUnit.
                    this.ResetScrollParameter();

                    // Scroll G maggiore di n event
                    if (CheckUnitMeasure('G') && CheckUnitMeasure('n'))
                    {
                        // Scroll Forward
                        if ((m_btnMeasureVector[6].IsEnabled) && (CheckUnitMeasure('G') && m_strBothUnit[1] == 'G') || (!m_txtValue.Text.Contains('G')))
                        {
                            SetMeasureUnit("G");
                            m_strBothUnit[1] = 'n';
                        }
                        // Scroll Backward
                        else if (m_btnMeasureVector[1].IsEnabled && (CheckUnitMeasure('n') && m_strBothUnit[1] == 'n'))
                        {
                            SetMeasureUnit("n");
                            m_strBothUnit[1] = 'G';
                        }
                    }
                    else
                    {
                        // Normal Scroll Forward
                        if (m_btnMeasureVector[6].IsEnabled && CheckUnitMeasure('G'))
                        {
                            SetMeasureUnit("G");
                        }
                        // Normal Scroll Backward
                        else if (m_btnMeasureVector[1].IsEnabled && CheckUnitMeasure('n'))
                        {
                            SetMeasureUnit("n");
                        }
                    }
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_MU)
                {
                    // The same pairing for M and µ, using slot 2 of m_strBothUnit.
                    this.ResetScrollParameter();

                    // Scroll µ maggiore di M event
                    if (CheckUnitMeasure('M') && CheckUnitMeasure('µ'))
                    {
                        // Scroll Forward
                        if ((m_btnMeasureVector[5].IsEnabled) && (CheckUnitMeasure('M') && m_strBothUnit[2] == 'M') || (!m_txtValue.Text.Contains('M')))
                        {
                            SetMeasureUnit("M");
                            m_strBothUnit[2] = 'µ';
                        }
                        // Scroll Backward
                        else if (m_btnMeasureVector[2].IsEnabled && (CheckUnitMeasure('µ') && m_strBothUnit[2] == 'µ'))
                        {
                            SetMeasureUnit("µ");
                            m_strBothUnit[2] = 'M';
                        }
                    }
                    else
                    {
                        // Normal Scroll Forward
                        if (m_btnMeasureVector[5].IsEnabled && CheckUnitMeasure('M'))
                        {
                            SetMeasureUnit("M");
                        }
                        // Normal Scroll Backward
                        else if (m_btnMeasureVector[2].IsEnabled && CheckUnitMeasure('µ'))
                        {
                            SetMeasureUnit("µ");
                        }
                    }
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_KM)
                {
                    // The same pairing for k and m, using slot 3 of m_strBothUnit.
                    this.ResetScrollParameter();

                    // Scroll k maggiore di m event
                    if (CheckUnitMeasure('k') && CheckUnitMeasure('m'))
                    {
                        // Scroll Forward
                        if ((m_btnMeasureVector[4].IsEnabled) && (CheckUnitMeasure('k') && m_strBothUnit[3] == 'k') || (!m_txtValue.Text.Contains('k')))
                        {
                            SetMeasureUnit("k");
                            m_strBothUnit[3] = 'm';
                        }
                        // Scroll Backward
                        else if (m_btnMeasureVector[3].IsEnabled && (CheckUnitMeasure('m') && m_strBothUnit[3] == 'm'))
                        {
                            SetMeasureUnit("m");
                            m_strBothUnit[3] = 'k';
                        }
                    }
                    else
                    {
                        // Normal Scroll Forward
                        if (m_btnMeasureVector[4].IsEnabled && CheckUnitMeasure('k'))
                        {
                            SetMeasureUnit("k");
                        }
                        // Normal Scroll Backward
                        else if (m_btnMeasureVector[3].IsEnabled && CheckUnitMeasure('m'))
                        {
                            SetMeasureUnit("m");
                        }
                    }
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_ARROW_RIGHT)
                {
                    this.ButtonRightPressed();
                }
                else if (iKeyboard == MapSimplified.FPKEY_BUTTON_ARROW_LEFT)
                {
                    this.ButtonLeftPressed();
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Action to perform when button right is pressed
        /// </summary>
        private void ButtonRightPressed()
        {
            if (m_fIsFirstChange)
            {
                m_fIsFirstChange = false;
            }

            // The caret moves one right of the remembered position while it stays within the
            // length of the first line. The jump flag makes a separator be skipped to the right.
            if (m_iSelectionStartPrec + 1 <= m_txtValue.GetLineLength(0))
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec + 1;
                m_bJumpPointLeftRight = true;
            }

            // The synthetic mouse event selects the character at the caret and recomputes its
            // digit weight, in fine mode only.
            MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
            m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);

            m_txtValue.Focus();
        }

        /// <summary>
        /// Action to perform when button left is pressed
        /// </summary>
        private void ButtonLeftPressed()
        {
            if (m_fIsFirstChange)
            {
                m_fIsFirstChange = false;
            }

            // Moving left stops at 0. The jump flag makes a separator be skipped to the left.
            if (m_iSelectionStartPrec - 1 >= 0)
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec - 1;
                m_bJumpPointLeftRight = false;
            }
            else
            {
                m_txtValue.SelectionStart = m_iSelectionStartPrec = 0;
            }

            MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
            m_txtValue_PreviewMouseLeftButtonUp(m_txtValue, e);

            m_txtValue.Focus();
        }

        /// <summary>
        /// Set focus on OK button
        /// </summary>
        public void SelectFocus()
        {
            m_bttn_ok.Focus();
        }

        #endregion Keyboard button

        #region Size changed and grid size

        private void UCPopupKeyboard_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The title's right margin is twice the width of the right spacing column, and the
            // text row's margin is once that width. The unit label, text grid and title take the
            // height of the 0 button, so the row lines up with the keypad.
            Thickness Margin = new Thickness(0, 0, ColRightDistance.ActualWidth * 2, 0);
            LTitle.Margin = Margin;

            Margin = new Thickness(10, 0, ColRightDistance.ActualWidth, 0);
            GText.Margin = Margin;
            LUnitMeasure.Height = m_bttn_0.ActualHeight;
            this.GText.Height = m_bttn_0.ActualHeight;
            this.LTitle.Height = m_bttn_0.ActualHeight;

            // Resize finger scroll
            if (this.UCPopupKeyboard.ActualWidth != 0)
            {
                // The slider fills 90% of the actual width, e.g. 360 of 400.
                double dRight = this.UCPopupKeyboard.ActualWidth / 10;
                this.ScrollFast.Width = this.UCPopupKeyboard.ActualWidth - dRight;
            }

            this.tglCoarse.Height = m_bttn_exit.ActualHeight / 1.5;

            // Resize slider's value
            if (RowSlider.ActualHeight != 0)
            {
                Double dDimensionThumbSlider = RowSlider.ActualHeight;
                Double dDimensionThumbSliderExpander = RowSlider.ActualHeight;
                        
                // The thumb sizes are 60% and 90% of the slider row height, e.g. 30 and 45 for a
                // 50-pixel row, stored as resources under the names shown.
                dDimensionThumbSlider = dDimensionThumbSlider - ((dDimensionThumbSlider / 100) * 40);
                dDimensionThumbSliderExpander = dDimensionThumbSliderExpander - ((dDimensionThumbSliderExpander / 100) * 10);

                this.Resources["DimensionThumbSlider"] = dDimensionThumbSlider;
                this.Resources["DimensionThumbSliderExpander"] = dDimensionThumbSliderExpander;
            }
        }

        #endregion Size changed and grid size

        #region Tgl coarse and grid of arrow

        private void tglCoarse_CheckLeft(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Fine mode disables the coarse-delta buttons and clears the selection and the step,
            // so the next knob turn picks the fine interval; the label then shows that interval.
            GCoarseDelta.IsEnabled = false;
            m_txtValue.SelectionLength = 0;
            m_dIncrement = 0;
            LDelta.Content = "Δ Fine = " + CommonFunctions.CommonFunction.ConvertNumericValueToStringFormat(m_dInterval);
            BeepButtonPressed();
        }

        private void tglCoarse_CheckRight(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Coarse mode enables the coarse-delta buttons, clears the selection and the step, and
            // shows the coarse delta in the label.
            GCoarseDelta.IsEnabled = true;
            m_txtValue.SelectionLength = 0;
            m_dIncrement = 0;
            LDelta.Content = "Δ COARSE = " + CommonFunctions.CommonFunction.ConvertNumericValueToStringFormat(m_dCoarseIncrement);
            BeepButtonPressed();
        }

        #endregion Tgl coarse and grid of arrow

        #region Gestione tasti navigazione destra e sinistra

        /// <summary>
        /// Left right arrow events
        /// </summary>
        private void LeftRightArr_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ButtonLeftRight(e);
        }

        /// <summary>
        /// Left right arrow events
        /// </summary>
        private void LeftRightArr_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            ButtonLeftRight(e);
        }

        /// <summary>
        /// Left right arrow events
        /// </summary>
        private void ButtonLeftRight(RoutedEventArgs e)
        {
            // Only events from a Button are handled; the name decides between the left and right
            // arrow.
            if (e.Source is Button)
            {
                Button btn = e.Source as Button;

                if (btn.Name.Equals(this.m_bttn_LeftArr.Name))
                {
                    this.ButtonLeftPressed();
                }
                else if (btn.Name.Equals(this.m_bttn_RightArr.Name))
                {
                    this.ButtonRightPressed();
                }
            }
        }
        #endregion Gestione tasti navigazione destra e sinistra

        #region Modifica Delta
        private void BtnCorseModifyDeltaUp_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.IncrementCoarseDelta();
        }

        private void BtnCorseModifyDeltaUp_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.IncrementCoarseDelta();
            // Marked handled so the stylus release stops routing after the delta has changed once.
            e.Handled = true;
        }

        private void BtnCorseModifyDeltaDown_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DecrementCoarseDelta();
        }

        private void BtnCorseModifyDeltaDown_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.DecrementCoarseDelta();
            // Marked handled for the same reason as the increment button.
            e.Handled = true;
        }
        #endregion Modifica Delta
    }
}
