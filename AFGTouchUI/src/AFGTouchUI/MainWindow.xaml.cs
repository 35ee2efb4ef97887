/*
 * Routes events raised by custom user controls (command-bar buttons, finger sliders, the file
 * explorer and the double-value text boxes) to the form's panels, channel state and device
 * actions. Most handlers first check m_bSBElementSelected: when it is set, the event is swallowed
 * and the flag cleared, so that one gesture does not also fire a second action. To close panels,
 * VisibilityPanel marks each panel that is open and passes the marks to PanelHidden, which slides
 * each marked panel out with a storyboard. A button then opens its own panel only if that panel
 * was not just marked, so a second press closes it. Channel changes copy m_eChannel into
 * m_ePrevChannel before writing the new channel, then refresh the import panel, labels, graphs and
 * legend.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using CCLibrary;
using CommonFunctions;
using CustomControlLibrary;
using zallaRen;

namespace AFGTouchUI
{
  public partial class MainForm : Window
  {
    #region Info Button
    #region Task: Panels
    /// <summary>
    /// Dispatches on the NameControl carried by UserControlCustomEventArgs; arguments of any other
    /// type are ignored. Most cases act only on a release ("PreviewMouseLeftButtonUp" or
    /// "StylusUp"), so a press-and-release pair runs the action once.
    /// </summary>
    private void Info_IconButtonPressed(object sender, RoutedEventArgs e)
    {
        // With a stylus over the window and touch turned off, the event is marked handled and
        // dropped before any other check.
        if (IsStylusOver)
        {
            if (m_bTouchOn == false)
            {
                e.Handled = true;
                return;
            }
        }

        // When an element selection is pending, this event only clears the flag and performs no
        // button action.
        if (m_bSBElementSelected == false)
        {
			if (e is UserControlCustomEventArgs)
			{
				UserControlCustomEventArgs eventApp = e as UserControlCustomEventArgs;
				string nameEvent = eventApp.NameControl;

				// All flags start false, and VisibilityPanel can only set them to true.
				// bHideToolsMore is not passed to VisibilityPanel, so it stays false for btnMore's
				// check.
				bool bHideImportPanel = false;
				bool bHideSettingsPanel = false;
				bool bHideSummary = false;
				bool bHideToolsMore = false;
				bool bHideKeyboard = false;


				// The routed event name tells a release from a press; both mouse and stylus
				// releases count.
				bool bButtonReleased = eventApp.REAEvent.RoutedEvent.Name == "PreviewMouseLeftButtonUp";
				bool bStylusRealesed = eventApp.REAEvent.RoutedEvent.Name == "StylusUp";

				switch (nameEvent)
				{
					case "btnSettings":
						// Settings also accepts the icon button's own release event,
						// "PreviewMouseLeftButtonUp_IconButton".
						if (!(bButtonReleased || bStylusRealesed || (eventApp.REAEvent.RoutedEvent.Name == "PreviewMouseLeftButtonUp_IconButton")))
							break;
						VisibilityPanel(ref bHideImportPanel, ref bHideSettingsPanel, ref bHideSummary, ref bHideKeyboard);

						// If Settings was open, VisibilityPanel has just marked it and started its
						// hide, so it is not reopened; a press while it is open therefore closes
						// it.
						if ((SettingsPanel.Visibility == Visibility.Hidden) && bHideSettingsPanel == false)
						{
							SettingsPanel.Visibility = Visibility.Visible;
							// RepeatBehavior(1) plays the storyboard once, and Begin(this, true)
							// starts it as controllable against this window.
							m_Story = (Storyboard)TryFindResource("StoryVisibleSettings");
							m_Story.RepeatBehavior = new RepeatBehavior(1);
							m_Story.Begin(this, true);
						}
						break;

					case "btnRun":
						if (!(bButtonReleased || bStylusRealesed))
							break;
						// Run closes open panels and calls the start handler; it takes no
						// press/release filter beyond the release check above.
						ButtonRunClicked(ref bHideImportPanel, ref bHideSettingsPanel, ref bHideSummary, ref bHideKeyboard);
						break;

					case "btnForceTrg":
						// Force trigger gets the raw event name with no release filter, because it
						// must react to both the press and the release.
						ButtonForceTriggerClicked(ref bHideImportPanel, ref bHideSettingsPanel, ref bHideSummary, ref bHideKeyboard, eventApp.REAEvent.RoutedEvent.Name);
						break;
					case "ibCh1":
						if (!(bButtonReleased || bStylusRealesed))
							break;
						// The previous channel is recorded before the new one is written, so that
						// both are available to the refresh.
						m_ePrevChannel = m_eChannel;
						m_eChannel = MelleVex.CHANNEL_E.CHANNEL_A;

						ChannelSelected();
						break;

					case "ibCh2":
						if (!(bButtonReleased || bStylusRealesed))
							break;
						m_ePrevChannel = m_eChannel;
						m_eChannel = MelleVex.CHANNEL_E.CHANNEL_B;

						ChannelSelected();
						break;

					case "ibCh3":
						if (!(bButtonReleased || bStylusRealesed))
							break;
						m_ePrevChannel = m_eChannel;
						m_eChannel = MelleVex.CHANNEL_E.CHANNEL_C;

						ChannelSelected();
						break;

					case "ibCh4":
						if (!(bButtonReleased || bStylusRealesed))
							break;
						m_ePrevChannel = m_eChannel;
						m_eChannel = MelleVex.CHANNEL_E.CHANNEL_D;

						ChannelSelected();
						break;

					case "btnCopyCh":
						if (!(bButtonReleased || bStylusRealesed))
							break;

						VisibilityPanel(ref bHideImportPanel, ref bHideSettingsPanel, ref bHideSummary, ref bHideKeyboard);
						// The copy handler is called with null sender and args. The graph is
						// reloaded only when a device object exists, and all channels are merged
						// into one graph only when the checkbox is checked (IsChecked == true, so
						// null counts as unchecked).
						m_bttnCopyChannels_Click(null, null);

						if (objFGDevice != null)
						{
							LoadGraph(true);
							if (CBAllChannelGraph.IsChecked == true)
							{
								AllInOneGraphs();
							}
						}

						break;

					case "btnFile":
						if (!(bButtonReleased || bStylusRealesed))
							break;

						// The import panel is recoloured for the current channel before it can
						// slide in.
						Brush brushChannel = ColorOfCurrentChannel((int)m_eChannel);
						ImportPanel.ChangeColorInBaseOfChannel(brushChannel);

						VisibilityPanel(ref bHideImportPanel, ref bHideSettingsPanel, ref bHideSummary, ref bHideKeyboard);
						if ((ImportPanel.Visibility == Visibility.Hidden) && bHideImportPanel == false)
						{
							ImportPanel.Visibility = Visibility.Visible;
							m_Story = (Storyboard)TryFindResource("StoryVisibleImport");
							m_Story.RepeatBehavior = new RepeatBehavior(1);
							m_Story.Begin(this, true);
						}

						break;

					case "btnWaveLib":
						if (!(bButtonReleased || bStylusRealesed))
							break;

						VisibilityPanel(ref bHideImportPanel, ref bHideSettingsPanel, ref bHideSummary, ref bHideKeyboard);
						if ((SumLegend.Visibility == Visibility.Hidden) && bHideSummary == false)
						{
							SumLegend.Visibility = Visibility.Visible;
							// The summary is built before its slide-in animation starts.
							CreateSummary();
							m_Story = (Storyboard)TryFindResource("StoryVisibleSummary");
							m_Story.RepeatBehavior = new RepeatBehavior(1);
							m_Story.Begin(this, true);
						}

						break;

					case "btnWizard":
						if (!(bButtonReleased || bStylusRealesed))
							break;

						// Before the wizard starts, the run-mode and standard-waveform selections
						// are saved into fields, and each grid is reset to cell (0,0).
						m_iWizard_SBRunMode_RowPreviousSelected = Pstandard.SBRunMode.GetRowCellSelected;
						m_iWizard_SBRunMode_ColumnPreviousSelected = Pstandard.SBRunMode.GetColumnCellSelected;

						m_iWizard_SBStandardWaveform_RowPreviousSelected = Pstandard.SBStandardWaveform.GetRowCellSelected;
						m_iWizard_SBStandardWaveform_ColumnPreviousSelected = Pstandard.SBStandardWaveform.GetColumnCellSelected;

						LCyclesBurst.Visibility = Visibility.Hidden;
						// The reset runs only if the selection is not already (0,0). It sets code
						// "00" and a temporary visual from channel 0's generation mode.
						// objFGDevice is dereferenced here without a null check.
						if (!((Pstandard.SBRunMode.GetRowCellSelected == 0) && (Pstandard.SBRunMode.GetColumnCellSelected == 0)))
						{
							Pstandard.SBRunMode.SetPrimaryImageByCode(0, 0);
							MelleVex.GENERATION_MODE_E GMode = objFGDevice.ListFGChannel[0].GenerationMode;
							SetPanelSelectionButtons("CarrierPanel", "RunMode", "00");
							SetTemporaryVisualForWizard(GMode);
						}
						if (!((Pstandard.SBStandardWaveform.GetRowCellSelected == 0) && (Pstandard.SBStandardWaveform.GetColumnCellSelected == 0)))
						{
							Pstandard.SBStandardWaveform.SetPrimaryImageByCode(0, 0);
							MelleVex.GENERATION_MODE_E GMode = objFGDevice.ListFGChannel[0].GenerationMode;
							SetPanelSelectionButtons("CarrierPanel", "CarrierWaveform", "00");
							SetTemporaryVisualForWizard(GMode);
						}

						StartWizard();

						break;

					case "btnMore":
						if (!(bButtonReleased || bStylusRealesed))
							break;

						VisibilityPanel(ref bHideImportPanel, ref bHideSettingsPanel, ref bHideSummary, ref bHideKeyboard);
						if ((ToolsMore.Visibility == Visibility.Hidden) && bHideToolsMore == false)
						{
							ToolsMore.Visibility = Visibility.Visible;
							m_Story = (Storyboard)TryFindResource("StoryVisibleToolsMore");
							m_Story.RepeatBehavior = new RepeatBehavior(1);
							m_Story.Begin(this, true);
						}

						break;

					case "btnDefault":
						if (!(bButtonReleased || bStylusRealesed))
							break;
						DefaultSettings();

						break;

					case "btnOnScreenKey":
						if (!(bButtonReleased || bStylusRealesed))
							break;

						// Toggles the on-screen keyboard flag and swaps the button icon to match,
						// then pushes the new state to the double text boxes.
						if (m_flagIsPopupKeyboardON == true)
						{
							m_flagIsPopupKeyboardON = false;
							CmdB.btnOnScreenKey.LoadImageButton = "GrayIcons\\DisabledOnScreenKeyboardFilled_100.png";
						}
						else
						{
							m_flagIsPopupKeyboardON = true;
							CmdB.btnOnScreenKey.LoadImageButton = "GrayIcons\\EnabledOnScreenKeyboardFilled_100.png";
						}
						SetStateOnScreenKeyboardTextBoxDouble(m_flagIsPopupKeyboardON);
						break;
					case "btnHelp":
						if (!(bButtonReleased || bStylusRealesed))
							break;

						// The info dialog combines the assembly version, the device's firmware
						// release and timestamp, and the current year. ShowDialog blocks until the
						// dialog is closed.
						Version appVersion = typeof(MainForm).Assembly.GetName().Version;
						msgBoxWPF = new MessageBoxWnd();
						SetParameterMsgBox();
						msgBoxWPF.SetImage();

						string strContent = "\nSoftware Version: " + appVersion + "\n";
						strContent = strContent + "Firmware Version: " + objFGDevice.FirmwareRelease + "\n";
						strContent = strContent + "Firmware TimeStamp: " + objFGDevice.FirmwareTimeStamp + "\n";
						strContent = strContent + "Copyright @ " + DateTime.Now.Year.ToString() + " | MelleVex S.r.l\n";
						strContent = strContent + "www.mellevex.example";

						msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.INFO, strContent, MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);

						msgBoxWPF.ShowDialog();

						break;
				}
			}
        }
        else
        {
          m_bSBElementSelected = false;
        }
    }
    #endregion  

    /// <summary>
    /// Pushes the channel in m_eChannel, cast to int, to the import panel, parameter labels,
    /// channel graphs and legend. The command-bar channel path calls it; the slider path repeats
    /// these steps with ChButtonSwap instead.
    /// </summary>
    private void ChannelSelected()
    {
        ImportPanel.SetChannel = (int)m_eChannel;
        ChangeLabelParameterStyle((int)m_eChannel);
        SwitchChannels((int)m_eChannel, false, false);
        CHButtonSwapEnableDisable(true);
        SetLegend();
    }

    /// <summary>
    /// The Run button stays disabled while the synchronous start handler runs, so it cannot be
    /// pressed again before the handler returns.
    /// </summary>
    private void ButtonRunClicked(ref bool bHideImportPanel, ref bool bHideSettingsPanel, ref bool bHideSummary, ref bool bHideKeyboard)
    {
        VisibilityPanel(ref bHideImportPanel, ref bHideSettingsPanel, ref bHideSummary, ref bHideKeyboard);
        CmdB.btnRun.IsEnabled = false;
        m_bttnStart_Click(null, null);
        CmdB.btnRun.IsEnabled = true;
    }

    private void ButtonForceTriggerClicked(ref bool bHideImportPanel, ref bool bHideSettingsPanel, ref bool bHideSummary, ref bool bHideKeyboard, string strNameEvent)
    {
        // Continues unless a stylus is over the window while touch is off.
        if ((IsStylusOver && m_bTouchOn) || (IsStylusOver == false))
        {

            // A press closes open panels and starts the trigger press, and a release ends it.
            // Other event names do nothing.
            if (strNameEvent == "PreviewMouseLeftButtonDown" || strNameEvent == "StylusDown")
            {
                VisibilityPanel(ref bHideImportPanel, ref bHideSettingsPanel, ref bHideSummary, ref bHideKeyboard);
                m_bttnTrigger_PreviewMouseLeftButtonDown(null, null);
            }
            else
            {
                if (strNameEvent == "PreviewMouseLeftButtonUp" || strNameEvent == "StylusUp")
                {
                    m_bttnTrigger_PreviewMouseLeftButtonUp(null, null);
                }
            }
        }
    }

    /// <summary>
    /// Only raises flags for panels whose Visibility is Visible and never lowers them, so callers
    /// must pass false for panels they do not want closed. The hide itself is then delegated to
    /// PanelHidden.
    /// </summary>
    private void VisibilityPanel(ref bool bHideImportPanel, ref bool bHideSettingsPanel, ref bool bHideSummary, ref bool bHideKeyboard)
    {
        if (ImportPanel.Visibility == Visibility.Visible)
        {
            bHideImportPanel = true;
        }

        if (SettingsPanel.Visibility == Visibility.Visible)
        {
            bHideSettingsPanel = true;
        }

        if (SumLegend.Visibility == Visibility.Visible)
        {
            bHideSummary = true;
        }

        if (PKeyboard.Visibility == Visibility.Visible)
        {
            bHideKeyboard = true;
        }

        PanelHidden(bHideImportPanel, bHideSettingsPanel, bHideSummary, bHideKeyboard);
    }

    /// <summary>
    /// Each hide writes its panel's negative ActualHeight into the shared "MarginBottomNeg"
    /// resource right before starting its storyboard. For example, a settings panel 300 units high
    /// sets -300. With several panels open, the resource is overwritten in the order import,
    /// settings, summary, keyboard.
    /// </summary>
    private void PanelHidden(bool bHideImportPanel, bool bHideSettingsPanel, bool bHideSummary, bool bHideKeyboard)
    {
        //Panels Check
        if (bHideImportPanel == true)
        {
            Resources["MarginBottomNeg"] = -ImportPanel.ActualHeight;
            m_Story = (Storyboard)TryFindResource("StoryHiddenImport");
            m_Story.RepeatBehavior = new RepeatBehavior(1);
            m_Story.Begin(this, true);
        }

        if (bHideSettingsPanel == true)
        {
            Resources["MarginBottomNeg"] = -SettingsPanel.ActualHeight;
            m_Story = (Storyboard)TryFindResource("StoryHiddenSettings");
            m_Story.RepeatBehavior = new RepeatBehavior(1);
            m_Story.Begin(this, true);
        }

        if (bHideSummary == true)
        {
            Resources["MarginBottomNeg"] = -SumLegend.ActualHeight;
            m_Story = (Storyboard)TryFindResource("StoryHiddenSummary");
            m_Story.RepeatBehavior = new RepeatBehavior(1);
            m_Story.Begin(this, true);
        }

        if (bHideKeyboard == true)
        {
            // Hiding the keyboard relies on m_ucTxtDouble, which Info_TextboxDoublePressed sets.
            // The box's cover is restored with an empty selection and FirstClick set only if it
            // was not already visible, and OpenKeyboard is always cleared.
            if (m_ucTxtDouble.SetCover != Visibility.Visible)
            {
                m_ucTxtDouble.SelectionLengthOfText = 0;
                m_ucTxtDouble.SetCover = Visibility.Visible;
                m_ucTxtDouble.FirstClick = true;
            }
            m_ucTxtDouble.OpenKeyboard = false;

            Resources["MarginBottomNeg"] = -PKeyboard.ActualHeight;
            m_Story = (Storyboard)TryFindResource("StoryHiddenKeyboard");
            m_Story.RepeatBehavior = new RepeatBehavior(1);
            m_Story.Begin(this, true);
        }
    }

    #endregion  

    #region Info Finger Slider
    /// <summary>
    /// Handles index changes from the graph, settings and parameter finger sliders.
    /// </summary>
    private void Info_FingerSliderSwapChannel(object sender, RoutedEventArgs e)
    {
        if (m_bSBElementSelected == false)
        {
			if (e is UserControlCustomEventArgs)
			{
				UserControlCustomEventArgs eventApp = e as UserControlCustomEventArgs;

				if (eventApp.UCObject is FingerSlider)
				{
					FingerSlider fsTemp = eventApp.UCObject as FingerSlider;
					
					// The slider's previous index is used only to ignore parameter-slider events
					// that did not change the index.
					int iPrev = fsTemp.GetObjectIndexPrec;

					if ((fsTemp.Name == "SlideGraph") || (fsTemp.Name == "SlideSettings"))
					{
						bool bSwapChannel = false;

						// Index 0 always selects the first channel. Higher indexes select a
						// channel only if enough channels exist: with m_ui16NumbChannels = 2,
						// index 2 leaves bSwapChannel false and the channel unchanged.
						switch (fsTemp.ObjectIndex)
						{
							case 0:
								bSwapChannel = true;
								m_ePrevChannel = m_eChannel;
								m_eChannel = MelleVex.CHANNEL_E.CHANNEL_A;
								break;
							case 1:
								// Index 1 needs at least two channels and index 2 at least three.
								// Index 3 needs at least four.
								if (m_ui16NumbChannels > 1)
								{
									bSwapChannel = true;
									m_ePrevChannel = m_eChannel;
									m_eChannel = MelleVex.CHANNEL_E.CHANNEL_B;
								}
								break;
							case 2:
								if (m_ui16NumbChannels > 2)
								{
									bSwapChannel = true;
									m_ePrevChannel = m_eChannel;
									m_eChannel = MelleVex.CHANNEL_E.CHANNEL_C;
								}
								break;
							case 3:
								if (m_ui16NumbChannels > 3)
								{
									bSwapChannel = true;
									m_ePrevChannel = m_eChannel;
									m_eChannel = MelleVex.CHANNEL_E.CHANNEL_D;
								}
								break;
							default:
								bSwapChannel = false;
								break;
						}

						if (bSwapChannel == true)
						{
							// The refresh runs only on a real change. The other slider is moved to
							// the same index, so the graph and settings sliders stay in step.
							if (m_eChannel != m_ePrevChannel)
							{
								if (fsTemp.Name == "SlideGraph")
								{
									SettingsPanel.SlideSettings.ObjectIndex = (int)m_eChannel;
								}
								else if (fsTemp.Name == "SlideSettings")
								{
									SlideGraph.ObjectIndex = (int)m_eChannel;
								}
								ImportPanel.SetChannel = (int)m_eChannel;
								ChangeLabelParameterStyle((int)m_eChannel);
								SwitchChannels((int)m_eChannel, false, false);
								ChButtonSwap((int)m_eChannel, (int)m_ePrevChannel, false);
								SetLegend();
							}
							// The legend is scrolled to the graph slider's offset whenever a valid
							// index was chosen, even if the channel did not change.
							ScrollLegend.ScrollToHorizontalOffset(SlideGraph.GetOffsetScroll);
						}
					}
					else if ((fsTemp.Name == "SlideParameter") && (fsTemp.ObjectIndex != iPrev))
					{
						// A parameter-slider move updates the selected parameter label only when
						// its index actually changed.
						ChangeLabelParameterSelected(fsTemp.ObjectIndex);
					}
				}
			}
        }
        else
        {
            m_bSBElementSelected = false;
        }
    }
    #endregion  

    #region File Explorer
    /// <summary>
    /// VectorName[0] carries the action or keyboard state and VectorName[1] the file name.
    /// Keyboard-state messages return early, before the explorer's hide animation at the end.
    /// </summary>
    private void Info_ExplorerFile(object sender, RoutedEventArgs e)
    {
        if (e is UserControlCustomEventArgs)
        {
          UserControlCustomEventArgs eventApp = e as UserControlCustomEventArgs;

          if (eventApp.VectorName[0].Contains("ViewWindowsKeyboard"))
          {
            //Check if the control is Open or Closed 
            if (eventApp.VectorName[0] == "ViewWindowsKeyboardOpen")
            {
                // When opening with the Windows keyboard on, the explorer is aligned to the top
                // and raised by half its height. The Save path later restores bottom alignment and
                // a zero margin.
                if (m_flagIsWindowsKeyboardON)
                {
                  ExplorerF.VerticalAlignment = VerticalAlignment.Top;
                  ExplorerF.Margin = new Thickness(ExplorerF.Margin.Left, ((-ExplorerF.ActualHeight) / 2), ExplorerF.Margin.Right, ExplorerF.Margin.Bottom);
                }
            }

            if (m_flagIsWindowsKeyboardON == true)
            {
              m_flagIsWindowsKeyboardVisible = true;
              ShowWindowsKeyboard();
            }
            else
            {
              m_flagIsWindowsKeyboardVisible = false;
              CloseWindowsKeyboard();
            }
            return;
          }

          // A non-empty name is a chosen file; an empty name resets the parameter split button.
          // Either way the explorer is hidden afterwards.
          if (eventApp.VectorName[1] != "")
          {
            // The extension is lowercased, so ".SET" also matches.
            string actualExtension = Path.GetExtension(eventApp.VectorName[1]).ToLower();
            bool bPassFile = false;

            // Save always arrives here: the explorer gives a name without the .set extension its
            // extension.
            if (actualExtension == ".set")
            {
                if (eventApp.VectorName[0] == "Open")
                {
                  //Loading Settings in progress...
                  m_bLoadSettings = true;
                  // m_bLoadSettings is true only while OpenSettings runs.
                  OpenSettings(eventApp.VectorName[1]);
                  m_bLoadSettings = false;
                }
                else if (eventApp.VectorName[0] == "Save")
                {
                  CloseWindowsKeyboard();
                  m_flagIsWindowsKeyboardVisible = false;

                  ExplorerF.VerticalAlignment = VerticalAlignment.Bottom;
                  ExplorerF.Margin = new Thickness(0);
                  SaveSettings(eventApp.VectorName[1]);
                }
            }
            else
            {
                // If the import panel rejects the file, an error dialog is shown, and the split
                // button is reset only when the dialog returns true.
                if (!(ImportPanel.AddElement(eventApp.VectorName[1], m_strPathFiles, m_iMaxSample)))
                {
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "File not Correct", MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    bool? result = msgBoxWPF.ShowDialog();
                    if (result == true)
                    {
                        ResetParameterSplitButton();
                    }
                }
                else if (m_flagOpenFile)
                {
                    // A file accepted for the arbitrary choice that opened the explorer is stored
                    // under the slot chosen by eArbFileType; one browsed from the import panel
                    // only joins the library.
                    m_flagOpenFile = false;
                    if (eArbFileType == MelleVex.FILE_TYPE_E.ARB_CARRIER)
                    {
                        m_strFileArbitraryShape = eventApp.VectorName[1];
                        bPassFile = true;
                    }
                    else if (eArbFileType == MelleVex.FILE_TYPE_E.ARB_MODULATION)
                    {
                        m_strFileArbitraryModulation = eventApp.VectorName[1];
                        bPassFile = true;
                    }
                    else if (eArbFileType == MelleVex.FILE_TYPE_E.ARB_SWEEP)
                    {
                        m_strFileArbitrarySweepProfile = eventApp.VectorName[1];
                        bPassFile = true;
                    }
                }
            }

            // The layout is resized only when the arbitrary shape is chosen, the channel carrier
            // is a pulse, and a file was stored. For example, a 500-unit grid gives 200 to the
            // graph slider, 100 to the command bar, and a width of 900/3/2.3 ≈ 130 for each
            // parameter label.
            if (((m_eShape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY) && (objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Shape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE)) && bPassFile)
            {
                double dTemp = GridPrimary.ActualHeight;

                SlideGraph.SetObjectsHeight = dTemp / 5 * 2;
                SlideParameter.SetObjectsHeight = dTemp / 5 * 2 - TitleRow.ActualHeight;

                LCarrierParameter.FontSize = m_dFontSizeLabelParameter / 1.5;
                LCarrierParameter.Width = GridPrimary.ActualWidth / 3 / 2.3;

                LModulationParameter.FontSize = m_dFontSizeLabelParameter / 1.5;
                LModulationParameter.Width = GridPrimary.ActualWidth / 3 / 2.3;

                CmdB.Height = dTemp / 5 * 1;
            }

            //SetGraph
            SetControlPanels(true, false);
            SetLegend();
          }
          else if (eventApp.VectorName[1] == "")
          {
            ResetParameterSplitButton();
          }

          m_Story = (Storyboard)TryFindResource("StoryHiddenExplorerF");
          m_Story.RepeatBehavior = new RepeatBehavior(1);
          m_Story.Begin(this, true);
      }
    }
    #endregion   

    #region TextBox
    /// <summary>
    /// An empty NameControl means the box itself was pressed. "UpdateGraph_" plus the label text of
    /// the last pressed box means its value changed.
    /// </summary>
    private void Info_TextboxDoublePressed(object sender, RoutedEventArgs e)
    {
        if (IsStylusOver)
        {
            if (m_bTouchOn == false)
            {
                e.Handled = true;
                return;
            }
        }

        if (m_bSBElementSelected == false)
        {
          if (e is UserControlCustomEventArgs)
          {
            UserControlCustomEventArgs eventApp = e as UserControlCustomEventArgs;

            if (eventApp.UCObject is ucHighlightTextBoxDoubleWPF)
            {
                if (eventApp.NameControl == "")
                {
                    // The pressed box is kept in m_ucTxtDouble, which the keyboard-hide step and
                    // the UpdateGraph check later read.
                    m_ucTxtDouble = eventApp.UCObject as ucHighlightTextBoxDoubleWPF;

                    if (m_flagIsPopupKeyboardON)
                    {
                        if (m_ucTxtDouble.SetCover != Visibility.Visible)
                        {
                            m_ucTxtDouble.SelectionLengthOfText = 0;
                            m_ucTxtDouble.SetCover = Visibility.Visible;
                            m_ucTxtDouble.FirstClick = true;
                        }

                        // MAX and MIN are disabled when the range bound's text is "Infinity".
                        if (m_ucTxtDouble.Range.Maximum.ToString() == "Infinity")
                        {
                          PKeyboard.EnableDisableMAXButton = false;
                        }
                        else
                        {
                          PKeyboard.EnableDisableMAXButton = true;
                        }

                        if (m_ucTxtDouble.Range.Minimum.ToString() == "Infinity")
                        {
                           PKeyboard.EnableDisableMINButton = false;
                        }
                        else
                        {
                           PKeyboard.EnableDisableMINButton = true;
                        }

                        PKeyboard.m_dResolution = -1;

                        // The cast requires the box's ValueFormatter to be a
                        // clsEngineeringValueFormatter.
                        PKeyboard.Format = ((clsEngineeringValueFormatter)m_ucTxtDouble.ValueFormatter).Format.ToString();

                        PKeyboard.strTitle = m_ucTxtDouble.ContentLabelAssociated;

                        // The preview value and the minimum pass through the box's format. The
                        // interval is passed as it is, and the coarse step is ten intervals
                        // (interval 0.1 gives 1).
                        double dValue = UtilsShare.Format_Conversion(m_ucTxtDouble.Value, PKeyboard.Format);
                        PKeyboard.PreviewValue = dValue;
                        PKeyboard.PreviewInterval = m_ucTxtDouble.Interval;

                        // The default and the maximum go as they are: that format is the value's own
                        // ("S0" for 0), which would make a 3.3 maximum 3.
                        PKeyboard.m_dDefaultValue = m_ucTxtDouble.DefaultValue;
                        PKeyboard.MaxValue = m_ucTxtDouble.Range.Maximum;
                        PKeyboard.MinValue = UtilsShare.Format_Conversion(m_ucTxtDouble.Range.Minimum, PKeyboard.Format);
                        PKeyboard.Interval = m_ucTxtDouble.Interval;
                        PKeyboard.CoarseValue = m_ucTxtDouble.Interval * 10;

                        // The keyboard gets the value both in the box's format (m_dValue) and raw
                        // (m_dActualValue).
                        PKeyboard.m_dValue = dValue;
                        PKeyboard.m_dActualValue = m_ucTxtDouble.Value;
                        PKeyboard.strActualUnitMeasure = m_ucTxtDouble.strActualUnitMeasure;
                        PKeyboard.strNameTextbox = m_ucTxtDouble.Name;
                        PKeyboard.NameLabelAssociated = m_ucTxtDouble.NameLabelAssociated;
                        PKeyboard.ContentLabelAssociated = m_ucTxtDouble.ContentLabelAssociated;

                        PKeyboard.UCParent = eventApp.UCParent;
                        PKeyboard.FirstClick = true;
                        PKeyboard.SetFineCoarse = 0;

                        // The slide-in runs only if the keyboard is hidden; an open keyboard is
                        // reused with the new box's values.
                        if (PKeyboard.Visibility == Visibility.Hidden)
                        {
                            PKeyboard.Visibility = Visibility.Visible;
                            m_Story = (Storyboard)TryFindResource("StoryVisibleKeyboard");
                            m_Story.RepeatBehavior = new RepeatBehavior(1);
                            m_Story.Begin(this, true);
                        }

                        m_ucTxtDouble.OpenKeyboard = true;
                    }
                    else
                    {
                        // Without the popup keyboard, the Windows keyboard is closed when its flag
                        // is off, and the box's cover is collapsed with its selection cleared.
                        if (m_flagIsWindowsKeyboardON == false)
                        {
                          CloseWindowsKeyboard();
                        }

                        m_ucTxtDouble.OpenKeyboard = false;
                        if (m_ucTxtDouble.SetCover == Visibility.Visible)
                        {
                            m_ucTxtDouble.SetCover = Visibility.Collapsed;
                            m_ucTxtDouble.SelectionLengthOfText = 0;
                        }
                    }

                    // ExceedRange is cleared once read, and the advice is skipped while one is
                    // already visible. The maximum text is shown if the inserted value is at or
                    // above Range.Maximum, otherwise the minimum text if it is at or below
                    // Range.Minimum; in any other case the previous text remains.
                    if (m_ucTxtDouble.ExceedRange == true)
                    {
                        m_ucTxtDouble.ExceedRange = false;
                        if (AdviseValueOver.Visibility != Visibility.Visible)
                        {
                            SetPositionAdviseMessage(m_ucTxtDouble);

                            AdviseValueOver.SetTitle = "Out of Range";

                            if (m_ucTxtDouble.GetInsertedValue >= m_ucTxtDouble.Range.Maximum)
                            {
                                AdviseValueOver.SetText = "The Maximum value is : " + m_ucTxtDouble.GetTextValueMax;
                            }
                            else
                            {
                                if (m_ucTxtDouble.GetInsertedValue <= m_ucTxtDouble.Range.Minimum)
                                {
                                    AdviseValueOver.SetText = "The Minimum value is : " + m_ucTxtDouble.GetTextValueMin;
                                }
                            }
                            AdviseValueOver.Visibility = Visibility.Visible;
                        }
                    }
                }
                else if (eventApp.NameControl == "UpdateGraph_" + m_ucTxtDouble.ContentLabelAssociated)
                {
                    // The graph is reloaded only while m_bHourStarted is true.
                    if (m_bHourStarted == true)
                    {
                        LoadGraph(false);
                    }
                }
            }
          }
        }
        else
        {
            // When an element selection is pending, this event only clears the flag.
            m_bSBElementSelected = false;
        }
    }
    #endregion
  }
}
