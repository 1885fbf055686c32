/*
 * Wraps one registry key opened through advapi32 in the 64-bit registry view, so values can be
 * set, deleted and listed there. The constructor opens the key and stores its handle, which
 * SetValue, DeleteValue and EnumValueWithoutContent all use. Any nonzero return from the open, set
 * or delete calls becomes an ArgumentException.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// Handle logics which is writing some in registry with x64 view
    /// </summary>
    class RegistryX64Accessor
    {
        /// <summary>
        /// Handle filled by RegOpenKeyEx in the constructor and passed to every native call
        /// afterwards.
        /// </summary>
        IntPtr key;
        /// <summary>
        /// OR'd into the requested rights to open the 64-bit view of the registry; also reused as
        /// the capacity of the value-name buffer when enumerating.
        /// </summary>
        public const int KEY_WOW64_64KEY = 0x0100;
        public const int KEY_WOW64_32KEY = 0x0200;

        public const int KEY_QUERY_VALUE = 0x0001;
        public const int KEY_SET_VALUE = 0x0002;
        public const int KEY_CREATE_SUB_KEY = 0x0004;
        public const int KEY_ENUMERATE_SUB_KEYS = 0x000f003f;
        public const int KEY_NOTIFY = 0x0010;
        public const int KEY_CREATE_LINK = 0x0020;

        public const int KEY_READ = 0x00020019;
        public const int KEY_EXECUTE = 0x00020019;
        public const int KEY_WRITE = 0x000f003f;
        public const int KEY_ALL_ACCESS = 0x000f003f;

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegOpenKeyEx(
            RegistryHive hKey,
            [MarshalAs(UnmanagedType.VBByRefStr)]  ref string subKey,
            int options,
            int accessRights,
            out IntPtr phkResult
        );

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegCloseKey(
            UIntPtr hKey
            );

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern uint RegEnumValue(
            IntPtr key,
            uint index,
            StringBuilder valueName,
            ref uint valueNameSize,
            IntPtr reserved,
            IntPtr type,
            IntPtr data,
            ref uint dataSize);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegSetValueEx(
            IntPtr hKey,
            [MarshalAs(UnmanagedType.LPStr)] string valueName,
            int reserved,
            RegistryValueKind type,
            [MarshalAs(UnmanagedType.LPStr)] string data,
            int dataSize);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegDeleteValue(
           IntPtr hKey,
           [MarshalAs(UnmanagedType.LPStr)] string valueName);

        /// <summary>
        /// Open registry key with desire acceess rights.
        /// </summary>
        /// <param name="hKey">registry preType</param>
        /// <param name="subKey">subKey path</param>
        /// <param name="accessRights">access rights</param>
        public RegistryX64Accessor(RegistryHive hKey, string subKey, int accessRights = KEY_ALL_ACCESS)
        {
            // The 64-bit view flag is added to whatever rights the caller passes, so the default
            // KEY_ALL_ACCESS of 0x000f003f becomes 0x000f013f.
            if (RegOpenKeyEx(hKey, ref subKey, 0, accessRights | KEY_WOW64_64KEY, out key) != 0)
                throw new ArgumentException("Open Key failed");
        }

        /// <summary>
        /// set value to current registry key with x64 view
        /// </summary>
        /// <param name="valueName">value name</param>
        /// <param name="data">value data</param>
        public void SetValue(string valueName, string data)
        {
            // Stores the value as a string type, with the data marshalled as ANSI and data.Length
            // passed as the size argument.
            if (RegSetValueEx(key, valueName, 0, RegistryValueKind.String, data, data.Length) != 0)
                throw new ArgumentException("Open Key failed");
        }
        
        /// <summary>
        /// delete current value from x64 reesitry view
        /// </summary>
        /// <param name="valueName">value name</param>
        public void DeleteValue(string valueName)
        {
            if (RegDeleteValue(key, valueName) != 0)
                throw new ArgumentException("Open Key failed");
        }

        /// <summary>
        /// return all value name from current registry key with x64 view
        /// </summary>
        /// <returns>List of value name</returns>
        public List<string> EnumValueWithoutContent()
        {
            List<string> enumerator = new List<string>();
            uint i = 0;
            // Reads at most 100 values, with indexes 0 through 99.
            while (i < 100)
            {
                // The buffer capacity is 0x100 (256) characters, while the size passed in is 0xff
                // (255).
                StringBuilder argName = new StringBuilder(KEY_WOW64_64KEY);
                uint argNameSize = 0xff;
                uint size = 0xff;
                // The type and data pointers are zero, so only the name and data size come back.
                // Any nonzero result, including running out of values, ends the loop.
                if (RegEnumValue(key, i++, argName, ref argNameSize, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, ref size) != 0)
                    break;
                // Only values whose reported data size is exactly 1 are listed; values of any
                // other size are skipped but enumeration continues.
                if (size == 1)
                    enumerator.Add(argName.ToString());
            }
            // The list is empty when the key has no values or the first enumeration call fails.
            return enumerator;
        }
    }
}
