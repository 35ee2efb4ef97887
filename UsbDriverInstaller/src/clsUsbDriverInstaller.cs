/*
 * Extracts the driver files embedded as resources into a folder under a given path, choosing the
 * 64-bit or 32-bit set from the running OS, then registers them by running the extracted tool
 * three times. Start launches MainTask on a single worker thread. The caller then polls
 * IsTerminted and reads the message and error properties, which the worker writes and the UI
 * thread reads. A nonempty error after the worker ends means extraction or a registration step
 * failed. Otherwise the message ends with the completion text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using UsbDriverInstaller.Properties;

namespace UsbDriverInstaller
{
	static class clsUsbDriverInstaller
	{
		private const string DRIVERS_X86_DIRECTORY = "Drivers_x86";
		private const string DRIVERS_X64_DIRECTORY = "Drivers_x64";
		
		private const string WIN_DRIVER_COMMAND = "wdreg_gui.exe";

		/// <summary>
		/// Holds the running worker. It is null before Start and again after IsTerminted sees the
		/// thread has ended, which is what lets Start launch another one.
		/// </summary>
		private static Thread m_threadWorker = null;
		private static string m_strMessage = String.Empty;
		private static string m_strErrorMessage = String.Empty;
		/// <summary>
		/// Absolute path, set by Start before the worker begins; every driver path the worker
		/// builds starts from it.
		/// </summary>
		private static string m_strInstallationPath = String.Empty;

		/// <summary>
		/// Progress text written by the worker thread and read by the window on each timer tick.
		/// </summary>
		static public string m_strMessageProperty
		{
			get
			{
				string strTmp = String.Empty;

				lock(m_strMessage)
				{
					strTmp = m_strMessage;
				}

				return(strTmp);
			}
			set
			{
				lock(m_strMessage)
				{
					m_strMessage = value;
				}
			}
		}

		/// <summary>
		/// Stays empty unless MainTask catches an exception; the window treats any nonempty value
		/// as failure.
		/// </summary>
		static public string m_strErrorMessageProperty
		{
			get
			{
				string strTmp = String.Empty;

				lock(m_strErrorMessage)
				{
					strTmp = m_strErrorMessage;
				}

				return(strTmp);
			}
			set
			{
				lock(m_strErrorMessage)
				{
					m_strErrorMessage = value;
				}
			}
		}

		/// <summary>
		/// Rebuilds the 32-bit driver folder from scratch. An existing folder is deleted with all
		/// its contents first, so files from an earlier run do not remain. Each resource is then
		/// written with FileMode.Create, which truncates any existing file. Any I/O error
		/// propagates to MainTask's inner catch.
		/// </summary>
		private static void CreateDriversX86Directory()
		{
			string strDriverDirectory = String.Empty;
			FileStream fileStream = null;

			// The trailing separator lets file names be appended directly; for example, C:\App
			// gives C:\App\Drivers_x86\.
			strDriverDirectory = m_strInstallationPath + "\\" + DRIVERS_X86_DIRECTORY + "\\";

			if(Directory.Exists(strDriverDirectory))
			{
				Directory.Delete(strDriverDirectory, true);
			}

			Directory.CreateDirectory(strDriverDirectory);
			
			using(fileStream = new FileStream(strDriverDirectory + "AT-AWGGS.inf", FileMode.Create))
			{
				fileStream.Write(Resources.AT_AWGGS_x86, 0, Resources.AT_AWGGS_x86.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "AT-AWGGSLoader.inf", FileMode.Create))
			{
				fileStream.Write(Resources.AT_AWGGSLoader_x86, 0, Resources.AT_AWGGSLoader_x86.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "at-awggs.cat", FileMode.Create))
			{
				fileStream.Write(Resources.at_awggs_cat_x86, 0, Resources.at_awggs_cat_x86.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "at-awggsloader.cat", FileMode.Create))
			{
				fileStream.Write(Resources.at_awggsloader_cat_x86, 0, Resources.at_awggsloader_cat_x86.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "difxapi.dll", FileMode.Create))
			{
				fileStream.Write(Resources.difxapi_x86, 0, Resources.difxapi_x86.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "install.bat", FileMode.Create))
			{
				fileStream.Write(Resources.install_x86, 0, Resources.install_x86.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "vssver2.scc", FileMode.Create))
			{
				fileStream.Write(Resources.vssver2_x86, 0, Resources.vssver2_x86.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "wd1100.cat", FileMode.Create))
			{
				fileStream.Write(Resources.wd1100_x86, 0, Resources.wd1100_x86.Length);
			}

			// The \..\ step puts this library in the installation folder itself, one level above
			// the driver folder: C:\App\Drivers_x86\\..\wdapi1100.dll resolves to
			// C:\App\wdapi1100.dll.
			using(fileStream = new FileStream(strDriverDirectory + "\\..\\" + "wdapi1100.dll", FileMode.Create))
			{
				fileStream.Write(Resources.wdapi1100_x86, 0, Resources.wdapi1100_x86.Length);
			}
			
			using(fileStream = new FileStream(strDriverDirectory + "wdreg.exe", FileMode.Create))
			{
				fileStream.Write(Resources.wdreg_x86, 0, Resources.wdreg_x86.Length);
			}

			// The tool MainTask runs is extracted into the same folder as the .inf files it is
			// given, because ExecuteCommand starts it from this folder with this folder as its
			// working directory.
			using(fileStream = new FileStream(strDriverDirectory +  WIN_DRIVER_COMMAND, FileMode.Create))
			{
				fileStream.Write(Resources.wdreg_gui_x86, 0, Resources.wdreg_gui_x86.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "windrvr6.inf", FileMode.Create))
			{
				fileStream.Write(Resources.windrvr6_inf_x86, 0, Resources.windrvr6_inf_x86.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "windrvr6.pdb", FileMode.Create))
			{
				fileStream.Write(Resources.windrvr6_pdb_x86, 0, Resources.windrvr6_pdb_x86.Length);
			}
			
			using(fileStream = new FileStream(strDriverDirectory + "windrvr6.sys", FileMode.Create))
			{
				fileStream.Write(Resources.windrvr6_sys_x86, 0, Resources.windrvr6_sys_x86.Length);
			}
		}

		/// <summary>
		/// Follows the same steps as the 32-bit version using the x64 resources, but writes no
		/// windrvr6.pdb; the catalog file names also differ in letter case.
		/// </summary>
		private static void CreateDriversX64Directory()
		{
			string strDriverDirectory = String.Empty;
			FileStream fileStream = null;

			strDriverDirectory = m_strInstallationPath + "\\" + DRIVERS_X64_DIRECTORY + "\\";

			if(Directory.Exists(strDriverDirectory))
			{
				Directory.Delete(strDriverDirectory, true);
			}

			Directory.CreateDirectory(strDriverDirectory);
			
			using(fileStream = new FileStream(strDriverDirectory + "AT-AWGGS.inf", FileMode.Create))
			{
				fileStream.Write(Resources.AT_AWGGS_x64, 0, Resources.AT_AWGGS_x64.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "AT-AWGGSLoader.inf", FileMode.Create))
			{
				fileStream.Write(Resources.AT_AWGGSLoader_x64, 0, Resources.AT_AWGGSLoader_x64.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "AT-AWGGS.cat", FileMode.Create))
			{
				fileStream.Write(Resources.at_awggs_cat_x64, 0, Resources.at_awggs_cat_x64.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "AT-AWGGSLoader.cat", FileMode.Create))
			{
				fileStream.Write(Resources.at_awggsloader_cat_x64, 0, Resources.at_awggsloader_cat_x64.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "difxapi.dll", FileMode.Create))
			{
				fileStream.Write(Resources.difxapi_x64, 0, Resources.difxapi_x64.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "install.bat", FileMode.Create))
			{
				fileStream.Write(Resources.install_x64, 0, Resources.install_x64.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "vssver2.scc", FileMode.Create))
			{
				fileStream.Write(Resources.vssver2_x64, 0, Resources.vssver2_x64.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "wd1100.cat", FileMode.Create))
			{
				fileStream.Write(Resources.wd1100_x64, 0, Resources.wd1100_x64.Length);
			}

			// As in the 32-bit set, this library goes to the installation folder rather than the
			// driver folder, so whichever set was extracted last is the copy left there.
			using(fileStream = new FileStream(strDriverDirectory + "\\..\\" + "wdapi1100.dll", FileMode.Create))
			{
				fileStream.Write(Resources.wdapi1100_x64, 0, Resources.wdapi1100_x64.Length);
			}
			
			using(fileStream = new FileStream(strDriverDirectory + "wdreg.exe", FileMode.Create))
			{
				fileStream.Write(Resources.wdreg_x64, 0, Resources.wdreg_x64.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory +  WIN_DRIVER_COMMAND, FileMode.Create))
			{
				fileStream.Write(Resources.wdreg_gui_x64, 0, Resources.wdreg_gui_x64.Length);
			}

			using(fileStream = new FileStream(strDriverDirectory + "windrvr6.inf", FileMode.Create))
			{
				fileStream.Write(Resources.windrvr6_inf_x64, 0, Resources.windrvr6_inf_x64.Length);
			}
			
			using(fileStream = new FileStream(strDriverDirectory + "windrvr6.sys", FileMode.Create))
			{
				fileStream.Write(Resources.windrvr6_sys_x64, 0, Resources.windrvr6_sys_x64.Length);
			}
		}

		/// <summary>
		/// Runs a tool by its full path inside the given folder, with no window, and blocks until
		/// it exits. Both output streams are redirected and read to the end before waiting, so the
		/// call returns only after the tool has finished. A nonzero exit code throws, with the
		/// tool's output as the message.
		/// </summary>
		private static void ExecuteCommand(string strWorkingDirectory, string strCommand, string strArguments)
		{
			string strStandardOutput = String.Empty;
			string strStandardError = String.Empty;
			ProcessStartInfo processStartInfo = null;
			Process processCommand = null;

			processStartInfo = new ProcessStartInfo();
			processStartInfo.WorkingDirectory = strWorkingDirectory;
			processStartInfo.FileName = strWorkingDirectory + "\\" + strCommand;
			processStartInfo.UseShellExecute = false;
			processStartInfo.CreateNoWindow = true;
			processStartInfo.RedirectStandardOutput = true;
			processStartInfo.RedirectStandardError = true;
			processStartInfo.ErrorDialog = false;
			processStartInfo.Arguments = strArguments;

			processCommand = new Process();
			processCommand.StartInfo = processStartInfo;
			processCommand.Start();

			strStandardError = processCommand.StandardError.ReadToEnd();
			strStandardOutput = processCommand.StandardOutput.ReadToEnd();
			processCommand.WaitForExit();

			if(processCommand.ExitCode != 0)
			{
				// The message names the command and its arguments, followed by the tool's error
				// output and then its standard output, so MainTask can pass it straight to the
				// window.
				throw new Exception(strCommand + " " + strArguments + " failed with exit code " + processCommand.ExitCode + ".\n" + strStandardError + strStandardOutput);
			}
		}

		/// <summary>
		/// Runs on the worker thread. It extracts the files, then runs the three registration steps
		/// in order. A failure at any step throws and skips the remaining steps, so the message
		/// keeps its start text and only the error property changes.
		/// </summary>
		private static void MainTask()
		{
			string strDriversDirectory = String.Empty;

			Console.WriteLine("Start");
			m_strMessageProperty = "Start installation.";

			try
			{
				try
				{
					// This one check picks both the resource set and the folder handed to the
					// tool, so the two always match.
					if(clsUtility.Is64BitOperatingSystem())
					{
						CreateDriversX64Directory();
						strDriversDirectory = m_strInstallationPath + "\\" + DRIVERS_X64_DIRECTORY;
					}
					else
					{
						CreateDriversX86Directory();
						strDriversDirectory = m_strInstallationPath + "\\" + DRIVERS_X86_DIRECTORY;
					}
				}
				catch(Exception e)
				{
					// Without the driver files there is nothing to register.
					m_strErrorMessageProperty = e.Message;
					return;
				}
				
				// windrvr6.inf is installed first, then the two device .inf files are preinstalled
				// in this order.
				ExecuteCommand(strDriversDirectory, WIN_DRIVER_COMMAND, "-inf " + "windrvr6.inf" + " install");
				ExecuteCommand(strDriversDirectory, WIN_DRIVER_COMMAND, "-inf " + "AT-AWGGSLoader.inf" + " preinstall");
				ExecuteCommand(strDriversDirectory, WIN_DRIVER_COMMAND, "-inf " + "AT-AWGGS.inf" + " preinstall");

				m_strMessageProperty = "Installation terminated.";
			}
			catch(Exception e)
			{
				// The window shows it and sets exit code 1 once the worker has ended.
				m_strErrorMessageProperty = e.Message;
			}
		}

		/// <summary>
		/// Returns false without starting anything when the path is null or empty, or when
		/// m_threadWorker is still set. A relative path is resolved against the current directory.
		/// The new thread is a foreground thread, so the process stays alive until MainTask
		/// returns, even after the window closes.
		/// </summary>
		public static bool Start(string strInstallationPath)
		{
			bool bResult = false;

			if(String.IsNullOrEmpty(strInstallationPath) == false)
			{
				m_strInstallationPath = Path.GetFullPath(strInstallationPath);

				if(m_threadWorker == null)
				{
					m_threadWorker = new Thread(MainTask);
					m_threadWorker.Start();

					bResult = true;
				}
			}

			return(bResult);
		}

		/// <summary>
		/// Returns true when no worker was started or the worker has ended. In the second case it
		/// drops the thread reference, so later calls keep returning true and Start can launch a
		/// new worker.
		/// </summary>
		public static bool IsTerminted()
		{
			bool bResult = true;

			if(m_threadWorker != null)
			{
				if(m_threadWorker.IsAlive == true)
				{
					bResult = false;
				}
				else
				{
					m_threadWorker = null;
				}
			}

			return(bResult);
		}
	}
}
