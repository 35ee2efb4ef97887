/*
 * Builds one channel's settings panel: the constructor collapses unused rows and captions the
 * rest, and the sizing code fits labels, numeric boxes and buttons to the current grid cell
 * whenever the control loads, resizes or gets a new font size. The public Get...Range methods ask
 * clsHWInterface for the channel's low, high and increment values and load them into the matching
 * numeric box, converting percentages to volts where needed. UpdateVocm reads the channel's
 * current Vocm and refreshes that box's range first. m_eChannel, set once in the constructor,
 * picks the channel for every hardware call, and m_dFontSize drives every font size and padding.
 * Within this class only UpdateVocm calls a range method, so callers choose when the others run.
 */
using CustomControlLibrary;
using MelleVex;
using CommonFunctions;
using NationalInstruments.Controls;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace AFGTouchUI
{
    public partial class CHSettings : UserControl
    {

        /// <summary>
        /// Base font size for all labels and numeric boxes, and the source of their padding; it
        /// stays 20 until SetFontSize changes it, and the channel name is drawn 1.25 times larger.
        /// </summary>
        private double m_dFontSize = 20;
        /// <summary>
        /// Resource key of the Style for NameChannel; the constructor does not apply it, so it only
        /// takes effect once strStyleChannel is assigned.
        /// </summary>
        private string m_strStyle = "Channel_1_Label";
        /// <summary>
        /// Channel passed to every clsHWInterface call; it is set only in the constructor.
        /// </summary>
        private CHANNEL_E m_eChannel;
        /// <summary>
        /// Volt bound shared by both limit boxes: the high-limit box cannot go below -1.0 V and
        /// defaults to +1.0 V, and the low-limit box cannot go above +1.0 V and defaults to -1.0 V.
        /// </summary>
        private const double m_dMinMaxHighLowLimit = 1.0;

        public CHSettings(CHANNEL_E ChannelId)
        {
            InitializeComponent();

            m_eChannel = ChannelId;
            // SP_10 and SP_21 are collapsed, so they take no space, and SP_31 and SP_41 are placed
            // in rows 1 and 2.
            Grid.SetRow(SP_21, 1);
            SP_10.Visibility = Visibility.Collapsed;
            SP_21.Visibility = Visibility.Collapsed;
            Grid.SetRow(SP_31, 1);
            Grid.SetRow(SP_41, 2);
            // The delay box starts editable; DisableControls later locks and unlocks it with the
            // run state.
            TBD_11.IsEnabled = true;

            // Captions of the rows left visible.
            L_00.Content = "Marker Out";
            L_01.Content = "Trigger In";
            L_11.Content = "Delay[s]";
            L_20.Content = "Load[Ω]";
            L_30.Content = "Vocm[V]";
            L_40.Content = "Noise[V]";
            L_31.Content = "High Limit[V]";
            L_41.Content = "Low Limit[V]";
        }

        //Name of the channel
        [CategoryAttribute("SettingLabel")]
        public string SetNameChannel
        {
            //Getter
            get
            {
                return this.NameChannel.Content.ToString();
            }
            //Setter 
            set
            {
                this.NameChannel.Content = value;
            }
        }

        /// <summary>
        /// Assigning a size reruns the whole layout pass, which ends in ResizeFont, so padding and
        /// fonts change together.
        /// </summary>
        [CategoryAttribute("SetStyle")]
        public double SetFontSize
        {
            //Setter 
            set
            {
                this.m_dFontSize = value;
                SetSizeForScreen();
            }
            //Getter
            get
            {
                return this.m_dFontSize;
            }
        }

        [CategoryAttribute("SetStyle")]
        public string strStyleChannel
        {
            //Getter
            get
            {
                return this.m_strStyle;
            }
            //Setter 
            set
            {
                this.m_strStyle = value;
                // FindResource throws when the key cannot be found, so the value must name a Style
                // reachable from this control.
                this.NameChannel.Style = (Style)this.FindResource(this.m_strStyle);
            }
        }

        #region Event Handler

        /// <summary>
        /// Sizes come from ActualHeight and ActualWidth, which are 0 before layout, so sizing is
        /// redone once the control has loaded and again on every SizeChanged.
        /// </summary>
        private void UCCHSettings_Loaded(object sender, RoutedEventArgs e)
        {
            SetSizeForScreen();
        }

        /// <summary>
        /// Fits every control to one grid cell: widths come from ColumnSize, heights from RowSize,
        /// padding from the font size, and fonts are applied last through ResizeFont.
        /// </summary>
        private void SetSizeForScreen()
        {
            double dHeight = this.RowSize.ActualHeight;
            double dWidth  = this.ColumnSize.ActualWidth;
            double dRatioWidth = 2.0;
            double dRatioHeight = 1.1;
            double dRNBHeight = 1.5;
            // The integer casts drop fractions twice: with font 20, 20/4 = 5, 5 * 1.5 = 7.5, and 7
            // is kept; with font 21.5, (int) gives 21, 21/4 = 5, and the result is also 7.
            int spaceAbove = (int)((int)m_dFontSize / 4 * dRNBHeight);

            // Every button, box and label gets half the column width; with 300 px that is 150 px,
            // and each image gets a fifth of that, 30 px.
            B_00.Width = dWidth / dRatioWidth;
            IMG_00.Width = ((dWidth / dRatioWidth) / 5);
            B_01.Width = dWidth / dRatioWidth;
            IMG_01.Width = ((dWidth / dRatioWidth) / 5);

            TBD_10.Width = dWidth / dRatioWidth;
            TBD_11.Width = dWidth / dRatioWidth;
            TBD_20.Width = dWidth / dRatioWidth;
            TBD_21.Width = dWidth / dRatioWidth;
            TBD_30.Width = dWidth / dRatioWidth;
            TBD_31.Width = dWidth / dRatioWidth;
            TBD_40.Width = dWidth / dRatioWidth;
            TBD_41.Width = dWidth / dRatioWidth;
            
            L_00.Width = dWidth / dRatioWidth;
            L_01.Width = dWidth / dRatioWidth;
            L_10.Width = dWidth / dRatioWidth;
            L_11.Width = dWidth / dRatioWidth;
            L_20.Width = dWidth / dRatioWidth;
            L_21.Width = dWidth / dRatioWidth;
            L_30.Width = dWidth / dRatioWidth;
            L_31.Width = dWidth / dRatioWidth;
            L_40.Width = dWidth / dRatioWidth;
            L_41.Width = dWidth / dRatioWidth;

            // Buttons are shorter than the rest: with a 44 px row they get 44/1.5 ≈ 29.3 px and
            // their images a third of that, while boxes and labels get 44/1.1 = 40 px.
            B_00.Height = dHeight / dRNBHeight;
            IMG_00.Height = dHeight / dRNBHeight / 3;
            B_01.Height = dHeight / dRNBHeight;
            IMG_01.Height = dHeight / dRNBHeight / 3;

            TBD_10.Height = dHeight / dRatioHeight;
            TBD_11.Height = dHeight / dRatioHeight;
            TBD_20.Height = dHeight / dRatioHeight;
            TBD_21.Height = dHeight / dRatioHeight;
            TBD_30.Height = dHeight / dRatioHeight;
            TBD_31.Height = dHeight / dRatioHeight;
            TBD_40.Height = dHeight / dRatioHeight;
            TBD_41.Height = dHeight / dRatioHeight;
            
            L_00.Height = dHeight / dRatioHeight;
            L_01.Height = dHeight / dRatioHeight;
            L_10.Height = dHeight / dRatioHeight;
            L_11.Height = dHeight / dRatioHeight;
            L_20.Height = dHeight / dRatioHeight;
            L_21.Height = dHeight / dRatioHeight;
            L_30.Height = dHeight / dRatioHeight;
            L_31.Height = dHeight / dRatioHeight;
            L_40.Height = dHeight / dRatioHeight;
            L_41.Height = dHeight / dRatioHeight;

            TBD_10.Padding = new Thickness(0, spaceAbove, 0, spaceAbove);
            TBD_11.Padding = new Thickness(0, spaceAbove, 0, spaceAbove);
            TBD_20.Padding = new Thickness(0, spaceAbove, 0, spaceAbove);
            TBD_21.Padding = new Thickness(0, spaceAbove, 0, spaceAbove);
            TBD_30.Padding = new Thickness(0, spaceAbove, 0, spaceAbove);
            TBD_31.Padding = new Thickness(0, spaceAbove, 0, spaceAbove);
            TBD_40.Padding = new Thickness(0, spaceAbove, 0, spaceAbove);
            TBD_41.Padding = new Thickness(0, spaceAbove, 0, spaceAbove);

            ResizeFont();
        }

        private void ResizeFont()
        {
            this.TBD_10.FontSize = this.m_dFontSize;
            this.TBD_11.FontSize = this.m_dFontSize;
            this.TBD_20.FontSize = this.m_dFontSize;
            this.TBD_21.FontSize = this.m_dFontSize;
            this.TBD_30.FontSize = this.m_dFontSize;
            this.TBD_31.FontSize = this.m_dFontSize;
            this.TBD_40.FontSize = this.m_dFontSize;
            this.TBD_41.FontSize = this.m_dFontSize;

            this.L_00.FontSize = this.m_dFontSize;
            this.L_01.FontSize = this.m_dFontSize;
            this.L_10.FontSize = this.m_dFontSize;
            this.L_11.FontSize = this.m_dFontSize;
            this.L_20.FontSize = this.m_dFontSize;
            this.L_21.FontSize = this.m_dFontSize;
            this.L_30.FontSize = this.m_dFontSize;
            this.L_31.FontSize = this.m_dFontSize;
            this.L_40.FontSize = this.m_dFontSize;
            this.L_41.FontSize = this.m_dFontSize;
            
            // The channel name is a quarter larger than the rest, so a base of 20 gives 25.
            this.NameChannel.FontSize = this.m_dFontSize + (this.m_dFontSize / 4);
        }

        /// <summary>
        /// Reads the channel's current Vocm from the hardware and shows it in TBD_30, or shows 0
        /// and warns the user when the read fails.
        /// </summary>
        public void UpdateVocm()
        {
            double dVocm = 0.0;
            RETURN_CODE_E eRetStat = clsHWInterface.GetCarrierVocm(m_eChannel, out dVocm);
            if (eRetStat == RETURN_CODE_E.RETURN_OK)
            {
                // The range is loaded before the value, so the value is applied against the
                // channel's current limits.
                this.GetCarrierVocmRange();
                TBD_30.Value = dVocm;
            }
            else
            {
                TBD_30.Value = 0.0;
                // The message box is modal and blocks until the user presses OK.
                MessageBox.Show("GetCarrierVocm failed!", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Only the delay box is locked while running; every other box stays editable.
        /// </summary>
        public void DisableControls(bool bIsRunning)
        {
            if (bIsRunning)
            {
                TBD_11.IsEnabled = false;
            }
            else
            {
                TBD_11.IsEnabled = true;
            }
        }

        /// <summary>
        /// Loads the Vocm limits and step for this channel into TBD_30, with a default of 0.
        /// </summary>
        public void GetCarrierVocmRange()
        {
            double dHigh = 0.0;
            double dLow = 0.0;
            double dIncrement = 0.0;
            clsHWInterface.GetCarrierVocmRange(m_eChannel, out dLow, out dHigh, out dIncrement);

            // The same pattern recurs in the methods below: the hardware's low and high become the
            // box's Range and its increment becomes the Interval.
            TBD_30.Range = new Range<Double>(dLow, dHigh);
            TBD_30.Interval = dIncrement;
            TBD_30.DefaultValue = 0.0;

        }

        /// <summary>
        /// Loads the initial delay limits and step into TBD_11, with a default of 0.
        /// </summary>
        public void GetCarrierInitialDelayRange()
        {
            double dHigh = 0.0;
            double dLow = 0.0;
            double dIncrement = 0.0;
            clsHWInterface.GetCarrierInitialDelayRange(m_eChannel, out dLow, out dHigh, out dIncrement);

            TBD_11.Range = new Range<Double>(dLow, dHigh);
            TBD_11.Interval = dIncrement;
            TBD_11.DefaultValue = 0.0;
        }

        public void GetCarrierLoadImpedanceRange()
        {
            double dHigh = 0.0;
            double dLow = 0.0;
            double dIncrement = 0.0;
            clsHWInterface.GetCarrierLoadImpedanceRange(m_eChannel, out dLow, out dHigh, out dIncrement);

            TBD_20.Range = new Range<Double>(dLow, dHigh);
            TBD_20.Interval = dIncrement;
            // The load impedance box defaults to 50 Ω, not to its lower bound.
            TBD_20.DefaultValue = 50.0;
        }

        /// <summary>
        /// Reads the full-scale correction gain range into TBD_21 and leaves that box's
        /// DefaultValue untouched.
        /// </summary>
        public void GetCarrierZeroRange()
        {
            double dHigh = 0.0;
            double dLow = 0.0;
            double dIncrement = 0.0;
            clsHWInterface.GetFullScaleCorrectionGainRange(m_eChannel, out dLow, out dHigh, out dIncrement);

            TBD_21.Range = new Range<Double>(dLow, dHigh);
            TBD_21.Interval = dIncrement;
        }

        /// <summary>
        /// The hardware reports the high limit in percent; the bounds go through
        /// PercentageToVoltageConversion with a range of 2.0, but the increment is just multiplied
        /// by 2.0, so a step of 0.01 becomes 0.02 V.
        /// </summary>
        public void GetCarrierOutputHighLimitRange()
        {
            double dHigh = 0.0;
            double dLow = 0.0;
            double dIncrement = 0.0;
            double dHighVolt = 0.0;
            double dLowVolt = 0.0;
            double dIncrementVolt = 0.0;

            clsHWInterface.GetCarrierOutputHighLimitRange(m_eChannel, out dLow, out dHigh, out dIncrement);
            double dRange = 2.0;
            dLowVolt = clsUtility.PercentageToVoltageConversion(dLow, dRange);
            dHighVolt = clsUtility.PercentageToVoltageConversion(dHigh, dRange);
            dIncrementVolt = dRange * dIncrement;
            // Only the lower end is clamped: a converted low of -1.5 becomes -1.0, while any low
            // above -1.0 and the high end are kept as converted.
            if (dLowVolt < -m_dMinMaxHighLowLimit)
            {
                dLowVolt = -m_dMinMaxHighLowLimit;
            }
            TBD_31.Range = new Range<Double>(dLowVolt, dHighVolt);
            TBD_31.Interval = dIncrementVolt;
            TBD_31.DefaultValue = +m_dMinMaxHighLowLimit;
        }

        /// <summary>
        /// Mirrors the high-limit method for TBD_41, but clamps the upper end instead and defaults
        /// to -1.0 V.
        /// </summary>
        public void GetCarrierOutputLowLimitRange()
        {
            double dHigh = 0.0;
            double dLow = 0.0;
            double dIncrement = 0.0;
            double dHighVolt = 0.0;
            double dLowVolt = 0.0;
            double dIncrementVolt = 0.0;

            clsHWInterface.GetCarrierOutputLowLimitRange(m_eChannel, out dLow, out dHigh, out dIncrement);
            double dRange = 2.0;
            dLowVolt = clsUtility.PercentageToVoltageConversion(dLow, dRange);
            dHighVolt = clsUtility.PercentageToVoltageConversion(dHigh, dRange);
            dIncrementVolt = dRange * dIncrement;
            // A converted high of +1.5 becomes +1.0; a high below +1.0 is kept.
            if (dHighVolt > m_dMinMaxHighLowLimit)
            {
                dHighVolt = m_dMinMaxHighLowLimit;
            }
            TBD_41.Range = new Range<Double>(dLowVolt, dHighVolt);
            TBD_41.Interval = dIncrementVolt;
            TBD_41.DefaultValue = -m_dMinMaxHighLowLimit;
        }

        /// <summary>
        /// Unlike the limit methods, all three noise values, the increment included, go through
        /// NoiseLevelPercentageToVoltage; the default is 0 V.
        /// </summary>
        public void GetCarrierNoiseLevelRange()
        {
            double dHigh = 0.0;
            double dLow = 0.0;
            double dIncrement = 0.0;
            double dHighVolt = 0.0;
            double dLowVolt = 0.0;
            double dIncrementVolt = 0.0;

            clsHWInterface.GetCarrierNoiseLevelRange(m_eChannel, out dLow, out dHigh, out dIncrement);
            dLowVolt = clsUtility.NoiseLevelPercentageToVoltage(dLow);
            dHighVolt = clsUtility.NoiseLevelPercentageToVoltage(dHigh);
            dIncrementVolt = clsUtility.NoiseLevelPercentageToVoltage(dIncrement);
            TBD_40.Range = new Range<Double>(dLowVolt, dHighVolt);
            TBD_40.Interval = dIncrementVolt;
            TBD_40.DefaultValue = 0.0;
        }

        private void UCCHSettings_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.SetSizeForScreen();
        }

        /// <summary>
        /// When a MyLabelChanging caption changes, passes its parent, the type
        /// ucHighlightTextBoxDoubleWPF, the property names ContentLabelAssociated and
        /// NameLabelAssociated, the new content and the label's name to
        /// UtilsVisualTree.SetValueByNameControl.
        /// </summary>
        private void Labels_ContentChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Content changes from any other sender type are ignored.
            if (sender is CustomControlLibrary.MyLabelChanging)
            {

                MyLabelChanging sLabel = sender as MyLabelChanging;

                CommonFunctions.UtilsVisualTree.SetValueByNameControl(sLabel.Parent,
                                             typeof(ucHighlightTextBoxDoubleWPF),
                                             "ContentLabelAssociated",
                                             "NameLabelAssociated",
                                             e.NewValue,
                                             sLabel.Name);
            }
        }
        #endregion

    }

}
