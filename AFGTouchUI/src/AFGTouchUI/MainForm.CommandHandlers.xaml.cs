/*
 * Drives the touch user interface of a multi-channel function generator: a step-by-step help
 * wizard, the start/stop and trigger buttons, copying one channel's settings to the others,
 * carrier/modulation label styling, legend scrolling, display changes, and assigning imported
 * arbitrary waveform files. The wizard is a small state machine on m_iWizardActualState.
 * PressButtonWizard tears down the step on screen and then calls WizardChangeState, which builds
 * the next step and advances the counter. Both share m_Story, m_stryLittle, dispTimerWizardSlider
 * and m_iState1Step, so a step's storyboard must have been started by WizardChangeState before
 * PressButtonWizard stops it. Device calls go through clsHWInterface and objFGDevice, and each
 * failure is reported in a modal MessageBoxWnd.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using MelleVex;    //include Function Generator, Trigger funtcions 
using CCLibrary;            //Custom Control Libraries
using CustomControlLibrary;
using CommonFunctions;

using GraphLibrary;

using System.Windows.Forms;

using Point = System.Windows.Point;
using System.Xaml;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;


namespace AFGTouchUI
{
    /// <summary>
    /// User interaction logic for MainForm.xaml
    /// </summary>
    public partial class MainForm : Window
    {
        /// <summary>
        /// Handles the wizard button: the switch undoes what the step currently shown started
        /// (storyboards, the slider timer, pending label changes), and the closing
        /// WizardChangeState call then builds the next step from the same state value.
        /// </summary>
        private void PressButtonWizard(RoutedEventArgs e)
        {
            // Si il doigt est sur l'objet du dessin, l'evenement du tablet PC n'est pas pris en compte
            if (this.IsStylusOver && !m_bTouchOn)
            {
                e.Handled = true;
                return;
            }

            // The state is read once, so the switch always sees the step on screen, even though
            // WizardChangeState changes m_iWizardActualState afterwards.
            int iState = m_iWizardActualState;
            switch (iState)
            {
                case 1:
                    {
                        // Step 1 ends by selecting point 0 (the carrier) on SlideParameter and
                        // matching the label styling, so later steps start from the carrier
                        // parameter.
                        SlideParameter.FakeSelectPoint(0);
                        ChangeLabelParameterSelected(0);
                        StoryMoveSliderMoveTouchHand.Stop(this);
                        break;
                    }
                case 2:
                    {
                        // m_iState1Step is 1 only when something else set it during this step;
                        // then the amplitude label format change is applied and its release
                        // handler is run on L_00.
                        if (m_iState1Step == 1)
                        {
                            Pstandard.ChangeLabelFormatAmplitude();

                            LabelMouseButtonUp(Pstandard.L_00, null);
                        }

                        m_iState1Step = 0;
                        dispTimerWizardSlider.Stop();
                        // Stop(this) has an effect only because WizardChangeState started m_Story
                        // with Begin(this, true), which makes the storyboard controllable from
                        // this window.
                        m_Story.Stop(this);
                        break;
                    }
                case 3:
                    {
                        if (m_iState1Step == 1)
                        {
                            Pstandard.ChangeLabelFormatFrequency();

                            LabelMouseButtonUp(Pstandard.L_01, null);
                        }

                        // VisibilityPanel fills the four flags by reference; only the first is
                        // read here, and it must be false before the import panel is opened.
                        bool bVisible_1 = false, bVisible_2 = false, bVisible_3 = false, bVisible_4 = false;
                        VisibilityPanel(ref bVisible_1, ref bVisible_2, ref bVisible_3, ref bVisible_4);
                        // The import panel is opened at this point so that the next step can point
                        // the hand at the file button while the panel is already sliding in.
                        if (ImportPanel.Visibility == Visibility.Hidden && bVisible_1 == false)
                        {
                            ImportPanel.Visibility = Visibility.Visible;
                            m_stryLittle = new Storyboard();
                            m_stryLittle = (Storyboard)TryFindResource("StoryVisibleImport");
                            // An iteration count of 1.0 makes the storyboard play once instead of
                            // using the repeat behavior stored in the resource.
                            m_stryLittle.RepeatBehavior = new RepeatBehavior(1.0d);
                            m_stryLittle.Name = "StoryPanelVisible";
                            m_stryLittle.Completed += M_stryLittle_Completed;
                            m_stryLittle.Begin(this, true);
                        }

                        m_iState1Step = 0;
                        dispTimerWizardSlider.Stop();
                        m_Story.Stop(this);
                        break;
                    }
                case 4:
                    {
                        m_iState1Step = 0;
                        dispTimerWizardSlider.Stop();
                        m_Story.Stop(this);
                        break;
                    }
                case 5:
                    {
                        m_iState1Step = 0;
                        dispTimerWizardSlider.Stop();
                        m_Story.Stop(this);
                        break;
                    }
                case 6:
                    {
                        // The negative panel height is stored as a window resource before the
                        // storyboard begins, so anything that refers to MarginBottomNeg uses the
                        // panel's current height.
                        this.Resources["MarginBottomNeg"] = -(ImportPanel.ActualHeight);
                        m_stryLittle = new Storyboard();
                        m_stryLittle = (Storyboard)TryFindResource("StoryHiddenImport");
                        m_stryLittle.RepeatBehavior = new RepeatBehavior(1.0d);
                        m_stryLittle.Name = "StoryPanelHidden";
                        m_stryLittle.Completed += M_stryLittle_Completed;
                        m_stryLittle.Begin(this, true);

                        m_iState1Step = 0;
                        dispTimerWizardSlider.Stop();
                        m_Story.Stop(this);
                        break;
                    }
                case 7:
                    {
                        // Case 7 runs WizardChangeState, which resets the state to 0; the call
                        // after the switch then matches no case and does nothing, so the last
                        // press closes the wizard exactly once.
                        WizardChangeState();
                        break;
                    }
            }
            WizardChangeState();
        }

        /// <summary>
        /// Builds the wizard step for the current state and moves the state forward. Cases 2 to 5
        /// place the animated hand over one target control and restart the slider timer. Case 6
        /// asks whether the wizard should be hidden next time. Case 7 closes the wizard, saves that
        /// choice and restores the selections the wizard changed.
        /// </summary>
        private void WizardChangeState()
        {
            int iState = m_iWizardActualState;
            switch (iState)
            {
                case 1:
                    {
                        Grid_Wizard_SliderTouchHand.Visibility = Visibility.Hidden;
                        // The counter is increased before anything is shown, so the next
                        // PressButtonWizard call cleans up the step built here.
                        m_iWizardActualState++;
                        BtnWizard.Content = "Next";

                        Grid_Wizard_ChangeParameterTouchHand.Visibility = Visibility.Visible;

                        // The slider timer gets a 4-second interval and is restarted on every
                        // step, so each step starts a full period.
                        dispTimerWizardSlider.Interval = new System.TimeSpan(0, 0, 0, 4, 0);
                        dispTimerWizardSlider.Start();

                        TxtNote.Text = "You can touch the label parameter to change the format.";

                        Grid_Wizard_Note.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        Grid_Wizard_Note.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        Grid_Wizard_Note.Margin = new Thickness(0.0d, 0.0d, 0.0d, 0.0d);

                        m_Story = (Storyboard)TryFindResource("StoryMoveChangeParameterTouchHand");
                        m_Story.RepeatBehavior = new RepeatBehavior(1.0d);
                        m_Story.Begin(this, true);
                        break;
                    }
                case 2:
                    {
                        m_iWizardActualState++;
                        BtnWizard.Content = "Next";

                        double dWidth = GridPrimary.ActualWidth;
                        double dHeight = GridPrimary.ActualHeight;

                        // The hand is treated as a square whose side is the main grid height
                        // divided by this factor; half of that side is subtracted so the hand's
                        // center lands on the target.
                        int iFactor = 7;

                        //Calcul coordinate absolute del window in the monitor
                        Point ptSource = this.PointToScreen(new Point(0, 0));

                        // Offsetting the point by the window's screen origin before PointToScreen
                        // gives the label's top-left corner relative to the window, when the
                        // transform is a plain translation.
                        Point ptObject = Pstandard.L_01.PointToScreen(new Point(-ptSource.X, -ptSource.Y));

                        // Worked example: grid height 700 gives a side of 100 and a half of 50; a
                        // label at (200, 300) sized 80x40 gives left 200+40-50 = 190 and top
                        // 300+20-50 = 270.
                        Grid_Wizard_ChangeParameterTouchHand.Margin = new Thickness((ptObject.X + (Pstandard.L_01.ActualWidth / 2.0d)) - ((dHeight / iFactor) / 2.0d),
                                                                                    (ptObject.Y + (Pstandard.L_01.ActualHeight / 2.0d)) - ((dHeight / iFactor) / 2.0d),
                                                                                    0, 0);
                        // The hand starts transparent and visible, which leaves the fade-in to the
                        // StoryMoveChangeParameterTouchHand storyboard started below.
                        Grid_Wizard_ChangeParameterTouchHand.Opacity = 0.0d;
                        Grid_Wizard_ChangeParameterTouchHand.Visibility = Visibility.Visible;

                        dispTimerWizardSlider.Interval = new System.TimeSpan(0, 0, 0, 4, 0);
                        dispTimerWizardSlider.Start();

                        TxtNote.Text = "You can touch the label parameter to change the format.";

                        Grid_Wizard_Note.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        Grid_Wizard_Note.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        // The note is pushed in from the left by one eighth of the grid width, so
                        // it stays clear of the target near the other side.
                        Grid_Wizard_Note.Margin = new Thickness((dWidth / 4.0d) / 2.0d, 0.0d, 0.0d, 0.0d);

                        m_Story = (Storyboard)TryFindResource("StoryMoveChangeParameterTouchHand");
                        m_Story.RepeatBehavior = new RepeatBehavior(1.0d);
                        m_Story.Begin(this, true);
                        break;
                    }
                case 3:
                    {
                        m_iWizardActualState++;
                        BtnWizard.Content = "Next";

                        double dWidth = GridPrimary.ActualWidth;
                        double dHeight = GridPrimary.ActualHeight;

                        int iFactor = 7;

                        //Calcul coordinate absolute del window in the monitor
                        Point ptSource = this.PointToScreen(new Point(0, 0));

                        Point ptObject = CmdB.btnFile.PointToScreen(new Point(-ptSource.X, -ptSource.Y));

                        // The bottom margin is the negative of the top margin (top 270 gives
                        // bottom -270), so the two cancel when the hand is laid out against the
                        // grid's bottom edge.
                        Grid_Wizard_ChangeParameterTouchHand.Margin = new Thickness((ptObject.X + (CmdB.btnFile.ActualWidth / 2.0d)) - ((dHeight / iFactor) / 2.0d),
                                                                                    (ptObject.Y + (CmdB.btnFile.ActualHeight / 2.0d)) - ((dHeight / iFactor) / 2.0d),
                                                                                    0, -(ptObject.Y) - (CmdB.btnFile.ActualHeight / 2.0d) + ((dHeight / iFactor) / 2.0d));
                        Grid_Wizard_ChangeParameterTouchHand.Opacity = 0.0d;
                        Grid_Wizard_ChangeParameterTouchHand.Visibility = Visibility.Visible;

                        dispTimerWizardSlider.Interval = new System.TimeSpan(0, 0, 0, 4, 0);
                        dispTimerWizardSlider.Start();

                        TxtNote.Text = "You can import a waveform from file and assign it to the arbitrary shape.";

                        Grid_Wizard_Note.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        Grid_Wizard_Note.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        Grid_Wizard_Note.Margin = new Thickness((dWidth / 4.0d) / 2.0d, 0.0d, 0.0d, 0.0d);

                        m_Story = (Storyboard)TryFindResource("StoryMoveChangeParameterTouchHand");
                        m_Story.RepeatBehavior = new RepeatBehavior(1.0d);
                        m_Story.Begin(this, true);
                        break;
                    }
                case 4:
                    {
                        m_iWizardActualState++;
                        BtnWizard.Content = "Next";

                        double dWidth = GridPrimary.ActualWidth;
                        double dHeight = GridPrimary.ActualHeight;

                        int iFactor = 7;
                        // The waveform list is scrolled to its top and the returned index names
                        // its first element; -1 means there is none.
                        int iIndex = ImportPanel.SetScrollListWaveformToTop();
                        //Calcul coordinate absolute del window in the monitor
                        Point ptSource = this.PointToScreen(new Point(0, 0));
                        // If there is no index or no element, the hand and the note keep the
                        // previous step's layout, but the state has still advanced and the
                        // storyboard below still runs.
                        if (iIndex != -1)
                        {
                            FrameworkElement Itm = ImportPanel.GetListElement(iIndex, 0);

                            if (Itm != null)
                            {
                                Point ptObject = Itm.PointToScreen(new Point(-ptSource.X, -ptSource.Y));

                                // The list element's height is used for both the horizontal and
                                // the vertical offset.
                                Grid_Wizard_ChangeParameterTouchHand.Margin = new Thickness((ptObject.X + Itm.ActualHeight / 2.0d) - ((dHeight / iFactor) / 2.0d),
                                                                                            (ptObject.Y + Itm.ActualHeight / 2.0d) - ((dHeight / iFactor) / 2.0d),
                                                                                            0, 0);
                                Grid_Wizard_ChangeParameterTouchHand.Opacity = 0.0d;
                                Grid_Wizard_ChangeParameterTouchHand.Visibility = Visibility.Visible;

                                dispTimerWizardSlider.Interval = new System.TimeSpan(0, 0, 0, 4, 0);
                                dispTimerWizardSlider.Start();

                                TxtNote.Text = "Select the waveform from the list, from the slider graph or from the file system pressing the button Browse";

                                Grid_Wizard_Note.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                Grid_Wizard_Note.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                Grid_Wizard_Note.Margin = new Thickness((dWidth / 4.0d) / 2.0d, 0.0d, 0.0d, 0.0d);
                            }
                        }

                        m_Story = (Storyboard)TryFindResource("StoryMoveChangeParameterTouchHand");
                        m_Story.RepeatBehavior = new RepeatBehavior(1.0d);
                        m_Story.Begin(this, true);
                        break;
                    }
                case 5:
                    {
                        m_iWizardActualState++;
                        // The button reads End because the next press moves to the closing
                        // question.
                        BtnWizard.Content = "End";

                        double dWidth = GridPrimary.ActualWidth;
                        double dHeight = GridPrimary.ActualHeight;

                        int iFactor = 7;

                        IconButton Btn = ImportPanel.GetBtnArbCarr();

                        //Calcul coordinate absolute del window in the monitor
                        Point ptSource = this.PointToScreen(new Point(0, 0));

                        Point ptObject = Btn.PointToScreen(new Point(-ptSource.X, -ptSource.Y));

                        Grid_Wizard_ChangeParameterTouchHand.Margin = new Thickness((ptObject.X + (Btn.ActualWidth / 2.0d)) - ((dHeight / iFactor) / 2.0d),
                                                                                    (ptObject.Y + (Btn.ActualHeight / 2.0d)) - ((dHeight / iFactor) / 2.0d),
                                                                                    0, -(ptObject.Y) - (Btn.ActualHeight / 2.0d) + ((dHeight / iFactor) / 2.0d));
                        Grid_Wizard_ChangeParameterTouchHand.Opacity = 0.0d;
                        Grid_Wizard_ChangeParameterTouchHand.Visibility = Visibility.Visible;

                        // This step gets 8 seconds instead of 4, which is the interval for its
                        // longer note.
                        dispTimerWizardSlider.Interval = new System.TimeSpan(0, 0, 0, 8, 0);
                        dispTimerWizardSlider.Start();

                        TxtNote.Text = "Eventually you have to assign the selected arbitrary waveform to the Carrier, to the Modulation or to the Sweep profile.";

                        Grid_Wizard_Note.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        Grid_Wizard_Note.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        Grid_Wizard_Note.Margin = new Thickness((dWidth / 4.0d) / 2.0d, 0.0d, 0.0d, 0.0d);

                        m_Story = (Storyboard)TryFindResource("StoryMoveChangeParameterTouchHand");
                        m_Story.RepeatBehavior = new RepeatBehavior(1.0d);
                        m_Story.Begin(this, true);
                        break;
                    }
                case 6:
                    {
                        m_iWizardActualState++;
                        BtnWizard.Content = "OK";

                        TxtNote.Text = "Do you want to hide the Wizard at the next start?";

                        Grid_Wizard_Note.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        Grid_Wizard_Note.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        Grid_Wizard_Note.Margin = new Thickness(0.0d, 0.0d, 0.0d, 0.0d);

                        // The check box shows the opposite of m_bWizardStart: it is ticked when
                        // the wizard is not set to start.
                        if (m_bWizardStart)
                        {
                            CBNote.IsChecked = false;
                        }
                        else if (!m_bWizardStart)
                        {
                            CBNote.IsChecked = true;
                        }
                        CBNote.Visibility = Visibility.Visible;

                        m_Story = (Storyboard)TryFindResource("StoryNoteSaveParameterWizard");
                        m_Story.RepeatBehavior = new RepeatBehavior(1.0d);
                        m_Story.Begin(this, true);
                        break;
                    }
                case 7:
                    {
                        // Hides every wizard element and restores the note's default alignment and
                        // opacity, so a later run starts from a clean layout.
                        Grid_Wizard_ChangeParameterTouchHand.Visibility = Visibility.Hidden;

                        Grid_Wizard_Note.Visibility = Visibility.Hidden;
                        Grid_Wizard_Note.Opacity = 0.0d;
                        Grid_Wizard_Note.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        Grid_Wizard_Note.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        Grid_Wizard_Note.Margin = new Thickness(0.0d, 0.0d, 0.0d, 0.0d);

                        CBNote.Visibility = Visibility.Hidden;

                        // State 0 matches no case in either switch, so wizard presses do nothing
                        // until the state is set again.
                        m_iWizardActualState = 0;

                        DisableInteractive.Visibility = Visibility.Collapsed;
                        Grid_Wizard_Primary.Visibility = Visibility.Collapsed;

                        // The preference is written only when WizardFile.txt already exists under
                        // the instrument's data folder; the StreamWriter overwrites the file with
                        // one line.
                        if (File.Exists(UtilsShare.m_strPathData + m_strInstrument + "\\WizardFile.txt") == true)
                        {
                            using (var FStreamOut = new StreamWriter(UtilsShare.m_strPathData + m_strInstrument + "\\WizardFile.txt"))
                            {
                                // bool.ToString writes True or False on this single line.
                                FStreamOut.WriteLine(m_bWizardStart);
                            }
                        }

                        m_bWizardBegan = false;
                        m_Story.Stop(this);

                        // The run-mode cell in use when the wizard began is put back only if the
                        // current selection differs from it in row or column.
                        if (m_iWizard_SBRunMode_RowPreviousSelected != Pstandard.SBRunMode.GetRowCellSelected ||
                            m_iWizard_SBRunMode_ColumnPreviousSelected != Pstandard.SBRunMode.GetColumnCellSelected)
                        {
                            Pstandard.SBRunMode.SetPrimaryImageByCode(m_iWizard_SBRunMode_RowPreviousSelected, m_iWizard_SBRunMode_ColumnPreviousSelected);


                            // The generation mode is always read from channel 0, whatever channel
                            // is currently displayed.
                            MelleVex.GENERATION_MODE_E eMode = objFGDevice.ListFGChannel[0].GenerationMode;

                            // The selection code is the row followed by the column, so row 1 and
                            // column 2 give "12".
                            SetPanelSelectionButtons("CarrierPanel", "RunMode", m_iWizard_SBRunMode_RowPreviousSelected.ToString() + m_iWizard_SBRunMode_ColumnPreviousSelected.ToString());
                            SetTemporaryVisualForWizard(eMode);
                        }

                        if (m_iWizard_SBStandardWaveform_RowPreviousSelected != Pstandard.SBStandardWaveform.GetRowCellSelected ||
                            m_iWizard_SBStandardWaveform_ColumnPreviousSelected != Pstandard.SBStandardWaveform.GetColumnCellSelected)
                        {
                            Pstandard.SBStandardWaveform.SetPrimaryImageByCode(m_iWizard_SBStandardWaveform_RowPreviousSelected, m_iWizard_SBStandardWaveform_ColumnPreviousSelected);


                            MelleVex.GENERATION_MODE_E eMode = objFGDevice.ListFGChannel[0].GenerationMode;

                            SetPanelSelectionButtons("CarrierPanel", "CarrierWaveform", m_iWizard_SBStandardWaveform_RowPreviousSelected.ToString() + m_iWizard_SBStandardWaveform_ColumnPreviousSelected.ToString());
                            SetTemporaryVisualForWizard(eMode);
                        }
                        // The panels are built again for the channel's own modulation, which the
                        // restored run mode replaced with AM; the redraw also shows the burst cycles
                        // label that btnWizard hid.
                        SetControlPanels(true, false);

                        break;
                    }
            }
        }

        /// <summary>
        /// Toggles generation on the device. m_bIsRunning flips only when the device call returns
        /// RETURN_OK; on failure an error box is shown and the flag keeps its old value.
        /// </summary>
        private void m_bttnStart_Click(object sender, RoutedEventArgs e)
        {
            if (m_fInitialized)
            {
                // Start or stop the generation of the device
                if (m_bIsRunning)
                {
                    // When generation is running the press stops it; otherwise the else branch
                    // below starts it.
                    if (MelleVex.RETURN_CODE_E.RETURN_OK != clsHWInterface.FunctionGeneratorStop())
                    {
                        msgBoxWPF = new MessageBoxWnd();

                        SetParameterMsgBox();

                        // Set the type of the message
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "FunctionGeneratorRun fail!" + clsUtility.GetErrorDescription(), MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.OK);
                        if (msgBoxWPF.ShowDialog() == true)
                        {

                        }
                    }
                    else
                    {
                        m_bIsRunning = false;
                        // The main panel's controls are enabled or disabled to match the new
                        // running state.
                        Pstandard.EnableDisableControls(m_bIsRunning);
                    }
                }
                else
                {
                    if (RETURN_CODE_E.RETURN_OK != clsHWInterface.FunctionGeneratorRun())
                    {
                        msgBoxWPF = new MessageBoxWnd();

                        SetParameterMsgBox();

                        // Set the type of the message
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "FunctionGeneratorRun fail!" + clsUtility.GetErrorDescription(), MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.OK);
                        if (msgBoxWPF.ShowDialog() == true)
                        {

                        }
                    }
                    else
                    {
                        m_bIsRunning = true;
                        Pstandard.EnableDisableControls(m_bIsRunning);
                    }
                }

                // Each channel's settings panel is updated from m_bIsRunning after either branch,
                // including a failed call, so the panels follow the flag and not the request.
                for (int usT = 0; usT < m_ui16NumbChannels; usT++)
                {
                    SettingsPanel.m_aCHSettings[usT].DisableControls(m_bIsRunning);
                }


                // The run button is refreshed last, after m_bIsRunning has its final value.
                SetButtonRun();
            }
        }

        /// <summary>
        /// Event click on the ‘CopyChannel’ button
        /// Copy the actual settings to the other channels of the device
        /// </summary>
        private void m_bttnCopyChannels_Click(object sender, RoutedEventArgs e)
        {
            // Copies the displayed channel's settings to every other channel after the user
            // confirms.
            msgBoxWPF = new MessageBoxWnd();

            SetParameterMsgBox();

            // Set the type of the message
            msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.INFO, "Are you sure to copy parameters of this channel to others channels?", MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
            if (msgBoxWPF.ShowDialog() == true)
            {
                // The copy needs both a true dialog result and OkButtonPressed; Cancel or closing
                // the box copies nothing.
                if (msgBoxWPF.OkButtonPressed)
                {
                    int iS = (int)m_eChannel;

                    // Every channel except the source is a target: with 4 channels and source 1
                    // the copies go to 0, 2 and 3.
                    for (int usI = 0; usI < m_ui16NumbChannels; usI++)
                    {
                        if (usI != iS)
                        {
                            objFGDevice.CopyChannel(iS, usI);
                        }
                    }

                    // The channels are reloaded after all copies are done, so the interface shows
                    // the copied values.
                    LoadChannels(false);

                    ChangeLabelParameterStyle(iS);
                    // ChannelSettings is pointed back at the settings entry of the displayed
                    // channel after the reload.
                    ChannelSettings = SettingsPanel.m_aCHSettings[(int)m_eChannel];
                }
            }
        }

        /// <summary>
        /// Gives both parameter labels the style and tab brush of the given channel (0 to 3); any
        /// other value leaves styles and brush as they are.
        /// </summary>
        private void ChangeLabelParameterStyle(int iSourceChannel)
        {
            // The tab labels follow the generation mode of m_eChannel, not of iSourceChannel.
            UpdateLabelTab(objFGDevice.ListFGChannel[(int)m_eChannel].GenerationMode);

            //Change StyleTab Color
            if (iSourceChannel == 0)
            {
                LCarrierParameter.Style = (Style)FindResource("Channel_1_Label");
                LModulationParameter.Style = (Style)FindResource("Channel_1_Label");

                BorderLCarrier.BorderBrush = (LinearGradientBrush)FindResource("TabColorChannel1");
            }
            else if (iSourceChannel == 1)
            {
                LCarrierParameter.Style = (Style)FindResource("Channel_2_Label");
                LModulationParameter.Style = (Style)FindResource("Channel_2_Label");

                BorderLCarrier.BorderBrush = (LinearGradientBrush)FindResource("TabColorChannel2");
            }
            else if (iSourceChannel == 2)
            {
                LCarrierParameter.Style = (Style)FindResource("Channel_3_Label");
                LModulationParameter.Style = (Style)FindResource("Channel_3_Label");

                BorderLCarrier.BorderBrush = (LinearGradientBrush)FindResource("TabColorChannel3");
            }
            else if (iSourceChannel == 3)
            {
                LCarrierParameter.Style = (Style)FindResource("Channel_4_Label");
                LModulationParameter.Style = (Style)FindResource("Channel_4_Label");

                BorderLCarrier.BorderBrush = (LinearGradientBrush)FindResource("TabColorChannel4");
            }

            // Both labels are set fully opaque first; ChangeLabelParameterSelected then dims the
            // one that is not selected.
            LCarrierParameter.Opacity = 1.0d;
            LModulationParameter.Opacity = 1.0d;
            ChangeLabelParameterSelected(SlideParameter.ObjectIndex);
        }

        /// <summary>
        /// Dims the label that is not selected: 0 selects carrier and 1 modulation; any other value
        /// changes nothing.
        /// </summary>
        private void ChangeLabelParameterSelected(int iSourceParameter)
        {
            //Change StyleTab Color
            if (iSourceParameter == 0) //Carrier
            {
                // The style name comes from m_eChannel plus one, so channel value 2 gives
                // Channel_3_Label.
                LCarrierParameter.Style = (Style)FindResource("Channel_" + ((int)(m_eChannel + 1)).ToString() + "_Label");
                LModulationParameter.Style = (Style)FindResource("Channel_" + ((int)(m_eChannel + 1)).ToString() + "_Label");

                LCarrierParameter.Opacity = 1.0d;
                LModulationParameter.Opacity = 0.5d;
            }
            else if (iSourceParameter == 1) //Mod
            {
                LCarrierParameter.Style = (Style)FindResource("Channel_" + ((int)(m_eChannel + 1)).ToString() + "_Label");
                LModulationParameter.Style = (Style)FindResource("Channel_" + ((int)(m_eChannel + 1)).ToString() + "_Label");

                LCarrierParameter.Opacity = 0.5d;
                LModulationParameter.Opacity = 1.0d;
            }
        }

        #region Touch event

        /// <summary>
        /// Mouse release on the modulation label; with touch mode off, input while a stylus is over
        /// the window is swallowed, so touch does not also act through the mouse path.
        /// </summary>
        private void LModulationParameter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // To Handle MouseEvent and TouchEvent
            if (this.IsStylusOver && !m_bTouchOn)
            {
                e.Handled = true;
                return;
            }

            // Index 1 selects the modulation parameter in SlideParameter.
            ChangeLabelParameter(1);
        }

        /// <summary>
        /// In touch mode the stylus release selects the modulation parameter; the event is marked
        /// handled in both modes.
        /// </summary>
        private void LModulationParameter_StylusUp(object sender, StylusEventArgs e)
        {
            if (m_bTouchOn)
            {
                ChangeLabelParameter(1);
            }

            // To Handle MouseEvent and TouchEvent
            e.Handled = true;
        }

        private void LCarrierParameter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // To Handle MouseEvent and TouchEvent
            if (this.IsStylusOver && !m_bTouchOn)
            {
                e.Handled = true;
                return;
            }

            // Index 0 selects the carrier parameter.
            ChangeLabelParameter(0);
        }

        private void LCarrierParameter_StylusUp(object sender, StylusEventArgs e)
        {
            if (m_bTouchOn)
            {
                ChangeLabelParameter(0);
            }

            // To Handle MouseEvent and TouchEvent
            e.Handled = true;
        }

        /// <summary>
        /// Selects a parameter slide and restyles the labels only when the index changes, so
        /// pressing the already selected label does nothing.
        /// </summary>
        private void ChangeLabelParameter(int iObj)
        {
            if (SlideParameter.ObjectIndex != iObj)
            {
                SlideParameter.ObjectIndex = iObj;
                ChangeLabelParameterSelected(SlideParameter.ObjectIndex);
            }
        }

        #endregion


        /// <summary>
        /// Pressing the trigger button sends a trigger event to each channel in turn; the matching
        /// release handler clears them.
        /// </summary>
        private void m_bttnTrigger_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Used in the case of mouse Event and touch Event are active.
            if (this.IsStylusOver && !m_bTouchOn)
            {
                e.Handled = true;
                return;
            }

            if (m_fInitialized && objFGDevice != null)
            {
                // A failure on one channel shows an error box, and the loop then goes on with the
                // next channel.
                for (int usI = 0; usI < m_ui16NumbChannels; usI++)
                {
                    // Send to the device the trigger.
                    if (MelleVex.RETURN_CODE_E.RETURN_NOT_OK == clsHWInterface.SetTriggerEvent((CHANNEL_E)usI))
                    {
                        msgBoxWPF = new MessageBoxWnd();

                        SetParameterMsgBox();

                        // Set the type of the message
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetTriggerEvent failed!", MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.OK);
                        if (msgBoxWPF.ShowDialog() == true)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releasing the trigger button clears the trigger event on each channel; nothing is sent
        /// when the device is not initialized or objFGDevice is null.
        /// </summary>
        private void m_bttnTrigger_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Used in the case of mouse Event and touch Event are active.
            if (this.IsStylusOver && !m_bTouchOn)
            {
                e.Handled = true;
                return;
            }

            if (m_fInitialized && objFGDevice != null)
            {
                for (int usI = 0; usI < m_ui16NumbChannels; usI++)
                {
                    // Clear the trigger on the device.
                    if (MelleVex.RETURN_CODE_E.RETURN_NOT_OK == clsHWInterface.ClearTriggerEvent((CHANNEL_E)usI))
                    {
                        msgBoxWPF = new MessageBoxWnd();

                        SetParameterMsgBox();

                        // Set the type of the message
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetTriggerEvent failed!", MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.OK);
                        if (msgBoxWPF.ShowDialog() == true)
                        {
                        }
                    }
                }
            }
        }

        private void ScrollLegend_ScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            // The legend's horizontal offset is passed on to SlideGraph so the graph scrolls with
            // the legend.
            SlideGraph.Scrolling(e.HorizontalOffset, true);
        }

        /// <summary>
        /// In touch mode a stylus release lets go of the graph unless an element is selected; with
        /// touch mode off the event is only marked handled.
        /// </summary>
        private void ScrollLegend_PreviewStylusUp(object sender, StylusEventArgs e)
        {
            if (m_bTouchOn)
            {
                if (m_bSBElementSelected == false)
                {
                    SlideGraph.Release(e);
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Leaving the legend with the stylus lets go of the graph in the same way, then resets
        /// panning.
        /// </summary>
        private void ScrollLegend_StylusLeave(object sender, StylusEventArgs e)
        {
            if (m_bTouchOn)
            {
                if (m_bSBElementSelected == false)
                {
                    SlideGraph.Release(e);
                }
                // Switching panning to None and back to HorizontalOnly reapplies horizontal
                // panning to the legend's scroll viewer.
                ScrollLegend.PanningMode = PanningMode.None;
                ScrollLegend.PanningMode = PanningMode.HorizontalOnly;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// On a display change the objects are resized and, if a device exists, the graph is
        /// redrawn for the new size.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            ResizeObject();

            if (objFGDevice != null)
            {
                LoadGraph(false);
            }

            // The resize flag is set true and turned off only in the branch below, which also
            // collapses the resize advice.
            m_bHideMessageResize = true;
            double dSW = System.Windows.SystemParameters.PrimaryScreenHeight;
            double dSH = System.Windows.SystemParameters.PrimaryScreenWidth;
            // dSW holds the screen height and dSH the width, so this branch runs only when the
            // screen is wider than tall.
            if (dSW < dSH)
            {
                m_bHideMessageResize = false;
                AdviseResizeApplication.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Handles a button event from the import panel: Browse opens the file explorer, and the
        /// Carrier, Modulation and Sweep buttons parse the chosen file into that arbitrary
        /// waveform.
        /// </summary>
        private void Info_ImportPanel(object sender, RoutedEventArgs e)
        {
            MelleVex.RETURN_CODE_E eErr = MelleVex.RETURN_CODE_E.RETURN_NOT_OK;
            string strError = "";
            if (e is CommonFunctions.UserControlCustomEventArgs)
            {
                CommonFunctions.UserControlCustomEventArgs EventArg = e as CommonFunctions.UserControlCustomEventArgs;

                // VectorName[0] is the pressed button's content, compared with the panel's button
                // texts below; VectorName[1] is what is passed to ArbitraryFileParse.
                string VectorName_1 = EventArg.VectorName[0];
                string VectorName_2 = EventArg.VectorName[1];

                bool fError = false;
                if (VectorName_1 == ImportPanel.SetGetContentBrowseButton)
                {
                    // The explorer is shown and animated only while it is hidden, so a second
                    // Browse press does not restart the animation.
                    if (ExplorerF.Visibility == Visibility.Hidden)
                    {
                        ExplorerF.Visibility = Visibility.Visible;
                        m_Story = (Storyboard)TryFindResource("StoryVisibleExplorerF");
                        m_Story.RepeatBehavior = new RepeatBehavior(1.0d);
                        m_Story.Begin(this, true);
                    }
                }
                else if (VectorName_1 == ImportPanel.SetGetContentCarrierButton)
                {
                    // strError holds the target's name for the success message, and fError marks
                    // that a file was parsed.
                    eErr = ArbitraryFileParse(VectorName_2, FILE_TYPE_E.ARB_CARRIER);
                    strError = "Carrier ";
                    fError = true;
                }
                else if (VectorName_1 == ImportPanel.SetGetContentModulButton)
                {
                    eErr = ArbitraryFileParse(VectorName_2, FILE_TYPE_E.ARB_MODULATION);
                    strError = "Modulation ";
                    fError = true;
                }
                else if (VectorName_1 == ImportPanel.SetGetContentSweepButton)
                {
                    eErr = ArbitraryFileParse(VectorName_2, FILE_TYPE_E.ARB_SWEEP);
                    strError = "Sweep ";
                    fError = true;
                }

                // After any of the three parses the import panel slides away, whether the parse
                // succeeded or failed.
                if (fError)
                {
                    // The hide animation gets the panel's current height through MarginBottomNeg,
                    // as in wizard step 6.
                    this.Resources["MarginBottomNeg"] = -(ImportPanel.ActualHeight);
                    m_Story = (Storyboard)TryFindResource("StoryHiddenImport");
                    m_Story.RepeatBehavior = new RepeatBehavior(1.0d);
                    m_Story.Begin(this, true);

                    // Only a RETURN_OK result shows the confirmation; any other result shows no
                    // message here.
                    if (eErr == MelleVex.RETURN_CODE_E.RETURN_OK)
                    {
                        msgBoxWPF = new MessageBoxWnd();

                        SetParameterMsgBox();
                        string strMsg = "The arbitrary file has been correctly imported into the " + strError + "Arbitrary Waveform. \n";

                        // Set the type of the message
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.INFO, strMsg, MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.OK);
                        if (msgBoxWPF.ShowDialog() == true)
                        {
                        }

                        // The graph is redrawn after the box is closed, so it shows the newly
                        // imported waveform.
                        LoadGraph(false);
                    }
                }
            }
        }
    }
}
