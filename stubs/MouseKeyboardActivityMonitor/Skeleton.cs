// Stand-in for the MouseKeyboardActivityMonitor keyboard hook (skeleton; being filled in).
namespace MouseKeyboardActivityMonitor.WinApi { public class AppHooker { } }
namespace MouseKeyboardActivityMonitor
{
    public class KeyboardHookListener
    {
        public KeyboardHookListener(WinApi.AppHooker hooker) { }
        public bool Enabled { get; set; }
        public event System.Windows.Forms.KeyEventHandler KeyDown;
        public event System.Windows.Forms.KeyEventHandler KeyUp;
    }
}
