/*
 * Event data holding a generation mode and a burst count.
 */
using System;
using MelleVex;

namespace AFGTouchUI {

    public class clsGenerationModeEventArgs : EventArgs {
        public GENERATION_MODE_E m_eGenerationMode { get; set; }
        public uint m_u32BurstNumber { get; set; }
    }
}
