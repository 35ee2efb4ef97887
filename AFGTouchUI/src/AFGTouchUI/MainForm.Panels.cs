/*
 * Turns selections on the main window's panels into generator state and screen changes, and runs
 * the follow-up work when each slide animation ends. SetPanelSelectionButtons looks up the pressed
 * button's key in a dictionary and writes the shape, generation mode, modulation, sweep or burst
 * fields. It also resizes the graph and parameter sliders, or opens the file explorer when an
 * arbitrary choice has no file yet. Most animations are started through the shared m_Story field,
 * so each Completed handler stops whichever storyboard was last stored there. The handlers then
 * switch panel visibility and enable or disable the command bar, the settings panel and the
 * sliders. Further handlers place the marker and trigger popups under their buttons, switch the
 * units of parameter labels, and redo the layout and graphs when the window is resized.
 */
using MelleVex;
using CommonFunctions;
using CustomControlLibrary;
using FPMap;
using GraphLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
namespace AFGTouchUI
{
    /// <summary>
    /// Logica di interazione per MainForm.xaml
    /// </summary>
    public partial class MainForm : Window
    {       

        #region Method
        #region SetSelected
        /// <summary>
        /// Branches first on the panel name and then on the button name. dictKey is looked up in
        /// the dictionary for that choice, and a key it does not hold throws KeyNotFoundException.
        /// The command bar is disabled and m_dispTimerCmdB is started on every call, before any
        /// branch runs. m_flagOpenFile is cleared here and set to true again only on a path that
        /// opens the file explorer.
        /// </summary>
        public void SetPanelSelectionButtons(string strPanelName, string strButtonName, string dictKey)
        {
            // The bar is dimmed to 0.5 opacity only when the call that sets its IsEnabled to false
            // returns true.
            if (CommonFunctions.UtilsVisualTree.SetValueByNameControl(this, typeof(CommandBar), "IsEnabled", "Name", false, CmdB.Name))
                CmdB.Opacity = 0.5;
            m_dispTimerCmdB.Start();
            m_flagOpenFile = false;

            if (strPanelName == "CarrierPanel")
            {//all Carrier panel 
                if (strButtonName == "CarrierWaveform")
                {//Carrier Panel::SBStandardWaveform
                    WAVEFORM_SHAPE_E eShape = this.dictWaveformShape[dictKey];
                    this.m_eShape = eShape;
                    // The grid height is split into fifths: two for the graph slider, two for the
                    // parameter slider and one for the command bar. For example, 500 px gives 200,
                    // 200 and 100.
                    double dOldDialogHeight = GridPrimary.ActualHeight;

                    double dDialogSlideH = dOldDialogHeight / 5 * 2;
                    double dDialogParameterH = dOldDialogHeight / 5 * 2;
                    double dButtonCmdB = dOldDialogHeight / 5 * 1;
                    //if shape selected is ARB load file ARB
                    if (this.m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE || this.m_eModulationType == MODULATION_TYPE_E.MODULATION_PWM)
                    {
                        // This test reads m_eModulationType before it is reset. A pulse or PWM
                        // choice made during modulation or sweep forces continuous mode, relabels
                        // the tab and resets the modulation waveform selector.
                        if (this.m_eGenerationMode == GENERATION_MODE_E.MODULATION || this.m_eGenerationMode == GENERATION_MODE_E.SWEEP)
                        {
                            this.m_eGenerationMode = GENERATION_MODE_E.CONTINUOUS;
                            Pstandard.RunMode = this.m_eGenerationMode;
                            UpdateLabelTab(this.m_eGenerationMode);

                            Pmodulation.SBStandardWaveform.SetPrimaryImageByCode(0, 0);
                            this.m_eModulationType = MODULATION_TYPE_E.MODULATION_NONE;
                        }
                        // The pulse layout gives the parameter slider more room. With 500 px the
                        // split is 150 for the graph, 250 for the parameters and 100 for the
                        // command bar.
                        dDialogSlideH = dOldDialogHeight / 5 * 1.5;
                        dDialogParameterH = dOldDialogHeight / 5 * 2.5;
                        dButtonCmdB = dOldDialogHeight / 5 * 1;
                    }
                    else if (this.m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY && this.m_strFileArbitraryShape == "")
                    {
                        // The explorer is opened only when no arbitrary carrier file name is
                        // stored yet. eArbFileType tells the file handling that the chosen file is
                        // the carrier shape. RepeatBehavior(1.0) plays the storyboard once, and
                        // Begin with true makes it controllable, so the later Stop(this) in
                        // StoryOpenExplorerF_Completed can act on it.
                        this.m_flagOpenFile = true;
                        this.eArbFileType = FILE_TYPE_E.ARB_CARRIER;
                        this.ExplorerF.Visibility = Visibility.Visible;
                        this.m_Story = (Storyboard)TryFindResource("StoryVisibleExplorerF");
                        this.m_Story.RepeatBehavior = new RepeatBehavior(1.0);
                        this.m_Story.Begin(this, true);
                    }
                    //if i have more than one channel and one is pulse decrease height
                    int i = 0;
                    // Counts the channels whose stored carrier shape is pulse, across
                    // m_ui16NumbChannels channels. iChannelPulse keeps the index of the last one
                    // found.
                    int iChannelsPulsePresence = 0;
                    int iChannelPulse = 0;

                    for (i = 0; i < this.m_ui16NumbChannels; i++)
                    {
                        if (this.objFGDevice.ListFGChannel[i].FGChannelCarrier.Shape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                        {
                            iChannelsPulsePresence++;
                            iChannelPulse = i;
                        }
                    }

                    if (this.m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE || (this.m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY && this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.Shape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE))
                    {
                        // The pulse layout is applied, followed by an early return, only when no
                        // channel's stored carrier is pulse yet. Otherwise the sizes stay as they
                        // are.
                        if (iChannelsPulsePresence == 0)
                        {
                            SlideGraph.SetObjectsHeight = dDialogSlideH;
                            // The parameter slider loses the title row's height. The label width
                            // is a third of the grid width divided by 2.3, so 690 px gives 100 px.
                            SlideParameter.SetObjectsHeight = dDialogParameterH - TitleRow.ActualHeight;
                            LCarrierParameter.FontSize = m_dFontSizeLabelParameter / 1.5;
                            LCarrierParameter.Width = GridPrimary.ActualWidth / 3 / 2.3;
                            LModulationParameter.FontSize = m_dFontSizeLabelParameter / 1.5;
                            LModulationParameter.Width = GridPrimary.ActualWidth / 3 / 2.3;
                            CmdB.Height = dButtonCmdB;
                            return;
                        }
                    }
                    else
                    {
                        // The current channel is the only one stored as pulse and is now being
                        // given another shape, so the even 2/5, 2/5, 1/5 split is restored.
                        if (iChannelsPulsePresence == 1 && iChannelPulse == (int)this.m_eChannel)
                        {
                            SlideGraph.SetObjectsHeight = dOldDialogHeight / 5 * 2;
                            SlideParameter.SetObjectsHeight = dOldDialogHeight / 5 * 2 - TitleRow.ActualHeight;
                            LCarrierParameter.FontSize = m_dFontSizeLabelParameter / 1.5;
                            LCarrierParameter.Width = GridPrimary.ActualWidth / 3 / 2.3;
                            LModulationParameter.FontSize = m_dFontSizeLabelParameter / 1.5;
                            LModulationParameter.Width = GridPrimary.ActualWidth / 3 / 2.3;
                            CmdB.Height = dOldDialogHeight / 5 * 1;
                            return;
                        }
                    }
                }
                else if (strButtonName == "RunMode")
                {
                    // Maps the run mode key and keeps m_eModulationType in step with it. Any mode
                    // not tested below leaves m_eModulationType as it was.
                    GENERATION_MODE_E eGenerationMode = this.dictRunMode[dictKey];
                    this.m_eGenerationMode = eGenerationMode;
                    UpdateLabelTab(eGenerationMode);
                    if (eGenerationMode == GENERATION_MODE_E.CONTINUOUS)
                    {
                        this.m_eModulationType = MODULATION_TYPE_E.MODULATION_NONE;
                    }
                    else if (eGenerationMode == GENERATION_MODE_E.SWEEP)
                    {
                        // The selector is renamed to the same string that the ModulationPanel
                        // branch compares with strButtonName. Its later presses are therefore
                        // handled as sweep or burst choices.
                        Pmodulation.SBTypeSelector.Name = "SweepModeType";
                        this.m_eModulationType = MODULATION_TYPE_E.MODULATION_SWEEP;
                        Pmodulation.SweepMode = this.m_eSweepMode;
                    }
                    else if (eGenerationMode == GENERATION_MODE_E.BURST_TRIGGERED)
                    {
                        Pmodulation.SBTypeSelector.Name = "BurstModeType";
                        this.m_eModulationType = MODULATION_TYPE_E.MODULATION_BURST;
                        Pmodulation.BurstType = this.m_eBurstType;
                    }
                    else if (eGenerationMode == GENERATION_MODE_E.MODULATION)
                    {
                        // In modulation mode a pulse carrier gets PWM. Any other shape gets
                        // amplitude modulation, and the modulation waveform selector is reset.
                        if (this.m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                        {
                            this.m_eModulationType = MODULATION_TYPE_E.MODULATION_PWM;
                        }
                        else
                        {
                            this.m_eModulationType = MODULATION_TYPE_E.MODULATION_AMPLITUDE;
                            Pmodulation.SBStandardWaveform.SetPrimaryImageByCode(0, 0);
                        }
                    }
                }
            }
            else if (strPanelName == "ModulationPanel")
            {//all modulation panel 
                if (strButtonName == "ModulationType")
                {//run mode
                    // The same button is read through a different dictionary depending on the
                    // mode: modulation types in modulation mode, sweep modes in sweep mode. In any
                    // other mode the press changes nothing.
                    if (this.m_eGenerationMode == GENERATION_MODE_E.MODULATION)
                    {
                        MODULATION_TYPE_E eModulationType = this.dictModulationType[dictKey];
                        this.m_eModulationType = eModulationType;
                    }
                    else if (this.m_eGenerationMode == GENERATION_MODE_E.SWEEP)
                    {
                        this.m_eSweepMode = this.dictSweepMode[dictKey];
                        this.m_eModulationType = MODULATION_TYPE_E.MODULATION_SWEEP;
                    }
                }
                else if (strButtonName == "ModulationShape")
                {//modulation
                    MODULATION_WAVEFORM_SHAPE_E eModulationShape = this.dictModulationWaveformShape[dictKey];
                    this.m_eModulationShape = eModulationShape;

                    // An arbitrary modulation shape with no file name stored opens the explorer
                    // for a modulation file. The method then returns.
                    if (this.m_eModulationShape == MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_ARBITRARY && this.m_strFileArbitraryModulation == "")
                    {
                        this.m_flagOpenFile = true;
                        this.eArbFileType = FILE_TYPE_E.ARB_MODULATION;
                        this.ExplorerF.Visibility = Visibility.Visible;
                        this.m_Story = (Storyboard)TryFindResource("StoryVisibleExplorerF");
                        this.m_Story.RepeatBehavior = new RepeatBehavior(1.0);
                        this.m_Story.Begin(this, true);
                        return;
                    }
                }
                else if (strButtonName == "BurstModeType")
                {
                    // The burst type is written to the current channel's modulation settings
                    // before the generation mode is derived from it.
                    this.m_eBurstType = this.dictBurstType[dictKey];
                    this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelModulation.BurstType = this.m_eBurstType;
                    this.SetGenerationModeFromBurstType();
                    Pmodulation.BurstType = this.m_eBurstType;
                }
                else if (strButtonName == "SweepModeType")
                {
                    this.m_eSweepMode = this.dictSweepMode[dictKey];
                    // A user-defined sweep with no profile file opens the explorer.
                    // Pmodulation.SweepMode is updated either way.
                    if (this.m_eSweepMode == SWEEP_MODE_E.SWEEP_USER_DEFINED && this.m_strFileArbitrarySweepProfile == "")
                    {
                        this.m_flagOpenFile = true;
                        this.eArbFileType = FILE_TYPE_E.ARB_SWEEP;
                        this.ExplorerF.Visibility = Visibility.Visible;
                        this.m_Story = (Storyboard)TryFindResource("StoryVisibleExplorerF");
                        this.m_Story.RepeatBehavior = new RepeatBehavior(1.0);
                        this.m_Story.Begin(this, true);
                    }
                    Pmodulation.SweepMode = this.m_eSweepMode;
                }
            }
        }
        /// <summary>
        /// Maps the burst type to a generation mode: N cycles and one cycle give triggered,
        /// infinite cycles gives triggered infinite, and gated gives gated. Any other burst type
        /// leaves m_eGenerationMode unchanged.
        /// </summary>
        private void SetGenerationModeFromBurstType()
        {
            if (this.m_eBurstType == BURST_TYPE_E.N_CYCLES || this.m_eBurstType == BURST_TYPE_E.ONE_CYCLE)
            {
                this.m_eGenerationMode = GENERATION_MODE_E.BURST_TRIGGERED;
            }
            else if (this.m_eBurstType == BURST_TYPE_E.INF_CYCLES)
            {
                this.m_eGenerationMode = GENERATION_MODE_E.BURST_TRIGGERED_INFINITE;
            }
            else if (this.m_eBurstType == BURST_TYPE_E.GATED)
            {
                this.m_eGenerationMode = GENERATION_MODE_E.BURST_GATED;
            }
        }
        #endregion

        #region Close/Open StoryBoard Resize StoryBoard
        /// <summary>
        /// Runs after the keyboard slide-in. If the ToolsMore panel is open, its hide storyboard is
        /// started and stored in m_Story, so StoryCloseToolsMore_Completed stops that one. The
        /// command bar and settings are then disabled until the keyboard closes.
        /// </summary>
        private void StoryOpenKey_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
            if (ToolsMore.Visibility == Visibility.Visible)
            {
                this.m_Story = (Storyboard)this.TryFindResource("StoryHiddenToolsMore");
                this.m_Story.RepeatBehavior = new RepeatBehavior(1.0);
                this.m_Story.Begin(this, true);
            }
            if (CommonFunctions.UtilsVisualTree.SetValueByNameControl(this, typeof(CommandBar), "IsEnabled", "Name", false, CmdB.Name))
                CmdB.Opacity = 0.5;
            CommonFunctions.UtilsVisualTree.SetValueByNameControl(this, typeof(Settings), "IsEnabled", "Name", false, SettingsPanel.Name);

            // The sliders are disabled while the keyboard is shown, and focus moves to the
            // keyboard.
            this.SetFalseSlideGraph_SlideParameter();
            this.PKeyboard.SelectFocus();
        }
        /// <summary>
        /// Undoes StoryOpenKey_Completed. The keyboard is hidden only after the slide-out
        /// animation has finished.
        /// </summary>
        private void StoryCloseKey_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
            if (CommonFunctions.UtilsVisualTree.SetValueByNameControl(this,typeof(CommandBar), "IsEnabled", "Name", true, CmdB.Name))
                CmdB.Opacity = 1;
            CommonFunctions.UtilsVisualTree.SetValueByNameControl(this, typeof(Settings), "IsEnabled", "Name", true, SettingsPanel.Name);

            this.PKeyboard.Visibility = Visibility.Hidden;
            this.SetTrueSlideGraph_SlideParameter();
        }
        /// <summary>
        /// Opening the settings only needs the storyboard stopped; the panel is already visible.
        /// </summary>
        private void StoryOpenSettings_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
        }
        private void StoryCloseSettings_Completed(object sender, EventArgs e)
        {
            // The settings panel is hidden once the close animation has ended. The legend is
            // then refreshed from any settings that changed.
            this.m_Story.Stop(this);
            SettingsPanel.Visibility = Visibility.Hidden;
            this.SetLegend();
        }
        /// <summary>
        /// Re-enables the settings panel and command bar. Both popups are collapsed whichever one
        /// was shown, because the marker and trigger popups are never open together.
        /// </summary>
        private void StoryCloseViewPopUp_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
            CommonFunctions.UtilsVisualTree.SetValueByNameControl(this,typeof(Settings), "IsEnabled", "Name", true, SettingsPanel.Name);
            if (CommonFunctions.UtilsVisualTree.SetValueByNameControl(this, typeof(CommandBar), "IsEnabled", "Name", true, CmdB.Name))
                CmdB.Opacity = 1;

            PopUpMarker.Visibility = Visibility.Collapsed;
            PopUpTrigger.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// The settings panel and command bar stay disabled while a popup is visible.
        /// StoryCloseViewPopUp_Completed enables them again.
        /// </summary>
        private void StoryOpenViewPopUp_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
            CommonFunctions.UtilsVisualTree.SetValueByNameControl(this,typeof(Settings), "IsEnabled", "Name", false, SettingsPanel.Name);
            if (CommonFunctions.UtilsVisualTree.SetValueByNameControl(this, typeof(CommandBar), "IsEnabled", "Name", false, CmdB.Name))
                CmdB.Opacity = 0.5;
        }
        /// <summary>
        /// The storyboard is stopped only when m_iWizardActualState is 0. In any other wizard state
        /// it is left running.
        /// </summary>
        private void StoryOpenImport_Completed(object sender, EventArgs e)
        {
            if (this.m_iWizardActualState == 0)
                this.m_Story.Stop(this);
        }
        private void StoryCloseImport_Completed(object sender, EventArgs e)
        {
            // Outside wizard state 0 the import panel stays visible and the sliders stay disabled.
            if (this.m_iWizardActualState == 0)
            {
                this.m_Story.Stop(this);
                this.ImportPanel.Visibility = Visibility.Hidden;
                this.SetTrueSlideGraph_SlideParameter();
            }
        }
        private void StoryOpenSummary_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
        }
        private void StoryCloseSummary_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
            this.SumLegend.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Runs when the file explorer has slid in. Comparing the import panel's visibility with
        /// the window's own visibility tests whether the panel is shown with the window. If so, it
        /// is disabled and SetFakeDisable is called with Visible and 0.5.
        /// </summary>
        private void StoryOpenExplorerF_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
            if (CommonFunctions.UtilsVisualTree.SetValueByNameControl(this, typeof(CommandBar), "IsEnabled", "Name", false, CmdB.Name))
                CmdB.Opacity = 0.5;
            if (ImportPanel.Visibility == this.Visibility)
            {
                ImportPanel.IsEnabled = false;
                ImportPanel.SetFakeDisable(Visibility.Visible, 0.5);
            }
            this.SetFalseSlideGraph_SlideParameter();
        }
        /// <summary>
        /// Hides the explorer and resets PanelSaveVisibility to false and ExtensionEnabled to true,
        /// so the next opening starts from these values. The import panel's disabled state from
        /// StoryOpenExplorerF_Completed is undone.
        /// </summary>
        private void StoryCloseExplorerF_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
            this.ExplorerF.Visibility = Visibility.Hidden;
            ExplorerF.PanelSaveVisibility = false;
            ExplorerF.ExtensionEnabled = true;
            if (CommonFunctions.UtilsVisualTree.SetValueByNameControl(this, typeof(CommandBar), "IsEnabled", "Name", true, CmdB.Name))
                CmdB.Opacity = 1;
            if (ImportPanel.Visibility == this.Visibility)
            {
                ImportPanel.IsEnabled = true;
                ImportPanel.SetFakeDisable(Visibility.Hidden, 0.5);
            }
            // The sliders are re-enabled only when the import panel is closed (Hidden). While it
            // is open they stay disabled.
            if (ImportPanel.Visibility == Visibility.Hidden)
                this.SetTrueSlideGraph_SlideParameter();
        }
        private void StoryCloseToolsMore_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
            ToolsMore.Visibility = Visibility.Hidden;
        }
        private void StoryOpenToolsMore_Completed(object sender, EventArgs e)
        {
            this.m_Story.Stop(this);
        }
        /// <summary>
        /// Wizard step 1: a selection of the first parameter point and its label is simulated, the
        /// touch-hand animation is stopped and the wizard moves to its next state.
        /// </summary>
        private void StorySliderMove_Completed(object sender, EventArgs e)
        {
            if (this.m_iWizardActualState == 1)
            {
                this.SlideParameter.FakeSelectPoint(0);
                this.ChangeLabelParameterSelected(0);
                this.StoryMoveSliderMoveTouchHand.Stop(this);
                this.WizardChangeState();
            }
        }
        /// <summary>
        /// Wizard states 2 to 6 each end with this storyboard, then move to the next state. In
        /// other states nothing happens.
        /// </summary>
        private void StoryChangeParameter_Completed(object sender, EventArgs e)
        {
            if (this.m_iWizardActualState == 2 || this.m_iWizardActualState == 3 || this.m_iWizardActualState == 4 || this.m_iWizardActualState == 5 || this.m_iWizardActualState == 6)
            {
                this.m_Story.Stop(this);
                this.WizardChangeState();
            }
        }
        /// <summary>
        /// The handler removes itself from Completed, so it runs once for each subscription to
        /// m_stryLittle. The import panel is hidden only when the finished storyboard is named
        /// "StoryPanelHidden".
        /// </summary>
        private void M_stryLittle_Completed(object sender, EventArgs e)
        {
            this.m_stryLittle.Stop(this);
            this.m_stryLittle.Completed -= new EventHandler(M_stryLittle_Completed);

            if (this.m_stryLittle.Name == "StoryPanelHidden")
                this.ImportPanel.Visibility = Visibility.Hidden;
        }
        #endregion
        #region Had to re Name Panel Visible Element
        /// <summary>
        /// Toggles the box by stylus. An IsChecked of null matches neither test and is left
        /// unchanged.
        /// </summary>
        private void CBNote_StylusUp(object sender, StylusEventArgs e)
        {
            if (this.CBNote.IsChecked == false)
                this.CBNote.IsChecked = true;
            else if (this.CBNote.IsChecked == true)
                this.CBNote.IsChecked = false;
        }
        /// <summary>
        /// Checking the note box clears m_bWizardStart, and unchecking it sets the flag again.
        /// </summary>
        private void CBNote_Checked(object sender, RoutedEventArgs e)
        {
            this.m_bWizardStart = false;
        }
        private void CBNote_Unchecked(object sender, RoutedEventArgs e)
        {
            this.m_bWizardStart = true;
        }
        #endregion
        #region Create Panel PopUp
        /// <summary>
        /// Mouse and stylus both close popups through ClosePanelPopUp.
        /// </summary>
        private void HiddenButtonPopUpMouse(object sender, MouseEventArgs e)
        {
            this.ClosePanelPopUp(sender);
        }
        private void HiddenButtonPopUpStylus(object sender, StylusEventArgs e)
        {
            this.ClosePanelPopUp(sender);
        }
        /// <summary>
        /// Only Button senders are handled. OK and Cancel start the same hide storyboard for their
        /// popup, and any other button name starts nothing.
        /// </summary>
        private void ClosePanelPopUp(object sender)
        {
            if (sender is Button)
            {
                Button BtnTmp = sender as Button;
                String StoryName = "";
                if (BtnTmp.Name == "BtnOKMrk")
                {
                    StoryName = "StoryHiddenViewPopUpMarker";

                }
                else if (BtnTmp.Name == "BtnCancelMrk")
                {
                    StoryName = "StoryHiddenViewPopUpMarker";

                }
                else if (BtnTmp.Name == "BtnOKTrg")
                {
                    StoryName =
                        "StoryHiddenViewPopUpTrigger";
                }
                else if (BtnTmp.Name == "BtnCancelTrg")
                {
                    StoryName =
                        "StoryHiddenViewPopUpTrigger";

                }
                if (StoryName != "")
                {
                    this.m_Story = (Storyboard)this.TryFindResource(StoryName);
                    this.m_Story.RepeatBehavior = new RepeatBehavior(1.0);
                    this.m_Story.Begin(this, true);
                }
            }
        }

        /// <summary>
        /// Reads the pointer position both in the window and inside the button; the difference
        /// gives the button's top-left corner in window coordinates. A mouse event that carries a
        /// StylusDevice leaves flagMouseOrStylus false, so no popup opens from it.
        /// </summary>
        private void ViewButtonPopUpMouse(object sender, System.Windows.RoutedEventArgs e)
        {
            Boolean flagMouseOrStylus = true;
            if (sender is Button)
            {
                Button BtnTmp = sender as Button;
                Point pointUCSettings = new Point(0, 0);
                Point pointBtn = new Point(0, 0);
                if (e is MouseEventArgs)
                {
                    MouseEventArgs mea = e as MouseEventArgs;
                    pointUCSettings = mea.GetPosition(this.WMainForm);
                    pointBtn = mea.GetPosition(BtnTmp);
                    if (mea.StylusDevice != null)
                        flagMouseOrStylus = false;
                }
                else if (e is StylusEventArgs)
                {
                    StylusEventArgs sea = e as StylusEventArgs;
                    pointUCSettings = sea.GetPosition(this.WMainForm);
                    pointBtn = sea.GetPosition(BtnTmp);
                    e.Handled = true;
                }
                // A popup whose Tag reads "Hidden" only has its Tag set to "Visible" and no popup
                // opens on that press. The marker is checked before the trigger.
                if (flagMouseOrStylus)
                {
                    if (PopUpMarker.Tag.Equals("Hidden"))
                    {
                        PopUpMarker.Tag = ("Visible");
                    }
                    else if (PopUpTrigger.Tag.Equals("Hidden"))
                    {
                        PopUpTrigger.Tag = "Visible";
                    }
                    else
                        this.OpenPanelPopUp(BtnTmp, pointUCSettings, pointBtn);
                }

            }
        }
        /// <summary>
        /// Sizes the popup to reach from just below the button to the bottom of the window and
        /// points its arrow at the button's centre. yMargin is the button's bottom edge in window
        /// coordinates. For example, a pointer at Y 120 in the window and Y 20 in a 40 px button
        /// gives 100 + 40 = 140.
        /// </summary>
        private void OpenPanelPopUp(Button Btn, Point pointUCSettings, Point pointBtn)
        {

            double movePanelLeft = 0;
            double btnActualHeight = Btn.ActualHeight;

            double yMargin = (pointUCSettings.Y - pointBtn.Y) + btnActualHeight;

            String StoryName = "";
            if (Btn.Name == "B_00")
            {//strB1Usettings

                // B_00 opens the marker popup on the left. Its left edge is the grid's, so
                // movePanelLeft stays 0.
                this.PopUpMarker.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                this.PopUpMarker.Visibility = Visibility.Visible;

                StoryName = "StoryVisibleViewPopUpMarker";
            }
            else if (Btn.Name == "B_01")
            {//strB2Usettings

                // B_01 opens the trigger popup on the right. movePanelLeft is the distance from
                // the grid's left edge to the popup's left edge, and it moves the arrow position
                // into the popup's own coordinates.
                this.PopUpTrigger.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                movePanelLeft = this.GridPrimary.ActualWidth - this.PopUpTrigger.ActualWidth;

                this.PopUpTrigger.Visibility = Visibility.Visible;
                StoryName = "StoryVisibleViewPopUpTrigger";

            }
            //imposta dimensioni e riposizionamento
            this.PopUpTrigger.Height = WMainForm.ActualHeight - this.m_dTitleBar - yMargin;
            // Both popups get the same height: window height minus the title bar minus yMargin.
            // For example, 800 − 30 − 140 = 630.
            this.PopUpMarker.Height = WMainForm.ActualHeight - this.m_dTitleBar - yMargin;

            double BtnActualWidth = Btn.ActualWidth;
            double arrowOpenWidth = PopUpTrigger.ArrowOpen.ActualWidth;

            // Arrow margin: button left edge plus half the button width minus half the arrow width
            // minus the popup offset. For a button at X 300 that is 80 wide, with a 20 px arrow on
            // the left popup, this gives 300 + 40 − 10 = 330.
            double xMarginTmp = (pointUCSettings.X - pointBtn.X) - arrowOpenWidth / 2 - movePanelLeft + BtnActualWidth / 2;

            // The same margin is written to both arrows, and only the popup being opened is shown.
            this.PopUpTrigger.ArrowOpen.Margin = new Thickness(xMarginTmp, 0, 0, 0);
            this.PopUpMarker.ArrowOpen.Margin = new Thickness(xMarginTmp, 0, 0, 0);

            if (StoryName != "")
            {
                this.m_Story = (Storyboard)this.TryFindResource(StoryName);
                this.m_Story.RepeatBehavior = new RepeatBehavior(1.0);
                this.m_Story.Begin(this, true);
            }
        }
        #endregion
        #region Label change Method,state and mouse event
        private void LabelMouseButtonUp(object sender, MouseEventArgs e)
        {
            // Switches the units of a parameter label, such as high/low level or amplitude/offset,
            // Hz or period, and % or time. The fields are refilled from the channel's carrier
            // values. It is skipped for shape 0 (DC level) and noise, which have no high/low
            // format, and once the label has already been changed, and in that case the "already
            // changed" flags are reset for the next click.
            if (this.m_bLabelAlreadyChanged == false && (int)this.m_eShape != 0 && this.m_eShape != WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
            {
                if (sender is MyLabelChanging)
                {
                    MyLabelChanging tmpLabel = sender as MyLabelChanging;
                    // m_flagLabelChanging is true only while the field values below are rewritten,
                    // and it is cleared before returning.
                    this.m_flagLabelChanging = true;
                    if (tmpLabel.Name == "L_00" || tmpLabel.Name == "L_10")
                    {
                        double HighLevel = 0;
                        double LowLevel = 0;
                        if (tmpLabel.AlternateFormat == true)
                        {//Voltage option
                            // High and low levels are computed from the channel's stored
                            // amplitude, offset and Vocm, and returned through the out parameters.
                            clsUtility.AmplitudeToHighLowLevel(this.m_eShape, this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.Amplitude, this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.Offset, this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.Vocm, out HighLevel, out LowLevel);
                            this.Pstandard.TBD_00.Value = HighLevel;
                            this.Pstandard.TBD_10.Value = LowLevel;
                        }
                        else
                        {
                            this.Pstandard.TBD_00.Value = this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.Amplitude;
                            this.Pstandard.TBD_10.Value = this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.Offset;
                        }

                    }
                    else if (tmpLabel.Name == "L_01")
                    {//Hz or Period options
                        // In sweep mode the frequency field is left as it is. Otherwise
                        // GetCarrierFrequencyRange runs before the new value is written.
                        if (this.m_eGenerationMode != GENERATION_MODE_E.SWEEP)
                        {
                            this.GetCarrierFrequencyRange();
                            if (tmpLabel.AlternateFormat == true)
                            {//Period
                                // Period is 1 / frequency. For example, 1000 Hz gives 0.001 s.
                                this.Pstandard.TBD_01.Value = 1 / this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.Frequency;
                            }
                            else
                            {//Hz
                                this.Pstandard.TBD_01.Value = this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.Frequency;
                            }
                        }
                    }
                    else if (tmpLabel.Name == "L_20" && this.m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                    {//% or ns options, offered for a pulse only, as the label toggle is
                        double tmp = this.Pstandard.TBD_20.Value;
                        // GetCarrierDutyCycleRange runs before the field switches between percent
                        // and time.
                        this.GetCarrierDutyCycleRange();

                        if (tmpLabel.AlternateFormat == true)
                        {//SECOND
                            // Pulse time is duty / 100 × period. For example, 25 % at 1000 Hz
                            // gives 0.25 × 0.001 = 0.00025 s.
                            this.Pstandard.TBD_20.Value = ((this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.DutyCycle / 100) * (1 / this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.Frequency));
                        }
                        else
                        {//%
                            this.Pstandard.TBD_20.Value = this.objFGDevice.ListFGChannel[(int)this.m_eChannel].FGChannelCarrier.DutyCycle;
                        }
                    }
                    this.m_flagLabelChanging = false;

                    return;
                }
            }
            else
            {
                // This click is consumed by resetting every "already changed" flag, here and on
                // Pstandard, so the next click switches the label again.
                this.m_bLabelAlreadyChanged = false;
                Pstandard.LabelAmpOffAlreadyChanged = false;
                Pstandard.LabelFreqAlreadyChanged = false;
                Pstandard.LabelDutyAlreadyChanged = false;
            }
        }

        #endregion
        #region ChangeSizeCommand
        /// <summary>
        /// The layout is always recomputed. Graphs are reloaded only once objFGDevice exists, and
        /// they are merged into one view only when the all-channel box is checked.
        /// </summary>
        private void WMainForm_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ResizeObject();
            if (this.objFGDevice != null)
            {
                this.LoadGraph(true);
                if (CBAllChannelGraph.IsChecked == true)
                {
                    this.AllInOneGraphs();
                }
            }
        }
        #endregion
        #endregion
    }
}
