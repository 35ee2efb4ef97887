#region Using Directives

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

#endregion

namespace CustomControlLibrary
{
    /// <summary>
    /// Interaction logic for PopUpOverMessage.xaml
    /// </summary>
    public partial class PopUpOverMessage : UserControl
    {
        #region Variables

        //Standard fontsize
        private double m_dFontSize = 20;        

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PopUpOverMessage" /> class.
        /// </summary>
        public PopUpOverMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Before the first layout pass RowFirst.ActualHeight is 0, so the close button is sized to
        /// zero until Loaded or SizeChanged runs again.
        /// </summary>
        [Category("SetStyle")]
        public double SetFontSize { get { return m_dFontSize; } set { m_dFontSize = value; SetSizeForScreen(); } }

        [Category("SetStyle")]
        public string SetTitle { get { return L_0.Content.ToString(); } set { L_0.Content = value; } }

        [Category("SetStyle")]
        public string SetText { get { return L_1.Text; } set { L_1.Text = value; } }

        #region Button

        /// <summary>
        /// Handles the PreviewMouseLeftButtonUp event of the BtnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs" /> instance containing the event data.</param>
        private void BtnCancel_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Closing only collapses the control; it stays in the tree with its title and text and
            // can be shown again by setting Visibility.
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the StylusUp event of the BtnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.StylusEventArgs" /> instance containing the event data.</param>
        private void BtnCancel_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Collapsed;
            // Handled stops promotion to mouse events, so one tap does not also run the mouse
            // handler.
            e.Handled = true;
        }

        #endregion

        #region Size

        /// <summary>
        /// Sets the size for screen.
        /// </summary>
        private void SetSizeForScreen()
        {
            //Sets the Size of the Imageand fonts    
            BtnCancel.Height = RowFirst.ActualHeight;
            BtnCancel.Width = RowFirst.ActualHeight;
            // The icon fills 80% of the square button, so a header row of 50 gives a 50x50 button
            // with a 40x40 image.
            ImgCancel.Height = (RowFirst.ActualHeight / 10) * 8;
            ImgCancel.Width = (RowFirst.ActualHeight / 10) * 8;

            //Sets the size of the labels
            L_0.FontSize = m_dFontSize - (m_dFontSize / 4);
            // With a font size of 20 the title gets 15 and the text gets 20 - 20/3, about 13.33.
            L_1.FontSize = m_dFontSize - (m_dFontSize / 3);
        }

        /// <summary>
        /// Handles the Loaded event of the UC_PopUpOverMessage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void UCPopUpOverMessage_Loaded(object sender, RoutedEventArgs e)
        {            
            //Sets the Size of the Imageand fonts   
            SetSizeForScreen();
        }

        /// <summary>
        /// Handles the SizeChanged event of the UC_PopUpOverMessage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs" /> instance containing the event data.</param>
        private void UCPopUpOverMessage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //Sets the Size of the Imageand fonts   
            SetSizeForScreen();
        }

        #endregion        
    }
}
