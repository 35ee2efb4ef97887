using System.Windows;

namespace UsbDriverInstaller
{
	/// <summary>
	/// Starts MainWindow, which reads the installation folder from the command line and sets the
	/// exit code.
	/// </summary>
	public partial class App : Application
	{
	}
}
