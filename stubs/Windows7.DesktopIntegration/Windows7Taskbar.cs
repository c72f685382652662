// Stand-in for the Windows 7 taskbar library (Windows7.DesktopIntegration), which no package
// registry serves. It holds only the members that SendFileSynchroWindow calls and does nothing:
// the taskbar progress is shown by the Windows 7 shell, which is not present here.
using System;

namespace Windows7.DesktopIntegration
{
    public static class Windows7Taskbar
    {
        public enum ThumbnailProgressState
        {
            Normal
        }

        public static void SetProgressState(IntPtr hwnd, ThumbnailProgressState state)
        {
        }

        public static void SetProgressValue(IntPtr hwnd, ulong current, ulong maximum)
        {
        }
    }
}
