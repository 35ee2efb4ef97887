using FPMap;
using System.Windows;
using System.Windows.Threading;

namespace AFGTouchUI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show("An unhandled exception just occurred: " + e.Exception.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Warning);
            // Marking it handled keeps the dispatcher running after the message box, so every
            // unhandled UI-thread exception is reported and then ignored.
            e.Handled = true; // prevent app from terminating abruptly and continues to run
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            MapSimplified.Init();
        }
    }
}
