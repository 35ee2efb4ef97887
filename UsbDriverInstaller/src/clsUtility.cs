using System;

namespace UsbDriverInstaller
{
	static class clsUtility
	{
		/// <summary>
		/// True on a 64-bit Windows, also when this process runs as 32-bit; picks Drivers_x64.
		/// </summary>
		public static bool Is64BitOperatingSystem()
		{
			return(Environment.Is64BitOperatingSystem);
		}
	}
}
