/*
 * Turns global keyboard-hook events from a physical front panel into instrument actions, and lets
 * touch or pen input through to a shared hit-test routine only while touch is enabled. Key-up
 * events drive a small state machine in m_iStateMachineButtonUpFrontPanel: releasing Ctrl or Shift
 * arms it, and the very next key-up picks an action such as run, force trigger, editing a
 * parameter field, cycling or disabling channels, or closing panels. Key-down events keep a
 * separate counter, m_iStateMachineButtonDownFrontPanel, used only for the press half of Ctrl then
 * 4 and for the knob's Left/Right keys. While m_bWizardBegan is true, both handlers ignore
 * everything except Tab and Alt. Window mouse and stylus handlers check m_bTouchOn, which
 * SetTouchOn sets and Ctrl then H toggles, before passing pointer positions to
 * MainTouchButtonDown.
 */
using MelleVex;
using CustomControlLibrary;
using System;
using System.Windows;
using System.Windows.Media;
using Forms = System.Windows.Forms;
using Point = System.Windows.Point;

namespace AFGTouchUI
{
    public partial class MainForm
    {
        /// <summary>
        /// Runs on every key release. A command is two releases in a row: Ctrl then 4, 5, 7 or H,
        /// or Shift then 1 to 9. A key that does not fit the armed state sends the machine back to
        /// idle, so a stray key in between cancels the sequence.
        /// </summary>
        private void M_objKeyboardHookManager_KeyUp(object sender, Forms.KeyEventArgs e)
        {
            // These hide flags start false on each event. Branches either fill them from current
            // panel visibility or pass them by ref so the called routine can set them.
            bool bHideImpPanel = false;
            bool bHideSettiPanel = false;
            bool bHideSummPanel = false;
            bool bHideKeybPanel = false;

            // Tab and a bare Alt are swallowed before any other check, even while the wizard runs.
            // Modifiers must equal Alt exactly, so Alt combined with Ctrl or Shift does not match
            // here.
            if (e.KeyValue == (int)Forms.Keys.Tab || e.Modifiers == Forms.Keys.Alt)
            {
                e.Handled = true;
                return;
            }

            // While the wizard is active, key-ups are not marked handled and the state machine
            // does not move.
            if (m_bWizardBegan == false)
            {
                // Idle state. Releasing Ctrl arms state 1 and releasing Shift arms state 6. Since
                // these are key-up events, the modifier must be fully released before the digit is
                // pressed.
                if (m_iStateMachineButtonUpFrontPanel == 0)
                {
                    if (e.KeyValue == (int)Forms.Keys.ControlKey)
                    {
                        e.Handled = true;
                        m_iStateMachineButtonUpFrontPanel = 1;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.ShiftKey)
                    {
                        e.Handled = true;
                        m_iStateMachineButtonUpFrontPanel = 6;
                        return;
                    }
                    // Any other key in the idle state leaves the machine at 0.
                    m_iStateMachineButtonUpFrontPanel = 0;
                }
                else if (m_iStateMachineButtonUpFrontPanel == 1)
                {
                    // Every key after Ctrl clears the split-button selection flag, whether or not
                    // it matches a command.
                    m_bSBElementSelected = false;
                    // The digit checks use the top-row D keys, so numeric-keypad codes fall
                    // through to the reset below.
                    if (e.KeyValue == (int)Forms.Keys.D4)
                    {
                        e.Handled = true;
                        if (m_bIsRunning == true)
                        {
                            // This is the release half of the force trigger. The key-down handler
                            // sends the press half with "PreviewMouseLeftButtonDown" when the same
                            // 4 goes down. Both halves act only while m_bIsRunning is true, and
                            // the state resets either way.
                            ButtonForceTriggerClicked(ref bHideImpPanel, ref bHideSettiPanel
                                    , ref bHideSummPanel, ref bHideKeybPanel, "PreviewMouseLeftButtonUp");
                        }
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.D7)
                    {
                        e.Handled = true;
                        // Ctrl then 7 closes whatever is open. Each flag is set only for a panel
                        // that is Visible now, so hidden panels are not hidden a second time.
                        if (SettingsPanel.Visibility == Visibility.Visible)
                        {
                            bHideSettiPanel = true;
                        }

                        if (ImportPanel.Visibility == Visibility.Visible)
                        {
                            bHideImpPanel = true;
                        }

                        if (SumLegend.Visibility == Visibility.Visible)
                        {
                            bHideSummPanel = true;
                        }

                        if (PKeyboard.Visibility == Visibility.Visible)
                        {
                            bHideKeybPanel = true;
                        }

                        // The routine also plays the explorer's hide animation if the explorer is
                        // showing, so this combination closes the explorer as well.
                        HideElementsFromInputFrontPanel(bHideImpPanel, bHideSettiPanel
                            , bHideSummPanel, bHideKeybPanel);
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.D5)
                    {
                        e.Handled = true;
                        // Ctrl then 5 runs the same path as the on-screen Run button. Its hide
                        // flags come back by ref and are not used afterwards.
                        ButtonRunClicked(ref bHideImpPanel, ref bHideSettiPanel
                            , ref bHideSummPanel, ref bHideKeybPanel);
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.H)
                    {
                        e.Handled = true;
                        // Ctrl then H flips touch and stylus input on or off. The mouse and stylus
                        // handlers at the end of this file read the same m_bTouchOn flag.
                        SetTouchOn(!m_bTouchOn);
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    // Any other key after Ctrl returns to idle without marking the event handled.
                    m_iStateMachineButtonUpFrontPanel = 0;
                }
                else if (m_iStateMachineButtonUpFrontPanel == 6)
                {
                    // Shift then a digit acts on the parameter grid of Pstandard and on channels.
                    // The split-button selection flag is cleared first, as in state 1.
                    m_bSBElementSelected = false;
                    if (e.KeyValue == (int)Forms.Keys.D1)
                    {
                        e.Handled = true;
                        // Shift then 1 edits the top-left field, but only when its label contains
                        // "amplitude" or "high level" (case-insensitive). Five checks run in turn
                        // and each tests a different pairing of popup-keyboard mode and keyboard
                        // state. This first one covers popup mode with the keyboard still closed:
                        // it goes straight to editing without changing the label format.
                        if (Pstandard.TBD_00.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_00.ContentLabelAssociated.ToLower().Contains("amplitude")
                                    || Pstandard.TBD_00.ContentLabelAssociated.ToLower().Contains("high level"))
                            {
                                if (m_flagIsPopupKeyboardON == true && PKeyboard.IsVisible == false)
                                {  
                                        ChangeParameterFromButtonPhysichalPressed();
                                        Pstandard.TBD_00.ForceFocus();
                                        PKeyboard.UpdateUnitVisible();  
                                        m_iStateMachineButtonUpFrontPanel = 0;
                                        return;
                                }                           
                            }
                        }

                        // Second case: the popup keyboard is open and its title already names
                        // amplitude or high level. The label format is switched to the amplitude
                        // form, and the label click handler is called with null event args, as if
                        // L_00 had been tapped, before editing starts.
                        if (Pstandard.TBD_00.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_00.ContentLabelAssociated.ToLower().Contains("amplitude")
                                    || Pstandard.TBD_00.ContentLabelAssociated.ToLower().Contains("high level"))
                            {
                                if (m_flagIsPopupKeyboardON == true 
                                        && PKeyboard.IsVisible == true)
                                {
                                    if (PKeyboard.strTitle.ToLower().Contains("amplitude")== true
                                        || PKeyboard.strTitle.ToLower().Contains("high level") == true)
                                    {
                                        Pstandard.ChangeLabelFormatAmplitude();
                                        LabelMouseButtonUp(Pstandard.L_00, null);
                                        ChangeParameterFromButtonPhysichalPressed();
                                        Pstandard.TBD_00.ForceFocus();

                                        PKeyboard.UpdateUnitVisible();
                                        m_iStateMachineButtonUpFrontPanel = 0;
                                        return;
                                    }
                                }
                            }
                        }

                        // Third case: the keyboard is open for a different parameter. The field is
                        // focused for editing, but the label click is not replayed.
                        if (Pstandard.TBD_00.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_00.ContentLabelAssociated.ToLower().Contains("amplitude")
                                    || Pstandard.TBD_00.ContentLabelAssociated.ToLower().Contains("high level"))
                            {
                                if (m_flagIsPopupKeyboardON == true
                                        && PKeyboard.IsVisible == true && PKeyboard.strTitle.ToLower().Contains("amplitude") == false
                                        && PKeyboard.strTitle.ToLower().Contains("high level") == false)
                                {
                                    ChangeParameterFromButtonPhysichalPressed();
                                    Pstandard.TBD_00.ForceFocus();

                                    PKeyboard.UpdateUnitVisible();
                                    m_iStateMachineButtonUpFrontPanel = 0;
                                    return;
                               }
                            }
                        }

                        // Fourth case: popup mode is off and the field's cover is Visible. It goes
                        // straight to editing, as in the first case.
                        if (Pstandard.TBD_00.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_00.ContentLabelAssociated.ToLower().Contains("amplitude")
                                    || Pstandard.TBD_00.ContentLabelAssociated.ToLower().Contains("high level"))
                            {
                                if (m_flagIsPopupKeyboardON == false
                                        && Pstandard.TBD_00.SetCover == Visibility.Visible)
                                {
                                    ChangeParameterFromButtonPhysichalPressed();
                                    Pstandard.TBD_00.ForceFocus();

                                    PKeyboard.UpdateUnitVisible();
                                    m_iStateMachineButtonUpFrontPanel = 0;
                                    return;
                               }
                            }
                        }

                        // Last case: popup mode is off and the cover is Collapsed. It repeats the
                        // label reformat and simulated click, and then falls through to the shared
                        // reset instead of returning early. If the label does not match, or the
                        // cover is in some other state, none of the five checks fires and only the
                        // reset runs.
                        if (Pstandard.TBD_00.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_00.ContentLabelAssociated.ToLower().Contains("amplitude")
                                    || Pstandard.TBD_00.ContentLabelAssociated.ToLower().Contains("high level"))
                            {
                                if (m_flagIsPopupKeyboardON == false 
                                        && Pstandard.TBD_00.SetCover == Visibility.Collapsed)
                                {
                                    Pstandard.ChangeLabelFormatAmplitude();
                                    LabelMouseButtonUp(Pstandard.L_00, null);
                                    ChangeParameterFromButtonPhysichalPressed();
                                    Pstandard.TBD_00.ForceFocus();

                                    PKeyboard.UpdateUnitVisible();
                                }
                            }
                        }
                        // Every path through Shift then 1 ends with the machine back at idle.
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.D2)
                    {
                        e.Handled = true;
                        // Shift then 2 repeats the same five checks for the top-right field
                        // TBD_01. Here the label or keyboard title must contain "frequency" or
                        // "period", and the reformat step uses the frequency format and replays a
                        // click on L_01.
                        if (Pstandard.TBD_01.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_01.ContentLabelAssociated.ToLower().Contains("frequency")
                                    || Pstandard.TBD_01.ContentLabelAssociated.ToLower().Contains("period"))
                            {
                                if (m_flagIsPopupKeyboardON == true && PKeyboard.IsVisible == false)
                                {
                                    ChangeParameterFromButtonPhysichalPressed();
                                    Pstandard.TBD_01.ForceFocus();

                                    PKeyboard.UpdateUnitVisible();
                                    m_iStateMachineButtonUpFrontPanel = 0;
                                    return;
                                }
                            }
                        }

                        // Keyboard open with a matching title: reformat to frequency, simulate an
                        // L_01 click, then edit.
                        if (Pstandard.TBD_01.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_01.ContentLabelAssociated.ToLower().Contains("frequency")
                                    || Pstandard.TBD_01.ContentLabelAssociated.ToLower().Contains("period"))
                            {
                                if (m_flagIsPopupKeyboardON == true
                                        && PKeyboard.IsVisible == true)
                                {
                                    if (PKeyboard.strTitle.ToLower().Contains("frequency") == true
                                        || PKeyboard.strTitle.ToLower().Contains("period") == true)
                                    {
                                        Pstandard.ChangeLabelFormatFrequency();
                                        LabelMouseButtonUp(Pstandard.L_01, null);
                                        ChangeParameterFromButtonPhysichalPressed();
                                        Pstandard.TBD_01.ForceFocus();

                                        PKeyboard.UpdateUnitVisible();
                                        m_iStateMachineButtonUpFrontPanel = 0;
                                        return;
                                    }
                                }
                            }
                        }

                        // Keyboard open for another parameter: edit without the label click.
                        if (Pstandard.TBD_01.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_01.ContentLabelAssociated.ToLower().Contains("frequency")
                                    || Pstandard.TBD_01.ContentLabelAssociated.ToLower().Contains("period"))
                            {
                                if (m_flagIsPopupKeyboardON == true
                                        && PKeyboard.IsVisible == true && PKeyboard.strTitle.ToLower().Contains("frequency") == false
                                        && PKeyboard.strTitle.ToLower().Contains("period") == false)
                                {
                                    ChangeParameterFromButtonPhysichalPressed();
                                    Pstandard.TBD_01.ForceFocus();

                                    PKeyboard.UpdateUnitVisible();
                                    m_iStateMachineButtonUpFrontPanel = 0;
                                    return;
                                }
                            }
                        }

                        // Popup mode off and cover Visible: edit directly.
                        if (Pstandard.TBD_01.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_01.ContentLabelAssociated.ToLower().Contains("frequency")
                                    || Pstandard.TBD_01.ContentLabelAssociated.ToLower().Contains("period"))
                            {
                                if (m_flagIsPopupKeyboardON == false
                                        && Pstandard.TBD_01.SetCover == Visibility.Visible)
                                {
                                    ChangeParameterFromButtonPhysichalPressed();
                                    Pstandard.TBD_01.ForceFocus();

                                    PKeyboard.UpdateUnitVisible();
                                    m_iStateMachineButtonUpFrontPanel = 0;
                                    return;
                                }
                            }
                        }

                        // Popup mode off and cover Collapsed: reformat and click, then fall
                        // through to the reset.
                        if (Pstandard.TBD_01.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_01.ContentLabelAssociated.ToLower().Contains("frequency")
                                    || Pstandard.TBD_01.ContentLabelAssociated.ToLower().Contains("period"))
                            {
                                if (m_flagIsPopupKeyboardON == false
                                        && Pstandard.TBD_01.SetCover == Visibility.Collapsed)
                                {
                                    Pstandard.ChangeLabelFormatFrequency();
                                    LabelMouseButtonUp(Pstandard.L_01, null);
                                    ChangeParameterFromButtonPhysichalPressed();
                                    Pstandard.TBD_01.ForceFocus();

                                    PKeyboard.UpdateUnitVisible();
                                }
                            }
                        }
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.D3)
                    {
                        e.Handled = true;
                        // Shift then 3 only flips the parameter slide when all five overlays are
                        // exactly Hidden. A Collapsed overlay counts neither as Hidden nor as
                        // Visible, so if one is Collapsed and none is Visible, neither branch
                        // runs.
                        if (PKeyboard.Visibility == Visibility.Hidden && ExplorerF.Visibility == Visibility.Hidden
                                && ImportPanel.Visibility == Visibility.Hidden && SettingsPanel.Visibility == Visibility.Hidden
                                    && SumLegend.Visibility == Visibility.Hidden)
                        {
                            // The switch swaps pages 0 and 1. For example, ObjectIndex 0 becomes 1
                            // and 1 becomes 0. Any other index is left unchanged, but the label
                            // refresh below still runs for it.
                            switch (SlideParameter.ObjectIndex)
                            {
                                case 0:
                                    if (SlideParameter.ObjectIndex != 1)
                                    {
                                        SlideParameter.ObjectIndex = 1;
                                    }
                                    break;

                                case 1:
                                    if (SlideParameter.ObjectIndex != 0)
                                    {
                                        SlideParameter.ObjectIndex = 0;
                                    }
                                    break;
                            }
                            // This refreshes the selected-parameter labels to match whichever
                            // slide page is now showing.
                            ChangeLabelParameterSelected(SlideParameter.ObjectIndex);
                        }
                        else if (PKeyboard.Visibility == Visibility.Visible ||
                                ExplorerF.Visibility == Visibility.Visible ||
                                    ImportPanel.Visibility == Visibility.Visible ||
                                        SettingsPanel.Visibility == Visibility.Visible ||
                                            SumLegend.Visibility == Visibility.Visible)
                        {
                            // If any overlay is open, it first closes the explorer, with all panel
                            // flags false, and then hands the still-false flags by ref to
                            // VisibilityPanel for the panel visibility change.
                            HideElementsFromInputFrontPanel(false, false, false, false);
                            VisibilityPanel(ref bHideImpPanel, ref bHideSettiPanel, ref bHideSummPanel, ref bHideKeybPanel);
                        }
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.D4)
                    {
                        e.Handled = true;
                        // Shift then 4 uses the same five checks for the bottom-left field TBD_10,
                        // matching "offset" or "low level". Its reformat step calls
                        // ChangeLabelFormatAmplitude and replays a click on L_10.
                        if (Pstandard.TBD_10.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_10.ContentLabelAssociated.ToLower().Contains("offset")
                                    || Pstandard.TBD_10.ContentLabelAssociated.ToLower().Contains("low level"))
                            {
                                if (m_flagIsPopupKeyboardON == true && PKeyboard.IsVisible == false)
                                {
                                        ChangeParameterFromButtonPhysichalPressed();
                                        Pstandard.TBD_10.ForceFocus();

                                        PKeyboard.UpdateUnitVisible();
                                        m_iStateMachineButtonUpFrontPanel = 0;
                                        return;
                                }
                            }
                        }

                        // Keyboard open with an offset or low-level title: reformat, simulate the
                        // L_10 click, then edit.
                        if (Pstandard.TBD_10.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_10.ContentLabelAssociated.ToLower().Contains("offset")
                                    || Pstandard.TBD_10.ContentLabelAssociated.ToLower().Contains("low level"))
                            {
                                if (m_flagIsPopupKeyboardON == true
                                        && PKeyboard.IsVisible == true)
                                {
                                    if (PKeyboard.strTitle.ToLower().Contains("offset") == true
                                        || PKeyboard.strTitle.ToLower().Contains("low level") == true)
                                    {
                                        Pstandard.ChangeLabelFormatAmplitude();
                                        LabelMouseButtonUp(Pstandard.L_10, null);
                                        ChangeParameterFromButtonPhysichalPressed();
                                        Pstandard.TBD_10.ForceFocus();

                                        PKeyboard.UpdateUnitVisible();
                                        m_iStateMachineButtonUpFrontPanel = 0;
                                        return;
                                    }
                                }
                            }
                        }

                        // Keyboard open for another parameter: edit without the label click.
                        if (Pstandard.TBD_10.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_10.ContentLabelAssociated.ToLower().Contains("offset")
                                    || Pstandard.TBD_10.ContentLabelAssociated.ToLower().Contains("low level"))
                            {
                                if (m_flagIsPopupKeyboardON == true
                                        && PKeyboard.IsVisible == true && PKeyboard.strTitle.ToLower().Contains("offset") == false
                                        && PKeyboard.strTitle.ToLower().Contains("low level") == false)
                                {
                                    ChangeParameterFromButtonPhysichalPressed();
                                    Pstandard.TBD_10.ForceFocus();

                                    PKeyboard.UpdateUnitVisible();
                                    m_iStateMachineButtonUpFrontPanel = 0;
                                    return;
                                }
                            }
                        }

                        // Popup mode off and cover Visible: edit directly.
                        if (Pstandard.TBD_10.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_10.ContentLabelAssociated.ToLower().Contains("offset")
                                    || Pstandard.TBD_10.ContentLabelAssociated.ToLower().Contains("low level"))
                            {
                                if (m_flagIsPopupKeyboardON == false
                                        && Pstandard.TBD_10.SetCover == Visibility.Visible)
                                {
                                    ChangeParameterFromButtonPhysichalPressed();
                                    Pstandard.TBD_10.ForceFocus();

                                    PKeyboard.UpdateUnitVisible();
                                    m_iStateMachineButtonUpFrontPanel = 0;
                                    return;
                                }
                            }
                        }

                        // Popup mode off and cover Collapsed: reformat and click, then fall
                        // through to the reset.
                        if (Pstandard.TBD_10.Visibility == Visibility.Visible)
                        {
                            if (Pstandard.TBD_10.ContentLabelAssociated.ToLower().Contains("offset")
                                    || Pstandard.TBD_10.ContentLabelAssociated.ToLower().Contains("low level"))
                            {
                                if (m_flagIsPopupKeyboardON == false
                                        && Pstandard.TBD_10.SetCover == Visibility.Collapsed)
                                {
                                    Pstandard.ChangeLabelFormatAmplitude();
                                    LabelMouseButtonUp(Pstandard.L_10, null);
                                    ChangeParameterFromButtonPhysichalPressed();
                                    Pstandard.TBD_10.ForceFocus();

                                    PKeyboard.UpdateUnitVisible();
                                }
                            }
                        }
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.D5)
                    {
                        e.Handled = true;
                        // Shift then 5 edits the bottom-right field when its label names phase or
                        // delay. Unlike 1, 2 and 4, it ignores popup mode, keyboard title and
                        // cover state, and it never reformats or replays a label click.
                        if (Pstandard.TBD_11.Visibility == Visibility.Visible && (Pstandard.TBD_11.ContentLabelAssociated.ToLower().Contains("phase")
                                || Pstandard.TBD_11.ContentLabelAssociated.ToLower().Contains("delay")))
                        {
                            ChangeParameterFromButtonPhysichalPressed();
                            Pstandard.TBD_11.ForceFocus();

                            PKeyboard.UpdateUnitVisible();
                        }
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.D6)
                    {
                        e.Handled = true;
                        
                        // Shift then 6 closes only the import and summary panels, if they are
                        // Visible, and leaves settings and the keyboard as they are. It then puts
                        // keyboard focus on the settings button.
                        if (ImportPanel.Visibility == Visibility.Visible)
                        {
                            bHideImpPanel = true;
                        }

                        if (SumLegend.Visibility == Visibility.Visible)
                        {
                            bHideSummPanel = true;
                        }

                        HideElementsFromInputFrontPanel(bHideImpPanel, false, bHideSummPanel, false);
                        CmdB.btnSettings.ForceFocus();

                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.D7)
                    {
                        e.Handled = true;
                        // Shift then 7 moves to the next channel, but only while the keyboard and
                        // explorer are both Hidden.
                        if (PKeyboard.Visibility == Visibility.Hidden && ExplorerF.Visibility == Visibility.Hidden)
                        {
                            // The previous channel is saved first so ChButtonSwap can restyle both
                            // the old and the new channel button.
                            m_ePrevChannel = m_eChannel;
                            // The step depends on the channel count. With 1 channel it stays on A.
                            // With 2 it toggles between A and B. With 4 it steps up by one through
                            // the enum, so B becomes C and D wraps to A. Any other count leaves
                            // m_eChannel unchanged, but the refresh below still runs.
                            if (m_ui16NumbChannels == 1)
                            {
                                m_eChannel = CHANNEL_E.CHANNEL_A;
                            }
                            else if (m_ui16NumbChannels == 2)
                            {
                                switch (m_eChannel)
                                {
                                    case CHANNEL_E.CHANNEL_A:
                                        m_eChannel = CHANNEL_E.CHANNEL_B;
                                        break;
                                    case CHANNEL_E.CHANNEL_B:
                                        m_eChannel = CHANNEL_E.CHANNEL_A;
                                        break;
                                }
                            }
                            else if (m_ui16NumbChannels == 4)
                            {
                                if (m_eChannel == CHANNEL_E.CHANNEL_D)
                                {
                                    m_eChannel = CHANNEL_E.CHANNEL_A;
                                }
                                else
                                {
                                    m_eChannel = m_eChannel + 1;
                                }
                            }

                            // The new channel index is pushed into the import panel, the parameter
                            // labels, the settings slide, the graph slide and the legend scroll
                            // offset. This keeps every view on the same channel before
                            // SwitchChannels and the button swap run.
                            ImportPanel.SetChannel = (int)m_eChannel;
                            ChangeLabelParameterStyle((int)m_eChannel);
                            SettingsPanel.SlideSettings.ObjectIndex = (int)m_eChannel;
                            SlideGraph.ObjectIndex = (int)m_eChannel;
                            ScrollLegend.ScrollToHorizontalOffset(SlideGraph.GetOffsetScroll);

                            SwitchChannels((int)m_eChannel, false, false);

                            ChButtonSwap((int)m_eChannel, (int)m_ePrevChannel, false);

                            SetLegend();
                        }
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.D8)
                    {
                        e.Handled = true;
                        // Shift then 8 turns every output off. The hardware is only touched once
                        // m_fInitialized is true. Before that, the IsEnable flags are left as they
                        // are, and only the styling pass below runs.
                        if (m_fInitialized == true)
                        {
                            CmdB.EnableCh1 = false;
                            CmdB.EnableCh2 = false;
                            CmdB.EnableCh3 = false;
                            CmdB.EnableCh4 = false;

                            for (int i = 0; i < m_ui16NumbChannels; i++)
                            {
                                // IsEnable is cleared first so that its negation passes true,
                                // which means disabled, to the hardware call. A non-zero return
                                // shows a warning with the 1-based channel number, for example
                                // "SetChannel 3 Disabled failed!" for i = 2. The loop then carries
                                // on with the remaining channels.
                                objFGDevice.ListFGChannel[i].IsEnable = false;
                                if (clsHWInterface.SetChannelDisabled((CHANNEL_E)i, !objFGDevice.ListFGChannel[i].IsEnable) != 0)
                                {
                                    System.Windows.MessageBox.Show("SetChannel " + (i + 1).ToString() + " Disabled failed!"
                                                    , "", MessageBoxButton.OK, MessageBoxImage.Warning);
                                }
                            }
                        }

                        // Channels that are not selected and are disabled get a transparent
                        // zero-width border, white "OFF" text and the disabled icon for their
                        // 1-based number, for example IconChannelsCH2_Disabled.png for i = 1.
                        for (int i = 0; i < m_ui16NumbChannels; i++)
                        {
                            if (i != (int)m_eChannel)
                            {
                                if (objFGDevice.ListFGChannel[i].IsEnable == false)
                                {
                                    ChangeStyleChannel(i, Brushes.Transparent, 0, "ImagesChannels\\IconChannelsCH" + (i + 1).ToString() + "_Disabled.png", Brushes.White, "OFF");
                                }
                            }
                        }

                        // The selected channel, if disabled, is styled separately with a red
                        // border of width 3 and red "OFF" text, so it stays marked as current.
                        if (objFGDevice.ListFGChannel[(int)m_eChannel].IsEnable == false)
                        {
                            ChangeStyleChannel((int)m_eChannel, Brushes.Red, 3, "ImagesChannels\\IconChannelsCH" + ((int)m_eChannel + 1).ToString() + "_Disabled.png", Brushes.Red, "OFF");
                        }
                        SetLegend();
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    else if (e.KeyValue == (int)Forms.Keys.D9)
                    {
                        e.Handled = true;
                        // Shift then 9 restores default settings. The summary is rebuilt only if
                        // it is currently shown, so an open summary does not keep stale values.
                        DefaultSettings();
                        if (SumLegend.Visibility == Visibility.Visible)
                        {
                            CreateSummary();
                       }
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                    // Any other key after Shift returns to idle without marking the event handled.
                    m_iStateMachineButtonUpFrontPanel = 0;
                }
            }
        }

        /// <summary>
        /// Closes the overlays chosen by the four flags through PanelHidden. If the explorer is
        /// Visible, it also resets the split button and runs the explorer hide animation first,
        /// whatever the flags say.
        /// </summary>
        private void HideElementsFromInputFrontPanel(bool bHideImportPanel, bool bHideSettingsPanel,bool bHideSummary, bool bHideKeyboard)
        {
            if (ExplorerF.Visibility == Visibility.Visible)
            {
                ResetParameterSplitButton();
                
                // The storyboard is looked up from resources on each call and stored in m_Story.
                // Its repeat is set to a single iteration so the hide plays once, and it is
                // started as controllable against this window.
                m_Story = (System.Windows.Media.Animation.Storyboard)this.TryFindResource("StoryHiddenExplorerF");
                m_Story.RepeatBehavior = new System.Windows.Media.Animation.RepeatBehavior(1);
                m_Story.Begin(this, true);
            }

            PanelHidden(bHideImportPanel, bHideSettingsPanel, bHideSummary, bHideKeyboard);
        }

        /// <summary>
        /// Handles presses. Its own two-state counter only recognises Ctrl then 4, the press half
        /// of the force trigger. It also treats Left/Right as knob turns that may be swallowed.
        /// </summary>
        private void M_objKeyboardHookManager_KeyDown(object sender, Forms.KeyEventArgs e)
        {
            // This matches the key-up filter, so Tab and bare Alt are swallowed on both edges.
            if (e.KeyValue == (int)Forms.Keys.Tab || e.Modifiers == Forms.Keys.Alt)
            {
                e.Handled = true;
                return;
            }

            if (m_bWizardBegan == false)
            {
                // Any key press outside the wizard dismisses the over-range advice popup before
                // the key is interpreted.
                if (AdviseValueOver.Visibility == Visibility.Visible)
                {
                    AdviseValueOver.Visibility = Visibility.Hidden;
                }

                if (e.KeyValue == (int)Forms.Keys.Right || e.KeyValue == (int)Forms.Keys.Left)
                {
                    // A knob turn (Ctrl+Left/Right) ends the Ctrl step like any other key.
                    m_iStateMachineButtonDownFrontPanel = 0;
                    // A knob turn is swallowed only when the keyboard and explorer are Hidden and
                    // the edit field's cover is not Collapsed. In that case it also resets the
                    // key-up machine, so a pending Ctrl or Shift sequence is cancelled. Otherwise
                    // the arrow key is left unhandled.
                    if (PKeyboard.Visibility == Visibility.Hidden && m_ucTxtDouble.SetCover != Visibility.Collapsed
                                    && ExplorerF.Visibility == Visibility.Hidden)
                    {
                        e.Handled = true;
                        m_iStateMachineButtonUpFrontPanel = 0;
                        return;
                    }
                }
                else
                {
                    // The press of Ctrl arms state 1 here, separate from the key-up machine, which
                    // arms on the release.
                    if (m_iStateMachineButtonDownFrontPanel == 0)
                    {
                        if (e.KeyValue == (int)Forms.Keys.ControlKey)
                        {
                            e.Handled = true;
                            m_iStateMachineButtonDownFrontPanel = 1;
                            return;
                        }
                        m_iStateMachineButtonDownFrontPanel = 0;
                    }
                    else if (m_iStateMachineButtonDownFrontPanel == 1)
                    {
                        // Only 4 is recognised after Ctrl on the press side. Its matching release
                        // is handled by the key-up machine.
                        if (e.KeyValue == (int)Forms.Keys.D4)
                        {
                            e.Handled = true;
                            bool bHideImpPanel = false;
                            bool bHideSettiPanel = false;
                            bool bHideSummPanel = false;
                            bool bHideKeybPanel = false;

                            if (m_bIsRunning == true)
                            {
                                // The hide flags are created here just to satisfy the ref
                                // parameters and are not read afterwards.
                                ButtonForceTriggerClicked(ref bHideImpPanel, ref bHideSettiPanel
                                    , ref bHideSummPanel, ref bHideKeybPanel, "PreviewMouseLeftButtonDown");
                            }
                            m_iStateMachineButtonDownFrontPanel = 0;
                            return;
                        }
                        // Any key other than 4, including a repeated Ctrl press, returns this
                        // counter to idle.
                        m_iStateMachineButtonDownFrontPanel = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the new touch state and returns 0, since no other result is set.
        /// </summary>
        private int SetTouchOn(bool bTouchOn)
        {
            int i32Result = 0;

            m_bTouchOn = bTouchOn;

            return i32Result;
        }

        /// <summary>
        /// When a stylus or touch is over the window and touch is off, the mouse press is marked
        /// handled so it goes no further. When a stylus is over and touch is on, nothing happens
        /// here, because the stylus handler deals with that contact. A plain mouse press forwards
        /// its positions to MainTouchButtonDown.
        /// </summary>
        private void WMainForm_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (IsStylusOver == true && m_bTouchOn == false)
            {
                e.Handled = true;
            }
            else
            {
                if (IsStylusOver == false)
                {
                    // The press point is measured relative to each overlay so MainTouchButtonDown
                    // can hit-test every element in its own coordinates. Only the X value is taken
                    // for the window itself, giving 15 values in all.
                    double dbMainForm_LeftMouseDown = e.GetPosition(this).X;
                    double dbToolsMo_LeftMouseDown = e.GetPosition(ToolsMore).X;
                    // Despite its name, this variable holds the Y coordinate relative to
                    // ToolsMore.
                    double dbToolsMoX_LeftMouseDown = e.GetPosition(ToolsMore).Y;
                    double dbExplorerF_LeftMouseDown = e.GetPosition(ExplorerF).X;
                    double dbExplorerFY_LeftMouseDown = e.GetPosition(ExplorerF).Y;
                    double dbPopUpMarker_LeftMouseDown = e.GetPosition(PopUpMarker).X;
                    double dbPopUpMarkerY_LeftMouseDown = e.GetPosition(PopUpMarker).Y;
                    double dbPopUpTrigger_LeftMouseDown = e.GetPosition(PopUpTrigger).X;
                    double dbPopUpTriggerY_LeftMouseDown = e.GetPosition(PopUpTrigger).Y;
                    double dbUCTxtDouble_LeftMouseDown = e.GetPosition(m_ucTxtDouble).X;
                    double dbUCTxtDoubleY_LeftMouseDown = e.GetPosition(m_ucTxtDouble).Y;
                    double dbAdviseValue_LeftMouseDown = e.GetPosition(AdviseValueOver).X;
                    double dbAdviseValueY_LeftMouseDown = e.GetPosition(AdviseValueOver).Y;
                    double dbSplitFinger_LeftMouseDown = e.GetPosition(m_sbv2FingerSelected).X;
                    double dbSplitFingerY_LeftMouseDown = e.GetPosition(m_sbv2FingerSelected).Y;

                    // The original event args are passed along so the shared routine can mark the
                    // press handled.
                    MainTouchButtonDown(dbMainForm_LeftMouseDown, dbToolsMo_LeftMouseDown, dbToolsMoX_LeftMouseDown, dbExplorerF_LeftMouseDown, dbExplorerFY_LeftMouseDown,
                        dbPopUpMarker_LeftMouseDown, dbPopUpMarkerY_LeftMouseDown, dbPopUpTrigger_LeftMouseDown, dbPopUpTriggerY_LeftMouseDown,
                        dbUCTxtDouble_LeftMouseDown, dbUCTxtDoubleY_LeftMouseDown, dbAdviseValue_LeftMouseDown, dbAdviseValueY_LeftMouseDown,
                        dbSplitFinger_LeftMouseDown, dbSplitFingerY_LeftMouseDown, e);
                }
            }
        }

        /// <summary>
        /// A stylus contact reaches MainTouchButtonDown only while touch is on. Otherwise it is
        /// marked handled, which blocks touch input at the window.
        /// </summary>
        private void WMainForm_StylusDown(object sender, System.Windows.Input.StylusDownEventArgs e)
        {
            if (m_bTouchOn == true)
            {
                // The same 15 values as in the mouse path are read, but from the stylus device, so
                // both input kinds reach MainTouchButtonDown in the same order.
                double dbMainForm_StylusDown = e.StylusDevice.GetPosition(this).X;
                double dbToolsMo_StylusDown = e.StylusDevice.GetPosition(ToolsMore).X;
                double dbToolsMoY_StylusDown = e.StylusDevice.GetPosition(ToolsMore).Y;
                double dbExplorerF_StylusDown = e.StylusDevice.GetPosition(ExplorerF).X;
                double dbExplorerFY_StylusDown = e.StylusDevice.GetPosition(ExplorerF).Y;
                double dbPopUpMarker_StylusDown = e.StylusDevice.GetPosition(PopUpMarker).X;
                double dbPopUpMarkerY_StylusDown = e.StylusDevice.GetPosition(PopUpMarker).Y;
                double dbPopUpTrigger_StylusDown = e.StylusDevice.GetPosition(PopUpTrigger).X;
                double dbPopUpTriggerY_StylusDown = e.StylusDevice.GetPosition(PopUpTrigger).Y;
                double dbUCTxtDouble_StylusDown = e.StylusDevice.GetPosition(m_ucTxtDouble).X;
                double dbUCTxtDoubleY_StylusDown = e.StylusDevice.GetPosition(m_ucTxtDouble).Y;
                double dbAdviseValue_StylusDown = e.StylusDevice.GetPosition(AdviseValueOver).X;
                double dbAdviseValueY_StylusDown = e.StylusDevice.GetPosition(AdviseValueOver).Y;
                double dbSplitFinger_StylusDown = e.StylusDevice.GetPosition(m_sbv2FingerSelected).X;
                double dbSplitFingerY_StylusDown = e.StylusDevice.GetPosition(m_sbv2FingerSelected).Y;

                MainTouchButtonDown(dbMainForm_StylusDown, dbToolsMo_StylusDown, dbToolsMoY_StylusDown, dbExplorerF_StylusDown, dbExplorerFY_StylusDown,
                        dbPopUpMarker_StylusDown, dbPopUpMarkerY_StylusDown, dbPopUpTrigger_StylusDown, dbPopUpTriggerY_StylusDown,
                        dbUCTxtDouble_StylusDown, dbUCTxtDoubleY_StylusDown, dbAdviseValue_StylusDown, dbAdviseValueY_StylusDown,
                        dbSplitFinger_StylusDown, dbSplitFingerY_StylusDown, e);
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// PreviewStylusUp tunnels from the window down to its children. Marking it handled while
        /// touch is off stops stylus releases from reaching the window's child controls, matching
        /// the blocked stylus-down above.
        /// </summary>
        private void WMainForm_PreviewStylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            if (m_bTouchOn == false)
            {
                e.Handled = true;
            }
        }
    }
}
