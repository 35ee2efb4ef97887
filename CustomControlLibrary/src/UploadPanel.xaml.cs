using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using Shapes = System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using GraphLibrary;
using CommonFunctions;

namespace CustomControlLibrary
{
    /// <summary>
    /// Logica di interazione per UploadPanel.xaml
    /// </summary>
    public partial class UploadPanel : UserControl
    {

        #region EventDefinitionForCustomObject

        //Delegate definition for the custom events
        public delegate void UserControlCustomEventHandler(object sender, CommonFunctions.UserControlCustomEventArgs e);

        //Event for forced simulation
        public static readonly RoutedEvent ClickButtonUpForced = EventManager.RegisterRoutedEvent("PreviewMouseLeftButtonUp_ElementSelected", RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler), typeof(UploadPanel));
        public event RoutedEventHandler ChangeCustom
        {
            add { AddHandler(ChangeCustomEvent, value); }
            remove { RemoveHandler(ChangeCustomEvent, value); }
        }
        /// <summary>
        /// Bubbling event whose args carry the chosen modality and the file path of the selected
        /// waveform.
        /// </summary>
        public static readonly RoutedEvent ChangeCustomEvent = EventManager.RegisterRoutedEvent("ChangeCustom", RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler), typeof(UploadPanel));
        #endregion

        /// <summary>
        /// Accepted extensions, with the dot, matched by AddElement against the lowercased extension.
        /// </summary>
        private string[] strVectFormat = { ".set",".csv",".txt"};
        /// <summary>
        /// A slot is ColumnWave / (2 * 10) = ColumnWave / 20. Graphs are 12 slots wide and spacers
        /// one slot.
        /// </summary>
        private const int m_iconstEl = 10;//Number of elements to display in the list of waveforms, applies to the height of the SPWave and the height value of its children
        private const int m_iconstColumn = 2; //Number of columns to display in the list of waveforms
        /// <summary>
        /// Index in m_vectObjWaves of the selected waveform. Its graph is SPWave child 4 + 2 *
        /// index.
        /// </summary>
        private int m_iIndexObject                         = 0;
        /// <summary>
        /// Number of loaded waveforms. It must match m_vectObjWaves and the graphs in SPWave.
        /// </summary>
        private int m_iElement                             = m_iconstEl;
        private int m_iDecimalRound                        = 2;
        private double m_dScaleFactor                      = 1;
        private double m_dDistanceForCheckbox              = 0;
        private Brush m_brushColorWaveform                 = Brushes.Yellow;
        private List<object> m_vectObjWaves                = new List<object>();
        private int m_iChannel                             = 0;
        /// <summary>
        /// False only while ResetCheckBox unchecks the other boxes.
        /// </summary>
        private bool m_bCheckByUser                        = true;
        private Brush m_brushColorSelection                = Brushes.LightGray;
        private double m_dFontSize                         = 40;
        private double m_dSizeCk                           = 30;
        /// <summary>
        /// False only for a selection started from the list, so the list does not scroll.
        /// </summary>
        private bool m_bSetOffsetScrollbarList             = true;
        private string m_strModality                       = "";

        private int m_iIndexFakeSelected                   = -1;

        public UploadPanel()
        {
            InitializeComponent();
        }

        #region ControlCustomProperty 
        /// <summary>
        /// Define default setting for Font Size
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public double SetFontSize
        {
            get             
            {
                return m_dFontSize; 
            }
            set             
            {
                m_dFontSize = value;
                // Resizes at once. Before layout the widths are still 0.
                Resize();
            }
        }

        /// <summary>
        /// Define CheckBox widht and heights
        /// </summary>
        public double SetCheckBoxGraph
        {
            get             
            {
                return m_dSizeCk;
            }
            set             
            { 
                // Takes effect on the next build or resize.
                m_dSizeCk = value;
            }
        }

        /// <summary>
        /// Define current DAC channel
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public int SetChannel
        {
            get             
            {
                return m_iChannel;
            }
            set             
            {
                m_iChannel = value;
                // The label is refreshed so the channel number changes at once.
                SetLabelText(m_iIndexObject);
            }
        }

        /// <summary>
        /// Defines the number of digits for application of the approximation of the waveform range values (max, min and average value)
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public int SetDecimalApproximationRangeValues
        {
            get             
            {
                return m_iDecimalRound;
            }
            set             
            { 
                // Applies only to graphs built afterwards. Values already shown keep their
                // rounding.
                m_iDecimalRound = value;
            }

        }

        /// <summary>
        /// Define color of selection waveform
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public Brush SetColorSelectionItemList
        {
            get             
            {
                return m_brushColorSelection;
            }
            set             
            { 
                m_brushColorSelection = value;
            }

        }

        /// <summary>
        /// Define label of BrowseButtonUploadPanel
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public string SetGetContentBrowseButton
        {
            get             
            {
                return BtnBrowse.SetLabel;
            }
            set             
            {
                BtnBrowse.SetLabel = value;
            }
        }

        /// <summary>
        /// Define label of ArbCarBtn
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public string SetGetContentCarrierButton
        {
            get             
            {
                return BtnArbCarr.SetLabel;
            }
            set             
            {
                BtnArbCarr.SetLabel = value;
            }
        }

        /// <summary>
        /// Define label of ModBtn
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public string SetGetContentModulButton
        {
            get             
            {
                return BtnMod.SetLabel;
            }
            set             
            {
                BtnMod.SetLabel = value;
            }
        }

        /// <summary>
        /// Define the label of the SweepBtn
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public string SetGetContentSweepButton
        {
            get             
            {
                return BtnSweep.SetLabel;
            }
            set             
            {
                BtnSweep.SetLabel = value;
            }
        }

        public string SetPath
        {
            get             
            {
                return TxtPath.Text;
            }
            set             
            {
                TxtPath.Text = value;
            }
        }

        /// <summary>
        /// Implements a completely painted rectangle to simulate the buttons disabled
        /// </summary>
        /// <param name="vis">Hidden parameter and child parameters</param>
        /// <param name="dOpacity">Opacity</param>
        public void SetFakeDisable(Visibility vis, double dOpacity)
        {
            // The rectangle covers the carrier, modulation and sweep buttons but not Browse. Drawn
            // over them, it takes their taps at any opacity, while the opacity sets how much of
            // the buttons shows through.
            RectOpacity.Visibility = vis;
            RectOpacity.Opacity = dOpacity;
        }
        #endregion

        #region PublicFunctionForAnotherPage
        /// <summary>
        /// Change the color of the waveform according to the selected channel from DAC Options Page
        /// </summary>
        /// <param name="brushColor"></param>
        public void ChangeColorInBaseOfChannel(Brush brushColor)
        {
            // The stored brush colours graphs built later. The loop recolours the ones already
            // shown.
            m_brushColorWaveform = brushColor; 
            int iCountEl = 0;
            foreach (Grid item in SPWave.Children)
            {
                iCountEl = item.Children.Count;
                for (int k = 0; k < iCountEl;k++)
                {
                    if (item.Children[k] != null)
                    {
                        if (item.Children[k] is GraphLabel)
                        {
                            (item.Children[k] as GraphLabel).ColorOfWaveform = brushColor;
                        }
                    }
                }
            }
        }
        #endregion

        #region LAYOUT

        /// <summary>
        /// All interface elements are loaded
        /// </summary>
        private void UCUpload_Loaded(object sender, RoutedEventArgs e)
        {
            // Resize runs on Loaded because actual widths are known only after layout. All graph,
            // spacer and row sizes are absolute pixels taken from them.
            Resize();
            if (m_vectObjWaves == null)
            {
                AddWavesDefault();
                CreateGridList();
            }
            // Loaded waveform buttons images
            BtnBrowse.LoadImageButton = "ImagesUploadPanel\\OpenFolderLight_100.png";
            BtnArbCarr.LoadImageButton = "ImagesUploadPanel\\LoadCarrier_100.png";
            BtnMod.LoadImageButton = "ImagesUploadPanel\\LoadModulation_100.png";
            BtnSweep.LoadImageButton = "ImagesUploadPanel\\LoadSweep_100.png";
        }

        /// <summary>
        /// Automatic resizing of the elements
        /// </summary>
        private void Resize()
        {
            //Resize of graph
            UpdateDimensionWavesGraph(ColumnWaveList.ActualWidth, ColumnWave.ActualWidth);

            //Change ScrollViewer
            SetScrollBarWaves(m_iIndexObject);
            SetScrollBarList(m_iIndexObject);

            //Resize FontSize
            double dCorrectionWidth = 40;
            ResizeFont();

            //Resize BtnBrowse
            BtnBrowse.LblDescription.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Size sizeLabel = BtnBrowse.LblDescription.DesiredSize;
            // The image side is the command bar height minus the label's natural height, clamped
            // at zero. A row of 150 and a label of 50 give 100 by 100 images on all four buttons.
            // Measuring with infinite space yields the unconstrained height.
            dCorrectionWidth = RowCommandBar.ActualHeight - sizeLabel.Height;
            if (dCorrectionWidth < 0)
                dCorrectionWidth = 0;
            BtnBrowse.SetImageWidth = dCorrectionWidth;
            BtnBrowse.SetImageHeight = dCorrectionWidth;

            //Resize BtnCarr
            BtnArbCarr.SetImageWidth = dCorrectionWidth;
            BtnArbCarr.SetImageHeight = dCorrectionWidth;

            //Resize BtnMod
            BtnMod.SetImageWidth = dCorrectionWidth;
            BtnMod.SetImageHeight = dCorrectionWidth;

            //Resize BtnSweep
            BtnSweep.SetImageWidth = dCorrectionWidth;
            BtnSweep.SetImageHeight = dCorrectionWidth;
        }

        /// <summary>
        /// Automatically resizes text fonts
        /// </summary>
        private void ResizeFont()
        {
            double dDivChar = 1.2;
            // The path box and button labels use the font size divided by 1.2, so 40 gives about
            // 33.3. The headers and LUpload divide by m_dScaleFactor instead.
            TxtPath.FontSize = m_dFontSize / dDivChar;
            BtnBrowse.SetFontSizeLabel = m_dFontSize / dDivChar;
            BtnArbCarr.SetFontSizeLabel = m_dFontSize / dDivChar;
            BtnMod.SetFontSizeLabel = m_dFontSize / dDivChar;
            BtnSweep.SetFontSizeLabel = m_dFontSize / dDivChar;
            LUpload.FontSize = m_dFontSize / m_dScaleFactor;
            LNameWave.FontSize = m_dFontSize / m_dScaleFactor;
            LNumPointsWave.FontSize = m_dFontSize / m_dScaleFactor;
           
        }

        /// <summary>
        /// According to the row and column passed, it returns the corresponding element from the GList
        /// </summary>
        /// <param name="iRow">Row of element</param>
        /// <param name="iColumn">Column of element</param>
        /// <returns></returns>
        public FrameworkElement GetListElement(int iRow,int iColumn)
        {
            FrameworkElement element = null;
            if (GList.Children.Count > 0)
            {
                foreach (FrameworkElement item in GList.Children)
                {
                    if (item is Shapes.Rectangle)
                    {
                        // Rectangles are always in column 0, so any other column returns null.
                        if ((int)Grid.GetRow((UIElement)item) == iRow && (int)Grid.GetColumn((UIElement)item) == iColumn)
                        {
                            element = item;
                            break;
                        }
                    }
                }
            }
            return element;
        }

        /// <summary>
        /// Return button Arbitrary Carrier
        /// </summary>
        /// <returns></returns>
        public IconButton GetBtnArbCarr()
        {
            return BtnArbCarr;
        }

        /// <summary>
        /// Returns the index of the fake item that has been selected, useful for changing the state of the buttons
        /// </summary>
        /// <returns></returns>
        public int GetIndexFakeSelected()
        {
            return m_iIndexFakeSelected;
        }

        /// <summary>
        /// Scan the list of waves up
        /// </summary>
        /// <returns>Returns the index of the first real waveform (skips one element)</returns>
        public int SetScrollListWaveformToTop()
        {
            m_iIndexFakeSelected = -1;
            // Returns -1 when there is at most one waveform. Otherwise it scrolls the list to row
            // 1 and returns 2 when there are more than two waveforms, else 0.
            if (m_iElement > 1)
            {
                if (m_iElement > 1)
                    SetScrollBarList(1);
                else if (m_iElement == 1)
                    SetScrollBarList(0);
                if (m_iElement > 2)
                    m_iIndexFakeSelected = 2;
                else
                    m_iIndexFakeSelected = 0;
            }
            return m_iIndexFakeSelected;            
        }

        private void UCUpload_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Resize();
        }

        #endregion

        #region ACQUISITION_DATA

        /// <summary>
        /// Acquires the data of the wave files contained in the folder, reads any collected failures and registers their name
        /// </summary>
        /// <param name="strPathFiles">Path to read the files</param>
        /// <param name="iMaxSample">Maximum number of samples of a readable file</param>
        public void LoadImportWaves(string strPathFiles,int iMaxSample)
        {
            List<GraphLabel> vectGlTemp = new List<GraphLabel>();

            string[] vectFiles = Directory.GetFiles(strPathFiles);
            GraphLabel GlTemp;
            foreach (string itemFile in vectFiles)
            {
                GlTemp= ReturnGraphFile(itemFile, iMaxSample);
                if (GlTemp != null)
                {
                    vectGlTemp.Add(GlTemp);
                }
            }

            // Selection starts at index 1, the second waveform. m_iElement takes the count of
            // readable files, and only a non-zero count selects one.
            m_iIndexObject = 1;
            m_iElement = vectGlTemp.Count;
            if (m_iElement != 0)
            {
                m_vectObjWaves.Clear();
                m_vectObjWaves = new List<object>(vectGlTemp);
                AddWaves();
                CreateGridList();
                SelectCheckBox(m_iIndexObject);
            }
            else
            {
                // An empty folder still gets the spacers that AddSingleWave trims when the first
                // file is imported, and that put its graph at child 4. Waves listed before are
                // dropped, so the count matches the list again.
                m_vectObjWaves.Clear();
                AddWaves();
                CreateGridList();
            }
        }
        
        /// <summary>
        /// Accesses the waveform file to be loaded and resizes it for better display in playback window
        /// </summary>
        /// <param name="strFilePathSource">Path of the file to upload</param>
        /// <param name="strFilePathDest">Folder in which to copy the file</param>
        /// <param name="iMaxSample">Maximum number of samples of a readable file</param>
        public bool AddElement(string strFilePathSource,string strFilePathDest, int iMaxSample)
        {
            bool bIsAdded = false;

            //Extract the name of the loaded file and the destination file
            int iIndexSlash = strFilePathSource.LastIndexOf("\\");
            // Only a backslash after the first character counts. Without one, nothing is copied
            // and false is returned.
            if (iIndexSlash > 0)
            {
                string strFileName = strFilePathSource.Substring(iIndexSlash + 1);
                string strDestName = strFilePathDest + "\\" + strFileName;

                //Verify formats
                int iIndexPoint = strFileName.LastIndexOf(".");
                if (iIndexPoint > 0)
                {
                    string strFormat = strFileName.Substring(iIndexPoint);
                    bool bFormatOk=false;
                    foreach (string item in strVectFormat)
                    {
                        // The extension is compared lowercased, as the explorer's filter does, so
                        // "wave.CSV" is accepted.
                        if (item.Equals(strFormat.ToLower()))
                            bFormatOk=true;
                    }
                    if (bFormatOk)
                    {
                        //Copy only if the file is not in the same folder
                        if (strFilePathSource != strDestName)
                        {
                            //Checks if the file already exists, in this case it add an ever-increasing index
                            if (File.Exists(strDestName))
                            {
                                iIndexPoint = strFileName.LastIndexOf(".");
                                if (iIndexPoint > 0)
                                {
                                    string strExt = strFileName.Substring(iIndexPoint);
                                    string strNameOnly = strFileName.Replace(strExt, "");
                                    int iCont = 1;
                                    // A clash becomes "name (1).ext", then "name (2).ext" and so
                                    // on until the name is free. The File.Copy below, with
                                    // overwrite off, then never meets an existing file.
                                    strDestName = strFilePathDest + "\\" + strNameOnly + " (" + iCont + ")" + strExt;
                                    while (File.Exists(strDestName))
                                    {
                                        iCont++;
                                        strDestName = strFilePathDest + "\\" + strNameOnly + " (" + iCont + ")" + strExt;
                                    }
                                }
                            }
                            //Copies the file to be uploaded to the destination folder
                            File.Copy(strFilePathSource, strDestName, false);

                            ReturnGraphFile(strDestName, iMaxSample);

                            // A copy that cannot be read is deleted again, so the library folder
                            // keeps only files the panel can display.
                            if (!ReadNewFileGraph(strDestName, iMaxSample))
                            {
                                //Removes the file in case it is not read correctly
                                File.Delete(strDestName);

                                //It indicates that the addition was not successful
                                bIsAdded = false;
                            }
                            else
                            {
                                //It indicates that the addition has taken place
                                bIsAdded = true;
                            }
                        }
                        else // Select the current wave if it is already loaded
                        {
                            // The source is already in the library folder. The matching entry is
                            // found by its Tag path and selected, with its index taken from its
                            // name.
                            int iIndexDac = m_iIndexObject;
                            foreach (object item in m_vectObjWaves)
                            {
                                GraphLabel glTemp = item as GraphLabel;
                                if ((string)glTemp.Tag == strDestName)
                                {
                                    if (int.TryParse(glTemp.Name.Replace("GraphWave_", ""), out iIndexDac))
                                    {
                                        if (iIndexDac != -1)
                                        {
                                            m_iIndexObject = iIndexDac;
                                            SelectCheckBox(m_iIndexObject);
                                            bIsAdded = true;
                                        }
                                    }
                                    break;
                                }
                            }

                            if (!bIsAdded) // If it gets here is going to open the modality present in the library
                            {
                                bIsAdded = ReadNewFileGraph(strDestName, iMaxSample);
                            }
                        }
                    }
                }
            }
            return bIsAdded;
        }

        /// <summary>
        /// Reads the new file that has been loaded in the library, attaches it to the display elements and selects it
        /// </summary>
        /// <param name="strNewFileName">Path of the new file to upload</param>
        /// <returns>Returns a true value when the addition is successful</returns>
        private bool ReadNewFileGraph(string strNewFileName, int iMaxSample)
        {
            bool bIsAdded = false;

            //Object relating to the file that has been added, it adds it to the list of files
            object OutFileRead = ReturnGraphFile(strNewFileName, iMaxSample);
            if (OutFileRead != null)
            {
                // The list and m_iElement are updated first, because AddSingleWave and
                // AddElementList use m_iElement - 1 as the new element's index.
                m_vectObjWaves.Add(OutFileRead);
                m_iElement++;

                //Adds the element to the display
                AddSingleWave(OutFileRead);
                AddElementList(OutFileRead);

                //Automatically open the selected curve
                m_iIndexObject = m_iElement - 1;
                SelectCheckBox(m_iIndexObject);

                //It indicates that the addition was successful
                bIsAdded = true;
            }
            return bIsAdded;
        }

        /// <summary>
        /// According to the given element, it evaluates its readability and saves the components of the graph
        /// </summary>
        /// <param name="strFilePath">File to analyze</param>
        /// <param name="iMaxSample">Maximum number of samples of a readable file</param>
        /// <returns>Returns object related to GraphLabel</returns>
        private GraphLabel ReturnGraphFile(string strFilePath, int iMaxSample)
        {
            GraphLabel glOutLibrary = null;

            //Opens the file to be loaded reading if the format is correct
            if (File.Exists(strFilePath))
            {
                double dMaxValue = double.NegativeInfinity;
                double dMinValue = double.PositiveInfinity;
                // FileShare.None makes the open fail with an IOException while another handle has
                // the file open, and blocks other opens while it is read.
                using (StreamReader ReadFromFile = new StreamReader(File.Open(strFilePath, FileMode.Open, FileAccess.Read, FileShare.None)))
                {
                    //Array of points to be uploaded on LineTrace
                    List<Point> Array_of_points = new List<Point>();

                    //Create a new GraphLabel element for return object
                    glOutLibrary = new GraphLabel();

                    //Scan file lines
                    int iLine = 0;
                    // One value per line: X is the line number and Y the value. Blank lines are
                    // skipped, as the upload's parse drops them. A line that does not parse, or
                    // any value after the first iMaxSample, makes the whole file unreadable and
                    // null is returned. A file of exactly iMaxSample values is accepted. An empty
                    // file returns a GraphLabel with no points and with max and min left at the
                    // infinities.
                    while (!ReadFromFile.EndOfStream)
                    {
                        string strNewPoint = ReadFromFile.ReadLine();
                        if (strNewPoint == "")
                            continue;
                        //Continue loading values
                        if (iLine < iMaxSample)
                        {

                            //Parsing of decimal separators
                            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                            {
                                if (strNewPoint.Contains("."))
                                    strNewPoint = strNewPoint.Replace(".", ",");
                            }
                            else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                            {
                                if (strNewPoint.Contains(","))
                                    strNewPoint = strNewPoint.Replace(",", ".");
                            }


                            //Check that the number is correct
                            double Value = 0;
                            // NumberStyles.Any also accepts surrounding spaces, signs, group
                            // separators, exponents and currency symbols.
                            if (double.TryParse(strNewPoint, NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat, out Value))
                            {
                                //Evidence the max and min value of points
                                if (Value > dMaxValue)
                                    dMaxValue = Value;
                                if (Value < dMinValue)
                                    dMinValue = Value;

                                //Adds the value to the points list
                                Array_of_points.Add(new Point(iLine, Value));
                                iLine++;
                            }
                            else
                            {
                                glOutLibrary = null;
                                break;
                            }                            
                        }
                        else
                        {
                           glOutLibrary = null;
                           break;
                        }
                    }
                    //If successful, prepares the graph object to be saved
                    if (glOutLibrary != null)
                    {
                        //Splits the last slash from the entire path, searches for the last string after the last slash 
                        //Quella va inserita nel testo della grafica proprio per vedere i files scritti
                        int iIndexSlash = strFilePath.LastIndexOf("\\");

                        // If the only backslash is the first character or there is none, or if the
                        // name has no extension, the object is still returned, but with no name,
                        // Tag or trace.
                        if (iIndexSlash > 0)
                        {
                            string strNameFile = strFilePath.Substring(iIndexSlash + 1);
                            int iIndexPoint = strNameFile.LastIndexOf(".");

                            if (iIndexPoint > 0)
                            {
                                //Registrate the info points in a GraphLabel object
                                glOutLibrary.TextAsseX = strNameFile;
                                //The path is saved in the Tag
                                glOutLibrary.Tag = strFilePath;

                                //Create the GraphView interface for drawing
                                glOutLibrary.InitializeTrace(Array_of_points);
                                glOutLibrary.SetMaxMinValue(dMaxValue, dMinValue);

                            }
                        }
                    }
                }
            }
            return glOutLibrary;
        }

        #endregion

        #region METHODS_BUILDER_View

        /// <summary>
        /// Builds a number of graphic objects from the saved GraphLabel model (or default)
        /// </summary>
        private void AddWaves()
        {
            //Removes i checkbox event listener
            RemoveEventsGraphCheckBox();

            //Empties the stackpanel
            RemoveWavesFromStackPanel();

            //Create stackpanel object
            Grid SPTemp = new Grid();
            Shapes.Rectangle RectTempEv=new Shapes.Rectangle();
            //Add n column spaces initial
            AddNSpace(4);
            //Adds the number of interface objects to display
            for (int i = 0; i < m_iElement; i++)
            {
                SPTemp = new Grid();
                RectTempEv = new Shapes.Rectangle();
                RectTempEv.Fill = Brushes.Transparent;
                RectTempEv.Stroke = Brushes.Transparent;
                // The spacer after each graph is one slot, 50 when ColumnWave is 1000.
                RectTempEv.Width = ColumnWave.ActualWidth / (m_iconstEl * 2);
                RectTempEv.Height = RowWave.ActualHeight;

                Grid GTemp = AddGraphWave(m_vectObjWaves[i], i);
                SPWave.Children.Add(GTemp);
                SPTemp.Children.Add(RectTempEv);
                SPWave.Children.Add(SPTemp);
            }
            AddNSpace(3);//Add n column spaces end
        }

        /// <summary>
        /// Removes the last n column spaces (3).
        /// Add No. 1 graphic object.
        /// Add n column spaces (4).
        /// </summary>
        private void AddSingleWave(object TempGlGraph)
        {
            // Taking off the three trailing spacers and adding four afterwards gives the new graph
            // its own following spacer and keeps three spacers at the end, so 4 + 2*i still finds
            // it. This needs at least three trailing Grids, which AddWaves leaves.
            RemoveLastNSpace(3);//Removes the last n column spaces (3)

            Grid GTemp = AddGraphWave(TempGlGraph, m_iElement - 1);

            SPWave.Children.Add(GTemp);

            AddNSpace(4);//Add n column spaces (4)
        }

        /// <summary>
        /// Adds a single waveform
        /// </summary>
        /// <param name="vectI">Model that contains the information already inserted</param>
        /// <param name="iIndex">Index ref</param>
        private Grid AddGraphWave(object vectI, int iIndex)
        {
            GraphLabel glTempGraphLabel = vectI as GraphLabel;

            Grid GTemp = new Grid();
            CustomCheckBox CkTem = new CustomCheckBox();

            
            BrushConverter converter = new BrushConverter();
            Brush myBrush = (Brush)converter.ConvertFromString("#3F3F3F");
            // The index lives in the element names. CheckBox_Checked, CheckBox_UnChecked,
            // Graph_PreviewMouseLeftButtonUp and AddElement parse it back, so the "ChWave_" and
            // "GraphWave_" prefixes must stay as they are.
            CkTem.Name = "ChWave_" + iIndex;
            CkTem.UnCheck();
            CkTem.SetDimension = m_dSizeCk;
            CkTem.HorizontalAlignment = HorizontalAlignment.Right;
            CkTem.VerticalAlignment = VerticalAlignment.Bottom;
            CkTem.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Graph_PreviewMouseLeftButtonUp);
            m_dDistanceForCheckbox = glTempGraphLabel.GetActualHeightAsseX;
            // Right margin of two box sizes, bottom margin one fifth of the SPWave height.
            CkTem.Margin = new Thickness(0, 0, m_dSizeCk * 2, (SPWave.ActualHeight / 5));

            // The midpoint is computed from the already rounded values. Max 3.456 and min -1.2
            // with 2 decimals show 3.46, -1.2 and 1.13.
            double dMaxValue = Math.Round(glTempGraphLabel.GetMaxValue, m_iDecimalRound);
            double dMinValue = Math.Round(glTempGraphLabel.GetMinValue, m_iDecimalRound);
            double dMidValue = Math.Round((dMaxValue + dMinValue) / 2, m_iDecimalRound);

            glTempGraphLabel.TitleVisibility = Visibility.Collapsed;
            glTempGraphLabel.XLabelVisibility = Visibility.Visible;
            glTempGraphLabel.YLabelVisibility = Visibility.Collapsed;
            glTempGraphLabel.ViewGrid = glTempGraphLabel.ViewCursor = glTempGraphLabel.ViewSamples = false;
            glTempGraphLabel.ViewWaveform = true;
            glTempGraphLabel.ColorOfWaveform = m_brushColorWaveform;


            //Set GraphLabel color
            glTempGraphLabel.BackgroundOfPanel = myBrush;
            myBrush = (Brush)converter.ConvertFromString("#ECF0F1");
            glTempGraphLabel.LabelMaxValueForeground = myBrush;
            glTempGraphLabel.LabelMidValueForeground = myBrush;
            glTempGraphLabel.LabelMinValueForeground = myBrush;
            glTempGraphLabel.MidLineColor = Brushes.White;

            glTempGraphLabel.Name = "GraphWave_" + iIndex;
            glTempGraphLabel.WeightAsseX = FontWeights.Bold;
            glTempGraphLabel.SizeAsseX = (m_dFontSize + 5).ToString();

            //Set Label Size
            glTempGraphLabel.LabelMaxValueSize = m_dFontSize / m_dScaleFactor;
            glTempGraphLabel.LabelMidValueSize = m_dFontSize / m_dScaleFactor;
            glTempGraphLabel.LabelMinValueSize = m_dFontSize / m_dScaleFactor;

            //Set Label Values
            glTempGraphLabel.LabelMaxValueContent = dMaxValue.ToString();
            glTempGraphLabel.LabelMidValueContent = dMidValue.ToString();
            glTempGraphLabel.LabelMinValueContent = dMinValue.ToString();

            // Twelve slots wide, so a ColumnWave of 1000 gives 600.
            glTempGraphLabel.Width = ((ColumnWave.ActualWidth / (m_iconstEl * 2)) * 12);
            glTempGraphLabel.Height = RowWave.ActualHeight;
            glTempGraphLabel.TextAsseX = GetSubStringForWidth(Path.GetFileName((string)glTempGraphLabel.Tag), (ColumnWave.ActualWidth / (m_iconstEl * 2)) * 12);
            glTempGraphLabel.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Graph_PreviewMouseLeftButtonUp);

            GTemp.Children.Add(glTempGraphLabel);
            GTemp.Children.Add(CkTem);

            return GTemp;
        }

        /// <summary>
        /// Given the input string and the width, this method returns a string whose width is smaller than the width of the string provided in input preserving the ends of the initial string with an interposition of character
        /// </summary>
        /// <param name="strText">Initial string</param>
        /// <param name="dWidth">Width required for the new string</param>
        /// <returns></returns>
        private string GetSubStringForWidth(string strText, double dWidth)
        {
            string strRetText = strText;
            // A width of zero or less gives an empty string.
            if(dWidth>0)
            {
                int iLenght = strRetText.Length;
                string strTmpText;
                FormattedText fTObject;
                const string strConnector = "...";
                fTObject = new FormattedText(strConnector, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface("Arial"), FontSize = m_dFontSize + 5, Brushes.Black);
                double dConnectorWidth= fTObject.WidthIncludingTrailingWhitespace;
                double dConnectorWidthToRemove=0;
                // Shortens the prefix one character at a time until it fits or is empty. After the
                // first cut, the width of "..." is reserved as well.
                while (true)
                {
                    strTmpText = strRetText.Substring(0,iLenght);
                    fTObject.MaxTextWidth = dWidth;
                    fTObject = new FormattedText(strTmpText, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface("Arial"), FontSize = m_dFontSize + 5, Brushes.Black);
                    if (fTObject.Width <= dWidth - dConnectorWidthToRemove || iLenght == 0)
                    {
                        break;
                    }
                    else
                    {
                        iLenght--;
                        dConnectorWidthToRemove = dConnectorWidth;
                    }
                }

                //Return String
                if(iLenght!=strRetText.Length)
                {
                    // The same number of characters plus three is cut from the middle. For
                    // example, 20 characters that fit at 14 lose 9: the first 6 and the last 5
                    // remain around "...", 14 characters in all. Fewer than 3 leave "..." alone.
                    int iCharToRemove = Math.Min((strRetText.Length - iLenght) + strConnector.Length, strRetText.Length);
                    string strFirstPart = strRetText.Substring(0, (strRetText.Length / 2) - (iCharToRemove / 2));
                    string strSecondPart = strRetText.Substring((strRetText.Length / 2) - (iCharToRemove / 2) + iCharToRemove);
                    strTmpText = strFirstPart + strConnector + strSecondPart;
                }
                strRetText = strTmpText;
            }
            else
            {
                strRetText = "";
            }
            return strRetText;
        }

        /// <summary>
        /// Removes the last n column spaces
        /// </summary>
        /// <param name="iNum">Number of n spaces to remove</param>
        private void RemoveLastNSpace(int iNum)
        {
            int iInitial = SPWave.Children.Count - iNum;
            int iMax = SPWave.Children.Count;
            for (int i = iInitial; i < iMax; i++)
            {
                // Removes at iInitial every time, since each removal shifts the next child into
                // that slot. Inner children are detached first, as in RemoveWavesFromStackPanel.
                // SPWave must hold at least iNum children, all Grids.
                Grid ObjTemp = SPWave.Children[iInitial] as Grid;
                int iCountArray = ObjTemp.Children.Count;
                for (int j = 0; j < iCountArray; j++)
                {
                    ObjTemp.Children.RemoveAt(0);
                }
                SPWave.Children.RemoveAt(iInitial);
            }
        }

        /// <summary>
        /// Add n column spaces
        /// </summary>
        /// <param name="iNum">Number of n spaces to add</param>
        private void AddNSpace(int iNum)
        {
            for (int i = 0; i < iNum; i++)
            {
                Grid SPTemp = new Grid();
                Shapes.Rectangle RectTempEv = new Shapes.Rectangle();
                RectTempEv.Fill = Brushes.Transparent;
                RectTempEv.Stroke = Brushes.Transparent;
                RectTempEv.Width = ColumnWave.ActualWidth / (m_iconstEl * 2);
                RectTempEv.Height = RowWave.ActualHeight;
                SPTemp.Children.Add(RectTempEv);

                SPWave.Children.Add(SPTemp);
            }
        }

        /// <summary>
        /// If there is no information to be displayed in the list, this method is used to create n elements (n = m_iconstEl). Used at the start
        /// </summary>
        private void AddWavesDefault()
        {
            //Removes the event listening for the graph and checkbox
            RemoveEventsGraphCheckBox();

            //Empties the stackpanel
            RemoveWavesFromStackPanel();

            //Declares the default number of objects to display
            for (int i = 0; i < m_iElement; i++)
            {
                Grid GTemp = new Grid();
                GraphLabel lTempGraphLabel = new GraphLabel();
                CustomCheckBox CkTem = new CustomCheckBox();

                List<Point> vectTemp = new List<Point>();
                // The default trace has 200 points with y = j², so its maximum is 199² = 39601.
                double dMaxValue = Math.Pow(199, 2);
                double dMinValue = 0;

                //Adds the points of the trace to display
                for (int j = 0; j < 200; j++)
                {
                    vectTemp.Add(new Point(j, System.Math.Pow(j, 2)));
                }

                lTempGraphLabel.ViewGrid = lTempGraphLabel.ViewMidLine = lTempGraphLabel.ViewCursor = lTempGraphLabel.ViewSamples = false;
                lTempGraphLabel.ViewWaveform = true;
                lTempGraphLabel.LabelValueRangeVisibility = Visibility.Collapsed;
                lTempGraphLabel.XLabelVisibility = lTempGraphLabel.YLabelVisibility = Visibility.Collapsed;

                lTempGraphLabel.TextAsseX = "Wave_" + i;
                lTempGraphLabel.SizeAsseX = m_dFontSize.ToString();
                lTempGraphLabel.Margin = new Thickness(0, Space1.ActualHeight, 0, 0);

                lTempGraphLabel.InitializeTrace(vectTemp);
                lTempGraphLabel.SetMaxMinValue(dMaxValue, dMinValue);

                CkTem.HorizontalAlignment = HorizontalAlignment.Right;

                CkTem.Name = "ChWave_" + i;
                CkTem.Content = "Check";
                CkTem.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                CkTem.HorizontalAlignment = HorizontalAlignment.Right;
                CkTem.VerticalAlignment = VerticalAlignment.Bottom;
                CkTem.Height = m_dSizeCk;
                CkTem.Margin = new Thickness(0, 0, m_dSizeCk, Space1.ActualHeight + Space2.ActualHeight);

                lTempGraphLabel.Width = ColumnWave.ActualWidth;
                lTempGraphLabel.Height = RowWave.ActualHeight;

                GTemp.Children.Add(lTempGraphLabel);
                GTemp.Children.Add(CkTem);

                SPWave.Children.Add(GTemp);
            }
        }

        /// <summary>
        /// Remove CheckBox and graph selection event
        /// </summary>
        private void RemoveEventsGraphCheckBox()
        {
            // Unsubscribing with a new delegate works because delegates with the same target and
            // method compare equal.
            foreach (Grid itemGrid in SPWave.Children)
            {
                for (int j = 0; j < itemGrid.Children.Count; j++)
                {
                    if ((itemGrid.Children[j] as object) is GraphLabel)
                        (itemGrid.Children[j] as GraphLabel).PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(Graph_PreviewMouseLeftButtonUp);
                    if ((itemGrid.Children[j] as object) is CustomCheckBox)
                        (itemGrid.Children[j] as CustomCheckBox).PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(Graph_PreviewMouseLeftButtonUp);

                }
            }
        }

        /// <summary>
        /// Resizes the graphic elements equally
        /// </summary>
        /// <param name="dColumnListWidth">Width of List </param>
        /// <param name="dColumnWave">Width of Waveforms</param>
        private void UpdateDimensionWavesGraph(double dColumnListWidth, double dColumnWave)
        {
            int iCountEl = 0;
            // Sizes were stored as fixed pixels when the elements were built, so every resize
            // walks all children and recomputes them. Every child of SPWave must be a Grid.
            foreach (Grid item in SPWave.Children)
            {
                iCountEl = item.Children.Count;
                for (int k = 0; k < iCountEl; k++)
                {

                    if (item.Children[k] != null)
                    {
                        if (item.Children[k] is GraphLabel)
                        {
                            GraphLabel glTemp = item.Children[k] as GraphLabel;
                            glTemp.Width = (dColumnWave / (m_iconstEl * 2)) * 12;
                            glTemp.Height = RowWave.ActualHeight;

                            //Set Label Size
                            glTemp.SizeAsseX = m_dFontSize.ToString();
                            glTemp.LabelMaxValueSize = m_dFontSize / m_dScaleFactor;
                            glTemp.LabelMidValueSize = m_dFontSize / m_dScaleFactor;
                            glTemp.LabelMinValueSize = m_dFontSize / m_dScaleFactor;

                            // Cut from the file name each time, so a wider column shows it again.
                            glTemp.TextAsseX = GetSubStringForWidth(Path.GetFileName((string)glTemp.Tag), (ColumnWave.ActualWidth / (m_iconstEl * 2)) * 12);
                        }
                        else if (item.Children[k] is CustomCheckBox)
                        {
                            CustomCheckBox CkTemp = item.Children[k] as CustomCheckBox;
                            CkTemp.Margin = new Thickness(0, 0, m_dSizeCk * 2, (SPWave.ActualHeight / 5));
                            CkTemp.SetDimension = m_dSizeCk;
                            // The check-mark stroke scales with the box: a size of 30 gives 8.
                            CkTemp.SetStrokeThicknessCheckMark = m_dSizeCk * (8.0 / 30.0);
                        }
                        else if (item.Children[k] is Shapes.Rectangle)
                        {
                            Shapes.Rectangle RectTemp= item.Children[k] as Shapes.Rectangle;
                            RectTemp.Width = dColumnWave / (m_iconstEl * 2);
                            RectTemp.Height = RowWave.ActualHeight;
                        }
                    }
                }
            }

            iCountEl = GList.Children.Count;
            for (int i = 0; i < iCountEl; i++)
            {
                if (GList.Children[i] != null)
                {
                    if (GList.Children[i] is Shapes.Rectangle)
                    {
                        Shapes.Rectangle RectTemp = GList.Children[i] as Shapes.Rectangle;
                        RectTemp.MaxWidth = dColumnListWidth;
                        RectTemp.Height = RowHeader.ActualHeight;
                    }
                    else if (GList.Children[i] is Label)
                    {
                        Label LlTemp = GList.Children[i] as Label;
                        LlTemp.FontSize = m_dFontSize / m_dScaleFactor;
                        LlTemp.Height = RowHeader.ActualHeight;
                        
                        // Every label in GList needs a non-null Tag here.
                        if (LlTemp.Tag.Equals("Name"))
                        {
                            LlTemp.Width = (ColumnWaveList.ActualWidth / 3) * 2;
                            //Set Label with legal characters, cut from the row's file name
                            if(LlTemp.Content!=null)
                                LlTemp.Content=GetSubStringForWidth(Path.GetFileName((string)(m_vectObjWaves[Grid.GetRow(LlTemp)] as GraphLabel).Tag), (ColumnWaveList.ActualWidth / 3) * 2);
                        }
                        else if (LlTemp.Tag.Equals("Points"))
                        {
                            LlTemp.Width = (ColumnWaveList.ActualWidth / 3) * 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove all view elements from StackPanel
        /// </summary>
        private void RemoveWavesFromStackPanel()
        {
            // The children of each Grid are detached before the Grids themselves. The GraphLabel
            // objects stay in m_vectObjWaves and are added again to new Grids, and WPF refuses to
            // add an element that still has a parent.
            int iCountEl = 0;
            foreach (Grid itemGrid in SPWave.Children)
            {
                iCountEl = itemGrid.Children.Count;
                for (int k = 0; k < iCountEl; k++)
                {
                    itemGrid.Children.RemoveAt(0);
                }
            }
            iCountEl = SPWave.Children.Count;
            for (int t = 0; t < iCountEl; t++)
            {
                SPWave.Children.RemoveAt(0);
            }
        }

        #endregion

        #region METHODS_BUILDER_List

        /// <summary>
        /// Read from the library object vector and add an item for each row of the vector
        /// </summary>
        private void CreateGridList()
        {
            RemoveEventsFromList();
            //Empties the grid
            ClearGrid();

            //Adds the rows of the object list
            int iRow = 0;
            int iResultHeight = 0;
            // Rows are numbered from 0 in m_vectObjWaves order, so a row index equals a waveform
            // index.
            for (iRow = 0; iRow < m_iElement; iRow++)
            {
                iResultHeight += AddWaveList(m_vectObjWaves[iRow], iRow,m_iconstColumn);
            }
        }

        /// <summary>
        /// Add a new item to the waveform list
        /// </summary>
        /// <param name="glAdd">Object to add in List</param>
        private void AddElementList(object glAdd)
        {
            AddWaveList(glAdd, m_iElement - 1, m_iconstColumn);
        }

        /// <summary>
        /// Parses a model provided in input, creating a line for it
        /// </summary>
        /// <param name="objGraph">Object model of graph</param>
        /// <param name="iRow">Number of the row in which to insert it</param>
        /// <param name="iColumn">Number of columns to fill when inserting it</param>
        /// <returns></returns>
        private int AddWaveList(object objGraph,int iRow,int iColumn)
        {
            int iResult = 1;
            if (objGraph != null)
            {
                Shapes.Rectangle TempShape = new Shapes.Rectangle();

                //Creates a row for the total number of columns to insert in the grid InListu
                RowDefinition rdTemp = new RowDefinition();
                // Auto rows take their height from the labels, which are set to the GHeaderList
                // height. Every row therefore matches the header, and SetScrollBarList can scroll
                // by whole rows.
                rdTemp.Height = GridLength.Auto;
                GList.RowDefinitions.Add(rdTemp);

                for (int iColum = 0; iColum < iColumn; iColum++)
                {
                    Label lTemp = new Label();//Declares the current label

                    string strNameChLabel = "Val" + iRow.ToString() + iColum.ToString();//Setting the name
                    string strContentLabel = "Name";

                    // Cases 2 to 4 run only when iColumn exceeds 2. With m_iconstColumn at 2, each
                    // row shows the name and the point count.
                    switch (iColum)
                    {
                        case 0://Name
                            strNameChLabel = Path.GetFileName((string)objGraph.GetType().GetProperty("Tag").GetValue(objGraph, null));
                            strContentLabel = "Name";
                            break;
                        case 1://Num Points
                            strNameChLabel = (objGraph.GetType().GetProperty("GetNumPoints").GetValue(objGraph, null)).ToString();
                            strContentLabel = "Points";
                        break;
                        case 2://File Name
                            string strToConvert = objGraph.GetType().GetProperty("Tag").GetValue(objGraph, null).ToString();
                            int iIndexPoint = strToConvert.LastIndexOf(".");
                            if (iIndexPoint > 0)
                                strNameChLabel = strToConvert.Substring(iIndexPoint + 1);
                            else
                                strNameChLabel = "FILE" + iRow.ToString();
                            break;
                        case 3://Min
                            strNameChLabel = (objGraph.GetType().GetProperty("GetMinValue").GetValue(objGraph, null)).ToString();
                        break;
                        case 4://Max
                            strNameChLabel = (objGraph.GetType().GetProperty("GetMaxValue").GetValue(objGraph, null)).ToString();
                            break;
                    }

                    lTemp.Name = "L_" + iRow.ToString() + iColum.ToString();
                    // The Tag tells UpdateDimensionWavesGraph which width to give the label: two
                    // thirds of ColumnWaveList for "Name" and one third for "Points".
                    lTemp.Tag = strContentLabel;
                    lTemp.Content = GetSubStringForWidth(strNameChLabel,(ColumnWaveList.ActualWidth/3)*2);
                    lTemp.FontSize = m_dFontSize / m_dScaleFactor;
                    if (iColum == 0)
                        lTemp.HorizontalContentAlignment = HorizontalAlignment.Left;
                    else
                        lTemp.HorizontalContentAlignment = HorizontalAlignment.Center;
                    lTemp.VerticalContentAlignment = VerticalAlignment.Center;
                    lTemp.Height = GHeaderList.ActualHeight;

                    GList.Children.Add(lTemp);
                    Grid.SetColumn(lTemp, iColum);
                    Grid.SetRow(lTemp, iRow);
                }

                TempShape.Name = "R_" + iRow.ToString();
                // SelectedItemFromList reads the row index back from Tag, so it must stay a boxed
                // int.
                TempShape.Tag = iRow;
                TempShape.Fill = Brushes.Transparent;
                TempShape.Stroke = Brushes.LightGray;
                TempShape.StrokeThickness = 1;
                TempShape.Height = GHeaderList.ActualHeight;
                TempShape.MaxWidth = ColumnWaveList.ActualWidth;
                TempShape.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(SelectedItemFromList);

                // Added after the row's labels and spanning both columns, the rectangle lies on
                // top of them. Its transparent fill still takes the taps.
                GList.Children.Add(TempShape);

                Grid.SetColumn(TempShape, 0);
                Grid.SetRow(TempShape, iRow);
                Grid.SetColumnSpan(TempShape, iColumn);
                iResult = 0;
            }
            return iResult;
        }

        /// <summary>
        /// Discuss all items in the list
        /// </summary>
        private void ClearGrid()
        {
            int iCount = GList.Children.Count;
            for (int iColumn = 0; iColumn < iCount; iColumn++)
            {
                GList.Children.RemoveAt(0);
            }
            // Row definitions are cleared too, so new rows start again at 0.
            GList.RowDefinitions.Clear();
        }

        /// <summary>
        /// Removes the click listening event
        /// </summary>
        private void RemoveEventsFromList()
        {
            for (int j = 0; j < GList.Children.Count; j++)
            {
                if ((GList.Children[j] as object) is Shapes.Rectangle)
                {
                    (GList.Children[j] as Shapes.Rectangle).PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(SelectedItemFromList);
                }
            }
        }

        /// <summary>
        /// Simulate a click when the program needs it
        /// </summary>
        /// <param name="rectSelected"></param>
        /// Show the clicking of the rectangle wave display
        public void SimulateClickElementList(FrameworkElement rectSelected)
        {
            MouseButtonEventArgs arg=new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
            arg.RoutedEvent = ClickButtonUpForced;
            //Set source
            arg.Source = rectSelected;
            SelectedItemFromList(null, arg);
        }
        
        /// <summary>
        /// Select the item clicked on the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectedItemFromList(object sender, MouseEventArgs e)
        {
            if (e.Source is Shapes.Rectangle)
            {
                int iItem =(int) (e.Source as Shapes.Rectangle).Tag;
                m_iIndexObject = iItem;
                // Cleared so CheckBox_Checked leaves the list where the user tapped it.
                // CheckBox_Checked sets it back to true afterwards.
                m_bSetOffsetScrollbarList = false;
                SelectCheckBox(iItem);
            }
        }

        #endregion

        #region METHODS_INTERACTION

        /// <summary>
        /// If the CheckBox has been checked, open that view of the waveform. (a single element can be checked - radiobutton behavior -)
        /// </summary>
        /// <param name="strName">Name of the Checkbox</param>
        private void CheckBox_Checked(string strName)
        {
            // The name must be "ChWave_" followed by an integer, or int.Parse throws.
            int iIndexObjectSelect = int.Parse(strName.Replace("ChWave_", ""));
            m_iIndexObject = iIndexObjectSelect;

            //Horizontal Scrollbar
            SetScrollBarWaves(iIndexObjectSelect);

            //Change ScrollbarList if the evelent is clicked by user and it's not in the visible area
            if (m_bSetOffsetScrollbarList)
                SetScrollBarList(iIndexObjectSelect);
            // Restored so the next selection made from the graphs scrolls the list again.
            m_bSetOffsetScrollbarList = true;

            //Highlights the line in the value list and colors it
            EvidenceRowList(iIndexObjectSelect);

            //Forces the checkbox to the unchecked state
            ResetCheckBox(strName);

            SetLabelText(iIndexObjectSelect);
        }

        /// <summary>
        /// Change the text of LUpload in base of selection
        /// </summary>
        /// <param name="iIndexEl">Index of selected element</param>
        private void SetLabelText(int iIndexEl)
        {
            if (iIndexEl == -1)
                LUpload.Visibility = Visibility.Hidden;
                
            else
            {
                // An index outside the list leaves the label as it is.
                if (iIndexEl >= 0 && m_vectObjWaves.Count != 0 && iIndexEl < m_vectObjWaves.Count)
                {
                    if (m_vectObjWaves[iIndexEl] != null)
                    {
                        LUpload.Visibility = Visibility.Visible;

                        GraphLabel glTemp = m_vectObjWaves[iIndexEl] as GraphLabel;
                        // The channel is zero-based: 0 shows "CH1", as in "Import wave.csv and
                        // Upload to CH1".
                        LUpload.Content = "Import " + glTemp.TextAsseX + " and Upload to CH" + (m_iChannel+1);
                    }
                }
            }
        }

        /// <summary>
        /// Evidences the wave selected from List with change color's rectangle
        /// </summary>
        /// <param name="iIndexEl">Index of the selected element</param>
        private void EvidenceRowList(int iIndexEl)
        {
            //Modifying the rectangle on the selected row, its distinction must be made from LABEL
            int iIterEl = 0;
            int iCountEl = GList.Children.Count;

                // Rectangles are counted in child order. Each row's rectangle is added after its
                // labels and rows are added in order, so the nth rectangle is row n. The selected
                // row gets the selection brush at half opacity and the others go back to
                // transparent.
                for (int k = 0; k < iCountEl; k++)
                {
                    if (GList.Children[k] != null)
                    {
                        if (GList.Children[k] is Shapes.Rectangle && iIterEl < m_iElement)
                        {
                            if (iIterEl == iIndexEl)
                            {
                                GList.Children[k].GetType().GetProperty("Fill").SetValue(GList.Children[k], m_brushColorSelection);
                                GList.Children[k].GetType().GetProperty("Opacity").SetValue(GList.Children[k], 0.5);
                            }
                            else
                            {
                                GList.Children[k].GetType().GetProperty("Fill").SetValue(GList.Children[k], Brushes.Transparent);
                                GList.Children[k].GetType().GetProperty("Opacity").SetValue(GList.Children[k],1);
                            }
                            iIterEl++;
                        }
                    }
                }
        }

        /// <summary>
        /// Move the horizontal scrollbar in the corresponding position
        /// </summary>
        /// <param name="iIndexEl">Index of element</param>
        private void SetScrollBarWaves(int iIndexEl)
        {
            // A slot is ColumnWave / 20. Each graph is 12 slots wide and its following spacer one
            // slot, so one element step is 13 slots. With ColumnWave 1000 a slot is 50 and a step
            // 650. Index 2 scrolls to 1300, which leaves the four leading spacers (200) showing to
            // the left of that graph.
            double dst = (ColumnWave.ActualWidth / (m_iconstEl * 2)) * (m_iconstEl + 3) * iIndexEl;
            ScrollWave.ScrollToHorizontalOffset(dst);
        }

        /// <summary>
        /// Move the vertical scrollbar in the corresponding position
        /// </summary>
        /// <param name="iIndexEl">Index of element</param>
        private void SetScrollBarList(int iIndexEl)
        {
            double dHeaderListHeight = GHeaderList.ActualHeight;
            if (dHeaderListHeight != 0)
            {
                // Together with the next two steps this comes down to iIndexEl times the header
                // height, because every list row is as tall as GHeaderList. A header of 40 and
                // index 5 give an offset of 200. The guards skip scrolling while layout still
                // reports zero heights.
                double dNumEleDraw = RowListWaves.ActualHeight / dHeaderListHeight;
                if (dNumEleDraw != 0)
                {
                    double dNumEleScroll = iIndexEl / dNumEleDraw;
                    double dScrollList = RowListWaves.ActualHeight * dNumEleScroll;
                    ScrollListWave.ScrollToVerticalOffset(dScrollList);
                }
            }
        }

        /// <summary>
        /// Reset all checkbox
        /// </summary>
        /// <param name="strNameCk"></param>
        private void ResetCheckBox(string strNameCk)
        {
            // While this flag is false, CheckBox_UnChecked does nothing. That keeps the unchecking
            // of the other boxes from overwriting m_iIndexObject, clearing the newly selected row
            // or hiding LUpload. It must be true again before returning.
            m_bCheckByUser = false;
            foreach (Grid itemGrid in SPWave.Children)
            {
                for (int j = 0; j < itemGrid.Children.Count; j++)
                {
                    if (itemGrid.Children[j] is CustomCheckBox)
                    {
                        CustomCheckBox itemCk = itemGrid.Children[j] as CustomCheckBox;
                        if (itemCk.Name != strNameCk)
                        {
                            itemCk.UnCheck();
                            CheckBox_UnChecked(itemCk.Name);
                        }
                    }
                }
            }
            m_bCheckByUser = true;
        }

        /// <summary>
        /// If the CheckBox has been UnChecked, reset the scrollbars
        /// </summary>
        /// <param name="strName">Name of the Checkbox</param>
        private void CheckBox_UnChecked(string strName)
        {
            //Prevent the unChecked action to kill a checked event
            if (m_bCheckByUser)
            {
                int iIndexEl = int.Parse(strName.Replace("ChWave_", ""));
                m_iIndexObject = iIndexEl;

                //Horizontal Scrollbar
                SetScrollBarWaves(iIndexEl);

                //Forces the removal of the list coloring
                ResetColorDefaultRowList(iIndexEl);

                SetLabelText(-1);
            }
        }

        /// <summary>
        /// Removes i colors of the GList child
        /// </summary>
        /// <param name="iIndexEl">Index of element</param>
        private void ResetColorDefaultRowList(int iIndexEl)
        {
            //Modifying the rectangle on the selected row, its distinction must be made from LABEL
            int iIterEl = 0;
            int iCountEl = GList.Children.Count;
            // Only the given row is cleared, and the loop stops there.
            for (int k = 0; k < iCountEl; k++)
            {
                   if (GList.Children[k] != null)
                   {
                       if (GList.Children[k] is Shapes.Rectangle && iIterEl < m_iElement)
                       {
                           if (iIterEl == iIndexEl)
                           {
                               GList.Children[k].GetType().GetProperty("Fill").SetValue(GList.Children[k], Brushes.Transparent);
                               GList.Children[k].GetType().GetProperty("Opacity").SetValue(GList.Children[k], 1);
                               break;
                           }
                           else
                           {
                               iIterEl++;
                           }
                       }
                   }
               }
        }

        /// <summary>
        /// Change the selected CheckBox in function of iIndexEl
        /// </summary>
        /// <param name="iIndexEl">Index of element</param>
        private void SelectCheckBox(int iIndexEl)
        {
            // Graph i sits at SPWave child 4 + 2*i. AddWaves puts four spacer grids first and one
            // spacer after every graph, and AddSingleWave keeps that pattern. With three
            // waveforms, children 4, 6 and 8 are the graphs. Any change to the spacer counts must
            // change this offset and the one in Graph_PreviewMouseLeftButtonUp as well.
            Grid GTemp = SPWave.Children[4+(iIndexEl*2)] as Grid;

            for (int j = 0; j < GTemp.Children.Count; j++)
            {
                if (GTemp.Children[j] is CustomCheckBox)
                {
                    CustomCheckBox ChTemp = GTemp.Children[j] as CustomCheckBox;
                    // A box that is already checked is left alone, so reselecting the current
                    // waveform does not run CheckBox_Checked again.
                    if (!ChTemp.IsChecked)
                    {
                        ChTemp.Check();
                        CheckBox_Checked(ChTemp.Name);
                    }
                }
            }
        }

        #endregion

        #region INTERACTION_USER

        /// <summary>
        /// Synchronizes horizontal bars together
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollListWave_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The header follows the list's horizontal offset, so the column titles stay above
            // their columns.
            ScrollHeaderListWave.ScrollToHorizontalOffset(e.HorizontalOffset);
        }

        /// <summary>
        /// Simulates the click of the waveform modal button when required by the program
        /// </summary>
        /// <param name="icBtn"></param>
        /// Show the clicking of the rectangle wave display
        public void SimulateClickBtnSetMod(IconButton icBtn)
        {
            MouseButtonEventArgs arg = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
            arg.RoutedEvent = ClickButtonUpForced;
            // As in SimulateClickElementList, Source can be set only after RoutedEvent.
            arg.Source = icBtn;
            SetMod_PreviewMouseLeftButtonUp(null, arg);
        }

        /// <summary>
        /// Manages the selection of the waveform modality when the button is pressed with the mouse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetMod_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is IconButton)
            {
                IconButton icBtn = e.Source as IconButton;
                // The modality sent is the pressed button's label text. Changing a label through
                // the SetGetContent properties changes what handlers receive.
                m_strModality = icBtn.SetLabel;
                ModSelected();    
            }
        }

        /// <summary>
        /// Manages the selection of the waveform modality when the button is pressed with the pen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetMod_StylusUp(object sender, StylusEventArgs e)
        {
            if (e.Source is IconButton)
            {
                IconButton icBtn = e.Source as IconButton;
                m_strModality = icBtn.SetLabel;
                ModSelected(); 
            }
        }

        /// <summary>
        /// If you press on the checkbox or on the waveform display object, select the item with that index
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Graph_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int iItem = 0;
            bool bElIsFind = false;
            if (e.Source is CustomCheckBox)
            {
                if (int.TryParse((e.Source as CustomCheckBox).Name.Replace("ChWave_", ""), out iItem))
                    bElIsFind = true;
            }
            if (e.Source is GraphLabel)
            {
                if (int.TryParse((e.Source as GraphLabel).Name.Replace("GraphWave_", ""), out iItem))
                    bElIsFind = true;
            }

            if (bElIsFind)
            {
                Grid GTemp = SPWave.Children[4 + (iItem * 2)] as Grid;
                for (int j = 0; j < GTemp.Children.Count; j++)
                {
                    if (GTemp.Children[j] is CustomCheckBox)
                    {
                        CustomCheckBox ChTemp = GTemp.Children[j] as CustomCheckBox;
                        // Toggles the selection. Tapping the selected graph or its box unchecks it
                        // and hides LUpload. Tapping another one checks it and unchecks the rest.
                        if (ChTemp.IsChecked)
                        {
                            ChTemp.UnCheck();
                            CheckBox_UnChecked(ChTemp.Name);
                            break;
                        }
                        else if (ChTemp.IsChecked==false)
                        {
                            ChTemp.Check();
                            CheckBox_Checked(ChTemp.Name);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forces the wheel to also move scrolbar horizontal waveforms
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollWave_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled stops the window from shifting when touch panning reaches
            // the end of the content.
            e.Handled = true;
        }

        /// <summary>
        /// Takes receipt of the selected modality for the waveform, 
        /// </summary>
        private void ModSelected()
        {
            RaiseNewInfoCustomEvent();
        }

        /// <summary>
        /// Generates CustomEvent with dependency property on new index value
        /// </summary>
        private void RaiseNewInfoCustomEvent()
        {
            // The args carry {modality, file path}. Browse is also pressed while m_iIndexObject
            // indexes no loaded waveform (an empty folder, or one file with index 1 selected): the
            // path is then empty.
            string strName = "";
            if (m_iIndexObject < m_vectObjWaves.Count)
                strName=(string)m_vectObjWaves[m_iIndexObject].GetType().GetProperty("Tag").GetValue(m_vectObjWaves[m_iIndexObject],null);
            CommonFunctions.UserControlCustomEventArgs newEventArgs = new CommonFunctions.UserControlCustomEventArgs(UploadPanel.ChangeCustomEvent, new string[] {m_strModality,strName}, null);
            RaiseEvent(newEventArgs);
        }

        #endregion
    }
}
