using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace SylaVex.Utils
{
    /// <summary>
    /// Where a file lies on its volume, through the file system's retrieval pointers.
    /// </summary>
    public static class DefragUtils
    {
        private const uint FSCTL_GET_RETRIEVAL_POINTERS = 0x00090073;
        private const int ERROR_MORE_DATA = 234;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeviceIoControl(SafeFileHandle hDevice, uint dwIoControlCode, ref long lpInBuffer, int nInBufferSize,
            [Out] byte[] lpOutBuffer, int nOutBufferSize, out int lpBytesReturned, IntPtr lpOverlapped);

        /// <summary>
        /// Returns the first cluster (LCN) that holds the file and sets chunks to the number of its extents.
        /// Throws Win32Exception when the file system doesn't answer.
        /// </summary>
        public static int GetClusterUsageInfo(string path, ref int chunks)
        {
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                long startingVcn = 0;
                // RETRIEVAL_POINTERS_BUFFER: extent count (padded to 8), starting VCN, then {next VCN, LCN} pairs.
                byte[] output = new byte[16 + 16 * 1024];
                int returned;
                if (!DeviceIoControl(file.SafeFileHandle, FSCTL_GET_RETRIEVAL_POINTERS, ref startingVcn, sizeof(long),
                        output, output.Length, out returned, IntPtr.Zero))
                {
                    int lastError = Marshal.GetLastWin32Error();
                    if (lastError != ERROR_MORE_DATA)
                        throw new Win32Exception(lastError);
                }

                chunks = BitConverter.ToInt32(output, 0);
                return chunks > 0 ? (int)BitConverter.ToInt64(output, 24) : -1;
            }
        }
    }
}
