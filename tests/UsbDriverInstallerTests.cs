using System;
using System.IO;
using System.Threading;
using UsbDriverInstaller;
using Xunit;

public class UsbDriverInstallerTests
{
	// The install job as MainWindow starts it: the driver files land under the given folder, and
	// since no driver tool can run here, the failed registration comes back as the installer's
	// error message (the window shows it and exits with 1).
	[Fact]
	public void Start_WritesDriverFiles_AndReportsFailedRegistration()
	{
		string strRoot = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		string strPath = Path.Combine(strRoot, "inst");
		// The installer joins its paths with '\' as on Windows; the files are named the same way.
		string strDrivers = strPath + (Environment.Is64BitOperatingSystem ? "\\Drivers_x64\\" : "\\Drivers_x86\\");

		Directory.CreateDirectory(strRoot);
		try
		{
			Assert.True(clsUsbDriverInstaller.Start(strPath));
			Assert.True(SpinWait.SpinUntil(clsUsbDriverInstaller.IsTerminted, 10000));

			foreach(string strFile in new[] { "windrvr6.inf", "windrvr6.sys", "wd1100.cat", "AT-AWGGSLoader.inf", "AT-AWGGS.inf", "wdreg_gui.exe" })
			{
				Assert.True(File.Exists(strDrivers + strFile), strFile);
			}
			Assert.Contains("wdreg_gui.exe", clsUsbDriverInstaller.m_strErrorMessageProperty);
		}
		finally
		{
			Directory.Delete(strRoot, true);
		}
	}
}
