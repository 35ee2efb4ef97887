/*
 * Closes open overlays when a touch lands outside them, and turns function-generator channel
 * settings into small waveform previews. MainTouchButtonDown gets the touch point in each
 * overlay's own coordinates, compares it with that overlay's size, and hides each open overlay it
 * fell outside. LoadGraph picks a run-mode code for each channel and gives the graphs to
 * SlideGraph, either all of them or only the selected channel's. InitPointOfGraph builds 16384
 * samples for one channel through CalculateCarrier and WaveformGenerator, sets a display range,
 * and styles a GraphLabel in the colour from ColorOfCurrentChannel. UpdateLabelTab renames the
 * parameter tabs for the selected channel.
 */
using GraphLibrary;
using CustomControlLibrary;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MelleVex;
using System.Windows.Interop;
using System.Management;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
using System.Windows.Forms;
using NationalInstruments.Controls;
using CommonFunctions;

namespace AFGTouchUI
{
    public partial class MainForm : System.Windows.Window
    {
        #region Mouse/Touch Input
        /// <summary>
        /// Each coordinate pair is the touch point relative to one overlay. A value below 0 or
        /// above that overlay's ActualWidth or ActualHeight means the touch fell outside it, and a
        /// point exactly on an edge counts as inside. Every open overlay that the touch misses is
        /// closed, so one touch can close several.
        /// </summary>
        private void MainTouchButtonDown(
             double dWindowsX,
             double dToolsX,
             double dToolsY,
             double dExplorerX,
             double dExplorerY,
             double dPopUpMarkerX,
             double dPopUpMarkerY,
             double dPopUpTriggerX,
             double dPopUpTriggerY,
             double dTextDoubleX,
             double dTextDoubleY,
             double dAdviseValueOverX,
             double dAdviseValueOverY,
             double dSplitButtonVer2X,
             double dSplitButtonVer2Y,
             RoutedEventArgs e)
        {
            // Any split-button element selection is dropped on every touch, wherever the touch
            // lands.
            if (m_bSBElementSelected)
                m_bSBElementSelected = false;

            // Moving focus onto btnRun.Btn takes keyboard focus away from whatever field held it
            // before the touch.
            CmdB.btnRun.Btn.Focus();

            // ClosePopUpSplitButtonIFNECESSARY is cleared on each touch; nothing else in this
            // method reads it.
            if (m_sbv2FingerSelected.ClosePopUpSplitButtonIFNECESSARY)
                m_sbv2FingerSelected.ClosePopUpSplitButtonIFNECESSARY = false;

            // AdviseValueOver is checked before the PKeyboard test, so it still closes on an
            // outside touch while PKeyboard is shown.
            if (AdviseValueOver.Visibility == Visibility.Visible)
            {
                if (dAdviseValueOverX < 0
                    || dAdviseValueOverX > AdviseValueOver.ActualWidth
                    || dAdviseValueOverY < 0
                    || dAdviseValueOverY > AdviseValueOver.ActualHeight)
                {
                    AdviseValueOver.Visibility = Visibility.Collapsed;
                }
            }
            // Everything below runs only while PKeyboard is exactly Hidden. When PKeyboard is
            // Visible or Collapsed, no other overlay closes on this touch.
            if (PKeyboard.Visibility == Visibility.Hidden)
            {
                // While its cover is already Visible, the text box is treated as inactive and left
                // alone.
                if (m_ucTxtDouble.SetCover != Visibility.Visible)
                {
                    // A touch outside the text box returns it to its resting state: not focusable,
                    // no selected text, cover shown, and FirstClick set back to true.
                    if (dTextDoubleX < 0 || dTextDoubleX > m_ucTxtDouble.ActualWidth ||
                        dTextDoubleY < 0 || dTextDoubleY > m_ucTxtDouble.ActualHeight)
                    {
                        m_ucTxtDouble.Focusable = false;
                        m_ucTxtDouble.SelectionLengthOfText = 0;
                        m_ucTxtDouble.SetCover = Visibility.Visible;
                        m_ucTxtDouble.FirstClick = true;
                    }
                }

                // ToolsMore and ExplorerF are closed by starting storyboards from the window's
                // resources; their Visibility is not set in this method.
                if (ToolsMore.Visibility == Visibility.Visible)
                {
                    if (dToolsX < 0 || dToolsX > ToolsMore.ActualWidth
                        || dToolsY < 0 || dToolsY > ToolsMore.ActualHeight)
                    {
                        // m_Story is a shared field, and each close overwrites it with the
                        // storyboard it starts. RepeatBehavior(1) plays the storyboard once, and
                        // Begin(this, true) starts it as a controllable storyboard on this window.
                        m_Story = TryFindResource("StoryHiddenToolsMore") as Storyboard;
                        m_Story.RepeatBehavior = new RepeatBehavior(1);
                        m_Story.Begin(this, true);
                    }
                }

                if (ExplorerF.Visibility == Visibility.Visible)
                {
                    if (dExplorerX < 0 || dExplorerX > ExplorerF.ActualWidth
                        || dExplorerY < 0 || dExplorerY > ExplorerF.ActualHeight)
                    {
                        // While the on-screen Windows keyboard is open, an outside touch only
                        // closes the keyboard and docks ExplorerF at the bottom with no margin.
                        // ExplorerF stays open until a later outside touch, made with the flag now
                        // false, takes the else branch.
                        if (m_flagIsWindowsKeyboardVisible)
                        {
                            CloseWindowsKeyboard();
                            m_flagIsWindowsKeyboardVisible = false;
                            ExplorerF.VerticalAlignment = VerticalAlignment.Bottom;
                            ExplorerF.Margin = new Thickness(0);
                        }
                        else
                        {
                            // ResetParameterSplitButton runs before the hide animation starts,
                            // each time ExplorerF is dismissed this way.
                            ResetParameterSplitButton();
                            m_Story = TryFindResource("StoryHiddenExplorerF") as Storyboard;
                            m_Story.RepeatBehavior = new RepeatBehavior(1);
                            m_Story.Begin(this, true);
                        }
                    }
                }

                //////////////////////////////////////////
                //////// Trigger Pop Up & Marker Pop Up////
                //////////////////////////////////////////
                if (PopUpMarker.Visibility == Visibility.Visible &&
                    (dPopUpMarkerX < 0 ||
                    dPopUpMarkerX > PopUpMarker.ActualWidth ||
                    dPopUpMarkerY < 0 ||
                    dPopUpMarkerY > PopUpMarker.ActualHeight))
                {
                    m_Story = TryFindResource("StoryHiddenViewPopUpMarker") as Storyboard;
                    m_Story.RepeatBehavior = new RepeatBehavior(1);
                    m_Story.Begin(this, true);

                    // Tag flips between the strings "Hidden" and "Visible" each time this touch
                    // closes PopUpMarker. Equals is called on Tag, so Tag must not be null here.
                    // Any touch that does not close the pop-up, because it is not shown or the
                    // touch is inside, sets Tag to "Visible".
                    if (PopUpMarker.Tag.Equals("Hidden"))
                    {
                        PopUpMarker.Tag = "Visible";
                    }
                    else
                    {
                        PopUpMarker.Tag = "Hidden";
                    }
                }
                else
                    PopUpMarker.Tag = "Visible";

                if (PopUpTrigger.Visibility == Visibility.Visible &&
                    (dPopUpTriggerX < 0 ||
                    dPopUpTriggerX > PopUpTrigger.ActualWidth ||
                    dPopUpTriggerY < 0 ||
                    dPopUpTriggerY > PopUpTrigger.ActualHeight))
                {
                    m_Story = TryFindResource("StoryHiddenViewPopUpTrigger") as Storyboard;
                    m_Story.RepeatBehavior = new RepeatBehavior(1);
                    m_Story.Begin(this, true);

                    // PopUpTrigger uses the same flip: its Tag alternates on each close, and a
                    // touch that leaves it open or finds it not Visible resets Tag to "Visible".
                    if (PopUpTrigger.Tag.Equals("Hidden"))
                    {
                        PopUpTrigger.Tag = "Visible";
                    }
                    else
                    {
                        PopUpTrigger.Tag = "Hidden";
                    }
                }
                else
                    PopUpTrigger.Tag = "Visible";
            }
        }

        #endregion

        /// <summary>
        /// bViewAllUncheck forces a full rebuild even after initialisation. A full rebuild
        /// allocates a new m_graphics with one slot per channel and gives the whole array to
        /// SlideGraph. Otherwise only the slot of m_eChannel is rebuilt, which relies on m_graphics
        /// having been sized by an earlier full rebuild.
        /// </summary>
        private void LoadGraph(bool bViewAllUncheck)
        {
            int i = 0;

            if (!m_fInitialized || bViewAllUncheck)
            {
                // The array length comes from m_ui16NumbChannels at the time of the call, and the
                // loop indexes ListFGChannel with the same bound, so that list must hold at least
                // that many channels.
                m_graphics = new object[m_ui16NumbChannels];

                for (i = 0; i < m_ui16NumbChannels; i++)
                {
                    // The first argument to RunModeSelected is chosen in this order: 0 for sweep,
                    // 1 for a gated burst, 2 for PWM on a pulse carrier, 3 for everything else. A
                    // PWM channel whose carrier is not a pulse therefore gets 3, as does any burst
                    // that is not gated.
                    if (objFGDevice.ListFGChannel[i].FGChannelModulation.ModulationType ==
                                    MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP)
                    {
                        m_graphics[i] = RunModeSelected(0, i, true);
                    }
                    else if (objFGDevice.ListFGChannel[i].FGChannelModulation.ModulationType ==
                         MelleVex.MODULATION_TYPE_E.MODULATION_BURST &&
                         objFGDevice.ListFGChannel[i].FGChannelModulation.BurstType ==
                         MelleVex.BURST_TYPE_E.GATED)
                    {
                        m_graphics[i] = RunModeSelected(1, i, true);
                    }
                    else if (objFGDevice.ListFGChannel[i].FGChannelModulation.ModulationType ==
                         MelleVex.MODULATION_TYPE_E.MODULATION_PWM &&
                         objFGDevice.ListFGChannel[i].FGChannelCarrier.Shape ==
                         MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                    {
                        m_graphics[i] = RunModeSelected(2, i, true);
                    }
                    else
                    {
                        m_graphics[i] = RunModeSelected(3, i, true);
                    }
                }

                // SlideGraph receives the complete array only after every channel has been built.
                SlideGraph.LoadElement = m_graphics;
            }
            else
            {
                if (!bViewAllUncheck)
                {
                    // m_eChannel is used as a zero-based index into both ListFGChannel and
                    // m_graphics.
                    i = (int)m_eChannel;

                    // This applies the same mode selection as the full rebuild, to the selected
                    // channel only.
                    if (objFGDevice.ListFGChannel[i].FGChannelModulation.ModulationType ==
                         MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP)
                    {
                        m_graphics[i] = RunModeSelected(0, i, true);
                    }
                    else if (objFGDevice.ListFGChannel[i].FGChannelModulation.ModulationType ==
                         MelleVex.MODULATION_TYPE_E.MODULATION_BURST &&
                         objFGDevice.ListFGChannel[i].FGChannelModulation.BurstType ==
                         MelleVex.BURST_TYPE_E.GATED)
                    {
                        m_graphics[i] = RunModeSelected(1, i, true);
                    }
                    else if (objFGDevice.ListFGChannel[i].FGChannelModulation.ModulationType ==
                         MelleVex.MODULATION_TYPE_E.MODULATION_PWM &&
                         objFGDevice.ListFGChannel[i].FGChannelCarrier.Shape ==
                         MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                    {
                        m_graphics[i] = RunModeSelected(2, i, true);
                    }
                    else
                    {
                        m_graphics[i] = RunModeSelected(3, i, true);
                    }

                    // IsChecked is a nullable bool, so only an explicit true picks the combined
                    // view. False or null replaces just this channel's element in SlideGraph, at
                    // index i.
                    if (CBAllChannelGraph.IsChecked == true)
                    {
                        AllInOneGraphsSingleWaveLoad();
                    }
                    else
                    {
                        SlideGraph.ReplaceExistingElement(m_graphics[i], i);
                    }
                }
            }
        }

        /// <summary>
        /// The carrier tab always shows the selected channel number, counted from one: m_eChannel 0
        /// gives "CARRIER - CH1". The modulation tab text follows gme. CONTINUOUS and MODULATION
        /// both produce "MODULATION", and any other mode leaves LModulationParameter unchanged.
        /// </summary>
        private void UpdateLabelTab(MelleVex.GENERATION_MODE_E gme)
        {
            LCarrierParameter.Content = "CARRIER - CH" + ((int)m_eChannel + 1).ToString();

            if (gme == MelleVex.GENERATION_MODE_E.CONTINUOUS)
                LModulationParameter.Content = "MODULATION - CH" + ((int)m_eChannel + 1).ToString();
            else if (gme == MelleVex.GENERATION_MODE_E.SWEEP)
                LModulationParameter.Content = "SWEEP - CH" + ((int)m_eChannel + 1).ToString();
            else if (gme == MelleVex.GENERATION_MODE_E.BURST_TRIGGERED)
                LModulationParameter.Content = "BURST - CH" + ((int)m_eChannel + 1).ToString();
            else if (gme == MelleVex.GENERATION_MODE_E.MODULATION)
                LModulationParameter.Content = "MODULATION - CH" + ((int)m_eChannel + 1).ToString();
        }

        /// <summary>
        /// Builds one channel's waveform as 16384 samples, converts it to trace points and a value
        /// range, and returns a styled GraphLabel. The carrier shape used in the range rules at the
        /// end is read from objFGDevice.ListFGChannel[iCh]; every other setting comes from
        /// fgChannel.
        /// </summary>
        private GraphLabel InitPointOfGraph(
             clsFGChannel fgChannel,
             int iCh)
        {
            // listCoordinates is filled with the trace points by the final
            // LoadPointsAndSearchMaxMin call and then passed to InitializeTrace.
            GraphLabel objGraph = new GraphLabel();
            List<Point> listCoordinates = new List<Point>();

            // dMax and dMin start at the opposite extremes, the usual seeds for a running search.
            // LoadPointsAndSearchMaxMin takes them by ref.
            double dMax = Double.MinValue;
            double dMin = Double.MaxValue;
            listCoordinates.Clear();

            //////////////////////////////////
            /////////////// CARRIER //////////
            //////////////////////////////////
            double dCarrierOffsetOfSample = (double)fgChannel.FGChannelCarrier.Amplitude; //default
            // dCarrierOffsetOfSample, declared just above, holds the carrier Amplitude and is
            // passed wherever an amplitude is expected below.
            double dCarrierFrequency = (double)fgChannel.FGChannelCarrier.Frequency; //default
            uint uiCycles = 1;
            double dOffset = (double)fgChannel.FGChannelCarrier.Offset; //default
            double dPhase = (double)fgChannel.FGChannelCarrier.Phase; //default
            // All three sample buffers are sized from uiSamples, and each generator call is given
            // this count or, for bursts, a smaller one.
            uint uiSamples = 16384; //default
            double dDutyCycles = (double)fgChannel.FGChannelCarrier.DutyCycle;
            double dLeadingEdge = (double)fgChannel.FGChannelCarrier.LeadingEdge;
            double dTrailingEdge = (double)fgChannel.FGChannelCarrier.TrailingEdge;
            double dSymmetry = (double)fgChannel.FGChannelCarrier.Symmetry;
            double dStartFrequencyForSweepMode = (double)fgChannel.FGChannelCarrier.StartSweepFrequency;
            double dStopFrequencyForSweepMode = (double)fgChannel.FGChannelCarrier.StopSweepFrequency;
            uint uiDelay = 0;
            double dPulseDelay = (double)fgChannel.FGChannelCarrier.PulseDelay;
            double dNoiseAmplitudeAsCarrier = (double)fgChannel.FGChannelCarrier.NoiseLevelAsCarrier;
            double dNoiseAmplitude = (double)fgChannel.FGChannelCarrier.NoiseLevel;

            ////////////////////////////////////////
            /////////////// MODULATION /////////////
            ////////////////////////////////////////
            double dModulationFrequency = (double)fgChannel.FGChannelModulation.ModulationFrequency;
            double dAmplitudeModulation = (double)fgChannel.FGChannelModulation.AMAmplitude;
            double dPhaseHop = (double)fgChannel.FGChannelModulation.PSKHopPhase;
            double dDeviationInFM = (double)fgChannel.FGChannelModulation.FMDeviation;
            double dDeviationInPM = (double)fgChannel.FGChannelModulation.PMDeviation;
            double dFrequencyHop = (double)fgChannel.FGChannelModulation.FSKHopFrequency;
            // The sweep times are used without conversion, and SumOfPeriod is their plain total:
            // 10 + 5 + 5 gives 20.
            double dRiseTimeMSSweep = fgChannel.FGChannelModulation.SweepRiseTime;
            double dHoldTimeMSSweep = fgChannel.FGChannelModulation.SweepHoldTime;
            double dReturnTimeMSSweep = fgChannel.FGChannelModulation.SweepReturnTime;
            double SumOfPeriod = dRiseTimeMSSweep + dHoldTimeMSSweep + dReturnTimeMSSweep;
            double DeviationPWM = (double)fgChannel.FGChannelModulation.PWMDeviation;

            /////////////////////////////////////////////////
            ////////// TIME OF INITIAL DELAY OF SAMPLES /////
            /////////////////////////////////////////////////
            if (fgChannel.FGChannelCarrier.InitialDelay > 0)
            {
                // Integer arithmetic divides before it multiplies: 16384 / 100 is 163, and 163 *
                // 20 gives 3260 samples of delay, slightly under an exact 20 %.
                uiDelay = uiSamples / 100 * 20; /////////// 20%
            }

            // New double arrays start at zero, so any sample a case does not write stays 0 in the
            // trace.
            IList<double> Carrier = new double[uiSamples];
            IList<double> Modulation = new double[uiSamples];
            IList<double> Wave = new double[uiSamples];

            double dMaxPWM;
            Brush colorOfCurrentChannel;
            // Each case writes its result into Wave. A modulation type not listed here leaves Wave
            // all zeros. Carrier and Modulation can be reused afterwards by the noise step.
            switch (fgChannel.FGChannelModulation.ModulationType)
            {
                ////////////// DISABLE ////////////
                case MelleVex.MODULATION_TYPE_E.MODULATION_NONE:

                    ////////////// CARRIER ///////////
                    CalculateCarrier(
                        fgChannel,
                        Wave,
                        dCarrierOffsetOfSample,
                        dCarrierFrequency,
                        uiCycles,
                        dOffset,
                        dPhase,
                        uiSamples,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        dNoiseAmplitudeAsCarrier
                        );
                    // Without modulation the carrier is written straight into Wave, and Carrier
                    // and Modulation stay at zero.
                    break;
                ////////////// AM  //////////
                case MelleVex.MODULATION_TYPE_E.MODULATION_AMPLITUDE:

                    // The offset is applied at exactly one stage. For a sine carrier it goes into
                    // the carrier samples and DDSGeneratorAM gets 0. For any other shape the
                    // carrier is built with 0 and the offset is passed to DDSGeneratorAM instead.
                    double dOffsetSinePWM = dOffset;
                    if (fgChannel.FGChannelCarrier.Shape != MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE)
                        dOffsetSinePWM = 0;

                    ////////////// CARRIER ///////////
                    CalculateCarrier(
                        fgChannel,
                        Carrier,
                        dCarrierOffsetOfSample,
                        dCarrierFrequency,
                        uiCycles,
                        dOffsetSinePWM,
                        dPhase,
                        uiSamples,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        dNoiseAmplitudeAsCarrier
                        );

                    // The modulating signal is built with zero offset and with the AM depth as a
                    // fraction as its amplitude: 80 becomes 0.8. DDSGeneratorAM itself still
                    // receives the raw percentage.
                    double dAmplitudeModulationPercent = (double)(dAmplitudeModulation / 100);

                    ////////////// MODULATION ///////////
                    CalculateModulation(
                        fgChannel,
                        Modulation,
                        dAmplitudeModulationPercent,
                        dModulationFrequency,
                        uiCycles,
                        0,
                        dPhase,
                        uiSamples,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        dNoiseAmplitudeAsCarrier
                        );

                    double dOffsetSinePWM_AM = 0;
                    if (fgChannel.FGChannelCarrier.Shape != MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE)
                        dOffsetSinePWM_AM = dOffset;

                    WaveformGenerator.DDSGeneratorAM(
                        (uint)uiSamples,
                        Carrier,
                        Modulation,
                        Wave,
                        dCarrierFrequency,
                        dModulationFrequency,
                        dPhase,
                        dAmplitudeModulation,
                        dOffsetSinePWM_AM);
                    break;
                ////////////// BURST ///////////
                case MelleVex.MODULATION_TYPE_E.MODULATION_BURST:
                    // CarrierGated holds a gated burst until it is copied into Wave.
                    // BurstPeriodSample is the number of samples the burst occupies: the whole
                    // buffer unless a case shortens it. A burst type not listed below keeps one
                    // cycle over the whole buffer.
                    IList<double> CarrierGated = new double[uiSamples];
                    uint BurstPeriodSample = uiSamples;
                    
                    switch (fgChannel.FGChannelModulation.BurstType)
                    {
                        //////////// one cycle ////////
                        case BURST_TYPE_E.ONE_CYCLE:
                            uiCycles = 1;
                            break;
                        //////////// n - cycles ///////
                        case BURST_TYPE_E.N_CYCLES:
                            // The cycle count is capped at 20, so a BurstCount of 50 draws 20
                            // cycles. The burst gets 16384 / 100 * 70 = 11410 samples, so this
                            // method does not write the last 4974 entries of Wave.
                            if (fgChannel.FGChannelModulation.BurstCount <= 20)
                            {
                                uiCycles = fgChannel.FGChannelModulation.BurstCount;
                            }
                            else if (fgChannel.FGChannelModulation.BurstCount > 20)
                            {
                                uiCycles = 20;
                            }

                            BurstPeriodSample = uiSamples / 100 * 70;
                            break;

                        //////////// inf cycles ///////
                        case BURST_TYPE_E.INF_CYCLES:
                            // Infinite bursts are drawn as 20 cycles across the full buffer.
                            uiCycles = 20;
                            break;
                        //////////// gated ////////////
                        case BURST_TYPE_E.GATED:
                            // Gated bursts draw 5 cycles in 8192 samples into CarrierGated, with
                            // phase 0 and no initial delay.
                            uiCycles = 5;
                            BurstPeriodSample = uiSamples / 2;
                            
                            ////////////// CARRIER ///////////
                            CalculateCarrier(fgChannel, CarrierGated, dCarrierOffsetOfSample, dCarrierFrequency, uiCycles, dOffset, 0, BurstPeriodSample, dDutyCycles,
                                   dLeadingEdge, dTrailingEdge, dSymmetry, 0, dPulseDelay, dNoiseAmplitudeAsCarrier);
                            break;
                    }


                    // Only GATED goes through the copy below. Every other burst type is generated
                    // directly into the start of Wave, with its cycle count, the caller's phase
                    // and no initial delay.
                    if (fgChannel.FGChannelModulation.BurstType == MelleVex.BURST_TYPE_E.GATED)
                    {
                        // The gated burst is centred. With 16384 samples it is copied to
                        // Wave[4096] through Wave[12287], so the first and last quarters stay
                        // zero.
                        int k = 0;
                        for (int j = (int)(uiSamples / 4); j < ((uiSamples / 4) + BurstPeriodSample); j++)
                        {
                            Wave[j] = CarrierGated[k];
                            k++;
                        }
                    }
                    else
                    {
                        ////////////// CARRIER ///////////
                        CalculateCarrier(fgChannel, Wave, dCarrierOffsetOfSample, dCarrierFrequency, uiCycles, dOffset, dPhase, BurstPeriodSample, dDutyCycles,
                             dLeadingEdge, dTrailingEdge, dSymmetry, 0, dPulseDelay, dNoiseAmplitudeAsCarrier);
                    }

                    break;

                ////////////// FM  //////////
                case MelleVex.MODULATION_TYPE_E.MODULATION_FREQUENCY:

                    ////////////// CARRIER ///////////
                    CalculateCarrier(
                        fgChannel,
                        Carrier,
                        dCarrierOffsetOfSample,
                        dCarrierFrequency,
                        uiCycles,
                        dOffset,
                        dPhase,
                        uiSamples,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        dNoiseAmplitudeAsCarrier
                        );

                    ////////////// MODULATION ///////////
                    CalculateModulation(
                        fgChannel,
                        Modulation,
                        0.5,
                        dModulationFrequency,
                        uiCycles,
                        dOffset,
                        dPhase,
                        uiSamples,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        dNoiseAmplitudeAsCarrier
                        );

                    // The modulating signal for FM is built with amplitude 0.5 and the carrier's
                    // offset. DDSGeneratorFM combines it with the carrier, using the FM deviation.
                    WaveformGenerator.DDSGeneratorFM((uint)uiSamples,
                        Carrier,
                        Modulation,
                        Wave,
                        dCarrierFrequency,
                        dModulationFrequency,
                        dPhase,
                        dDeviationInFM);
                    break;
                ////////////// FSK  //////////
                case MelleVex.MODULATION_TYPE_E.MODULATION_FSK:
                    // In the rectangle call below, PercentageOfHop takes the position
                    // CalculateCarrier uses for amplitude, and AmplitudeOfModulation takes the
                    // position it uses for offset; both are 0.5. The rectangle uses uiCycles,
                    // which is still 1 in this case.
                    double AmplitudeOfModulation = 0.5;
                    double PercentageOfHop = 0.5;


                    ////////////// CARRIER ///////////
                    CalculateCarrier(
                        fgChannel,
                        Carrier,
                        dCarrierOffsetOfSample,
                        dCarrierFrequency,
                        uiCycles,
                        dOffset,
                        dPhase,
                        uiSamples,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        dNoiseAmplitudeAsCarrier
                        );

                    ////////////// MODULATION ///////////
                    WaveformGenerator.CreateWaveformSamples(
                        CommonFunctions.SignalType.Rectangle,
                        (uint)uiSamples,
                        Modulation,
                        PercentageOfHop,
                        1.0,
                        (double)uiCycles,
                        AmplitudeOfModulation,
                        dPhase,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        1.0);

                    // DDSGeneratorFSK receives dFrequencyHop together with the carrier and
                    // modulation frequencies.
                    WaveformGenerator.DDSGeneratorFSK(
                        (uint)uiSamples,
                        Carrier,
                        Modulation,
                        Wave,
                        dCarrierFrequency,
                        dModulationFrequency,
                        dFrequencyHop,
                        dPhase);
                    break;
                ////////////// PM  //////////
                case MelleVex.MODULATION_TYPE_E.MODULATION_PHASE:

                    ////////////// CARRIER ///////////
                    CalculateCarrier(
                        fgChannel,
                        Carrier,
                        dCarrierOffsetOfSample,
                        dCarrierFrequency,
                        uiCycles,
                        dOffset,
                        dPhase,
                        uiSamples,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        dNoiseAmplitudeAsCarrier
                        );

                    ////////////// MODULATION ///////////
                    CalculateModulation(fgChannel,
                        Modulation,
                        0.5,
                        dModulationFrequency,
                        uiCycles,
                        dOffset,
                        dPhase,
                        uiSamples,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        dNoiseAmplitudeAsCarrier);

                    // PM follows FM: a modulating signal of amplitude 0.5 with the carrier's
                    // offset, combined using the PM deviation instead.
                    WaveformGenerator.DDSGeneratorPM((uint)uiSamples,
                        Carrier,
                        Modulation,
                        Wave,
                        dCarrierFrequency,
                        dModulationFrequency,
                        dPhase,
                        dDeviationInPM);
                    break;
                ////////////// PSK  //////////
                case MelleVex.MODULATION_TYPE_E.MODULATION_PSK:

                    // The PSK carrier is drawn with ts = 4 cycles instead of uiCycles, while the
                    // modulating rectangle keeps uiCycles. dphase, set to 180, is a separate
                    // variable from dPhase and sets only the rectangle's phase.
                    uint ts = 4;
                    double AmplitudeOfModulationPSK = 0.5;
                    double PercentageOfHopPSK = 0.5;
                    double dphase = 180;

                    ////////////// CARRIER ///////////
                    CalculateCarrier(fgChannel, Carrier, dCarrierOffsetOfSample, dCarrierFrequency, ts, dOffset, dPhase, uiSamples, dDutyCycles,
                            dLeadingEdge, dTrailingEdge, dSymmetry, uiDelay, dPulseDelay, dNoiseAmplitudeAsCarrier);

                    ////////////// MODULATION ///////////
                    WaveformGenerator.CreateWaveformSamples(CommonFunctions.SignalType.Rectangle, (uint)uiSamples, Modulation, PercentageOfHopPSK,
                        1.0, (double)uiCycles, AmplitudeOfModulationPSK, dphase, dDutyCycles, dLeadingEdge, dTrailingEdge,
                        dSymmetry, uiDelay, dPulseDelay, 1.0);

                    // The hop phase is divided by the carrier's cycle count, so a PSKHopPhase of
                    // 180 gives 45.
                    double PhaseHopper = dPhaseHop / ts;
                    WaveformGenerator.DDSGeneratorPSK((uint)uiSamples,
                        Carrier,
                        Modulation,
                        Wave,
                        dCarrierFrequency,
                        dModulationFrequency,
                        dPhase,
                        PhaseHopper);
                    break;
                ////////////// PWM  //////////
                case MelleVex.MODULATION_TYPE_E.MODULATION_PWM:
                    // dMaxPWM_DC fills the duty-cycle position of the modulating signal, so it is
                    // built at 50 % duty with the carrier amplitude and offset.
                    double dMaxPWM_DC = 50;

                    ////////////// MODULATION ///////////
                    CalculateModulation(fgChannel,
                        Modulation,
                        dCarrierOffsetOfSample,
                        dModulationFrequency,
                        uiCycles,
                        dOffset,
                        dPhase,
                        uiSamples,
                        dMaxPWM_DC,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        dNoiseAmplitudeAsCarrier
                        );
                    // With a null point list, this call only searches Modulation for its extremes.
                    // dMax and dMin then go by ref into DDSGeneratorPWM. The final search on Wave
                    // starts from whatever values they hold afterwards, not from the seeds.
                    WaveformGenerator.LoadPointsAndSearchMaxMin(null, Modulation, uiSamples, ref dMax, ref dMin);

                    ////////////// CARRIER ///////////
                    WaveformGenerator.DDSGeneratorPWM(
                        (uint)uiSamples,
                        Modulation,
                        Wave,
                        dCarrierOffsetOfSample,
                        dOffset,
                        dDutyCycles,
                        DeviationPWM,
                        ref dMax,
                        ref dMin);
                    break;
                ////////////// SWEEP  //////////
                case MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP:
                    // Sweep needs two extra buffers, which CalculateSweep fills from the
                    // modulation frequency and the start and stop frequencies.
                    IList<double> FrequecyForSweep = new double[uiSamples];
                    IList<double> CarrierForSweep = new double[uiSamples];

                    ////////////// CARRIER ///////////
                    CalculateCarrier(
                        fgChannel,
                        Carrier,
                        dCarrierOffsetOfSample,
                        dCarrierFrequency,
                        uiCycles,
                        dOffset,
                        dPhase,
                        uiSamples,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        dNoiseAmplitudeAsCarrier
                        );

                    CalculateSweep(fgChannel, FrequecyForSweep, CarrierForSweep, dCarrierOffsetOfSample, dModulationFrequency, uiCycles, dOffset,
                        dPhase, uiSamples, dDutyCycles, dLeadingEdge, dTrailingEdge, dSymmetry, uiDelay, dPulseDelay, dStartFrequencyForSweepMode,
                        dStopFrequencyForSweepMode);

                    // As with PWM, the carrier's extremes are searched first and carried by ref
                    // into the sweep generator and the final search.
                    WaveformGenerator.LoadPointsAndSearchMaxMin(null, Carrier, uiSamples, ref dMax, ref dMin);

                    // Every sweep mode except SWEEP_USER_DEFINED uses the rise, hold and return
                    // times. The user-defined mode instead FM-modulates the carrier with
                    // FrequecyForSweep at phase 0, using the FM deviation.
                    if (fgChannel.FGChannelModulation.SweepMode != MelleVex.SWEEP_MODE_E.SWEEP_USER_DEFINED)
                    {
                        WaveformGenerator.DDSGeneratorSweep((uint)uiSamples, Carrier, FrequecyForSweep, CarrierForSweep, Wave, ref dMax, ref dMin,
                            dRiseTimeMSSweep, dHoldTimeMSSweep, dReturnTimeMSSweep, SumOfPeriod, dStartFrequencyForSweepMode, dStopFrequencyForSweepMode);
                    }
                    else
                    {
                        WaveformGenerator.DDSGeneratorFM((uint)uiSamples, Carrier, FrequecyForSweep, Wave, dCarrierFrequency, dModulationFrequency, 0, dDeviationInFM);
                    }
                    break;
            }

            // Noise is added on top of whatever the modulation switch produced, and only when
            // NoiseLevel is non-zero. Modulation is reused for the noise samples. Carrier is
            // replaced by a copy of Wave, or by all ones when the carrier amplitude is 0, before
            // NoiseGenerator writes the combined result into Wave.
            if (dNoiseAmplitude != 0)
            {
                double dNoiseLevel = (double)dNoiseAmplitude;

                WaveformGenerator.GenerateGaussianNoise(Modulation, uiSamples, dNoiseLevel, dOffset);
                Carrier = new double[uiSamples];

                for (int i = 0; i < uiSamples; i++)
                {
                    if (dCarrierOffsetOfSample != 0)
                    {
                        Carrier[i] = Wave[i];
                    }
                    else if (dCarrierOffsetOfSample == 0)
                    {
                        Carrier[i] = 1;
                    }
                }

                WaveformGenerator.NoiseGenerator(uiSamples, Carrier, Modulation, Wave, dCarrierFrequency,
                                dModulationFrequency, dPhase, dAmplitudeModulation);
            }

            // The final samples become trace points and update dMax and dMin. The branches below
            // can then overwrite that range.
            WaveformGenerator.LoadPointsAndSearchMaxMin(listCoordinates, Wave, uiSamples, ref dMax, ref dMin);
            objGraph.InitializeTrace(listCoordinates);


            // For a sine carrier this branch is taken whatever the modulation type, because the
            // two halves of the condition differ only in the modulation test. The range then
            // ignores the extremes found in the samples.
            if ((objFGDevice.ListFGChannel[iCh].FGChannelCarrier.Shape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE &&
                fgChannel.FGChannelModulation.ModulationType == MelleVex.MODULATION_TYPE_E.MODULATION_NONE)
                || (objFGDevice.ListFGChannel[iCh].FGChannelCarrier.Shape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE &&
                fgChannel.FGChannelModulation.ModulationType != MelleVex.MODULATION_TYPE_E.MODULATION_NONE))
            {
                // A sine uses a range of plus and minus its amplitude around the offset, so an AM
                // envelope shows against the full carrier; with zero amplitude it falls back to 0.5.
                double width = dCarrierOffsetOfSample;
                if (dCarrierOffsetOfSample == 0)
                {
                    width = 0.5;
                }

                // Math.Abs keeps the range ordered for a negative amplitude: an amplitude of -2
                // with offset 1 gives a maximum of 3 and a minimum of -1.
                dMax = dOffset + Math.Abs(width);
                dMin = dOffset - Math.Abs(width);

            }
            else if (objFGDevice.ListFGChannel[iCh].FGChannelCarrier.Shape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE &&
                fgChannel.FGChannelModulation.ModulationType == MelleVex.MODULATION_TYPE_E.MODULATION_NONE)
            {
                // A noise carrier without modulation changes the range only when its
                // noise-as-carrier level is 0. Even then only dMax becomes offset + 0.5, and dMin
                // keeps the searched value.
                if (dNoiseAmplitudeAsCarrier == 0)
                {
                    double width = 0.5;

                    dMax = dNoiseAmplitudeAsCarrier + Math.Abs(width) + dOffset;
                }
            }
            else if (objFGDevice.ListFGChannel[iCh].FGChannelCarrier.Shape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE &&
                fgChannel.FGChannelModulation.ModulationType != MelleVex.MODULATION_TYPE_E.MODULATION_NONE &&
                dNoiseAmplitudeAsCarrier == 0)
            {
                // With modulation and a zero noise level, the range is 0.5 either side of the
                // offset: offset 1 gives 1.5 and 0.5.
                double width = 0.5;

                dMax = dNoiseAmplitudeAsCarrier + Math.Abs(width) + dOffset;
                dMin = dNoiseAmplitudeAsCarrier - Math.Abs(width) + dOffset;
            }
            else if (dCarrierOffsetOfSample == 0 || dMax == dMin)
            {
                // Any other zero-amplitude or perfectly flat trace gets a window 1 wide around
                // amplitude plus offset. A DC level of amplitude 2 with offset 1 yields 3.5 and
                // 2.5, so the range this branch sets never has zero height.
                double width = 0.5;

                dMax = dCarrierOffsetOfSample + Math.Abs(width) + dOffset;
                dMin = dCarrierOffsetOfSample - Math.Abs(width) + dOffset;
            }

            // The axis range and all three labels use values rounded to 4 decimals. The mid label
            // is the average of the two: 3 and -1 give 1.
            objGraph.SetMaxMinValue(Math.Round(dMax, 4), Math.Round(dMin, 4));

            // Only the waveform, the mid line and the three range labels are shown; title, axis
            // labels, grid, cursor and samples are hidden.
            objGraph.TitleVisibility = Visibility.Collapsed;
            objGraph.XLabelVisibility = Visibility.Collapsed;
            objGraph.YLabelVisibility = Visibility.Collapsed;
            objGraph.ViewGrid = false;
            objGraph.ViewCursor = false;
            objGraph.ViewSamples = false;
            objGraph.ViewWaveform = true;
            objGraph.GridColor = Brushes.White;
            objGraph.ColorValuesX = Brushes.White;
            objGraph.ColorValuesY = Brushes.White;
            objGraph.MidLineColor = Brushes.White;
            objGraph.BackgroundOfPanel = Brushes.Transparent;
            // dMaxPWM here holds the trace thickness, scaled with the label font: 5.5 at size 27,
            // and about 3.67 at size 18.
            dMaxPWM = 5.5 * m_dFontSizeLabelCmdBar / 27;
            objGraph.ThicknessOfWaveform = dMaxPWM;
            // The waveform and the sample markers share the channel's colour.
            colorOfCurrentChannel = ColorOfCurrentChannel(iCh);
            objGraph.ColorOfWaveform = colorOfCurrentChannel;
            objGraph.ColorOfSamples = colorOfCurrentChannel;

            objGraph.LabelMaxValueContent = Math.Round(dMax, 4).ToString();
            objGraph.LabelMidValueContent = Math.Round((dMax + dMin) / 2, 4).ToString();
            objGraph.LabelMinValueContent = Math.Round(dMin, 4).ToString();
            // All three label sizes follow m_dFontSizeLabelCmdBar, the same value that scales the
            // trace thickness.
            objGraph.LabelMaxValueSize = m_dFontSizeLabelCmdBar;
            objGraph.LabelMidValueSize = m_dFontSizeLabelCmdBar;
            objGraph.LabelMinValueSize = m_dFontSizeLabelCmdBar;
            objGraph.LabelMaxValueForeground = Brushes.White;
            objGraph.LabelMidValueForeground = Brushes.White;
            objGraph.LabelMinValueForeground = Brushes.White;
            objGraph.LabelMaxValueFontWeight = FontWeights.Bold;
            objGraph.LabelMidValueFontWeight = FontWeights.Bold;
            objGraph.LabelMinValueFontWeight = FontWeights.Bold;
            objGraph.LabelValueRangeVisibility = Visibility.Visible;
            objGraph.ViewMidLine = true;

            // SetLabelCyclesBurst runs only when the graph being built belongs to the selected
            // channel.
            if (iCh == (int)m_eChannel)
                SetLabelCyclesBurst();

            return objGraph;
        }

        /// <summary>
        /// Returns a fixed brush for channel indexes 0 to 3; any other index gets the same brush as
        /// channel 0. Each call creates a new BrushConverter and parses the colour string.
        /// </summary>
        private Brush ColorOfCurrentChannel(int iCh)
        {
            BrushConverter bc = new BrushConverter();
            Brush colorOfCurrentChannel = (Brush)bc.ConvertFromString("#FFED00");

            switch (iCh)
            {
                case 0:
                    colorOfCurrentChannel = (Brush)bc.ConvertFromString("#FFED00");
                    break;

                case 1:
                    colorOfCurrentChannel = (Brush)bc.ConvertFromString("#061CFB");
                    break;

                case 2:
                    colorOfCurrentChannel = (Brush)bc.ConvertFromString("#DB002F");
                    break;

                case 3:
                    colorOfCurrentChannel = (Brush)bc.ConvertFromString("#00D10C");
                    break;
            }

            return colorOfCurrentChannel;
        }

        /// <summary>
        /// Fills listdValueCarrier with one carrier according to the channel's Shape. Only the sine
        /// case passes dCarrierFrequency; the other periodic shapes are spread by uiCycles across
        /// uiSamples samples. The default loop assumes the list holds at least uiSamples entries.
        /// </summary>
        private void CalculateCarrier(
             clsFGChannel fgChannel,
             IList<double> listdValueCarrier,
             double dCarrierAmplitude,
             double dCarrierFrequency,
             uint uiCycles,
             double dOffset,
             double dPhase,
             uint uiSamples,
             double dDutyCycles,
             double dLeadingEdge,
             double dTrailingEdge,
             double dSymmetry,
             uint uiDelay,
             double dPulseDelay,
             double dNoiseAmplitude)
        {
            switch (fgChannel.FGChannelCarrier.Shape)
            {
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY:
                    // With no arbitrary samples loaded nothing is written, so the buffer keeps its
                    // previous contents, which are zeros for a new array.
                    if (fgChannel.FGChannelCarrier.SamplesArbitrary != null)
                    {
                        WaveformGenerator.ReadFromFile(
                            listdValueCarrier,
                            fgChannel.FGChannelCarrier.SamplesArbitrary,
                            uiSamples,
                            dCarrierAmplitude,
                            dOffset,
                            uiCycles,
                            dPhase);
                    }
                    break;
                // DC level takes only amplitude and offset; cycles and phase are not passed.
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL:
                    WaveformGenerator.GenerateDcLevel(
                                                    listdValueCarrier,
                                                    uiSamples,
                                                    dCarrierAmplitude,
                                                    dOffset);
                    break;
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_DECAY:
                    // The two exponential shapes differ only in the direction string they pass.
                    WaveformGenerator.CreateExponentialSignal("Decrease", -1, listdValueCarrier, uiSamples, 1.0, dCarrierAmplitude, 0.0, uiCycles, 0,
                       dOffset, dPhase);
                    break;

                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_RISE:
                    WaveformGenerator.CreateExponentialSignal("Increase", -1, listdValueCarrier, uiSamples, 1.0, dCarrierAmplitude, 0.0, uiCycles, 0,
                       dOffset, dPhase);
                    break;
                // Gaussian, haversine, Lorentz and sinc share one argument order: buffer, samples,
                // amplitude, offset, phase, cycles.
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_GAUSSIAN:
                    WaveformGenerator.GenerateGaussian(listdValueCarrier,
                                                     uiSamples,
                                                     dCarrierAmplitude,
                                                     dOffset,
                                                     dPhase,
                                                     uiCycles);
                    break;
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_HAVERSINE:
                    WaveformGenerator.GenerateHaversine(listdValueCarrier,
                                                     uiSamples,
                                                     dCarrierAmplitude,
                                                     dOffset,
                                                     dPhase,
                                                     uiCycles);
                    break;
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_LORENTZ:
                    WaveformGenerator.GenerateLorentz(listdValueCarrier,
                                                    uiSamples,
                                                    dCarrierAmplitude,
                                                    dOffset,
                                                    dPhase,
                                                    uiCycles);
                    break;
                // Noise uses the dNoiseAmplitude argument rather than dCarrierAmplitude, so its
                // level does not depend on the carrier amplitude setting.
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE:
                    WaveformGenerator.GenerateGaussianNoise(listdValueCarrier,
                                                            uiSamples,
                                                            dNoiseAmplitude,
                                                            dOffset);
                    break;

                // Pulse is the only shape that passes Pstandard.TBD_11.Range.Maximum as the last
                // argument; ramp and square pass 1.0 there.
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE:
                    WaveformGenerator.CreateWaveformSamples(
                        CommonFunctions.SignalType.Pulse,
                        uiSamples,
                        listdValueCarrier,
                        dCarrierAmplitude,
                        1.0f,
                        (double)uiCycles,
                        dOffset,
                        dPhase,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        Pstandard.TBD_11.Range.Maximum);
                    break;
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_RAMP:
                    // Ramp is generated as an IncreaseRamp and, like pulse, receives dDutyCycles
                    // and the edge and delay settings.
                    WaveformGenerator.CreateWaveformSamples(
                        CommonFunctions.SignalType.IncreaseRamp,
                        (uint)uiSamples,
                        listdValueCarrier,
                        dCarrierAmplitude,
                        1.0,
                        (double)uiCycles,
                        dOffset,
                        dPhase,
                        dDutyCycles,
                        dLeadingEdge,
                        dTrailingEdge,
                        dSymmetry,
                        uiDelay,
                        dPulseDelay,
                        1.0);
                    break;
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINC:
                    WaveformGenerator.GenerateSinc(listdValueCarrier,
                                                    uiSamples,
                                                    dCarrierAmplitude,
                                                    dOffset,
                                                    dPhase,
                                                    uiCycles);
                    break;
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE:
                    // Sine passes dCarrierFrequency together with uiCycles, and is not given the
                    // duty, edge, symmetry or delay arguments.
                    WaveformGenerator.CreateSineCosine(CommonFunctions.SignalType.Sine,
                                                        uiSamples,
                                                        listdValueCarrier,
                                                        (double)dCarrierAmplitude,
                                                        (double)dCarrierFrequency,
                                                        (double)uiCycles,
                                                        (double)dOffset,
                                                        (double)dPhase);
                    break;
                // Square always uses 50 % duty and ignores dDutyCycles; only the pulse and ramp
                // shapes receive that value.
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SQUARE:
                    WaveformGenerator.CreateWaveformSamples(
                                                CommonFunctions.SignalType.Rectangle,
                                                uiSamples,
                                                listdValueCarrier,
                                                (double)dCarrierAmplitude,
                                                1.0,
                                                (double)uiCycles,
                                                (double)dOffset,
                                                (double)dPhase,
                                                50.0,
                                                dLeadingEdge,
                                                dTrailingEdge,
                                                dSymmetry,
                                                uiDelay,
                                                dPulseDelay,
                                                1.0);
                    break;
                // An unlisted shape produces a flat line of zeros over the first uiSamples
                // entries.
                default:
                    for (int i = 0; i < uiSamples; i++)
                    {
                        listdValueCarrier[i] = 0;
                    }
                    break;
            }


        }
    }
}
