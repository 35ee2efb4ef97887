/*
 * Lays out a command bar of image buttons and channel selectors, and rearranges its grid columns,
 * visibility and sizes for a channel count of 1, 2 or 4. SetSizeForScreen does all of the layout.
 * It runs on Loaded, on every SizeChanged, and whenever FontSizeLabelButton is set. It reads the
 * ActualWidth of grid columns, so its results depend on the last completed layout pass. It applies
 * fonts through ResizeFont, shrinks the icon size until icon plus label fit the bar height, pushes
 * that size and the image margin to the buttons, stores the size and raises DimensionInfo with it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NationalInstruments.Controls;
using CustomControlLibrary;

namespace AFGTouchUI
{
    public partial class CommandBar : UserControl
    {
        /// <summary>
        /// Raised at the end of each SetSizeForScreen call, but only when there is a subscriber.
        /// Its SizeChangedInfo carries the computed icon side as a square width×width size, with
        /// both the width and height flags set to true.
        /// </summary>
        public event System.EventHandler<SizeChangedInfo> DimensionInfo;

        /// <summary>
        /// Applied to every button's SetMarginImage on each layout pass, so a change shows only
        /// after the next pass.
        /// </summary>
        private double m_dMargin = 0;
        /// <summary>
        /// Label font size for all buttons; ResizeFont also derives the channel heading's font from
        /// it.
        /// </summary>
        private double m_dSizeLabel = 20;
        private bool m_bEnableCh1 = true;
        private bool m_bEnableCh2 = true;
        private bool m_bEnableCh3 = true;
        private bool m_bEnableCh4 = true;

        /// <summary>
        /// Icon side from the most recent layout pass; it stays 40 until SetSizeForScreen first
        /// runs.
        /// </summary>
        private double m_dSizeBtn = 40;

        private bool m_bIsTouchDevice = false;

        /// <summary>
        /// Only 1, 2 and 4 have a layout branch; with any other value the grid stays as it was, but
        /// the buttons are still resized.
        /// </summary>
        private ushort m_uiNumOfChannels = 2;

        /// <summary>
        /// Icons are assigned after InitializeComponent because the named buttons exist only from
        /// then on. Only the channel 1 selector gets a red border here.
        /// </summary>
        public CommandBar()
        {
            InitializeComponent();
            btnRun.LoadImageButton = "GrayIcons\\Play_100.png";
            btnRun.SetBackgroundButton = System.Windows.Media.Brushes.Green;

            btnForceTrg.LoadImageButton = "GrayIcons\\RoyalAirForce_100.png";
            btnCopyCh.LoadImageButton = "GrayIcons\\ForwardArrow_100.png";
            btnSettings.LoadImageButton = "GrayIcons\\SettingsFill_100.png";
            btnFile.LoadImageButton = "GrayIcons\\UploadFilled_100.png";
            btnWaveLib.LoadImageButton = "GrayIcons\\Details_100.png";
            btnHelp.LoadImageButton = "GrayIcons\\HelpFilled_100.png";
            btnMore.LoadImageButton = "GrayIcons\\MoreFilled_100.png";
            btnDefault.LoadImageButton = "GrayIcons\\Refresh_100.png";

            btnOnScreenKey.LoadImageButton = "GrayIcons\\EnabledOnScreenKeyboardFilled_100.png";
            btnWizard.LoadImageButton = "GrayIcons\\Wizard_100.png";

            ibCh1.LoadImageButton = "ImagesChannels\\IconChannelsCH1_1.png";
            ibCh2.LoadImageButton = "ImagesChannels\\IconChannelsCH2_2.png";
            ibCh3.LoadImageButton = "ImagesChannels\\IconChannelsCH3_3.png";
            ibCh4.LoadImageButton = "ImagesChannels\\IconChannelsCH4_4.png";

            ibCh1.SetBorderBtnColor = System.Windows.Media.Brushes.Red;
        }

        /// <summary>
        /// Write-only; ResizeFont reads it to pick the scale factor for the channel heading font.
        /// </summary>
        public bool IsTouchDevice
        {
            set { m_bIsTouchDevice = value; }
        }

        /// <summary>
        /// Setting this does not lay out again; it takes effect on the next load, size change or
        /// FontSizeLabelButton assignment.
        /// </summary>
        public ushort NumOfChannels
        {
            get { return m_uiNumOfChannels; }
            set { m_uiNumOfChannels = value; }
        }
        public bool EnableCh1
        {
            get { return m_bEnableCh1; }
            set { m_bEnableCh1 = value; }
        }
        public bool EnableCh2
        {
            get { return m_bEnableCh2; }
            set { m_bEnableCh2 = value; }
        }
        public bool EnableCh3
        {
            get { return m_bEnableCh3; }
            set { m_bEnableCh3 = value; }
        }
        public bool EnableCh4
        {
            get { return m_bEnableCh4; }
            set { m_bEnableCh4 = value; }
        }

        [System.ComponentModel.Category("SetStyle")]
        public double SetMarginImage
        {
            get { return m_dMargin; }
            set { m_dMargin = value; }
        }
        /// <summary>
        /// The setter lays out again at once, because the label height limits how large the icons
        /// may be.
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public double FontSizeLabelButton
        {
            get { return m_dSizeLabel; }
            set
            {
                m_dSizeLabel = value;
                SetSizeForScreen();
            }
        }

        /// <summary>
        /// Returns the square icon side from the last layout pass.
        /// </summary>
        public double GetSizeButton
        {
            get { return m_dSizeBtn; }
        }

        private void CommandBar_Loaded(object sender, RoutedEventArgs e)
        {
            SetSizeForScreen();
        }

        /// <summary>
        /// Branches on the channel count to set column widths, visibility, column spans and button
        /// columns, then sizes every icon to fit the bar's height and reports the size.
        /// </summary>
        private void SetSizeForScreen()
        {
            // The one-channel layout zeroes the columns for channels 2 to 4, hides their
            // selectors, shows Default, on-screen keyboard and Wizard, and places the buttons in
            // columns 5 to 12, skipping 8.
            if (m_uiNumOfChannels == 1)
            {
                SecondColumnChannel.Width = new GridLength(0.1, GridUnitType.Star);
                ColumnSpaceChannels.Width = new GridLength(1, GridUnitType.Star);
                ColumnSeparatorChannel.Width = new GridLength(0);
                GCh_2.Width = new GridLength(0);
                GCh_3.Width = new GridLength(0);
                GCh_4.Width = new GridLength(0);

                ibCh1.Visibility = System.Windows.Visibility.Visible;
                ibCh2.Visibility = System.Windows.Visibility.Hidden;
                ibCh3.Visibility = System.Windows.Visibility.Hidden;
                ibCh4.Visibility = System.Windows.Visibility.Hidden;

                Grid.SetColumnSpan(GridChannels, 1);
                Grid.SetColumnSpan(SPAnalogCH, 1);

                btnDefault.Visibility = System.Windows.Visibility.Visible;
                btnOnScreenKey.Visibility = System.Windows.Visibility.Visible;
                btnWizard.Visibility = System.Windows.Visibility.Visible;

                L_AnalogChannels.Content = "Analog Channel";
                // The heading matches the channel column's width, so the decorative side lines are
                // hidden.
                L_AnalogChannels.Width = ColumnChannel.ActualWidth;
                LeftLine.Visibility = System.Windows.Visibility.Hidden;
                RightLine.Visibility = System.Windows.Visibility.Hidden;

                Grid.SetColumn(btnCopyCh, 5);
                Grid.SetColumn(btnSettings, 6);
                Grid.SetColumn(btnFile, 7);
                Grid.SetColumn(btnWaveLib, 9);
                Grid.SetColumn(btnDefault, 10);
                Grid.SetColumn(btnOnScreenKey, 11);
                Grid.SetColumn(btnWizard, 12);

            }
            else if (m_uiNumOfChannels == 2)
            {
                // The two-channel layout widens the second channel column, shows one extra
                // selector and moves every button one column right; Wizard is hidden and gets no
                // column.
                SecondColumnChannel.Width = new GridLength(1, GridUnitType.Star);
                ColumnSpaceChannels.Width = new GridLength(0.1, GridUnitType.Star);
                ColumnSeparatorChannel.Width = new GridLength(0);
                GCh_2.Width = GridLength.Auto;
                GCh_3.Width = new GridLength(0);
                GCh_4.Width = new GridLength(0);

                ibCh1.Visibility = System.Windows.Visibility.Visible;
                ibCh2.Visibility = System.Windows.Visibility.Visible;
                ibCh3.Visibility = System.Windows.Visibility.Hidden;
                ibCh4.Visibility = System.Windows.Visibility.Hidden;

                Grid.SetColumnSpan(GridChannels, 2);
                Grid.SetColumnSpan(SPAnalogCH, 2);

                btnDefault.Visibility = System.Windows.Visibility.Visible;
                btnOnScreenKey.Visibility = System.Windows.Visibility.Visible;
                btnWizard.Visibility = System.Windows.Visibility.Hidden;

                L_AnalogChannels.Content = "Analog Channels";

                // With ColumnChannel at 120, the label is 120*2/6*4 = 160 wide and each side line
                // is 40, so label plus lines span 240, the two channel columns.
                L_AnalogChannels.Width = ColumnChannel.ActualWidth * 2 / 6 * 4;
                LeftLine.X2 = ColumnChannel.ActualWidth * 2 / 6;
                RightLine.X2 = ColumnChannel.ActualWidth * 2 / 6;

                Grid.SetColumn(btnCopyCh, 6);
                Grid.SetColumn(btnSettings, 7);
                Grid.SetColumn(btnFile, 9);
                Grid.SetColumn(btnWaveLib, 10);
                Grid.SetColumn(btnDefault, 11);
                Grid.SetColumn(btnOnScreenKey, 12);
            }
            else if (m_uiNumOfChannels == 4)
            {
                // The four-channel layout shows all selectors, spans the channel grid over 5
                // columns, hides Default, on-screen keyboard and Wizard, and starts the remaining
                // buttons at column 9.
                SecondColumnChannel.Width = new GridLength(1, GridUnitType.Star);
                ColumnSpaceChannels.Width = new GridLength(0);
                ColumnSeparatorChannel.Width = new GridLength(0.1, GridUnitType.Star);
                GCh_2.Width = GridLength.Auto;
                GCh_3.Width = GridLength.Auto;
                GCh_4.Width = GridLength.Auto;

                ibCh1.Visibility = System.Windows.Visibility.Visible;
                ibCh2.Visibility = System.Windows.Visibility.Visible;
                ibCh3.Visibility = System.Windows.Visibility.Visible;
                ibCh4.Visibility = System.Windows.Visibility.Visible;

                Grid.SetColumnSpan(GridChannels, 5);
                Grid.SetColumnSpan(SPAnalogCH, 4);

                btnDefault.Visibility = System.Windows.Visibility.Hidden;
                btnOnScreenKey.Visibility = System.Windows.Visibility.Hidden;
                btnWizard.Visibility = System.Windows.Visibility.Hidden;

                L_AnalogChannels.Content = "Analog Channels";

                // ActualWidth still holds the previous pass's values, so the zero width just given
                // to ColumnSpaceChannels counts only after the next layout. For example, (100 +
                // 0)*2/3*2 gives 133.33 for the label and for each line.
                L_AnalogChannels.Width = (ColumnChannel.ActualWidth + ColumnSpaceChannels.ActualWidth) * 2 / 3 * 2;
                LeftLine.X2 = (ColumnChannel.ActualWidth + ColumnSpaceChannels.ActualWidth) * 2 / 3 * 2;
                RightLine.X2 = (ColumnChannel.ActualWidth + ColumnSpaceChannels.ActualWidth) * 2 / 3 * 2;

                Grid.SetColumn(btnCopyCh, 9);
                Grid.SetColumn(btnSettings, 10);
                Grid.SetColumn(btnFile, 11);
                Grid.SetColumn(btnWaveLib, 12);
            }

            // Fonts are set first because the loop below uses the Run button's label height, which
            // depends on the font size.
            ResizeFont();
            double width = 40;

            // Suppose OthersColumn is 60, the label height 25 and the bar height 70. The loop then
            // counts down in steps of 1 to 45. A fractional start keeps its fraction, so 60.5 ends
            // at 44.5.
            width = OthersColumn.ActualWidth;

            // Reduces the icon size until there is room for the label beneath it
            while (width + btnRun.GetLabelHeight > UCCommandBar.ActualHeight)
            { width--; }
            // When the label alone is taller than the bar, the loop runs width below zero;
            // clamping keeps a negative size from reaching the buttons.
            if (width < 0)
                width = 0;

            m_dSizeBtn = width;

            // The Run image takes the full width of the first column and the shared height, while
            // every other image is square.
            btnRun.SetImageWidth = FirstColumn.ActualWidth;
            btnRun.SetImageHeight = width;
            btnForceTrg.SetImageWidth = width;
            btnForceTrg.SetImageHeight = width;
            btnCopyCh.SetImageWidth = width;
            btnCopyCh.SetImageHeight = width;
            btnSettings.SetImageWidth = width;
            btnSettings.SetImageHeight = width;
            btnFile.SetImageWidth = width;
            btnFile.SetImageHeight = width;
            btnWaveLib.SetImageWidth = width;
            btnWaveLib.SetImageHeight = width;
            btnHelp.SetImageWidth = width;
            btnHelp.SetImageHeight = width;
            btnMore.SetImageWidth = width;
            btnMore.SetImageHeight = width;
            btnDefault.SetImageWidth = width;
            btnDefault.SetImageHeight = width;
            btnOnScreenKey.SetImageWidth = width;
            btnOnScreenKey.SetImageHeight = width;
            btnWizard.SetImageWidth = width;
            btnWizard.SetImageHeight = width;

            ibCh1.SetImageWidth = width;
            // Channel images keep the width but get width/4*3.1 as height, so 40 gives 31.
            ibCh1.SetImageHeight = width / 4 * 3.1;
            ibCh2.SetImageWidth = width;
            ibCh2.SetImageHeight = width / 4 * 3.1;
            ibCh3.SetImageWidth = width;
            ibCh3.SetImageHeight = width / 4 * 3.1;
            ibCh4.SetImageWidth = width;
            ibCh4.SetImageHeight = width / 4 * 3.1;

            btnRun.SetMarginImage = m_dMargin;
            btnForceTrg.SetMarginImage = m_dMargin;
            btnCopyCh.SetMarginImage = m_dMargin;
            btnSettings.SetMarginImage = m_dMargin;
            btnFile.SetMarginImage = m_dMargin;
            btnWaveLib.SetMarginImage = m_dMargin;
            btnHelp.SetMarginImage = m_dMargin;
            btnMore.SetMarginImage = m_dMargin;
            btnDefault.SetMarginImage = m_dMargin;
            btnOnScreenKey.SetMarginImage = m_dMargin;
            btnWizard.SetMarginImage = m_dMargin;

            ibCh1.SetMarginImage = m_dMargin;
            ibCh2.SetMarginImage = m_dMargin;
            ibCh3.SetMarginImage = m_dMargin;
            ibCh4.SetMarginImage = m_dMargin;

            // SizeChangedInfo needs an element, so a throwaway UIElement is given the square size
            // as its RenderSize and is passed as the sender's info.
            if (DimensionInfo != null)
            {
                System.Windows.Size buttonSize = new System.Windows.Size(width, width);
                UIElement sizeElement = new UIElement();
                sizeElement.RenderSize = buttonSize;
                SizeChangedInfo sizeChangedInfo = new SizeChangedInfo(sizeElement, buttonSize, true, true);
                DimensionInfo(this, sizeChangedInfo);
            }

        }

        /// <summary>
        /// Every resize of the bar repeats the whole layout, since the icon size depends on the bar
        /// height and the column widths.
        /// </summary>
        private void UCCommandBar_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetSizeForScreen();
        }

        /// <summary>
        /// Gives all fifteen buttons the same label font, then scales the channel heading font from
        /// it.
        /// </summary>
        private void ResizeFont()
        {
            btnRun.SetFontSizeLabel = m_dSizeLabel;
            btnForceTrg.SetFontSizeLabel = m_dSizeLabel;
            btnCopyCh.SetFontSizeLabel = m_dSizeLabel;
            btnSettings.SetFontSizeLabel = m_dSizeLabel;
            btnFile.SetFontSizeLabel = m_dSizeLabel;
            btnWaveLib.SetFontSizeLabel = m_dSizeLabel;
            btnHelp.SetFontSizeLabel = m_dSizeLabel;
            btnMore.SetFontSizeLabel = m_dSizeLabel;
            btnDefault.SetFontSizeLabel = m_dSizeLabel;
            btnOnScreenKey.SetFontSizeLabel = m_dSizeLabel;
            btnWizard.SetFontSizeLabel = m_dSizeLabel;
            ibCh1.SetFontSizeLabel = m_dSizeLabel;
            ibCh2.SetFontSizeLabel = m_dSizeLabel;
            ibCh3.SetFontSizeLabel = m_dSizeLabel;
            ibCh4.SetFontSizeLabel = m_dSizeLabel;

            // The heading font is m_dSizeLabel/3 times this factor: 1.8 without touch, 2.2 for
            // touch with one channel and 2.8 for other touch layouts. A label size of 20 gives 12,
            // 14.67 or 18.67.
            double number = 2.8;

            if (!m_bIsTouchDevice)
                number = 1.8;
            else
                if (m_bIsTouchDevice && NumOfChannels == 1)
                    number = 2.2;

            L_AnalogChannels.FontSize = m_dSizeLabel / 3 * number;
        }
    }
}
