/*
 * Implements a WPF split button whose main face shows one image and caption taken from a
 * rectangular matrix of choices, while a popup lays out the whole matrix as buttons. Setting
 * ImageMatrix fills the image, default-source and button arrays and then builds a star-sized grid
 * of buttons; if no matrix was set, the Loaded handler does this with a 2 by 2 default. Each
 * button's header pairs a name label with the image. Hovering a popup button moves the selected
 * indices and swaps in a hover image, and leaving restores the stored default source. A click or
 * stylus press on a non-blank cell copies that cell to the main face and closes the popup. Each
 * choice, each press on a blank cell and each tap on the closed control raises the bubbling
 * ChangeCustom event, which carries the nearest ancestor derived from UserControl and a string
 * naming what happened.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using CommonFunctions;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace CustomControlLibrary
{
    /// <summary>
    /// This custom control allows the user to select an element among a matrix of choice
    /// -UCSplitButton_Ver2 has the following features:
    /// -Dimensions can be set freely-Objects can have an optional name, this name, if not exists, has the following name "Sine";
    /// </summary>
    public partial class SplitButton_Ver2 : UserControl
    {
        /// <summary>
        /// Bubbling routed event raised by RaiseNewInfoCustomEvent; it travels up the element tree
        /// from this control, so an ancestor can react to every selection without holding a
        /// reference to the button.
        /// </summary>
        public static readonly RoutedEvent ChangeCustomEvent = EventManager.RegisterRoutedEvent("ChangeCustom", RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler), typeof(SplitButton_Ver2));

        /// <summary>
        /// Handler shape given when ChangeCustomEvent is registered; its arguments are
        /// UserControlCustomEventArgs, built with the source control, the parent user control and
        /// an entry type string.
        /// </summary>
        public delegate void UserControlCustomEventHandler(object sender, UserControlCustomEventArgs e);

        /// <summary>
        /// Event for passing links between controls
        /// </summary>
        public event RoutedEventHandler ChangeCustom
        {
            // Subscribing attaches the handler to this element for ChangeCustomEvent, so it runs
            // when the event is raised here and before the event bubbles on to ancestors.
            add
            {
                AddHandler(ChangeCustomEvent, value);
            }
            // Removal must pass a handler equal to the one added, because RemoveHandler matches by
            // delegate equality.
            remove
            {
                RemoveHandler(ChangeCustomEvent, value);
            }
        }

        /// <summary>
        /// Shape of the default matrix built in UCSplitButton_Loaded when no ImageMatrix was
        /// supplied; the arrays below start with this 2 by 2 size.
        /// </summary>
        private const int m_constiRow = 2;
        private const int m_constiColumn = 2;

        /// <summary>
        /// Base font size; the primary caption and the cell labels use fractions of it, e.g. 20
        /// gives 13.75 for the caption and 12 for newly built labels.
        /// </summary>
        private double m_dFontSize = 20;

        /// <summary>
        /// Matrix of images contained in the right panel
        /// </summary>
        private Image[,] m_imageMatrix = new Image[m_constiRow, m_constiColumn];
        /// <summary>
        /// Matrix of images contained in the right panel, with standard portrait
        /// </summary>
        private Image[,] m_imageMatrixOver;
        /// <summary>
        /// Matrix of buttons of elements that contains the matrix of images
        /// </summary>
        private Button[,] m_btnMatrix = new Button[m_constiRow, m_constiColumn];
        /// <summary>
        /// Matrix of the names of the images
        /// </summary>
        private string[,] m_strNameElementMatrix;
        /// <summary>
        /// Default image sources
        /// </summary>
        private ImageSource[,] m_imagesourceDefault = new ImageSource[m_constiRow, m_constiColumn];
        /// <summary>
        /// Dimension of the image matrix
        /// </summary>
        private int m_iRow = m_constiRow;
        /// <summary>
        /// Current matrix dimensions used by every loop over the cell arrays; the ImageMatrix
        /// setter relies on them still holding the old size while it unhooks the old buttons.
        /// </summary>
        private int m_iColumn = m_constiColumn;
        /// <summary>
        /// Index of the selected element of the matrix
        /// </summary>
        private int m_iRowCellSelected;
        /// <summary>
        /// Cell the popup pointer last entered; both enter handlers write it, and the press, hover
        /// and leave code read it instead of looking at their sender.
        /// </summary>
        private int m_iColumnCellSelected;
        /// <summary>
        /// Cell shown by the main image. Hovering moves the indices above before any choice (and
        /// leaving the popup keeps them), so the getters read these.
        /// </summary>
        private int m_iRowCellShown;
        /// <summary>
        /// Only SetPrimaryImage writes these two fields.
        /// </summary>
        private int m_iColumnCellShown;
        /// <summary>
        /// Set the dimensions of the object in terms of width and height
        /// </summary>
        private double m_dSetObjectWidth = 50;
        /// <summary>
        /// Width and height from which button, image and label sizes are derived;
        /// SetObjectsDimension replaces both, and until then the starting pair 50 by 60 is used.
        /// </summary>
        private double m_dSetObjectHeight = 60;
        /// <summary>
        /// Element used to store initialization of the initialization arrays
        /// </summary>
        private bool m_bInitImage = false;
        /// <summary>
        /// Value to verify that the stylus has been previously pressed
        /// </summary>
        private bool m_bStylusPressed = false;

        /// <summary>
        /// Background for the primary caption and for every cell label that CreateElementHeader
        /// builds.
        /// </summary>
        private Brush m_brushBackgroundLabelElement = Brushes.Red;

        /// <summary>
        /// Class builder
        /// </summary>
        public SplitButton_Ver2()
        {
            // Builds the XAML-declared parts such as MyPopup, GridImage, ImgPrimary and
            // LTitlePrimary; the cell grid itself is built later, in the Loaded handler or the
            // ImageMatrix setter.
            InitializeComponent();
        }
        /// <summary>
        /// Setting any value closes the popup only when it is open and neither the stylus nor the
        /// mouse is over it; the assigned value is not used. Reading reports whether the popup is
        /// open.
        /// </summary>
        public bool ClosePopUpSplitButtonIFNECESSARY
        {
            set
            {
                if (MyPopup.IsOpen && !MyPopup.IsStylusOver && !MyPopup.IsMouseOver)
                {
                    MyPopup.IsOpen = false;
                }
            }
            get
            {
                return MyPopup.IsOpen;
            }
        }
        public void OpenPopUpSplitButton()
        {
            MyPopup.IsOpen = true;
            MyPopup.Focus();
        }
        /// <summary>
        /// Exposes the popup itself so callers can read or change its state directly.
        /// </summary>
        public Popup ManuTendina
        {
            get { return MyPopup; }
        }
        /// <summary>
        /// Dimension of the font size for the first one level menu's names
        /// </summary>
        [Category("SetStyle")]
        public double SetFontSize
        {
            get
            {
                return m_dFontSize;
            }
            set
            {
                m_dFontSize = value;
                // Caption size is the base minus base/3.2, e.g. 20 gives 20 - 6.25 = 13.75;
                // ResizeFont then updates the cell labels already built.
                LTitlePrimary.FontSize = m_dFontSize - m_dFontSize / 3.2;
                ResizeFont();
            }
        }
        /// <summary>
        /// Sets the color of the label icon
        /// </summary>
        [Category("SetStyle")]
        public Brush BackgroundLabelElement
        {
            get
            {
                return m_brushBackgroundLabelElement;
            }
            set
            {
                // Only the primary caption is repainted here; cell labels already built keep their
                // old background and take the new brush only when CreateElementHeader builds them
                // again.
                m_brushBackgroundLabelElement = value;
                LTitlePrimary.Background = m_brushBackgroundLabelElement;
            }
        }
        /// <summary>
        /// Enabled element
        /// </summary>
        [Category("ButtonProperty")]
        public bool Enable
        {
            set
            {
                // IsEnabled is what blocks input; the opacity of 0.5 only shows the disabled
                // state.
                this.IsEnabled = value;
                if (!value)
                {
                    this.Opacity = 0.5;
                }
                else
                {
                    this.Opacity = 1;
                }
            }
            get
            {
                return this.IsEnabled;
            }
        }
        /// <summary>
        /// Set the internal image matrix
        /// </summary>
        [Category("Image")]
        public Image[,] ImageMatrix
        {
            set
            {
                // Marks that a caller-supplied matrix exists, so UCSplitButton_Loaded skips the
                // default matrix and SetImageSelectedWhenOver takes hover images from
                // ImageMatrixOver instead of the fixed picture.
                m_bInitImage = true;
                // Runs before m_iRow and m_iColumn are updated, because it walks m_btnMatrix with
                // those counts and they must still describe the old buttons.
                RemoveEventButtonElement();
                m_iRow = value.GetLength(0);
                m_iColumn = value.GetLength(1);
                // Detaching the old header grids and their children lets the same Image objects be
                // reused, since a WPF element can have only one parent and CreateElementHeader
                // adds each image to a new grid.
                RemoveElementHeaderFromGrid();
                RemoveChildrenFromButtonElement();
                ClearGrid();
                m_imageMatrix = null;
                m_btnMatrix = null;
                m_imagesourceDefault = null;
                // Clone copies the array but not the Image objects, so later changes to sources,
                // sizes and tags also reach the caller's images; null cells become blank
                // placeholders in InitiliazeSettingsMatrixImage.
                m_imageMatrix = (Image[,])value.Clone();
                m_btnMatrix = new Button[m_iRow, m_iColumn];
                m_imagesourceDefault = new ImageSource[m_iRow, m_iColumn];
                // Order matters: tags and default sources must exist before SetPrimaryImage and
                // SetButtonElement read them, and the buttons must exist before CreateGrid places
                // them. The selected indices are not reset, so they must still fall inside the new
                // dimensions.
                InitiliazeSettingsMatrixImage();
                SetPrimaryImage();
                SetButtonElement();
                CreateGrid();
            }
            get
            {
                return m_imageMatrix;
            }
        }
        [Category("Image")]
        public Image[,] ImageMatrixOver
        {
            set
            {
                // Read cell by cell with the same indices as ImageMatrix, so it needs at least the
                // same dimensions; it is consulted only after ImageMatrix has been set.
                m_imageMatrixOver = (Image[,])value.Clone();
            }
            get
            {
                return m_imageMatrixOver;
            }
        }
        /// <summary>
        /// set up the dimension of the main panel and of the button panel
        /// </summary>
        [Category("Image")]
        public double SetObjectsDimension
        {
            set
            {
                m_dSetObjectHeight = value;
                // Width is the height plus two tenths of it, i.e. 1.2 times the height: 60 gives
                // 60 + 6 * 2 = 72.
                m_dSetObjectWidth = m_dSetObjectHeight + (m_dSetObjectHeight / 10) * 2;

                UCSplitButton_Ver2.Width = m_dSetObjectWidth;
                UCSplitButton_Ver2.Height = m_dSetObjectHeight;

                SplitBtnMenu.Width = m_dSetObjectWidth;
                SplitBtnMenu.Height = m_dSetObjectHeight;

                // Only the arrow's width follows here; the sizes inside the popup are recomputed
                // from these fields in SetButtonElement and UCSplitButton_SizeChanged.
                ImgArrow.Width = m_dSetObjectWidth;
            }
            get
            {
                // The getter returns the derived width, not the height that was assigned.
                return m_dSetObjectWidth;
            }
        }
        /// <summary>
        /// Get the row matrix index of the image matrix
        /// </summary>
        [Category("Image")]
        public int GetRowCellSelected
        {
            get
            {
                return m_iRowCellShown;
            }
        }
        /// <summary>
        /// Get the column matrix index of the image matrix
        /// </summary>
        [Category("Image")]
        public int GetColumnCellSelected
        {
            get
            {
                return m_iColumnCellShown;
            }
        }
        /// <summary>
        /// set the array holding the names of the image matrix
        /// </summary>
        [Category("Image")]
        public string[,] NameOfImageMatrix
        {
            set
            {
                m_strNameElementMatrix = (string[,])value.Clone();
            }
            get
            {
                return m_strNameElementMatrix;
            }
        }

        /// <summary>
        /// Remove children from the default matrix
        /// </summary>
        private void RemoveChildrenFromButtonElement()
        {
            // Clearing Content detaches each header grid from its button; the buttons stay in
            // GridImage until ClearGrid removes them.
            if (m_btnMatrix != null)
            {
                int iRow = m_btnMatrix.GetLength(0);
                int iCol = m_btnMatrix.GetLength(1);
                for (int i = 0; i < iRow; i++)
                {
                    for (int j = 0; j < iCol; j++)
                    {
                        if (m_btnMatrix[i, j] != null)
                        {
                            m_btnMatrix[i, j].Content = null;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Obtains information on the selected image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectedImageMouse(object sender, RoutedEventArgs e)
        {
            // The indices come from the last enter on a cell, not from sender, so a press counts
            // for the cell the pointer last entered. A blank cell leaves the popup open and
            // reports "BLANK"; any other cell becomes the main image and reports an empty entry
            // type.
            if (!(m_imageMatrix[m_iRowCellSelected, m_iColumnCellSelected].Tag).Equals("BLANK"))
            {
                MyPopup.IsOpen = false;
                SetPrimaryImage();
                FieldSelected("");
            }
            else
            {
                FieldSelected("BLANK");
            }
            // Only stylus events are marked handled, which stops their bubbling here; the mouse
            // event is left unhandled and keeps routing.
            if (e is StylusEventArgs)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Sets the Row and Column index of the image
        /// </summary>
        /// <param name="iRow">Row Index</param>
        /// <param name="iColumn">Coulmn Index</param>
        public void SetPrimaryImageByCode(int iRow, int iColumn)
        {
            // The indices are not range-checked, so values outside the current matrix make
            // SetPrimaryImage throw an index exception; no ChangeCustom event is raised on this
            // path.
            m_iRowCellSelected = iRow;
            m_iColumnCellSelected = iColumn;
            SetPrimaryImage();
        }
        /// <summary>
        /// Restores the default image on the button when the mouse leaves
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonElementMouseLeave(object sender, RoutedEventArgs e)
        {
            // sender is not used: the cell restored is the one stored by the last enter.
            SetImageSelectedWhenLeave(sender);
            if (e is StylusEventArgs)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Stylus entered or mouse entered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonElementMouseEnter(object sender, RoutedEventArgs e)
        {
            SetCoordinatesCellGridSelected(sender);
            if(e is StylusEventArgs)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Sets the coordinates of the image selected of the image matrix
        /// </summary>
        /// <param name="sender"></param>
        private void SetCoordinatesCellGridSelected(object sender)
        {
            if (sender is Button)
            {
                Button selectedElement = sender as Button;
                // Row and column are read from the Grid attached properties that CreateGrid set on
                // the button, so they match its position in the arrays.
                m_iRowCellSelected = (int)selectedElement.GetValue(Grid.RowProperty);
                m_iColumnCellSelected = (int)selectedElement.GetValue(Grid.ColumnProperty);
                SetImageSelectedWhenOver();
            }
        }
        /// <summary>
        /// SetThe image selected primary image
        /// </summary>
        private void SetPrimaryImage()
        {
            // The main image takes the stored default source rather than the cell's current
            // Source, so a hover image never appears on the main face. A missing name array or a
            // null name falls back to "Sine".
            m_iRowCellShown = m_iRowCellSelected;
            m_iColumnCellShown = m_iColumnCellSelected;
            ImgPrimary.Source = m_imagesourceDefault[m_iRowCellSelected, m_iColumnCellSelected];
            if (m_strNameElementMatrix != null)
            {
                if (m_strNameElementMatrix[m_iRowCellSelected, m_iColumnCellSelected] != null)
                {
                    LTitlePrimary.Content = m_strNameElementMatrix[m_iRowCellSelected, m_iColumnCellSelected];
                }
                else
                {
                    LTitlePrimary.Content = "Sine";
                }
            }
            else
            {
                LTitlePrimary.Content = "Sine";
            }
        }
        /// <summary>
        /// Sets the match of the image selected when mouse is over
        /// </summary>
        private void SetImageSelectedWhenOver()
        {
            // Without a caller-supplied matrix, every hovered cell gets the same fixed hover
            // picture. With one, the hover image comes from ImageMatrixOver and blank cells keep
            // their placeholder. If ImageMatrixOver was never set, hovering changes nothing.
            if (!m_bInitImage)
            {
                m_imageMatrix[m_iRowCellSelected, m_iColumnCellSelected].Source =
                    new BitmapImage(new Uri("ImagesSplitButton\\ImagesDefault\\WSine_Blue.png", UriKind.Relative));
            }
            else
            {
                if (m_imageMatrixOver != null)
                {
                    if (!(m_imageMatrix[m_iRowCellSelected, m_iColumnCellSelected].Tag).Equals("BLANK"))
                    {
                        m_imageMatrix[m_iRowCellSelected, m_iColumnCellSelected].Source =
                                          m_imageMatrixOver[m_iRowCellSelected, m_iColumnCellSelected].Source;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the image selected when the cell is off
        /// </summary>
        /// <param name="sender"></param>
        private void SetImageSelectedWhenLeave(object sender)
        {
            // Restores the source captured in InitiliazeSettingsMatrixImage, undoing the swap made
            // on enter.
            m_imageMatrix[m_iRowCellSelected, m_iColumnCellSelected].Source =
                m_imagesourceDefault[m_iRowCellSelected, m_iColumnCellSelected];
        }
        /// <summary>
        /// Initialize the default 2x2 matrix
        /// </summary>
        private void InitiliazeMatrixDefaultImage()
        {
            // Each file name joins the row digit and the column digit, e.g. cell (1, 0) loads
            // WSine10.png.
            for (int i = 0; i < m_constiRow; i++)
            {
                for (int j = 0; j < m_constiColumn; j++)
                {
                    Image imgTemp = new Image();
                    imgTemp.Source = new BitmapImage(new Uri("ImagesSplitButton\\ImagesDefault\\WSine" + i + j + ".png", UriKind.Relative));
                    m_imageMatrix[i, j] = imgTemp;
                }
            }
            // Every cell is non-null at this point, so the call only records default sources,
            // clears tags and sizes the images.
            InitiliazeSettingsMatrixImage();
        }
        /// <summary>
        /// Initialize the main image matrix
        /// </summary>
        private void InitiliazeSettingsMatrixImage()
        {
            // Every cell leaves this loop non-null with a Tag of "BLANK" or "", which the press,
            // hover and header code rely on when they call Tag.Equals.
            for (int i = 0; i < m_iRow; i++)
            {
                for (int j = 0; j < m_iColumn; j++)
                {
                    if (m_imageMatrix[i, j] == null)
                    {
                        m_imageMatrix[i, j] = new Image();
                        // The blank picture gets two separate BitmapImage objects: one is shown,
                        // and the other is kept as the default restored on leave.
                        m_imageMatrix[i, j].Source = new BitmapImage(new Uri("ImagesSplitButton\\ImagesDefault\\Blank.png", UriKind.Relative));
                        m_imageMatrix[i, j].Tag = "BLANK";
                        m_imagesourceDefault[i, j] = new BitmapImage(new Uri("ImagesSplitButton\\ImagesDefault\\Blank.png", UriKind.Relative));
                    }
                    else
                    {
                        // The caller's current source becomes the default that is restored after
                        // hover.
                        m_imagesourceDefault[i, j] = m_imageMatrix[i, j].Source;
                        m_imageMatrix[i, j].Tag = "";
                    }
                    // Sizes apply only once ImgPrimary has been laid out, since before that
                    // ActualWidth is 0 and sizing is left to UCSplitButton_SizeChanged. With
                    // ActualWidth and ActualHeight of 40 and the 50 by 60 defaults, images become
                    // 40 - 50/7 ≈ 32.86 wide and 40 - 60/7.5 = 32 high.
                    if (ImgPrimary.ActualWidth != 0 && ImgPrimary.ActualHeight != 0)
                    {
                            m_imageMatrix[i, j].Width = ImgPrimary.ActualWidth - m_dSetObjectWidth / 7;
                            m_imageMatrix[i, j].Height = ImgPrimary.ActualHeight - m_dSetObjectHeight / 7.5;
                        
                    }
                    m_imageMatrix[i, j].Stretch = Stretch.Uniform;
                }
            }
        }
        /// <summary>
        /// Remove event attached to the button matrix
        /// </summary>
        private void RemoveEventButtonElement()
        {
            // Uses the current m_iRow and m_iColumn, so it must run before they change to a new
            // matrix's size. Removing with a fresh delegate works because delegates with the same
            // target and method compare equal.
            for (int i = 0; i < m_iRow; i++)
            {
                for (int j = 0; j < m_iColumn; j++)
                {
                    if (m_btnMatrix[i, j] != null)
                    {
                        m_btnMatrix[i, j].MouseEnter -= new MouseEventHandler(ButtonElementMouseEnter);
                        m_btnMatrix[i, j].MouseLeave -= new MouseEventHandler(ButtonElementMouseLeave);
                        m_btnMatrix[i, j].PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(SelectedImageMouse);
                        m_btnMatrix[i, j].StylusEnter -= new StylusEventHandler(ButtonElementMouseEnter);
                        m_btnMatrix[i, j].StylusLeave -= new StylusEventHandler(ButtonElementMouseLeave);
                        m_btnMatrix[i, j].StylusDown -= new StylusDownEventHandler(SelectedImageMouse);
                    }
                }
            }
        }
        /// <summary>
        /// sets controls to change images to the selected button matrix element
        /// </summary>
        private void SetButtonElement()
        {
            // Builds one button per cell and replaces earlier entries in m_btnMatrix; with a 50 by
            // 60 object each button is 50 - 5 = 45 wide and 60 - 12 = 48 high.
            for (int i = 0; i < m_iRow; i++)
            {
                for (int j = 0; j < m_iColumn; j++)
                {
                    Grid grdHeadBtnGrid = CreateElementHeader(i,j);
                    Button btnTemp = new Button();
                    // FindResource throws if the style key cannot be found among the available
                    // resources.
                    btnTemp.Style = (Style)this.FindResource("BtnImgStyle");
                    btnTemp.Content = grdHeadBtnGrid;
                    m_btnMatrix[i, j] = btnTemp;
                    
                        m_btnMatrix[i, j].Width = m_dSetObjectWidth - m_dSetObjectWidth / 10;
                        m_btnMatrix[i, j].Height = m_dSetObjectHeight - m_dSetObjectHeight / 5;
                    
                    
                    // Every cell is non-null after InitiliazeSettingsMatrixImage, so each button
                    // gets the handlers. Mouse and stylus share them, and blank cells are wired
                    // too, so a press on one reports "BLANK".
                    if (m_imageMatrix[i, j] != null)
                    {
                        m_btnMatrix[i, j].MouseEnter += new MouseEventHandler(ButtonElementMouseEnter);
                        m_btnMatrix[i, j].MouseLeave += new MouseEventHandler(ButtonElementMouseLeave);
                        m_btnMatrix[i, j].PreviewMouseLeftButtonUp += new MouseButtonEventHandler(SelectedImageMouse);
                        m_btnMatrix[i, j].StylusEnter += new StylusEventHandler(ButtonElementMouseEnter);
                        m_btnMatrix[i, j].StylusLeave += new StylusEventHandler(ButtonElementMouseLeave);
                        m_btnMatrix[i, j].StylusDown += new StylusDownEventHandler(SelectedImageMouse);

                        if ((m_imageMatrix[i, j].Tag).Equals("BLANK"))
                        {
                            // Blank cells keep their handlers but switch to the alternate style.
                            m_btnMatrix[i, j].Style = (Style)this.FindResource("BtnImgStyleFake");
                        }
                    }
                    
                }//for int j
            }//for int i
        }
        /// <summary>
        /// Creates the grid header that holds the image and the label
        /// </summary>
        /// <returns></returns>
        private Grid CreateElementHeader(int iRow, int iCol)
        {
            Grid grdHeadBtnGrid = new Grid();
            string strNameElementImg = "Sine";

            BrushConverter myBrushConverter = new BrushConverter();
            Brush brushForeGround = (Brush)myBrushConverter.ConvertFromString("#ECF0F1");

            // Two auto-height rows: row 0 holds the name label and row 1 the image.
            for (int i = 0; i < 2; i++)
            {
                RowDefinition rdtemp = new RowDefinition();
                rdtemp.Height = GridLength.Auto;
                grdHeadBtnGrid.RowDefinitions.Add(rdtemp);
            }

            if (m_strNameElementMatrix != null)
            {
                if (m_strNameElementMatrix[iRow, iCol] != null)
                {
                    strNameElementImg = m_strNameElementMatrix[iRow, iCol];
                }
            }
            Label lTemp = new Label();
            // The name is the prefix followed by the row digits and then the column digits, e.g.
            // cell (1, 2) gives "L_12".
            lTemp.Name = "L_" + iRow + iCol;
            lTemp.Content = strNameElementImg;
            lTemp.FontWeight = FontWeights.Bold;
            lTemp.HorizontalContentAlignment = HorizontalAlignment.Center;
            lTemp.VerticalContentAlignment = VerticalAlignment.Center;
            // New labels use the base minus base/2.5, e.g. 20 gives 12; ResizeFont later applies
            // base/2.1 instead.
            lTemp.FontSize = m_dFontSize - m_dFontSize / 2.5;
            lTemp.Background = m_brushBackgroundLabelElement;
            lTemp.Foreground = brushForeGround;
            // Width is ImgPrimary's laid-out width minus a sixth of the object width, e.g. 40 -
            // 50/6 ≈ 31.67; before layout the label keeps its automatic width.
            if (ImgPrimary.ActualWidth != 0 && ImgPrimary.ActualHeight != 0)
            {
                lTemp.Width = ImgPrimary.ActualWidth - m_dSetObjectWidth / 6;
            }

            // Blank cells get an empty grid, so their button shows no label or image. Adding the
            // image fails if it still has a parent, which is why the ImageMatrix setter first
            // empties the old headers.
            if (!(m_imageMatrix[iRow, iCol].Tag).Equals("BLANK"))
            {
                grdHeadBtnGrid.Children.Add(lTemp);
                Grid.SetRow(lTemp, 0);
                grdHeadBtnGrid.Children.Add(m_imageMatrix[iRow, iCol]);
                Grid.SetRow(m_imageMatrix[iRow, iCol], 1);
            }
            return grdHeadBtnGrid;
        }
        /// <summary>
        /// Empties each old header grid so its label and Image are detached and the Images can go
        /// into new headers; it also clears the popup grid's row definitions, which ClearGrid
        /// clears again.
        /// </summary>
        private void RemoveElementHeaderFromGrid()
        {
            if (m_btnMatrix != null)
            {
                int iRow = m_btnMatrix.GetLength(0);
                int iCol = m_btnMatrix.GetLength(1);
                for (int i = 0; i < iRow; i++)
                {
                    for (int j = 0; j < iCol; j++)
                    {
                        if (m_btnMatrix[i, j] != null)
                        {
                            if (m_btnMatrix[i, j].Content is Grid)
                            {
                                Grid grTempbtnGrid = m_btnMatrix[i, j].Content as Grid;
                                // The count is taken once and index 0 is removed that many times,
                                // because each removal shifts the remaining children down.
                                int iCount = grTempbtnGrid.Children.Count;
                                for (int k = 0; k < iCount; k++)
                                {
                                    grTempbtnGrid.Children.RemoveAt(0);
                                }
                                GridImage.RowDefinitions.Clear();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Disables para a determinada celula
        /// </summary>
        public bool DisableItem(int iRow, int iColumn)
        {
            // Returns true only when the cell changes from enabled to disabled; an already
            // disabled cell returns false, and indices outside the matrix throw.
            bool bRet = false;
            if (m_btnMatrix[iRow, iColumn] != null && m_imageMatrix[iRow, iColumn] != null)
            {
                if (m_btnMatrix[iRow, iColumn].IsEnabled)
                {
                    m_btnMatrix[iRow, iColumn].Opacity = 0.5;
                    m_imageMatrix[iRow, iColumn].IsEnabled = false;
                    m_btnMatrix[iRow, iColumn].IsEnabled = false;
                    bRet = true;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Enabled para um determinado item
        /// </summary>
        public bool EnableItem(int iRow, int iColumn)
        {
            // Mirror of DisableItem: returns true only when a disabled cell is enabled again.
            bool bRet = false;
            if (m_btnMatrix[iRow, iColumn] != null && m_imageMatrix[iRow, iColumn] != null)
            {
                if (!m_btnMatrix[iRow, iColumn].IsEnabled)
                {
                    m_btnMatrix[iRow, iColumn].Opacity = 1;
                    m_imageMatrix[iRow, iColumn].IsEnabled = true;
                    m_btnMatrix[iRow, iColumn].IsEnabled = true;
                    bRet = true;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Disables para tadas as celulas do splitbutton
        /// </summary>
        public void DisableAllItem()
        {
            // Applies the same per-cell steps as DisableItem to every cell, without reporting
            // which ones changed.
            for (int i = 0; i < m_iRow; i++)
            {
                for (int j = 0; j < m_iColumn; j++)
                {
                    if (m_btnMatrix[i, j] != null && m_imageMatrix[i, j] != null && m_btnMatrix[i, j].IsEnabled)
                    {
                        m_btnMatrix[i, j].Opacity = 0.5;
                        m_imageMatrix[i, j].IsEnabled = false;
                        m_btnMatrix[i, j].IsEnabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// enable all cells of the spitbutton
        /// </summary>
        public void EnableAllItem()
        {
            // Applies the same per-cell steps as EnableItem to every cell.
            for (int i = 0; i < m_iRow; i++)
            {
                for (int j = 0; j < m_iColumn; j++)
                {
                    if (m_btnMatrix[i, j] != null && m_imageMatrix[i, j] != null && !m_btnMatrix[i, j].IsEnabled)
                    {
                        m_btnMatrix[i, j].Opacity = 1;
                        m_imageMatrix[i, j].IsEnabled = true;
                        m_btnMatrix[i, j].IsEnabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// creates grid with columns and rows and assigns the buttons
        /// </summary>
        private void CreateGrid()
        {
            // Clearing first stops rows, columns and buttons from piling up when the grid is
            // rebuilt.
            ClearGrid();
            int iRow = 0;
            int iCol = 0;
            for (iRow = 0; iRow < m_iRow; iRow++)
            {
                RowDefinition rwtempDefinition = new RowDefinition();
                // Star sizing gives each row and each column an equal share of the popup grid.
                rwtempDefinition.Height = new GridLength(1, GridUnitType.Star);
                GridImage.RowDefinitions.Add(rwtempDefinition);
            }
            for (iCol = 0; iCol < m_iColumn; iCol++)
            {
                ColumnDefinition clmdTempDefinition = new ColumnDefinition();
                clmdTempDefinition.Width = new GridLength(1, GridUnitType.Star);
                GridImage.ColumnDefinitions.Add(clmdTempDefinition);
            }
            for (iRow = 0; iRow < m_iRow; iRow++)
            {
                for (iCol = 0; iCol < m_iColumn; iCol++)
                {
                    // The Grid.Row and Grid.Column values set here are what
                    // SetCoordinatesCellGridSelected reads back to find the hovered cell.
                    GridImage.Children.Add(m_btnMatrix[iRow, iCol]);
                    Grid.SetColumn(m_btnMatrix[iRow, iCol], iCol);
                    Grid.SetRow(m_btnMatrix[iRow, iCol], iRow);
                }
            }
        }
        /// <summary>
        /// Clears the grid
        /// </summary>
        private void ClearGrid()
        {
            int iCount = GridImage.Children.Count;
            for (int k = 0; k < iCount; k++)
            {
                GridImage.Children.RemoveAt(0);
            }
            GridImage.ColumnDefinitions.Clear();
            GridImage.RowDefinitions.Clear();
        }
        /// <summary>
        /// Initialize settings
        /// </summary>
        private void UCSplitButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Builds the default matrix only when no ImageMatrix was assigned before loading, so a
            // caller's matrix is never replaced here; a later ImageMatrix assignment replaces this
            // default.
            if (!m_bInitImage)
            {
                m_iRow = m_constiRow;
                m_iColumn = m_constiColumn;
                InitiliazeMatrixDefaultImage();
                SetPrimaryImage();
                SetButtonElement();
                CreateGrid();
            }
        }
        /// <summary>
        /// Sets new size of object selected image based on corrent width/height
        /// </summary>
        private void UCSplitButton_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Recomputes button sizes from the object dimensions, and image and label sizes from
            // ImgPrimary's laid-out size. Each subtraction applies only when its result stays
            // non-negative, so a small ImgPrimary leaves the earlier size in place.
            for (int i = 0; i < m_iRow; i++)
            {
                for (int j = 0; j < m_iColumn; j++)
                {
                    if (m_btnMatrix[i, j] != null && m_imageMatrix[i, j] != null)
                    {
                        m_btnMatrix[i, j].Width = m_dSetObjectWidth - m_dSetObjectWidth / 10;
                        m_btnMatrix[i, j].Height = m_dSetObjectHeight - m_dSetObjectHeight / 5;
                        if (ImgPrimary.ActualWidth != 0 && ImgPrimary.ActualHeight != 0)
                        {
                            if(m_btnMatrix[i,j].Content is Grid)
                            {
                                Grid grHeadButton = m_btnMatrix[i, j].Content as Grid;
                                int iGrChildCount = grHeadButton.Children.Count;
                                for (int k = 0; k < iGrChildCount; k++)
                                {
                                    if(grHeadButton.Children[k] is Label)
                                    {
                                        Label lTempgrid = grHeadButton.Children[k] as Label;
                                        // E.g. a width of 50 gives 50/6 ≈ 8.33, so a 40-wide
                                        // ImgPrimary yields labels about 31.67 wide.
                                        if (m_dSetObjectWidth / 6 <= ImgPrimary.ActualWidth)
                                        {
                                            lTempgrid.Width = ImgPrimary.ActualWidth - m_dSetObjectWidth / 6;
                                        }
                                    }
                                }
                            }
                            if (m_dSetObjectWidth / 7 <= ImgPrimary.ActualWidth)
                            {
                                m_imageMatrix[i, j].Width = ImgPrimary.ActualWidth - m_dSetObjectWidth / 7;
                            }
                            if (m_dSetObjectHeight / 7.5 <= ImgPrimary.ActualHeight)
                            {
                                m_imageMatrix[i, j].Height = ImgPrimary.ActualHeight - m_dSetObjectHeight / 7.5;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resize font
        /// </summary>
        private void ResizeFont()
        {
            // Updates only labels already inside header grids; base - base/2.1 gives about 10.48
            // for a base of 20.
            for (int i = 0; i < m_iRow; i++)
            {
                for (int j = 0; j < m_iColumn; j++)
                {
                    if (m_btnMatrix[i, j] != null && m_imageMatrix[i, j] != null)
                    {
                        if(m_btnMatrix[i,j].Content is Grid)
                        {
                            Grid grHeadButton = m_btnMatrix[i, j].Content as Grid;
                            foreach(object objButton in grHeadButton.Children)
                            {
                                if(objButton is Label)
                                {
                                    (objButton as Label).FontSize = m_dFontSize - (m_dFontSize / 2.1);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The args carry this control as source, the parent found by FieldSelected and the entry
        /// type; RaiseEvent starts the bubble from this element.
        /// </summary>
        private void RaiseNewInfoCustomEvent(DependencyObject UcParent, string strTypeOfEntry)
        {
            UserControlCustomEventArgs newEventArgs = new UserControlCustomEventArgs(CustomControlLibrary.SplitButton_Ver2.ChangeCustomEvent, this, UcParent, strTypeOfEntry);
            RaiseEvent(newEventArgs);
        }
        /// <summary>
        /// raises the new attached event to the selected control
        /// </summary>
        /// <returns></returns>
        private void FieldSelected(string strTypeOfEntry)
        {
            // Walks up the visual tree to the first ancestor whose type derives from UserControl.
            // IsSubclassOf is false for UserControl itself, so only subclasses stop the walk. If
            // none is found, or this control has no visual parent, null is passed on.
            DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(this);
            if (parent != null)
            {
                while (!(parent.GetType()).IsSubclassOf(typeof(UserControl)))
                {
                    parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
                    if (parent == null)
                    {
                        break;
                    }
                }
            }
            this.RaiseNewInfoCustomEvent(parent, strTypeOfEntry);
        }
        /// <summary>
        /// Finger pressed/ finger up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCSplitButton_Ver2_StylusUp(object sender, StylusEventArgs e)
        {
            // A stylus that entered while already touching sets m_bStylusPressed, so lifting it
            // does not count as a tap; only a tap while the popup is closed and not under the
            // pointer raises "StylusUp".
            if (!m_bStylusPressed)
            {
                if (!MyPopup.IsOpen && !MyPopup.IsStylusOver && !MyPopup.IsMouseOver)
                {
                    FieldSelected("StylusUp");
                }
            }
            // Reset after every lift so that the next tap is judged on its own.
            m_bStylusPressed = false;
        }
        /// <summary>
        /// Mouse down button left
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCSplitButton_Ver2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Raises "MouseClick" only when the popup is closed and neither pointer is over it.
            if (!MyPopup.IsOpen && !MyPopup.IsStylusOver && !MyPopup.IsMouseOver)
            {
                FieldSelected("MouseClick");
            }
            // Always marked handled, so the mouse-up stops bubbling at this control even when
            // nothing is raised.
            e.Handled = true;
        }
        /// <summary>
        /// Stylus down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCSplitButton_Ver2_StylusEnter(object sender, StylusEventArgs e)
        {
            // InAir is false when the stylus is touching the surface as it enters, which marks a
            // contact that began outside this control.
            if (!e.StylusDevice.InAir)
            {
                m_bStylusPressed = true;
            }
            else
            {
                m_bStylusPressed = false;
            }
        }
    }//class
}//namespace
