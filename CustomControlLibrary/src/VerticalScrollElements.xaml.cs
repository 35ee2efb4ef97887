/*
 * Shows a vertically scrolling list of named images and raises the bubbling ChangeCustom routed
 * event with an element's name when it is clicked or tapped. Assigning ImageList removes any
 * previous content, fills empty slots with a blank picture, sizes the images from the control's
 * width and rebuilds the stack panel as alternating element grids and spacer grids. Resize and the
 * arrow buttons depend on that alternation: element i sits at child 2i and its spacer at 2i + 1.
 * Scroll-change handlers record movement so that a stylus lift at the end of a swipe is not taken
 * as a selection. The arrow buttons page the ScrollViewer by one element-plus-spacer height.
 */
using CommonFunctions;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;

namespace CustomControlLibrary
{
    public partial class VerticalScrollElements
    {
        // Create a custom routed event by first registering a RoutedEventID
        // This event uses the bubbling routing strategy
        public static readonly RoutedEvent ChangeCustomEvent = EventManager.RegisterRoutedEvent("ChangeCustom", RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler), typeof(VerticalScrollElements));

        /// <summary>
        /// Handler signature the routed event is registered with; its args carry the selected
        /// element's name.
        /// </summary>
        public delegate void UserControlCustomEventHandler(object sender, UserControlCustomEventArgs e);

        /// <summary>
        /// Serves both as the number of rows in each element grid (name, then image) and as the
        /// starting element count.
        /// </summary>
        private const int m_constiElements = 2;

        /// <summary>
        /// Property storing the image list
        /// </summary>
        private System.Windows.Controls.Image[] m_imageList;

        /// <summary>
        /// Names indexed like the images; when the array is null, selection falls back to the text
        /// shown in the element's name box.
        /// </summary>
        private string[] m_strNameElementList;

        /// <summary>
        /// Last vertical scroll step; together with m_iScroll it lets the stylus handler treat a
        /// lift as a tap only while both stay below 10, and every lift resets both.
        /// </summary>
        private double m_dVerticalChange;

        private double m_dFontSize = 20;

        private Brush m_brushBackgroundLabelElement = Brushes.Red;
        private Brush m_brushForegroundLabelElement = Brushes.Red;

        private int m_iScroll;

        /// <summary>
        /// Number of elements the loops walk; it is set from the assigned array's length before any
        /// rebuilding.
        /// </summary>
        int m_iElements = m_constiElements;
        #region Definitions of custom events and properties

        public VerticalScrollElements()
        {
            InitializeComponent();
        }

        [Category("SetStyle")]
        public double SetFontSize
        {
            get { return m_dFontSize; }
            // Applies the new size at once through Resize, which rewrites the font of every
            // existing name box.
            set
            {
                m_dFontSize = value;
                Resize();
            }
        }

        [Category("SetStyle")]
        public Brush BackgroundLabelElement
        {
            get { return m_brushBackgroundLabelElement; }
            // Only stored: the brush is read when element grids are built, so it shows after the
            // next ImageList assignment.
            set
            {
                m_brushBackgroundLabelElement = value;
            }
        }


        [Category("Image")]
        public System.Windows.Controls.Image[] ImageList
        {
            get { return m_imageList; }
            // Old grids lose their handlers and children first, because the same Image instances
            // may be added again and a WPF element can have only one parent. Order matters
            // afterwards too: m_iElements must match the new array before the loops run, and empty
            // slots must be filled before grids are built.
            set
            {
                if (m_imageList != null)
                {
                    RemoveGridEvent();
                    RemoveElements();
                }
                m_iElements = value.Length;
                m_imageList = null;
                // Array.Clone copies only the array, so the Image controls are shared with the
                // caller's array, while null slots are filled in the copy alone.
                m_imageList = (System.Windows.Controls.Image[])value.Clone();
                
                InitiliazeSettingsMatrixImage();
                SetListScrollElements();
            }
        }
        [Category("Image")]
        public string[] NameOfImageList
        {
            get { return m_strNameElementList; }
            // Stored without rebuilding, so existing name boxes keep their text until ImageList is
            // assigned again, although selection reads this array at once.
            set
            {
                m_strNameElementList = (string[])value.Clone();
            }
        }

        public void SetSingleImage(ImageSource imgNewImage, int iElement)
        {
            // Requests past the end of the list, for an empty slot or with a null source are
            // ignored; no grid is rebuilt because only the image's source changes.
            if ((null != m_imageList) && (iElement < m_imageList.Length) && (null != m_imageList[iElement]) && (null != imgNewImage))
            {
                m_imageList[iElement].Source = imgNewImage;
            }
        }

        private void RemoveGridEvent()
        {
            // Spacer grids are visited too; removing a handler that was never added to them has no
            // effect.
            foreach (Grid g in SPElements.Children)
            {
                g.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(ElementSelected_PreviewMouseLeftButtonUp);
                g.StylusUp -= new StylusEventHandler(ElementSelected_StylusUp);
            }
        }

        private void RemoveElements()
        {
            // Children are removed from every grid and then the grids themselves, always at index
            // 0 for a count taken beforehand, which detaches each image from its old parent.
            int iNumberOfChildren = 0;
            foreach (Grid g in SPElements.Children)
            {
                iNumberOfChildren = g.Children.Count;
                for (int i = 0; i < iNumberOfChildren; i++)
                {
                    g.Children.RemoveAt(0);
                }
            }
            iNumberOfChildren = SPElements.Children.Count;
            for (int i = 0; i < iNumberOfChildren; i++)
            {
                SPElements.Children.RemoveAt(0);
            }
        }
        /// <summary>
        /// Initialize the single image and set blank with the correct image as standard settings
        /// </summary>
        private void InitiliazeSettingsMatrixImage()
        {

            // Set horizontal space of the image
            for (int iElement = 0; iElement < m_iElements; iElement++)
            {
                // Empty slots get a blank picture tagged "BLANK", so every slot has a control to
                // place in a grid.
                if (null == m_imageList[iElement])
                {
                    m_imageList[iElement] = new Image();
                    m_imageList[iElement].Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("ImagesSplitButton\\ImagesDefault\\BLANK.png", UriKind.Relative));
                    m_imageList[iElement].Tag = "BLANK";
                }
                // Before the first layout the actual size is zero, and sizing then waits for
                // SizeChanged to call Resize. Images are square at two thirds of the width: a
                // 300-wide control gives 200 by 200.
                if (this.UCVerticalScrollElements.ActualWidth != 0 && this.UCVerticalScrollElements.ActualHeight != 0)
                {
                    m_imageList[iElement].Width = UCVerticalScrollElements.ActualWidth - UCVerticalScrollElements.ActualWidth / 3;
                    m_imageList[iElement].Height = this.UCVerticalScrollElements.ActualWidth - this.UCVerticalScrollElements.ActualWidth / 3;
                }

                m_imageList[iElement].Stretch = System.Windows.Media.Stretch.UniformToFill;
              
            }
        }
        /// <summary>
        /// Fills the scroll area with the image controls.
        /// </summary>
        private void SetListScrollElements()
        {
            
            // Loop of the image
            for (int iElement = 0; iElement < m_iElements; iElement++)
            {
                // Each element grid is followed by a spacer half the image size (100 for a
                // 300-wide control), producing the 2i / 2i + 1 layout that Resize and the arrow
                // buttons rely on.
                Grid g = CreateElementList(iElement);
                SPElements.Children.Add(g);
                Grid k = new Grid();
                k.Height = (this.UCVerticalScrollElements.ActualWidth - this.UCVerticalScrollElements.ActualWidth / 3) / 2;
                SPElements.Children.Add(k);
            }
        }

        /// <summary>
        /// Create a grid which contains a label with the name and the respective image
        /// </summary>
        /// <param name="iRow"></param>
        /// <returns></returns>
        private Grid CreateElementList(int iRow)
        {
            Grid gridThisElement = new Grid();
            gridThisElement.Name = "Grid_" + iRow;
            String Name = "Sine";
            // Background color of the element
            Brush br = (Brush)new BrushConverter().ConvertFromString("#ECF0F1");
            gridThisElement.Background = br;

            // Create a RowDefinition for the grid
            for (int iRowElements = 0; iRowElements < m_constiElements; iRowElements++)
            {
                // Both rows size to their content: row 0 holds the name box and row 1 the image.
                RowDefinition row1 = new RowDefinition();
                row1.Height = GridLength.Auto;
                gridThisElement.RowDefinitions.Add(row1);
            }

            // Check if the name container is initialized
            if (null != m_strNameElementList && null != m_strNameElementList[iRow])
            {
                // A missing name array or entry leaves the default text in place.
                Name = m_strNameElementList[iRow];
            }

            // Initialize and add the textbox name in the first row of the grid
            TextBox nameObject = new TextBox();
            nameObject.Name = "L_" + iRow;
            nameObject.Text = Name;
            nameObject.FontWeight = FontWeights.Bold;
            nameObject.TextAlignment = TextAlignment.Center;
            nameObject.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            nameObject.FontSize = m_dFontSize;
            nameObject.Background = m_brushBackgroundLabelElement;
            nameObject.Foreground = br;
            nameObject.IsReadOnly = true;
            // Clicks pass through the read-only name box to the grid, whose handlers perform the
            // selection.
            nameObject.IsHitTestVisible = false;
            gridThisElement.Children.Add(nameObject);
            Grid.SetRow(nameObject, 0);

            // Initialize and add the image in the second row of the grid
            m_imageList[iRow].HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            m_imageList[iRow].VerticalAlignment = System.Windows.VerticalAlignment.Center;
            gridThisElement.Children.Add(m_imageList[iRow]);
            Grid.SetRow(m_imageList[iRow], 1);

            // The index stored in Tag is how the selection handlers find the element's name.
            gridThisElement.Tag = iRow;
            // Properties of the grid
            gridThisElement.PreviewMouseLeftButtonUp += ElementSelected_PreviewMouseLeftButtonUp;
            gridThisElement.StylusUp += ElementSelected_StylusUp;

            return gridThisElement;
        }
        /// <summary>
        /// Event triggered when the grid was selected
        /// </summary>
        private void ElementSelected_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is Grid) {
                Grid gridSelectedItem = sender as Grid;

                // A mouse release selects with no scroll check; the name comes from the name array
                // by Tag, or else from the name box at child 0.
                ElementSelected(null != m_strNameElementList ? m_strNameElementList[(int)gridSelectedItem.Tag] : ((TextBox)gridSelectedItem.Children[0]).Text);
            }
            m_iScroll = 0;
            m_dVerticalChange = 0;
        }
        /// <summary>
        /// Event triggered when the grid was selected
        /// </summary>
        private void ElementSelected_StylusUp(object sender, StylusEventArgs e)
        {
            // A lift counts as a tap only if the last scroll step was under 10 and fewer than 10
            // scroll changes occurred, so ending a swipe over an element does not select it; a
            // drag that fired 12 ScrollChanged events is ignored.
            if (Math.Abs(m_dVerticalChange) < 10 && m_iScroll < 10 && sender is Grid)
            {
                Grid gridSelectedItem = sender as Grid;

                ElementSelected(null != m_strNameElementList ? m_strNameElementList[(int)gridSelectedItem.Tag] : ((TextBox)gridSelectedItem.Children[0]).Text);
            }
            m_iScroll = 0;
            m_dVerticalChange = 0;
            e.Handled = true;
        }
        /// <summary>
        /// Check if the scrollbar is scrolled
        /// </summary>
        private void ScrollWave_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {

            // Keeps only the latest step rather than a sum, while counting every change.
            m_dVerticalChange = e.VerticalChange;
            ++m_iScroll;
        }
        /// <summary>
        /// In order to guarantee a good loading of the UCVerticalScrollElements, call resize when the dimension of the control has been changed
        /// </summary>
        private void UCVerticalScrollElements_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Sizes derive from ActualWidth, so they are recomputed whenever the control's size
            // changes.
            Resize();
        }

        private void Resize()
        {
            if (null != m_imageList)
            {
                for (int iElement = 0; iElement < m_iElements; iElement++)
                {
                    // Nothing is resized until the control has a size; element i's grid and spacer
                    // are read at children 2i and 2i + 1, so the panel must already hold the
                    // alternating layout.
                    if ((null != m_imageList[iElement]) && 
                        this.UCVerticalScrollElements.ActualWidth != 0 && this.UCVerticalScrollElements.ActualHeight != 0)
                    {
                        ((SPElements.Children[iElement * 2] as Grid).Children[0] as TextBox).FontSize = m_dFontSize;
                        m_imageList[iElement].Width = this.UCVerticalScrollElements.ActualWidth - this.UCVerticalScrollElements.ActualWidth / 3;

                        m_imageList[iElement].Height = UCVerticalScrollElements.ActualWidth - UCVerticalScrollElements.ActualWidth / 3;

                        (SPElements.Children[iElement * 2 + 1] as Grid).Height = (this.UCVerticalScrollElements.ActualWidth - this.UCVerticalScrollElements.ActualWidth / 3) / 2;

                    }
                }
            }
        }

        private void BtnDown_StylusUp(object sender, StylusEventArgs e)
        {
            PressedDownArrow();
            e.Handled = true;
        }

        private void BtnDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PressedDownArrow();
        }

        private void PressedDownArrow()
        {
            Grid gridNameItem = SPElements.Children[0] as Grid;
            Grid GridImage = SPElements.Children[1] as Grid;
            // The step is one grid plus one spacer, measured from the first pair. The target is
            // the boundary after the next whole step: with step 100, offset 0 goes to 100 and
            // offset 150 goes to 300.
            double dOffset = (System.Math.Ceiling(ScrollWave.VerticalOffset / (gridNameItem.ActualHeight + GridImage.ActualHeight) + 1)) * (gridNameItem.ActualHeight + GridImage.ActualHeight);
            // Near the end the target is clamped: with scrollable height 250, offset 200 gives
            // 300, which lies within one step of 350, so 250 is used.
            if (Math.Abs(dOffset - (ScrollWave.ScrollableHeight + (gridNameItem.ActualHeight + GridImage.ActualHeight))) < (gridNameItem.ActualHeight + GridImage.ActualHeight))
            {
                dOffset = ScrollWave.ScrollableHeight;
            }
            ScrollWave.ScrollToVerticalOffset(dOffset);
        }

        private void BtnUp_StylusUp(object sender, StylusEventArgs e)
        {
            PressedUpArrow();
            e.Handled = true;
        }
        
        private void BtnUp_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PressedUpArrow();
        }

        private void PressedUpArrow()
        {
            Grid gridNameItem = SPElements.Children[0] as Grid;
            Grid GridImage = SPElements.Children[1] as Grid;
            // Goes to the boundary below, and subtracting 0.01 steps makes an exact boundary move
            // back one: with step 100, offsets 300 and 250 both give 200, and offset 0 stays at 0.
            double dOffset = (System.Math.Floor(Math.Abs(ScrollWave.VerticalOffset / (gridNameItem.ActualHeight + GridImage.ActualHeight) - 0.01))) * (gridNameItem.ActualHeight + GridImage.ActualHeight);
            ScrollWave.ScrollToVerticalOffset(dOffset);
        }

        // Provide CLR accessors for the event
        public event RoutedEventHandler ChangeCustom
        {
            // Handlers go into the element's routed-event store, so listeners higher in the tree
            // can also receive the bubbling event.
            add { AddHandler(ChangeCustomEvent, value); }
            remove { RemoveHandler(ChangeCustomEvent, value); }
        }

        // This method raises the ChangeCustom event
        private void RaiseNewInfoCustomEvent(string strName)
        {
            // The args carry the selected name to every handler along the route.
            UserControlCustomEventArgs newEventArgs = new UserControlCustomEventArgs(VerticalScrollElements.ChangeCustomEvent, strName);
            RaiseEvent(newEventArgs);
        }

        // Raise the event when the user selects an element
        private void ElementSelected(string srtName)
        {
            RaiseNewInfoCustomEvent(srtName);
        }


        private void ScrollWave_ManipulationBoundaryFeedback(object sender,ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking boundary feedback handled stops WPF from shifting the window when a touch
            // pan reaches the end of the scroll range.
            e.Handled = true;
        }

        #endregion
    }
}
