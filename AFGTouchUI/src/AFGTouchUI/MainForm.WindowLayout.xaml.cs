/*
 * Recomputes the main window layout from its current size: desktops get a bordered window at three
 * quarters of the screen, and tablets get a borderless maximized window. From the usable width it
 * derives a point size and two font sizes, then pushes them, along with fractions of the usable
 * height, into every panel, popup and label. It also decides whether the resize advisory shows,
 * tracking when the pulse waveform is entered and left across successive calls. Window state
 * changes either close the minimize helper window or call MinimizeInterface. Closing stops the
 * clock, saves state and stops the generator, and a physical button press resets the input focus
 * to the carrier parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using GraphLibrary;
using NationalInstruments.Controls;
using CustomControlLibrary;
using MelleVex;
using CommonFunctions;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Windows.Media.Animation;
using System.Xml.XPath;
using Microsoft.Win32;
using System.Windows.Threading;

namespace AFGTouchUI
{
    /// <summary>
    /// Logica di interazione per MainForm.xaml
    /// </summary>
    public partial class MainForm : Window
    {
        /// <summary>
        /// Returns the usable height that drives all sizing, or 0 without touching anything when
        /// the window has no measured width yet.
        /// </summary>
        private double ResizeObject()
        {
            double ret = 0;
            if (WMainForm.ActualWidth != 0)
            {
                //Considero che si tratti di schermi a 16:9
                if (!m_flagTablet)
                {
                    //Standard
                    WindowState = System.Windows.WindowState.Normal;
                    // On a desktop the window is bordered and can only be minimized; for example,
                    // a FullPrimaryScreenWidth of 1920 gives a width of 1440.
                    WindowStyle = WindowStyle.SingleBorderWindow;
                    ResizeMode = ResizeMode.CanMinimize;
                    Width = SystemParameters.FullPrimaryScreenWidth / 4 * 3;
                    Height = SystemParameters.FullPrimaryScreenHeight / 4 * 3;
                }
                else
                {
                    // A portrait tablet screen gets a render height of only a third of the screen
                    // height, while landscape uses the full screen.
                    if (SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth)
                    {
                        //verticale
                        RenderSize = new Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight / 3);
                    }
                    else
                    {
                        //orizzontale
                        RenderSize = new Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
                    }
                        

                    ///////Evitare il ridimensionamento da parte dell utente cosi da non sciupare il layout///////////////////////
                    WindowState = System.Windows.WindowState.Maximized;
                    // Borderless plus CanMinimize keeps the maximized tablet window from being
                    // resized by the user.
                    WindowStyle = WindowStyle.None;
                    ResizeMode = ResizeMode.CanMinimize;
                }
                /////Ridimensionamento Elementi In base all'altezza del pulsante di Close della barra del titolo///////////
                if (SystemParameters.PrimaryScreenHeight < SystemParameters.PrimaryScreenWidth)
                {
                    // In landscape the title bar height is estimated as the gap between the window
                    // and its root grid; Abs keeps it non-negative. In portrait it is taken as 0.
                    m_dTitleBar = Math.Abs(WMainForm.ActualHeight - GridPrimary.ActualHeight);
                }
                else
                {
                    m_dTitleBar = 0;
                }
                ///////////Grandezza A sto giro variabile////////////////////////////
                double ActualWidth = GridPrimary.ActualWidth;
                double ActualHeight = Math.Abs(WMainForm.ActualHeight - m_dTitleBar);


                //Consende di ottenere dei pulsanti squadrati in base al dispositivo in uso.
                m_dSetSizePoints = (1 / 96d) * ActualWidth;
                //Font Size
                m_dFontSizeLabelParameter = (2 / 96d) * ActualWidth;
                m_dFontSizeLabelCmdBar = 0.0140625 * ActualWidth;
                //label
                AdviseResizeApplication.Width = ActualWidth / 3;
                AdviseResizeApplication.Height = ActualHeight / 5;
                AdviseResizeApplication.SetFontSize = m_dFontSizeLabelParameter;

                // The advisory stays hidden until loading has finished and while settings are
                // being loaded.
                if ((!m_bFinishLoaded) || (m_bLoadSettings))
                {
                    AdviseResizeApplication.Visibility = Visibility.Collapsed;
                }
                else if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                {
                    AdviseResizeApplication.Visibility = Visibility.Collapsed;
                    // Remembering pulse as the previous shape and resetting the counter arms the
                    // branch below for when the shape changes away from pulse.
                    wfPrevious = m_eShape;
                    m_iPulse = 0;
                }
                else if (wfPrevious == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                {
                    // After leaving pulse, calls with a counter of 0 and 1 increment it and keep
                    // the advisory hidden; at 2 it is hidden once more and wfPrevious becomes
                    // sine, so the normal branches apply from the next call. A negative counter
                    // leaves the visibility unchanged.
                    if (m_iPulse >= 0 && m_iPulse <= 1)
                    {
                        m_iPulse++;
                        AdviseResizeApplication.Visibility = Visibility.Collapsed;
                    }
                    else if (m_iPulse >= 2)
                    {
                        AdviseResizeApplication.Visibility = Visibility.Collapsed;
                        wfPrevious = WAVEFORM_SHAPE_E.WAVEFORM_SINE;
                    }
                }
                else if (!m_bHideMessageResize)
                {
                    AdviseResizeApplication.Visibility = Visibility.Visible;
                }
                else
                {
                    // m_bHideMessageResize suppresses the advisory for a single call only, since
                    // the flag is cleared here.
                    m_bHideMessageResize = false;
                    AdviseResizeApplication.Visibility = Visibility.Collapsed;
                }
                    




                if (m_flagTablet)
                {
                    CmdB.IsTouchDevice = true;
                }
                else
                {
                    CmdB.IsTouchDevice = false;
                }
                    
                CmdB.NumOfChannels = m_ui16NumbChannels;
                CmdB.FontSizeLabelButton = m_dFontSizeLabelCmdBar;

                int count = 0, CounterPulse = 0;

                // Requires ListFGChannel to hold at least m_ui16NumbChannels entries.
                for (count = 0; count < m_ui16NumbChannels; count++)
                {
                    if (objFGDevice.ListFGChannel[count].FGChannelCarrier.Shape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                        CounterPulse++;
                }
                // The graph and parameter areas each take 2/5 of the height by default; if any
                // channel uses a pulse carrier, the split changes. With a height of 1000, that
                // moves from 400/400 to a 300 graph and a 500 parameter area, so with the 1/5
                // command bar the total stays at 4/5 plus 1/5.
                double HeightWS = ActualHeight / 5 * 2, GS = ActualHeight / 5 * 2;
                if (CounterPulse > 0)
                {
                    HeightWS = ActualHeight / 5 * 1.5;
                    GS = ActualHeight / 5 * 2.5;
                }


   
                //Grandezza Sfondo Parametri                
                SlideParameter.SetSizePoints = m_dSetSizePoints;
                SlideParameter.SetObjectsWidth = ActualWidth;
                // The parameter slide's height excludes the title row.
                SlideParameter.SetObjectsHeight = Math.Abs(GS - TitleRow.ActualHeight);



                LCarrierParameter.FontSize  = m_dFontSizeLabelParameter/1.5;
                // Both parameter labels are a third of the width divided by 2.3, for example 1920
                // / 3 / 2.3 ≈ 278.
                LCarrierParameter.Width = ActualWidth / 3 / 2.3  ;
                LModulationParameter.FontSize = m_dFontSizeLabelParameter / 1.5;
                LModulationParameter.Width = ActualWidth / 3 / 2.3;

                ImgLogo.Visibility =  Visibility.Collapsed ;


                TxtHour.FontSize = (m_dFontSizeLabelParameter / 2);


                //Grandezza Guadagno 
                SlideGraph.SetSizePoints = m_dSetSizePoints;

                    SlideGraph.SetObjectsHeight = HeightWS;

	            // On a tablet the graph width is based on the full screen width rather than the
	            // root grid width.
	            if(m_flagTablet)
                 SlideGraph.SetObjectsWidth = ((SystemParameters.FullPrimaryScreenWidth/3)*2);
                else 
                 SlideGraph.SetObjectsWidth = ActualWidth / 3 * 2 ;

                // Keeps the graph slide positioned on the current channel.
                SlideGraph.ObjectIndex = (int)m_eChannel;

                // On a tablet the legend has one 2/3-screen page per channel; on a desktop it
                // takes the graph's scroll width. Its scroll offset is then matched to the
                // graph's.
                if (m_flagTablet)
                    rectSlideLegend.Width = SystemParameters.FullPrimaryScreenWidth / 3 * 2 * m_ui16NumbChannels;
                else
                    rectSlideLegend.Width = SlideGraph.GetWidthScroll;
                ScrollLegend.ScrollToHorizontalOffset(SlideGraph.GetOffsetScroll);


                //Grandezza Finestra Comando ///////// 

                           
                CmdB.Height = ActualHeight / 5 * 1;
                CmdB.SetMarginImage = 15;

                // The settings, keyboard, import, summary and tools panels all take 4/5 of the
                // height, leaving the remaining fifth for the command bar.
                double HeightSettings = ActualHeight / 5 * 4;

                SettingsPanel.SetFontSize = m_dFontSizeLabelParameter;
                SettingsPanel.SetSizePoints = m_dSetSizePoints;

                //Dimensione Finestra Load/Save
                SettingsPanel.Height = HeightSettings;

                SettingsPanel.SlideSettings.SetObjectsHeight = (HeightSettings);
                SettingsPanel.SlideSettings.SetObjectsWidth = ActualWidth ;


                //NumericKeyboard###########

                PKeyboard.SetFontSizeTEXTBOX = m_dFontSizeLabelParameter + 10;
                PKeyboard.SetFontSizeTitle = m_dFontSizeLabelParameter;
                PKeyboard.SetFontSizeButton = m_dFontSizeLabelParameter;
                PKeyboard.Height = ActualHeight / 5 * 4;


                    //Dimensione Overlap Popup/Finestra ///////// 
                PopUpTrigger.SetFontSize = m_dFontSizeLabelParameter;
                PopUpTrigger.Width = ActualWidth / 3 * 1.5;
                PopUpTrigger.Height = ActualHeight / 3 * 2;

                PopUpMarker.SetFontSize = m_dFontSizeLabelParameter;
                PopUpMarker.Width = ActualWidth / 3 * 1.5;
                PopUpMarker.Height = ActualHeight / 3 * 2;

                //Dimensione Upload Panel////////////////////////////////
                ImportPanel.SetCheckBoxGraph =  (30 * ActualWidth / 1920);
                ImportPanel.SetFontSize = m_dFontSizeLabelCmdBar;
                ImportPanel.Width = ActualWidth;
                ImportPanel.Height = ActualHeight / 5 * 4;

                //Dimensione SUMMARY
                SumLegend.SetFontSize = m_dFontSizeLabelCmdBar;
                SumLegend.Width = ActualWidth;
                SumLegend.Height = ActualHeight / 5 * 4;

                ///WaveformSettings Dimension///////
                
                CBAllChannelGraph.FontSize = m_dFontSizeLabelParameter/1.2;
                // Keeps a fixed height-to-font ratio, so a font of 35 gives a height of 80.
                CBAllChannelGraph.Height  = CBAllChannelGraph.FontSize *80/35;
                // The burst cycles label uses four fifths of the command bar font.
                LCyclesBurst.FontSize = m_dFontSizeLabelCmdBar - m_dFontSizeLabelCmdBar / 5;

                // Shared divisor for the current-channel summary labels, so their font size is two
                // thirds of the parameter font.
                double divider = 1.5;

                //Current Labels Update
                LCurrentCh.FontSize = m_dFontSizeLabelParameter;
                LCoupled.FontSize = m_dFontSizeLabelParameter/2.5;

                LWaveform_Label.FontSize = m_dFontSizeLabelParameter / divider;
                LModType_Label.FontSize = m_dFontSizeLabelParameter / divider;
                LGenMode_Label.FontSize = m_dFontSizeLabelParameter / divider;
                LOut_Label.FontSize = m_dFontSizeLabelParameter / divider;

                LWaveform.FontSize = m_dFontSizeLabelParameter / divider;
                LModType.FontSize = m_dFontSizeLabelParameter / divider;
                LGenMode.FontSize = m_dFontSizeLabelParameter / divider;
                LOut.FontSize = m_dFontSizeLabelParameter / divider;


                //Update ExplorerF
                    ExplorerF.SetFontSize = m_dFontSizeLabelCmdBar;
                    ExplorerF.ImportWavesPath = m_strPathFiles;
                    ExplorerF.Width = ActualWidth / 3;
                    ExplorerF.Height = ActualHeight / 1.5;
                  
                    // An empty PathFolder means no folder is open, so there is nothing to reload.
                    if (ExplorerF.PathFolder != "")
                        ExplorerF.DirectPath(ExplorerF.PathFolder);

               

                {
                ToolsMore.SetFontSize = m_dFontSizeLabelCmdBar;
                    ToolsMore.Height = ActualHeight / 5 * 4;
                }
                //Standard Update
                Pstandard.SetFontSize = m_dFontSizeLabelParameter;

                Pmodulation.SetFontSize = m_dFontSizeLabelParameter;

                AdviseValueOver.Width = ActualWidth / 3;
                AdviseValueOver.Height = ActualHeight / 8;
                AdviseValueOver.SetFontSize = m_dFontSizeLabelParameter;
                // Only reached when the window has a width, so callers see 0 otherwise.
                ret = ActualHeight;                                 
                
            }
            return ret;
        }

        #region STATE CHANGED PULS GENERIC FUNCTIONS

        protected override void OnStateChanged(EventArgs e)
        {
            // Because && binds tighter than ||, the Normal state alone selects this branch;
            // Maximized selects it only when the helper window is visible and m_bMinimize is set.
            if (m_WndMin.IsVisible && m_bMinimize && WindowState == System.Windows.WindowState.Maximized || WindowState == System.Windows.WindowState.Normal)
            {
                m_bMinimize = false;
                // Handlers are detached before closing, so the closed helper window no longer
                // calls back into this form.
                m_WndMin.PreviewMouseLeftButtonUp -= Wnd_PreviewMouseLeftButtonUp;
                m_WndMin.StylusUp -= Wnd_Min_StylusUp;
                m_WndMin.Close();
            }
            else if(!m_WndMin.IsVisible && !m_bMinimize && WindowState == System.Windows.WindowState.Minimized)
            {
                // Runs only when the helper window is not already shown and the minimize flag is
                // clear, so repeated Minimized notifications do not open it twice.
                MinimizeInterface();
            }
 	         base.OnStateChanged(e);
        }


        #endregion
        
        /// <summary>
        /// Copies the previous width from the size-change info onto ToolsMore; the null check
        /// covers calls that arrive before the panel exists.
        /// </summary>
        private void CmdB_DimensionInfo(object sender, SizeChangedInfo e)
        {
            double Width = e.PreviousSize.Width;

            if (ToolsMore != null)
            {

                ToolsMore.Width = Width;
            }
        }


        /// <summary>
        /// Order of shutdown: stop the clock timer, persist the beep flag and the current setup,
        /// hide the window, stop the generator and resume the SCPI service state, then end the
        /// application.
        /// </summary>
        private void WMainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_dispatcherTimerHour.Stop();
            // The beep flag is written only when the file already exists, and a new StreamWriter
            // overwrites its previous content.
            if(File.Exists(UtilsShare.m_strPathData + m_strInstrument + "\\BeepFile.txt"))
            {
                using (StreamWriter sw = new StreamWriter(UtilsShare.m_strPathData + m_strInstrument + "\\BeepFile.txt"))
                {
                    sw.WriteLine(m_bBeepOn);
                }
            }
            
            SaveSettings(m_strFileCurrentySetup);

            // Hiding before stopping the hardware keeps the closing window off screen while the
            // stop calls run.
            Hide();
            clsHWInterface.FunctionGeneratorStop();
            clsUtility.PauseSCPIService(false);
            
            Application.Current.Shutdown();
        }


        /// <summary>
        /// Handles a physical front-panel button: it deactivates the numeric text editing, closes
        /// the open overlays and returns the parameter view to the carrier.
        /// </summary>
        private void ChangeParameterFromButtonPhysichalPressed()
        {
            // Restores the cover over the numeric box and clears any selection; FirstClick is set
            // so the next touch starts a fresh entry.
            if (m_ucTxtDouble.SetCover != Visibility.Visible)
            {
                m_ucTxtDouble.SelectionLengthOfText = 0;
                m_ucTxtDouble.SetCover = Visibility.Visible;
                m_ucTxtDouble.FirstClick = true;
            }

            // Visibility is captured before anything is hidden, so the helper receives which
            // panels were open.
            bool settingsPanelOpen = false;
            bool importPanelOpen = false;
            bool sumlegendPanelOpen = false;
            if (SettingsPanel.Visibility == Visibility.Visible)
                settingsPanelOpen = true;
            if (ImportPanel.Visibility == Visibility.Visible)
                importPanelOpen = true;
            if (SumLegend.Visibility == Visibility.Visible)
                sumlegendPanelOpen = true;
            HideElementsFromInputFrontPanel(importPanelOpen, settingsPanelOpen, sumlegendPanelOpen, false);

            //Default Carrier
            if (SlideParameter.ObjectIndex != 0)
            {
                SlideParameter.ObjectIndex = 0;
                ChangeLabelParameterSelected(SlideParameter.ObjectIndex);
            }
        }
    }

    
}
