/*
 * A WPF user control pairs an image button with a label and reports every press to outside code as
 * one bubbling ChangeCustom routed event that carries the control's Name. The SetStyle properties
 * forward to the inner Btn, BtnImage and LblDescription elements, or to resource keys in the
 * control's own Resources. Mouse and stylus handlers share two flags, set on pointer entry, so
 * that a release after dragging in while already pressed is not forwarded. ForceFocus feeds a
 * prebuilt mouse event through the same release path, so code can simulate a click.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using CommonFunctions;


namespace CustomControlLibrary
{
    public partial class IconButton : UserControl
    {
        #region EVENT API
        public delegate void UserControlCustomEventHandler(object sender, UserControlCustomEventArgs e);
        public event RoutedEventHandler ChangeCustom
        {
            add { AddHandler(ChangeCustomEvent, value); }
            remove { RemoveHandler(ChangeCustomEvent, value); }
        }

        /// <summary>
        /// Not raised directly in this file; it only serves as the RoutedEvent stamped on the
        /// synthetic args used by ForceFocus.
        /// </summary>
        public static readonly RoutedEvent ClickButtonUpForced = EventManager.RegisterRoutedEvent("PreviewMouseLeftButtonUp_IconButton",
            RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler), typeof(IconButton));
        public static readonly RoutedEvent ChangeCustomEvent = EventManager.RegisterRoutedEvent("ChangeCustom",
            RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler), typeof(IconButton));

        // Generic event forwarding
        private void RaiseNewInfoCustomEvent(string strName, RoutedEventArgs reaEvent)
        {
            // The original mouse or stylus args travel inside the new args, so listeners can still
            // inspect the real input.
            CommonFunctions.UserControlCustomEventArgs arg = new CommonFunctions.UserControlCustomEventArgs(ChangeCustomEvent, strName, reaEvent);
            RaiseEvent(arg);
        }
        #endregion

        /// <summary>
        /// Built once and reused on every ForceFocus call; a timestamp of 0 marks it as synthetic.
        /// </summary>
        private MouseButtonEventArgs eventMouseForcedClick = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
        public IconButton()
        {
            InitializeComponent();

            eventMouseForcedClick.RoutedEvent = ClickButtonUpForced;
            // With Source set to this control, ButtonPressed sees an IconButton and forwards this
            // control's own Name.
            eventMouseForcedClick.Source = this;
        }

        [System.ComponentModel.Category("SetStyle")]
        public System.Windows.Media.Brush SetBorderBtnColor
        {
            get { return (System.Windows.Media.Brush)this.FindResource("BorderBtnColor"); }
            // Writing into this control's Resources overrides the key for lookups from this
            // control down; the getter uses FindResource, which throws if the key is found
            // nowhere.
            set { this.Resources["BorderBtnColor"] = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public double SetBorderBtnThickness
        {
            // The resource must hold a boxed double or the cast fails.
            get { return (double)this.FindResource("BorderBtnThickness"); }
            set { this.Resources["BorderBtnThickness"] = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public double GetLabelHeight
        {
            // Measuring with infinite space gives the label's natural height for its current text
            // and font, independent of the space it has been laid out in.
            get { LblDescription.Measure(new System.Windows.Size(
                double.PositiveInfinity, double.PositiveInfinity));
                return LblDescription.DesiredSize.Height;
            }
        }

        [System.ComponentModel.Category("SetStyle")]
        public System.String SetLabel
        {
            get { return LblDescription.Content.ToString(); }
            set { LblDescription.Content = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public System.Windows.Media.Brush SetForegroundLabel
        {
            get { return LblDescription.Foreground; }
            set { LblDescription.Foreground = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public System.Windows.Media.Brush SetBackgroundLabel
        {
            get { return LblDescription.Background; }
            set { LblDescription.Background = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public System.Windows.FontStyle SetFontStyleLabel
        {
            get { return LblDescription.FontStyle; }
            set { LblDescription.FontStyle = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public System.Windows.Media.FontFamily SetFontFamilyLabel
        {
            get { return LblDescription.FontFamily; }
            set { LblDescription.FontFamily = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public System.Windows.FontWeight SetFontWeightLabel
        {
            get { return LblDescription.FontWeight; }
            set { LblDescription.FontWeight = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public double SetFontSizeLabel
        {
            get { return LblDescription.FontSize; }
            set { LblDescription.FontSize = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public string LoadImageButton
        {
            get { return BtnImage.Source.ToString(); }
            // The name is resolved under a relative folder: "ok.png" becomes
            // "ImagesIconButton\ok.png".
            set { BtnImage.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(("ImagesIconButton\\" + value), System.UriKind.Relative)); }
        }

        [System.ComponentModel.Category("SetStyle")]
        public System.Windows.Media.Brush SetBackgroundButton
        {
            get { return Btn.Background; }
            set { Btn.Background = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public double SetImageWidth
        {
            get { return Btn.Width; }
            set { Btn.Width = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public double SetImageHeight
        {
            get { return Btn.Height; }
            set { Btn.Height = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public double SetMarginImage
        {
            get { return BtnImage.Width; }
            set
            {
                // The inset applies only when both button sizes are set and not smaller than the
                // value. For a 60x40 button and value 10 the image becomes 50x30; value 50 on that
                // button is ignored because 40 < 50. An unset size is NaN, which also fails the >=
                // test.
                if (SetImageWidth != 0 && SetImageWidth >= value)
                    if (SetImageHeight != 0 && SetImageHeight >= value)
                    {
                        BtnImage.Width = SetImageWidth - value;
                        BtnImage.Height = SetImageHeight - value;
                    }
            }
        }
                
        public void ForceFocus()
        {
           // If the mouse entered while pressed, this call forwards nothing and only clears that
           // flag.
           UCIconButton_PreviewMouseLeftButtonUp(null, eventMouseForcedClick);
        }

        #region PRIVATE FUNCTIONS
        // Forward click events outside
        private bool m_bMousePressed = false;
        private bool m_bStylusPressed = false;
        /// <summary>
        /// Down always forwards, so a normal tap raises ChangeCustom twice: once on contact and
        /// once here on lift.
        /// </summary>
        private void UCIconButton_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_bStylusPressed)
                ButtonPressed(e.Source, e);
            // Cleared after every lift so that only one release following a pressed entry is
            // suppressed.
            m_bStylusPressed = false;
        }
        private void UCIconButton_StylusDown(object sender, StylusDownEventArgs e)
        {
            ButtonPressed(e.Source, e);
        }
        private void UCIconButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bMousePressed)
                ButtonPressed(e.Source, e);
            m_bMousePressed = false;
        }
        private void UCIconButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ButtonPressed(e.Source, e);
        }

        // Eliminate drag in and drag out
        private void UCIconButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // Entering with the left button already down means the press began elsewhere, so the
            // next release is not forwarded.
            if (e.LeftButton == MouseButtonState.Pressed)
                m_bMousePressed = true;
            else
                m_bMousePressed = false;
        }
        private void UCIconButton_StylusEnter(object sender, StylusEventArgs e)
        {
            // InAir false means the stylus is touching the surface as it enters.
            if (!e.StylusDevice.InAir)
                m_bStylusPressed = true;
            else
                m_bStylusPressed = false;
        }

        #region Custom event
        private void ButtonPressed(object objSource, RoutedEventArgs reaEvent)
        {
            // Events whose Source is not an IconButton are dropped without raising anything.
            if (objSource is IconButton)
            {
                IconButton objButton = objSource as IconButton;
                RaiseNewInfoCustomEvent(objButton.Name, reaEvent);
            }
        }
        #endregion
        #endregion
    }
}
