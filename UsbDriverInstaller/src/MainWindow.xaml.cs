/*
 * Shows a progress window that waits a short time, then queries WMI for the target USB device and
 * its drivers, and either reports them as already installed or passes the path given on the
 * command line to clsUsbDriverInstaller and waits for it. A DispatcherTimer drives a three-state
 * machine on the UI thread. Every tick moves the progress bar, increments the shared tick counter
 * and runs the current state's step. SetTimeout and IsElapsed share that counter to time the
 * message delays. Every path ends in CLOSING, which closes the window once its message has been
 * shown for the delay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Management;

namespace UsbDriverInstaller
{
	/// <summary>
	/// Logica di interazione per MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Tick interval in milliseconds; SetTimeout divides delays by it to get a tick count.
		/// </summary>
		private const int TICK_FREQUENCY = 10;
		private const int MESSAGE_DELAY = 2000;

		private const string QUERY_DEVICE_ID = "SELECT DeviceID FROM Win32_PnPEntity WHERE DeviceID LIKE '%VID_1644&PID_0018%' OR DeviceID LIKE '%VID_1644&PID_0015%'";
		private const string QUERY_WIN_DRIVER = "SELECT * FROM Win32_PnPSignedDriver WHERE DeviceName = 'WinDriver'";
		private const string QUERY_AFG_LOADER = "SELECT * FROM Win32_PnPSignedDriver WHERE DeviceName = 'AT-AWGGSLoader'";
		private const string QUERY_AFG_DRIVER = "SELECT * FROM Win32_PnPSignedDriver WHERE DeviceName = 'AT-AWGGS'";

		private System.Windows.Threading.DispatcherTimer m_objDispatcherTimer;

		private enum STATE_ENUM_TYPE
		{
			WAIT_FOR_START = 0,
			WAIT_FOR_CLOSING,
			CLOSING
		}

		/// <summary>
		/// Starts as WAIT_FOR_START, the enum's zero value, because fields default to zero.
		/// </summary>
		private STATE_ENUM_TYPE m_eState;
		private uint m_u32Counter;
		private uint m_u32Timeout;

		public MainWindow()
		{
			InitializeComponent();

			m_objDispatcherTimer = new System.Windows.Threading.DispatcherTimer();
			m_objDispatcherTimer.Tick += new EventHandler(m_objDispatcherTimer_Tick);
			m_objDispatcherTimer.Interval = new System.TimeSpan(0, 0, 0, 0, TICK_FREQUENCY);
			m_objDispatcherTimer.Start();
			
			SetTimeout(MESSAGE_DELAY);
		}

		private void Window_Initialized(object sender, EventArgs e)
		{
			m_labelMessage.Content = "Wait for AT USB Driver installation.";
		}

		private void SetTimeout(uint u32Timeout)
		{
			m_u32Counter = 0;
			// Converts milliseconds to ticks: 2000 / 10 gives 200, and IsElapsed turns true on the
			// 201st tick after this call. That is at least two seconds, more if handlers take
			// time.
			m_u32Timeout = u32Timeout / TICK_FREQUENCY;
		}

		private bool IsElapsed()
		{
			return(m_u32Counter > m_u32Timeout);
		}

		private void m_objDispatcherTimer_Tick(object sender, EventArgs e)
		{
			ManagementObjectCollection mocDeviceId = null;
			
			// With the timer stopped while the handler runs, the next 10 ms interval is counted
			// from the end of this handler, including its synchronous WMI queries.
			m_objDispatcherTimer.Stop();
			
			if(m_eState != STATE_ENUM_TYPE.CLOSING)
			{
				// While waiting, the bar climbs to Maximum and then wraps back to Minimum; in
				// CLOSING it is pinned at Maximum.
				if(m_progressBar.Value < m_progressBar.Maximum)
				{
					m_progressBar.Value++;
				}
				else
				{
					m_progressBar.Value = m_progressBar.Minimum;
				}
			}
			else
			{
				if(m_progressBar.Value < m_progressBar.Maximum)
				{
					m_progressBar.Value = m_progressBar.Maximum;
				}
			}
			
			m_u32Counter++;

			switch(m_eState)
			{
				case STATE_ENUM_TYPE.WAIT_FOR_START:
					if(IsElapsed() == true)
					{
						using(ManagementObjectSearcher mosDeviceId = new ManagementObjectSearcher(QUERY_DEVICE_ID))
						{
							mocDeviceId = mosDeviceId.Get();
						}

						// If no matching device is present, the driver check is skipped and
						// installation goes ahead.
						if(mocDeviceId.Count > 0)
						{
							ManagementObjectCollection mocWinDriver = null;
							ManagementObjectCollection mocAfgLoader = null;
							ManagementObjectCollection mocAfgDriver = null;
						   
							using(ManagementObjectSearcher mosWinDriver = new ManagementObjectSearcher(QUERY_WIN_DRIVER))
							{
								mocWinDriver = mosWinDriver.Get();
							}

							using(ManagementObjectSearcher mosAfgLoader = new ManagementObjectSearcher(QUERY_AFG_LOADER))
							{
								mocAfgLoader = mosAfgLoader.Get();
							}

							using(ManagementObjectSearcher mosAfgDriver = new ManagementObjectSearcher(QUERY_AFG_DRIVER))
							{
								mocAfgDriver = mosAfgDriver.Get();
							}

							// Counts as installed only when the WinDriver entry exists together
							// with at least one of the two device drivers.
							if(mocWinDriver.Count > 0 && (mocAfgLoader.Count > 0 || mocAfgDriver.Count > 0))
							{
								m_labelMessage.Content = "Driver already installed!";
								SetTimeout(MESSAGE_DELAY);
								m_eState = STATE_ENUM_TYPE.CLOSING;
								// Leaves the switch, so the command-line installation below is
								// skipped.
								break;
							}
						}

						// Perform installation only if installation path is specified
						string[] asArgs = Environment.GetCommandLineArgs();

						// The arguments are joined with spaces, so a path split at its spaces
						// comes back whole. For example, C:\Program and Files\App become
						// "C:\Program Files\App " with a trailing space.
						if(asArgs.Length > 1)
						{
							// Concatenate args
							string strArgs = String.Empty;

							for(int i = 1; i < asArgs.Length; i++)
							{
								strArgs += asArgs[i] + " ";
							}

							// Start installation routine
							clsUsbDriverInstaller.Start(strArgs);
							// From here on, each tick polls the worker instead of querying WMI.
							m_eState = STATE_ENUM_TYPE.WAIT_FOR_CLOSING;
						}
						else
						{
							m_labelMessage.Content = "Installation failed!";
							Environment.ExitCode = 1;
							SetTimeout(MESSAGE_DELAY);
							m_eState = STATE_ENUM_TYPE.CLOSING;
						}
						
					}
					break;
				case STATE_ENUM_TYPE.WAIT_FOR_CLOSING:
					// Copies the worker's progress text on every tick, and once more after the
					// worker ends so that its final text is shown.
					m_labelMessage.Content = clsUsbDriverInstaller.m_strMessageProperty;
					
					if(clsUsbDriverInstaller.IsTerminted() == true)
					{
						m_labelMessage.Content = clsUsbDriverInstaller.m_strMessageProperty;

						// A nonempty error text from the worker means that extraction or a
						// registration step failed.
						if(clsUsbDriverInstaller.m_strErrorMessageProperty != String.Empty)
						{
							MessageBox.Show(clsUsbDriverInstaller.m_strErrorMessageProperty, Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
							Environment.ExitCode = 1;
						}

						SetTimeout(MESSAGE_DELAY);
						m_eState = STATE_ENUM_TYPE.CLOSING;
					}
					break;
				case STATE_ENUM_TYPE.CLOSING:
					// Keeps the last message on screen for about two seconds before closing.
					if(IsElapsed() == true)
					{
						this.Close();
					}
					break;
			}

			m_objDispatcherTimer.Start();
		}
	}
}
