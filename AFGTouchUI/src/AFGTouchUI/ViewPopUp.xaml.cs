/*
 * Touch popup user control that shows and edits either trigger-input or marker-output settings for
 * a channel. The caller sets FormType and then calls LoadControls, which relabels and shows the
 * grid rows for that form and enables or disables the inputs based on channel coupling. The
 * trigger source is read and written through GetSelectedTriggerItem and SetSelectedTriggerItem as
 * picker indices 0 to 2. Layout is recomputed from the actual sizes of RowSize and ColumnSize on
 * every Loaded and SizeChanged event. Fonts are rescaled from the single m_dFontSize field both
 * when that size is set and after each layout pass, and label content changes are pushed to the
 * numeric boxes through a visual-tree helper.
 */
using System;
using System.Windows;
using CustomControlLibrary;
using System.ComponentModel;
using MelleVex;
using CommonFunctions;
using System.Windows.Controls;

namespace AFGTouchUI
{
    public partial class ViewPopUp : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Base font size; ResizeFont derives every text size in the popup from it, so changing it
        /// through SetFontSize restyles all labels, boxes and buttons together.
        /// </summary>
        double m_dFontSize = 20;
        /// <summary>
        /// Starts as TRIGGER_IN, so the constructor's check below is always true at construction
        /// time; a FormType assigned afterwards does not reach the constructor.
        /// </summary>
        FORM_TYPE_E m_eFormType = FORM_TYPE_E.TRIGGER_IN;

        /// <summary>
        /// Constuctor for ViewPopUp form.
        /// </summary>
        public ViewPopUp()
        {
            InitializeComponent();

            // Picker labels are set in index order 0, 1, 2, which is the same order
            // GetSelectedTriggerItem and SetSelectedTriggerItem map to the button, timer and
            // external trigger sources.
            if (m_eFormType == FORM_TYPE_E.TRIGGER_IN)
            {
                UIPickTrigger.ContentButtonLeft = "Button";
                UIPickTrigger.ContentButtonCenter = "Timer";
                UIPickTrigger.ContentButtonRight = "External";
            }

        }

        /// <summary>
        /// In this function we load everything / modify UI elements so it corresponds to the 
        /// initial form loaded.
        /// </summary>
        /// 
        /// <param name="channel">The channel on which the user clicked</param>
        /// 
        /// <param name="AreChannelCoupled">Are the channels coupled (true/false)</param>
        public void LoadControls(CHANNEL_E channel, Boolean AreChannelCoupled)
        {

            // Every row is hidden and put back at grid rows 2 to 5 first, so a repeat call, or a
            // call after the form type changed, starts from the same layout; form types other than
            // TRIGGER_IN and MARKER_OUT end with all four rows hidden.
            BorderRow1.Visibility = Visibility.Hidden;
            BorderRow2.Visibility = Visibility.Hidden;
            BorderRow3.Visibility = Visibility.Hidden;
            BorderRow4.Visibility = Visibility.Hidden;

            Grid.SetRow(BorderRow1, 2);
            Grid.SetRow(BorderRow2, 3);
            Grid.SetRow(BorderRow3, 4);
            Grid.SetRow(BorderRow4, 5);

            if (m_eFormType == FORM_TYPE_E.TRIGGER_IN)
            {
                LblTitle.Content = "Trigger Input";
                LabelParamPicker.Content = "Source";

                // Show trigger source picker
                BorderRow1.Visibility = Visibility.Visible;

                LabelParam1.Content = "Interval[s]";
                TBD_00.strActualUnitMeasure = "s";
                // Links each box to its label by text and by name; Labels_ContentChanged later
                // passes these two property names to the helper when a label's content changes.
                TBD_00.ContentLabelAssociated = LabelParam1.Content.ToString();
                TBD_00.NameLabelAssociated = LabelParam1.Name;

                // Show trigger interval box
                BorderRow2.Visibility = Visibility.Visible; 

                // Show trigger slope button
                LabelParam2.Content = "Slope";

                BorderRow3.Visibility = Visibility.Visible;
                LabelParam3.Content = "Threshold[V]";
                TBD_01.strActualUnitMeasure = "V";
                TBD_01.ContentLabelAssociated = LabelParam3.Content.ToString();
                TBD_01.NameLabelAssociated = LabelParam3.Name;

                // Show trigger threshold box
                BorderRow4.Visibility = Visibility.Visible;

                // Activate items if channel A or if channels are not coupled
                if (channel == CHANNEL_E.CHANNEL_A || AreChannelCoupled == false)
                {
                    // Reached for channel A in any case, and for every other channel when the
                    // channels are not coupled.
                    UIPickTrigger.IsEnabled = true;
                    TBD_00.IsEnabled = true;
                    TBD_01.IsEnabled = true;
                    TS_00.IsEnabled = true;
                }
                // Deactivate items if channel B and channels are coupled
                else if (AreChannelCoupled == true)
                {
                    // Reached only for a channel other than A while the channels are coupled, for
                    // example CHANNEL_B with coupling on, so its trigger inputs cannot be edited.
                    UIPickTrigger.IsEnabled = false;
                    TBD_00.IsEnabled = false;
                    TBD_01.IsEnabled = false;
                    TS_00.IsEnabled = false;
                }
            }

            // Marker output has no source picker: BorderRow1 stays hidden and rows 2 to 4 move up
            // one grid row, so BorderRow2 shares grid row 2 with the hidden BorderRow1.
            if (m_eFormType == FORM_TYPE_E.MARKER_OUT)
            {
                BorderRow4.Visibility = Visibility.Hidden;

                Grid.SetRow(BorderRow2, 2);
                Grid.SetRow(BorderRow3, 3);
                Grid.SetRow(BorderRow4, 4);

                LblTitle.Content = "Marker Output";

                LabelParam1.Content = "Voltage Level[V]";
                TBD_00.strActualUnitMeasure = "V";
                TBD_00.ContentLabelAssociated = LabelParam1.Content.ToString();
                TBD_00.NameLabelAssociated = LabelParam1.Name;

                BorderRow2.Visibility = Visibility.Visible;
                LabelParam2.Content = "State";
                LabelParam2.Visibility = Visibility.Visible;
                TS_00.Visibility = Visibility.Visible;
                TS_00.ContentButtonRight = "Disable";
                TS_00.ContentButtonLeft = "Enable";

                BorderRow3.Visibility = Visibility.Visible;
                LabelParam3.Content = "Skew[s]";
                LabelParam3.Visibility = Visibility.Visible;
                TBD_01.Visibility = Visibility.Visible;
                TBD_01.strActualUnitMeasure = "s";
                TBD_01.ContentLabelAssociated = LabelParam3.Content.ToString();
                TBD_01.NameLabelAssociated = LabelParam3.Name;

                BorderRow4.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Sets the font size.
        /// Property must be double or int
        /// </summary>
        [Category("SetStyle")]
        public double SetFontSize
        {
            // Assigning a size reapplies all fonts immediately rather than waiting for the next
            // resize.
            set
            {
                m_dFontSize = value;
                ResizeFont();
            }
            get
            {
                return m_dFontSize;
            }
        }

        /// <summary>
        /// Sets the form type
        /// </summary>
        public FORM_TYPE_E FormType
        {
            set
            {
                // Only stores the value; LoadControls must be called afterwards to relabel and
                // show the rows for the new type.
                m_eFormType = value;
            }
            get
            {
                return m_eFormType;
            }
        }

        private void UCViewPopUp_Loaded(object sender, RoutedEventArgs e)
        {
            // First sizing pass, once layout has given the rows and columns real sizes.
            SetSizeForScreen();
        }

        /// <summary>
        /// Returns the selected item from the trigger picker.
        /// </summary>
        public TRIGGER_SOURCE_E GetSelectedTriggerItem()
        {
            // Kept as the result for any SelectButton value outside 0 to 2.
            TRIGGER_SOURCE_E eTriggerSource = TRIGGER_SOURCE_E.TRIGGER_SOURCE_BUTTON;
            
            if (UIPickTrigger.SelectButton == 0)
            {
                eTriggerSource = TRIGGER_SOURCE_E.TRIGGER_SOURCE_BUTTON;
            }
            else if (UIPickTrigger.SelectButton == 1)
            {
                eTriggerSource = TRIGGER_SOURCE_E.TRIGGER_SOURCE_TIMER;
            }
            else if (UIPickTrigger.SelectButton == 2)
            {
                eTriggerSource = TRIGGER_SOURCE_E.TRIGGER_SOURCE_EXTERNAL;
            }
       
            return eTriggerSource;
        }

        /// <summary>
        /// Sets the selected item for the trigger picker.
        /// </summary>
        public void SetSelectedTriggerItem(TRIGGER_SOURCE_E m_eTriggerSource)
        {
            // Any other enum value leaves the current picker selection unchanged.
            if (m_eTriggerSource == TRIGGER_SOURCE_E.TRIGGER_SOURCE_BUTTON)
            {
                UIPickTrigger.SelectButton = 0;
            }
            else if (m_eTriggerSource == TRIGGER_SOURCE_E.TRIGGER_SOURCE_TIMER)
            {
                UIPickTrigger.SelectButton = 1;
            }
            else if (m_eTriggerSource == TRIGGER_SOURCE_E.TRIGGER_SOURCE_EXTERNAL)
            {
                UIPickTrigger.SelectButton = 2;
            }
        }

        private void SetSizeForScreen()
        {
            // Before the first layout pass both sizes are 0, so the method does nothing and waits
            // for the next Loaded or SizeChanged call.
            if (RowSize.ActualHeight != 0 && ColumnSize.ActualWidth != 0) //Prevents division by 0
            {
                // Keeps the size column at least four fifths of the control's width; a control 500
                // wide gives a minimum of 400.
                ColumnSize.MinWidth = UCViewPopUp.ActualWidth / 5 * 4;
                RectBackgroundTitleDown.Margin = new Thickness(2, RowTitle.ActualHeight / 2, 2, 0);

                double dFinalWidth = 0;

                double dInitialHeight = 0;

                // Example: ColumnSize 200 wide and RowSize 60 high give dFinalWidth 400, so
                // TBD_00, TBD_01 and TS_00 get width 100, the picker 160, BtnOK 28 by 28, the
                // boxes height about 44.4, and TS_00 and the picker height 40.
                dFinalWidth = ColumnSize.ActualWidth * 2;

                dInitialHeight = RowSize.ActualHeight;

                double dProportionalityWidth = 2;
                double dProportionalityHeight = 1.5;

                double dProportionalityHeightTBD = 1.35;

                double dProportionalityHeightPicker = 2.5;
                double dProportionalityHeightSlopeTrigger = 1.5;

                // Integer division drops fractions: font 20 gives 20 / 4 = 5, times 1.5 is 7.5,
                // cast to 7; font 22 also gives 7.
                int iHeightTBDPadding = (int)(((int)m_dFontSize) / 4 * 1.5); // 1.5 is proportionality for resizing ucHighlights

                TBD_00.Width = dFinalWidth / dProportionalityWidth / 2;
                TBD_01.Width = dFinalWidth / dProportionalityWidth / 2;

                TS_00.Width = dFinalWidth / dProportionalityWidth / 2;
                UIPickTrigger.Width = dFinalWidth / dProportionalityHeightPicker;

                BtnOK.Height = 0.7 * (dInitialHeight / dProportionalityHeight);
                BtnOK.Width = 0.7 * (dInitialHeight / dProportionalityHeight);

                TBD_00.Height = dInitialHeight / dProportionalityHeightTBD;
                TBD_01.Height = dInitialHeight / dProportionalityHeightTBD;

                TS_00.Height = dInitialHeight / dProportionalityHeight;
                UIPickTrigger.Height = dInitialHeight / dProportionalityHeightSlopeTrigger;

                TBD_00.Padding = new Thickness(0, iHeightTBDPadding, 0, iHeightTBDPadding);
                TBD_01.Padding = new Thickness(0, iHeightTBDPadding, 0, iHeightTBDPadding);

                // Fonts are reapplied after every resize so they follow the current m_dFontSize.
                ResizeFont();
            }
        }

        private void ResizeFont()
        {
            // Title is 15 units larger than the base and the two button controls get two thirds of
            // it, so base 20 gives 35 for the title and about 13.3 for TS_00 and UIPickTrigger.
            LblTitle.FontSize = m_dFontSize + 15;

            LabelParamPicker.FontSize = m_dFontSize;
            LabelParam1.FontSize = m_dFontSize;
            LabelParam2.FontSize = m_dFontSize;
            LabelParam3.FontSize = m_dFontSize;

            TBD_00.FontSize = m_dFontSize;
            TBD_01.FontSize = m_dFontSize;

            TS_00.SetFontSize = m_dFontSize / 3 * 2;
            UIPickTrigger.SetFontSize = m_dFontSize / 3 * 2;
        }

        private void Labels_ContentChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Senders of any other type are ignored.
            if (sender is MyLabelChanging)
            {
                MyLabelChanging UILabelSender = sender as MyLabelChanging;
                // Hands the helper the label's parent, the box type, the two property names that
                // LoadControls fills on TBD_00 and TBD_01, the new content and the label's Name.
                CommonFunctions.UtilsVisualTree.SetValueByNameControl(UILabelSender.Parent, typeof(ucHighlightTextBoxDoubleWPF), "ContentLabelAssociated", "NameLabelAssociated", e.NewValue, UILabelSender.Name);
            }
        }

        private void UCViewPopUp_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Recomputes sizes on every size change so the popup scales with its host.
            SetSizeForScreen();
        }
    }
}
