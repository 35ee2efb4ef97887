// Stand-in for the MouseKeyboardActivityMonitor keyboard hook (KeyboardHookListener with an
// application hooker), written from what this program calls. Instead of a Windows hook it watches
// the keyboard messages of this application's own UI thread as they leave the message queue.
using System.Windows.Forms;
using System.Windows.Interop;

namespace MouseKeyboardActivityMonitor.WinApi
{
    /// <summary>
    /// Selects the keys of this application (on the thread that enables the listener).
    /// </summary>
    public class AppHooker
    {
    }
}

namespace MouseKeyboardActivityMonitor
{
    /// <summary>
    /// While Enabled, raises KeyDown and KeyUp for every key message of the application's UI thread
    /// before the application sees it. A handler that sets Handled swallows the key.
    /// </summary>
    public class KeyboardHookListener
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;

        private bool m_bEnabled;

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;

        public KeyboardHookListener(WinApi.AppHooker hooker)
        {
        }

        /// <summary>
        /// Set on the UI thread whose keys are to be seen.
        /// </summary>
        public bool Enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (value != m_bEnabled)
                {
                    if (value)
                    {
                        ComponentDispatcher.ThreadFilterMessage += new ThreadMessageEventHandler(ComponentDispatcher_ThreadFilterMessage);
                    }
                    else
                    {
                        ComponentDispatcher.ThreadFilterMessage -= new ThreadMessageEventHandler(ComponentDispatcher_ThreadFilterMessage);
                    }
                    m_bEnabled = value;
                }
            }
        }

        private void ComponentDispatcher_ThreadFilterMessage(ref MSG msg, ref bool handled)
        {
            if (handled)
            {
                return;
            }

            KeyEventHandler keyEventHandler;
            if (msg.message == WM_KEYDOWN || msg.message == WM_SYSKEYDOWN)
            {
                keyEventHandler = KeyDown;
            }
            else if (msg.message == WM_KEYUP || msg.message == WM_SYSKEYUP)
            {
                keyEventHandler = KeyUp;
            }
            else
            {
                return;
            }

            if (keyEventHandler != null)
            {
                // wParam is the virtual key (ControlKey, ShiftKey, Menu for the modifiers
                // themselves); the modifiers are those held when the message was posted.
                KeyEventArgs e = new KeyEventArgs((Keys)(int)msg.wParam | Control.ModifierKeys);
                keyEventHandler(this, e);
                handled = e.Handled;
            }
        }
    }
}
