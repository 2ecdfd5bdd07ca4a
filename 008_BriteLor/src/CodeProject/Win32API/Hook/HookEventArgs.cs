using BriteLor.CodeProject.Win32API.Hook;
using System;

namespace BriteLor.CodeProject.Win32API.Hook
{
    /// <summary>
    /// Event arguments for hook notifications.
    /// </summary>
    public class HookEventArgs : EventArgs
    {
        /// <summary>
        /// Internal. HookEventArgs constructor
        /// </summary>
        internal HookEventArgs(int code, IntPtr wParam, IntPtr lParam)
        {
            // The three values are stored unchanged for event handlers to read.
            this.code = code;
            this.wParam = wParam;
            this.lParam = lParam;
        }

        /// <summary>
        /// Public fields rather than properties, so handlers can read and assign them directly.
        /// </summary>
        public int code;

        public IntPtr wParam;

        public IntPtr lParam;
    }
}
