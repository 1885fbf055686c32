/*
 * Kernel32 GlobalLock and GlobalUnlock bindings that ADPicker uses to read the selection list from
 * global memory. GlobalUnlock is reachable only through KernelGlobalUnlock, which returns false
 * instead of letting an exception from the call escape.
 */
using System;
using System.Runtime.InteropServices;

namespace ActiveDirectory.ObjectBrowser
{
    public class WinLocks
    {
        [DllImport("Kernel32.dll")]
        public static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("Kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr hMem);

        public static bool KernelGlobalUnlock(IntPtr hMem)
        {
            bool result;
            try
            {
                result = GlobalUnlock(hMem);
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }
}
