/*
 * Builds the device-settings pane: the constructor sets captions, leaves the reference-clock
 * toggle and external-clock box shown, and hides the second toggle and the lower boxes and labels.
 * Loading, any size change, and setting SetFontSize all rerun SetSizeForScreen. It divides the
 * measured row height and column width among the controls, sets box padding, then calls ResizeFont
 * so all text scales from one base size in m_dFontSize. Label content changes are passed on to the
 * matching highlight text boxes through a visual-tree helper.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


namespace AFGTouchUI
{
    /// <summary>
    /// Contains the controls for the Device Settings pane
    /// </summary>
    public partial class DeviceSettings : UserControl
    {
        /// <summary>
        /// Font size for the UserControl
        /// </summary>
        private double m_dFontSize = 20;

        public DeviceSettings()
        {
            InitializeComponent();

            NameChannel.Content = "DEVICE SETTINGS";
            L_00.Content = "Ref. Clock";
            L_01.Content = "Ext. Clock[MHz]";
            
            TS_00.ContentButtonRight = "Internal";
            TS_00.ContentButtonLeft = "External";
            TS_00.SelectButton = 1;

            TS_10.ContentButtonRight = "Uncoupled";
            TS_10.ContentButtonLeft = "Coupled";
            TS_10.SelectButton = 1;

            TS_00.Visibility = System.Windows.Visibility.Visible;
            TS_10.Visibility =  System.Windows.Visibility.Hidden;

            TBD_01.Visibility = System.Windows.Visibility.Visible;
            TBD_01.IsEnabled = true;

            // Hidden rather than Collapsed, so these controls keep their layout space and the
            // visible ones do not shift.
            TBD_11.Visibility = System.Windows.Visibility.Hidden;            
            TBD_20.Visibility = System.Windows.Visibility.Hidden;
            TBD_21.Visibility = System.Windows.Visibility.Hidden;
            L_11.Visibility = System.Windows.Visibility.Hidden;
            L_20.Visibility = System.Windows.Visibility.Hidden;
            L_21.Visibility = System.Windows.Visibility.Hidden;
        }

        #region Events

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetSizeForScreen();
        }

        #endregion

        #region DependancyProperties

        /// <summary>
        /// Defines the FontSize for the UserControl
        /// </summary>
        [CategoryAttribute("SetStyle")]
        public double SetFontSize
        {
            get
            {
                return m_dFontSize;
            }
            set
            {
                m_dFontSize = value;
                // Resizes at once so a new base font takes effect without waiting for a load or
                // size event.
                SetSizeForScreen();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to resize fond and Control according on screen size
        /// </summary>
        private void SetSizeForScreen()
        {
            // ActualHeight and ActualWidth are zero until layout has run, so calls before then
            // give zero sizes; the Loaded and SizeChanged handlers redo the work once real sizes
            // exist.
            double dRow = RowSize.ActualHeight;
            double dColumn = ColumnSize.ActualWidth;

            double dRowDiv = 2;
            double dColDiv = 2;

            // The cast truncates after dividing by 4, then integer division halves: 20 gives 5,
            // 15, then 7; 22 gives 5.5, truncated to 5, so also 7.
            int iPadd = (int)(m_dFontSize / 4) * 3 / 2;

            // Each control gets half the column width and, below, half the row height; a 400 by 80
            // cell gives 200 by 40.
            TS_00.Width = dColumn / dColDiv;
            TBD_01.Width = dColumn / dColDiv;
            TS_10.Width = dColumn / dColDiv;
            TBD_11.Width = dColumn / dColDiv;
            TBD_20.Width = dColumn / dColDiv;
            TBD_21.Width = dColumn / dColDiv;
            L_00.Width = dColumn / dColDiv;
            L_01.Width = dColumn / dColDiv;
            L_10.Width = dColumn / dColDiv;
            L_11.Width = dColumn / dColDiv;
            L_20.Width = dColumn / dColDiv;
            L_21.Width = dColumn / dColDiv;

            TS_00.Height = dRow / dRowDiv;
            TBD_01.Height = dRow / dRowDiv;
            TS_10.Height = dRow / dRowDiv;
            TBD_11.Height = dRow / dRowDiv;
            TBD_20.Height = dRow / dRowDiv;
            TBD_21.Height = dRow / dRowDiv;
            L_00.Height = dRow / dRowDiv;
            L_01.Height = dRow / dRowDiv;
            L_10.Height = dRow / dRowDiv;
            L_11.Height = dRow / dRowDiv;
            L_20.Height = dRow / dRowDiv;
            L_21.Height = dRow / dRowDiv;

            TBD_01.Padding = new System.Windows.Thickness(0, iPadd, 0, iPadd);
            TBD_11.Padding = new System.Windows.Thickness(0, iPadd, 0, iPadd);
            TBD_20.Padding = new System.Windows.Thickness(0, iPadd, 0, iPadd);
            TBD_21.Padding = new System.Windows.Thickness(0, iPadd, 0, iPadd);

            ResizeFont();
        }

        /// <summary>
        /// Method to Resize Font
        /// </summary>
        private void ResizeFont()
        {
            // Toggle switches get two thirds of the base size, so 20 gives about 13.3.
            TS_00.SetFontSize = m_dFontSize / 3 * 2;
            TBD_01.FontSize = m_dFontSize;

            TS_10.SetFontSize = m_dFontSize / 3 * 2;
            TBD_11.FontSize = m_dFontSize;

            TBD_20.FontSize = m_dFontSize;
            TBD_21.FontSize = m_dFontSize;

            L_00.FontSize = m_dFontSize;
            L_01.FontSize = m_dFontSize;

            L_10.FontSize = m_dFontSize;
            L_11.FontSize = m_dFontSize;

            L_20.FontSize = m_dFontSize;
            L_21.FontSize = m_dFontSize;

            // The header is 1.25 times the base size, so 20 gives 25.
            NameChannel.FontSize = m_dFontSize + m_dFontSize / 4;
        }

        #endregion

        #region Other Control Event

        /// <summary>
        /// Only MyLabelChanging senders are handled; others are ignored.
        /// </summary>
        private void Labels_ContentChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is CustomControlLibrary.MyLabelChanging)
            {
                CustomControlLibrary.MyLabelChanging Label = sender as CustomControlLibrary.MyLabelChanging;
                // Searches from the label's parent for ucHighlightTextBoxDoubleWPF controls,
                // passing both property names, the new content and the label's name, so the helper
                // can update the box tied to this label.
                CommonFunctions.UtilsVisualTree.SetValueByNameControl(Label.Parent, typeof(CustomControlLibrary.ucHighlightTextBoxDoubleWPF), "ContentLabelAssociated", "NameLabelAssociated", e.NewValue, Label.Name);
            }
        }


        #endregion

        /// <summary>
        /// Widths and heights are fixed numbers rather than bindings, so they must be recomputed
        /// whenever the control's size changes.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetSizeForScreen();
        }
    }
}
