using System;

namespace View
{
    /// <summary>
    /// Event arguments that carry the handle of a window that closes.
    /// </summary>
    public class WindowCloseEventArgs : EventArgs
    {
        public IntPtr Handle { get; private set; }
        public WindowCloseEventArgs(IntPtr handle)
        {
            this.Handle = handle;
        }
    }
}
