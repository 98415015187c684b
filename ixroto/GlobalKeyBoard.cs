using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ixroto
{
    /// <summary>
    /// Hears the keyboard anywhere on the desktop through a low-level keyboard hook (Windows only).
    /// The hook is set when the class is first used, on that thread, which must run a message loop.
    /// </summary>
    public static class GlobalKeyBoard
    {
        public static event KeyEventHandler onKeyDown;
        public static event KeyEventHandler onKeyUp;

        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32")]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);
        [DllImport("user32")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("kernel32")]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_SYSKEYUP = 0x105;

        // Kept in a field so the collector does not take the callback while the hook is set.
        private static LowLevelKeyboardProc hookProc = HookCallback;
        private static IntPtr hook;

        static GlobalKeyBoard()
        {
            using (ProcessModule module = Process.GetCurrentProcess().MainModule)
            {
                hook = SetWindowsHookEx(WH_KEYBOARD_LL, hookProc, GetModuleHandle(module.ModuleName), 0);
            }
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                // The first field of the hook's KBDLLHOOKSTRUCT is the virtual key code.
                var e = new KeyEventArgs((Keys)Marshal.ReadInt32(lParam));
                int message = wParam.ToInt32();
                if ((message == WM_KEYDOWN || message == WM_SYSKEYDOWN) && onKeyDown != null)
                    onKeyDown(null, e);
                if ((message == WM_KEYUP || message == WM_SYSKEYUP) && onKeyUp != null)
                    onKeyUp(null, e);
            }
            return CallNextHookEx(hook, nCode, wParam, lParam);
        }
    }
}
