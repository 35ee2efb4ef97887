/*
 * Builds the main window and wires up its events. The constructor loads the XAML-defined elements,
 * runs further setup, then attaches handlers. Routed events from custom controls anywhere in the
 * window are caught at window level through AddHandler. The named controls get direct
 * subscriptions for mouse-up, stylus-up, check-state, scroll and animation events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Management;
using NationalInstruments.Controls;
using System.Windows.Resources;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CustomControlLibrary;
using System.Windows.Threading;
using AFGTouchUI.Properties;
using FPMap;
using CommonFunctions;
using GraphLibrary;

namespace AFGTouchUI {
    /// <summary>
    /// Interaction logic for MainForm.xaml
    /// </summary>
    public partial class MainForm : Window {
        public MainForm() {
            // Must run first: it creates the named elements that ConnectEventHandlers subscribes
            // to, which would otherwise still be null and throw.
            InitializeComponent();
            InitializeMainForm();
            ConnectEventHandlers();
        }

        /// <summary>
        /// Each call adds another subscription to every event, so this must run only once per
        /// window, as the constructor does.
        /// </summary>
        private void ConnectEventHandlers() {
            Loaded += new RoutedEventHandler(Window_Loaded);
            // Registering on the window lets one handler serve every instance of a control type
            // whose ChangeCustomEvent routes up to the window.
            AddHandler(IconButton.ChangeCustomEvent, new RoutedEventHandler(Info_IconButtonPressed));
            AddHandler(ucHighlightTextBoxDoubleWPF.ChangeCustomEvent, new RoutedEventHandler(Info_TextboxDoublePressed));
            AddHandler(PopupKeyboard.ChangeCustomEvent, new RoutedEventHandler(Info_EnterButtonKeyboard));
            AddHandler(SplitButton_Ver2.ChangeCustomEvent, new RoutedEventHandler(Info_SplitButton_Ver2Pressed));
            AddHandler(FingerSlider.ChangeCustomEvent, new RoutedEventHandler(Info_FingerSliderSwapChannel));
            AddHandler(ExplorerFile.ChangeCustomEvent, new RoutedEventHandler(Info_ExplorerFile));
            AddHandler(UploadPanel.ChangeCustomEvent, new RoutedEventHandler(Info_ImportPanel));
            AddHandler(ThreeStateButton.ChangeCustomEvent, new RoutedEventHandler(Info_ThreeStateButton));
            AddHandler(VerticalScrollElements.ChangeCustomEvent, new RoutedEventHandler(Info_VerticalScrollElements));
            // Preview events tunnel, so the window sees each press and stylus contact before the
            // child element under it does.
            PreviewMouseLeftButtonDown += new MouseButtonEventHandler(WMainForm_MouseLeftButtonDown);
            PreviewStylusDown += new StylusDownEventHandler(WMainForm_StylusDown);
            PreviewStylusUp += new StylusEventHandler(WMainForm_PreviewStylusUp);
            SizeChanged += new SizeChangedEventHandler(WMainForm_SizeChanged);
            Closing += new System.ComponentModel.CancelEventHandler(WMainForm_Closing);

            ((UIElement)LCarrierParameter).PreviewMouseLeftButtonUp += new MouseButtonEventHandler(LCarrierParameter_PreviewMouseLeftButtonUp);
            ((UIElement)LCarrierParameter).StylusUp += new StylusEventHandler(LCarrierParameter_StylusUp);

            ((UIElement)LModulationParameter).PreviewMouseLeftButtonUp += new MouseButtonEventHandler(LModulationParameter_PreviewMouseLeftButtonUp);
            ((UIElement)LModulationParameter).StylusUp += new StylusEventHandler(LModulationParameter_StylusUp);

            // Checked and Unchecked are separate events, so both are needed to follow the box in
            // each direction.
            CBAllChannelGraph.Checked += new RoutedEventHandler(CBAllChannelGraph_Checked);
            CBAllChannelGraph.Unchecked += new RoutedEventHandler(CBAllChannelGraph_Unchecked);
            CBAllChannelGraph.StylusUp += new StylusEventHandler(CBAllChannelGraph_StylusUp);

            // Raised when a touch pan runs past the scroll limit; handling it controls whether the
            // window itself shifts.
            ScrollLegend.ManipulationBoundaryFeedback += new EventHandler<ManipulationBoundaryFeedbackEventArgs>(ScrollLegend_ManipulationBoundaryFeedback);
            ScrollLegend.ScrollChanged += new ScrollChangedEventHandler(ScrollLegend_ScrollChanged);
            ScrollLegend.StylusUp += new StylusEventHandler(ScrollLegend_PreviewStylusUp);
            ScrollLegend.StylusLeave += new StylusEventHandler(ScrollLegend_StylusLeave);

            // Runs follow-up work only once the slider animation has finished.
            StoryMoveSliderMoveTouchHand.Completed += new EventHandler(StorySliderMove_Completed);

            CBNote.Checked += new RoutedEventHandler(CBNote_Checked);
            CBNote.Unchecked += new RoutedEventHandler(CBNote_Unchecked);
            CBNote.StylusUp += new StylusEventHandler(CBNote_StylusUp);

            BtnWizard.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(BtnWizard_PreviewMouseLeftButtonUp);
            BtnWizard.StylusUp += new StylusEventHandler(BtnWizard_StylusUp);
        }
    }
}
