using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Xml;

namespace SylaVex.Utils
{
    /// <summary>
    /// General helpers shared by the console, the core library and the database tools.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Whether a dialog adds a new entry or modifies the one that it is given.
        /// </summary>
        public enum OperationType
        {
            Add,
            Modify
        }

        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string userName, string domain, IntPtr password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Logs on as the Windows account "DOMAIN\user" (or "user@domain", or a local "user") and
        /// impersonates it on this thread until context is undone. False, with the reason in error,
        /// when the logon fails.
        /// </summary>
        public static bool ImpersonateUser(string userName, SecureString password, out WindowsImpersonationContext context, out string error)
        {
            context = null;
            error = string.Empty;
            string domain = ".";
            string user = userName ?? string.Empty;
            int slash = user.IndexOf('\\');
            if (slash >= 0)
            {
                domain = user.Substring(0, slash);
                user = user.Substring(slash + 1);
            }
            else if (user.Contains("@"))
            {
                domain = null;
            }

            IntPtr token = IntPtr.Zero;
            IntPtr plainPassword = IntPtr.Zero;
            try
            {
                plainPassword = password == null ? IntPtr.Zero : Marshal.SecureStringToGlobalAllocUnicode(password);
                if (!LogonUser(user, domain, plainPassword, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out token))
                {
                    error = new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()).Message;
                    return false;
                }
                context = WindowsIdentity.Impersonate(token);
                return true;
            }
            catch (Exception ex)
            {
                // Where Windows logon isn't there (no advapi32), the logon fails with its reason.
                error = GetErrorMessage(ex);
                return false;
            }
            finally
            {
                if (plainPassword != IntPtr.Zero)
                    Marshal.ZeroFreeGlobalAllocUnicode(plainPassword);
                if (token != IntPtr.Zero)
                    CloseHandle(token);
            }
        }

        /// <summary>
        /// Compares two lists item by item with Equals; two nulls are equal, a null and a list are not.
        /// </summary>
        public static bool FlatArrayCompare<T>(IList<T> left, IList<T> right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if (left == null || right == null || left.Count != right.Count)
                return false;
            for (int i = 0; i < left.Count; i++)
            {
                if (!Equals(left[i], right[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True for an IPv4 address in dotted form or an IPv6 address.
        /// </summary>
        public static bool ValidateIP(string ip)
        {
            IPAddress address;
            if (string.IsNullOrEmpty(ip) || !IPAddress.TryParse(ip, out address))
                return false;
            // IPAddress also takes "1" or "1.2" as IPv4; only the four-part form counts here.
            return address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork || ip.Split('.').Length == 4;
        }

        /// <summary>
        /// The message of an exception followed by those of its inner exceptions.
        /// </summary>
        public static string GetErrorMessage(Exception ex)
        {
            if (ex == null)
                return string.Empty;
            string message = ex.Message;
            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
            {
                if (!string.IsNullOrEmpty(inner.Message) && !message.Contains(inner.Message))
                    message += Environment.NewLine + inner.Message;
            }
            return message;
        }

        /// <summary>
        /// Reads the service's XML error (an element holding a numeric code, and a description or message)
        /// out of a text, and gives "description (0xCODE)". False when the text holds no such error.
        /// </summary>
        public static bool XMLErrToStringWithHex(string text, out string error)
        {
            error = string.Empty;
            if (string.IsNullOrEmpty(text))
                return false;
            int start = text.IndexOf('<');
            int end = text.LastIndexOf('>');
            if (start < 0 || end <= start)
                return false;
            try
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(text.Substring(start, end - start + 1));
                string code = null, description = null;
                foreach (XmlNode node in doc.DocumentElement.SelectNodes("descendant-or-self::*"))
                {
                    string name = node.LocalName.ToLowerInvariant();
                    if (code == null && name.EndsWith("code") && node.ChildNodes.Count == 1 && node.FirstChild is XmlText)
                        code = node.InnerText.Trim();
                    else if (description == null && (name.EndsWith("description") || name.EndsWith("message")))
                        description = node.InnerText.Trim();
                }
                long value;
                if (code == null || description == null)
                    return false;
                bool hex = code.StartsWith("0x", StringComparison.OrdinalIgnoreCase);
                if (!long.TryParse(hex ? code.Substring(2) : code, hex ? NumberStyles.HexNumber : NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    return false;
                error = string.Format(CultureInfo.InvariantCulture, "{0} (0x{1:X8})", description, (uint)value);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}
