/*
 * Declares Win32 user32 imports and constants so other code can find a top-level window by class
 * or title and post it a system command such as close; the two length constants give waveform
 * buffer sizes in samples.
 */
#region References
using System;
using System.Runtime.InteropServices;
using System.Security;
#endregion

namespace AFGTouchUI
{
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical] // for Code Analysis - FxCop
    static class clsSystemInterface
    {
        /// <summary>
        /// Returns a zero handle when no window matches; either argument may be null to match any
        /// value.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string sClassName, string sAppName);

        [DllImport("user32.dll")] 
        public static extern IntPtr PostMessage(IntPtr KeyboardWnd, Int32 WM_SYSCOMMAND, UInt32 SC_CLOSE, int p);
        public const UInt32 CARRIER_LENGTH = 16384; // in samples
        public const UInt32 MODULATION_LENGTH = 16384; // in samples

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2207:InitializeValueTypeStaticFieldsInline", Justification = "Compliant with .NET coding guidelines")]
        public static readonly int WM_SYSCOMMAND = 274;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2207:InitializeValueTypeStaticFieldsInline", Justification = "Compliant with .NET coding guidelines")]
        public static readonly UInt32 SC_CLOSE = 61536;

    }
}
