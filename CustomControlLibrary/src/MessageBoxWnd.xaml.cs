#region Using Directives

using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CCLibrary;

#endregion

namespace CustomControlLibrary
{
    /// <summary>
    /// Interaction logic for MessageBoxWnd.xaml
    /// </summary>
    public partial class MessageBoxWnd : System.Windows.Window
    {

        #region Membervariables
        
        //Standard fontsize
        private double m_dFontSize = 20;

        //True if OK button is pressed
        private bool m_bOkButton;

        //Defines the typ of the first button 
        private MESSAGEBOX_BUTTON_TYPE_E m_eBtnTyp1;

        //Defines the typ of the second button (empty means no second button)
        private MESSAGEBOX_BUTTON_TYPE_E m_eBtnTyp2 = MESSAGEBOX_BUTTON_TYPE_E.EMPTY;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxWnd" /> class.
        /// </summary>
        public MessageBoxWnd()
        {            
            InitializeComponent();            
        }

        /// <summary>
        /// The setter resizes at once, but before the first layout pass RowFirst.ActualHeight is 0,
        /// so the image gets zero size until Loaded or SizeChanged runs SetSizeForScreen again.
        /// </summary>
        [Category("SetStyle")]
        public double SetFontSize { get { return m_dFontSize; } set { m_dFontSize = value; SetSizeForScreen(); } }

        /// <summary>
        /// Stays false until a button closes the dialog, and is false after any button whose text
        /// is not "OK". Read it after ShowDialog returns.
        /// </summary>
        public bool OkButtonPressed { get { return m_bOkButton; } }

        #region Initial setting of Size and Button

        /// <summary>
        /// Sets the font and image size and the buttons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MessageBoxWPF_Loaded(object sender, RoutedEventArgs e)
        {
            //Sets the Size of the Imageand fonts   
            SetSizeForScreen();

            //Sets the Button
            SetButton();
        }

        /// <summary>
        /// Sets the size of the Imageand fonts 
        /// </summary>
        private void SetSizeForScreen()
        {
            //Sets the Size of the Imageand fonts    
            image.Height = RowFirst.ActualHeight;
            // The image is kept square, with each side equal to the height of the header row.
            image.Width = RowFirst.ActualHeight;

            //Sets the size of the labels
            L_00.FontSize = m_dFontSize - (m_dFontSize / 4);
            // Scales relative to m_dFontSize: with 20 the heading and buttons get 15, and the
            // message and bottom label get 20 - 20/2.72, about 12.65.
            L_10.FontSize = m_dFontSize - (m_dFontSize / 2.72);
            L_20.FontSize = m_dFontSize - (m_dFontSize / 2.72);

            //Sets the size of the buttons
            BTN_40.FontSize = m_dFontSize - (m_dFontSize / 4);
            BTN_41.FontSize = m_dFontSize - (m_dFontSize / 4);
        }

        /// <summary>
        /// Handles the SizeChanged event of the MessageBoxWPF control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs" /> instance containing the event data.</param>
        private void MessageBoxWPF_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //Sets the Size of the Imageand fonts   
            SetSizeForScreen();
        }

        #endregion

        #region Label and Button

        /// <summary>
        /// Sets the label and the buttons
        /// </summary>
        /// <param name="eMessageBType">Type of the message b.</param>
        /// <param name="strErrorMessage">The string error message.</param>
        /// <param name="eTypeBtn1">The type BTN1.</param>
        /// <param name="eTypeBtn2">The type BTN2.</param>
        public void SetLabel(MESSAGEBOX_TYPE_E eMessageBType, string strErrorMessage, MESSAGEBOX_BUTTON_TYPE_E eTypeBtn1, MESSAGEBOX_BUTTON_TYPE_E eTypeBtn2)
        {
            //Sets the Button
            m_eBtnTyp1 = eTypeBtn1;
            // Stored so that SetButton, which also runs on Loaded, applies the same button set
            // whether SetLabel is called before or after the window is shown.
            m_eBtnTyp2 = eTypeBtn2;

            //Sets the Label Header / Type
            switch (eMessageBType)
            {
                // There is no default case, so a message type not listed here leaves the heading
                // unchanged.
                case MESSAGEBOX_TYPE_E.DRIVER_ERROR:
                    L_00.Content = "Driver Error";
                    break;
                case MESSAGEBOX_TYPE_E.SOFTWARE_ERROR:
                    L_00.Content = "Error";
                    break;
                case MESSAGEBOX_TYPE_E.SOFTWARE_UPDATE:
                    L_00.Content = "Software Update";
                    break;
                case MESSAGEBOX_TYPE_E.FILE_OVERWRITE:
                    L_00.Content = "File Overwrite";
                    break;
                case MESSAGEBOX_TYPE_E.ABOUT:
                    L_00.Content = "About";
                    break;
                case MESSAGEBOX_TYPE_E.INFO:
                    L_00.Content = "Info";
                    break;
            }


            //Sets the Text into Label
            L_10.Text = strErrorMessage;

            //Sets the Button
            SetButton();
        }

        /// <summary>
        /// Handles the button text from the type list
        /// </summary>
        private void SetButton()
        {
            //Customize Buttons 
            BTN_40.Visibility = System.Windows.Visibility.Visible;
            BTN_41.Visibility = System.Windows.Visibility.Visible;
            // FindResource throws if a style key cannot be resolved from this window. The reset
            // restores the two-button layout because SetButton can run more than once.
            BTN_40.Style = (Style)FindResource("MessageBoxButtonLeft");
            BTN_41.Style = (Style)FindResource("MessageBoxButtonRight");
            Grid.SetColumn(BTN_40, 0);
            Grid.SetColumn(BTN_41, 1);

            //SET second button 
            if (m_eBtnTyp2 == MESSAGEBOX_BUTTON_TYPE_E.EMPTY) //empty means no second button --> only one button
            {
                // A single button spans all three columns of GridStack.
                BTN_40.Visibility = System.Windows.Visibility.Visible;
                BTN_41.Visibility = System.Windows.Visibility.Collapsed;
                BTN_40.Style = (Style)FindResource("MessageBoxButtonSingle");
                Grid.SetColumn(BTN_40, 0);
                Grid.SetColumnSpan(BTN_40, 3);
            }
            else if (m_eBtnTyp2 == MESSAGEBOX_BUTTON_TYPE_E.APPLY)
            {
                BTN_41.Content = "Apply";
            }
            else if (m_eBtnTyp2 == MESSAGEBOX_BUTTON_TYPE_E.CANCEL)
            {
                BTN_41.Content = "Cancel";
            }
            else if (m_eBtnTyp2 == MESSAGEBOX_BUTTON_TYPE_E.CLOSE)
            {
                BTN_41.Content = "Close";
            }
            else if (m_eBtnTyp2 == MESSAGEBOX_BUTTON_TYPE_E.OK)
            {
                BTN_41.Content = "OK";
            }

            //SET first button
            if (m_eBtnTyp1 == MESSAGEBOX_BUTTON_TYPE_E.EMPTY) //empty means no first button --> no buttons
            {
                // This block runs after the second-button block, so an empty first type hides both
                // buttons even when a second type is set.
                BTN_40.Visibility = System.Windows.Visibility.Collapsed;
                BTN_41.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (m_eBtnTyp1 == MESSAGEBOX_BUTTON_TYPE_E.APPLY)
            {
                BTN_40.Content = "Apply";
            }
            else if (m_eBtnTyp1 == MESSAGEBOX_BUTTON_TYPE_E.CANCEL)
            {
                BTN_40.Content = "Cancel";
            }
            else if (m_eBtnTyp1 == MESSAGEBOX_BUTTON_TYPE_E.CLOSE)
            {
                BTN_40.Content = "Close";
            }
            else if (m_eBtnTyp1 == MESSAGEBOX_BUTTON_TYPE_E.OK)
            {
                BTN_40.Content = "OK";
            }
        }

        /// <summary>
        /// Handles the PreviewMouseLeftButtonUp event of the BTN_40 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs" /> instance containing the event data.</param>
        private void BTN_40_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Every button closes the dialog with DialogResult true, including Cancel and Close.
            // Callers tell OK apart only through OkButtonPressed.
            m_bOkButton = ButtonOK(e.Source); //Returns true if header is Button with the content OK
            DialogResult = true;
        }

        /// <summary>
        /// Handles the StylusUp event of the BTN_40 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.StylusEventArgs" /> instance containing the event data.</param>
        private void BTN_40_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            // Marking the stylus event handled stops WPF from promoting it to mouse events, so the
            // mouse handler does not run a second time for the same tap.
            m_bOkButton = ButtonOK(e.Source); //Returns true if header is Button with the content OK
            e.Handled = true;
            DialogResult = true;
        }

        /// <summary>
        /// Handles the PreviewMouseLeftButtonUp event of the BTN_41 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs" /> instance containing the event data.</param>
        private void BTN_41_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_bOkButton = ButtonOK(e.Source); //Returns true if header is Button with the content OK
            DialogResult = true;
        }

        /// <summary>
        /// Handles the StylusUp event of the BTN_41 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.StylusEventArgs" /> instance containing the event data.</param>
        private void BTN_41_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            m_bOkButton = ButtonOK(e.Source); //Returns true if header is Button with the content OK
            e.Handled = true;
            DialogResult = true;
        }

        /// <summary>
        /// Checks if header is Button with the content OK
        /// </summary>
        /// <param name="objSource">The object source.</param>
        /// <returns>
        /// Returns true if OK was pressed
        /// </returns>
        private bool ButtonOK(object objSource)
        {
            bool bRes = false;

            if (objSource is System.Windows.Controls.Button) //This object is a button
            {
                // The check compares the displayed button text, so the "OK" captions set in
                // SetButton must stay exactly "OK". Any source that is not a Button gives false.
                if ((objSource as System.Windows.Controls.Button).Content.ToString() == "OK") //this button is a ok button
                {
                    bRes = true; //Return OK pressed
                }
            }
            return bRes;
        }

        #endregion

        #region Image

        /// <summary>
        /// Shows the logoAT
        /// </summary>
        public void SetImage()
        {
            //Set Image visible
            image.Visibility = System.Windows.Visibility.Visible;
            // The image is shown in the first column, beside the heading, and SetSizeForScreen
            // sizes it to the header row.
            image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("ImagesMsgBox\\logoAT_new_small.png", UriKind.Relative));
        }

        #endregion

        /// <summary>
        /// Handles the ManipulationBoundaryFeedback event of the ScrollMessage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ManipulationBoundaryFeedbackEventArgs" /> instance containing the event data.</param>
        private void ScrollMessage_ManipulationBoundaryFeedback(object sender, System.Windows.Input.ManipulationBoundaryFeedbackEventArgs e)
        {
            // Handling this stops the window from being dragged as bounce feedback when a touch
            // pan goes past the end of the message.
            e.Handled = true;
        }
    }
}
