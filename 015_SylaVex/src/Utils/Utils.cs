using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows.Forms;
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
        private const int LOGON32_LOGON_SERVICE = 5;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string userName, string domain, IntPtr password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Logs on as the Windows account "DOMAIN\user" (or "user@domain", or a local "user") and
        /// impersonates it on this thread until context is undone. False, with the reason in error,
        /// when the logon fails. A service logon (serviceLogon) is the one a service account such as
        /// NT AUTHORITY\NETWORK SERVICE takes, with no password.
        /// </summary>
        public static bool ImpersonateUser(string userName, SecureString password, out WindowsImpersonationContext context, out string error, bool serviceLogon = false)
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
                if (!LogonUser(user, domain, plainPassword, serviceLogon ? LOGON32_LOGON_SERVICE : LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out token))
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

        #region Cursor

        public static void SetWaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public static void SetDefaultCursor()
        {
            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region Validation

        /// <summary>
        /// 8 to maxlen characters, with a digit, a lower-case and an upper-case letter and a symbol;
        /// no other character. The underscore counts as a symbol unless withoutUnderscore.
        /// </summary>
        public static bool IsStrongPassword(SecureString password, int maxlen, bool withoutUnderscore)
        {
            if (password == null || password.Length < 8 || password.Length > maxlen)
                return false;
            const string symbols = "!@#$%^&*()-+=[]{}\\|;':\",.<>/?`~";
            string allowed = withoutUnderscore ? symbols : symbols + "_";
            string text = SecureStringUtil.SecureStr2String(password);
            if (text.Any(c => !(c >= 'a' && c <= 'z') && !(c >= 'A' && c <= 'Z') && !char.IsDigit(c) && allowed.IndexOf(c) < 0))
                return false;
            return text.Any(char.IsDigit) && text.Any(c => c >= 'a' && c <= 'z') && text.Any(c => c >= 'A' && c <= 'Z') && text.Any(c => allowed.IndexOf(c) >= 0);
        }

        public static bool IsPrintableAscii(string text)
        {
            return text != null && text.All(c => c >= 32 && c < 127);
        }

        /// <summary>
        /// A name of a setup (profile, 802.1x or WiFi setup): letters, digits, spaces, '-' and '_'.
        /// </summary>
        public static bool IsLegalSetupName(string name)
        {
            return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, @"^[A-Za-z0-9 _\-]+$");
        }

        public static bool IsLegalSetupLength(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Length <= 32;
        }

        public static bool LegalHostnameChar(char c)
        {
            return (c < 128 && char.IsLetterOrDigit(c)) || c == '-' || c == '_' || c == '.';
        }

        public static bool LegalUUIDChar(char c)
        {
            return Uri.IsHexDigit(c) || c == '-';
        }

        public static bool ValidateUUID(string uuid)
        {
            return !string.IsNullOrEmpty(uuid) && Regex.IsMatch(uuid, @"^[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}$");
        }

        /// <summary>
        /// A host name: one label of up to 63 letters, digits and '-', not starting or ending with '-'.
        /// </summary>
        public static bool ValidateHostname(string name)
        {
            return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, @"^(?!-)[A-Za-z0-9-]{1,63}(?<!-)$");
        }

        /// <summary>
        /// A fully qualified domain name: labels joined by dots, ending with a label of letters.
        /// </summary>
        public static bool ValidateFQDN(string fqdn, bool allowEmpty)
        {
            if (string.IsNullOrEmpty(fqdn))
                return allowEmpty;
            return fqdn.Length <= 254 && Regex.IsMatch(fqdn, @"^((?!-)[A-Za-z0-9_-]{1,63}(?<!-)\.)+[A-Za-z]{2,63}$");
        }

        /// <summary>
        /// A domain name: labels joined by dots.
        /// </summary>
        public static bool ValidateDomainName(string domain, bool allowEmpty)
        {
            if (string.IsNullOrEmpty(domain))
                return allowEmpty;
            return domain.Length <= 254 && Regex.IsMatch(domain, @"^((?!-)[A-Za-z0-9_-]{1,63}(?<!-)\.)*(?!-)[A-Za-z0-9_-]{1,63}(?<!-)$");
        }

        /// <summary>
        /// A computer's name: its DNS name (an FQDN), or a NetBIOS name of up to 15 characters, none of those Windows forbids.
        /// </summary>
        public static bool validateComputerName(string name)
        {
            return ValidateFQDN(name, false) || !string.IsNullOrEmpty(name) && name.Length <= 15 && Regex.IsMatch(name, @"^[^\\/:*?""<>|.,~!@#$%^&'(){}\s]+$");
        }

        /// <summary>
        /// A subnet mask: four octets whose bits are ones, then zeros.
        /// </summary>
        public static bool validateSubnet(string subnet)
        {
            if (!ValidateIP(subnet) || subnet.Contains(":"))
                return false;
            uint value = subnet.Split('.').Aggregate(0u, (v, part) => (v << 8) | uint.Parse(part));
            return (~value & (~value + 1)) == 0;
        }

        /// <summary>
        /// A user name of letters, digits, '.', '-' and '_' (up to 32).
        /// </summary>
        public static bool ValidateUserName(string name)
        {
            return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, @"^[A-Za-z0-9._-]{1,32}$");
        }

        /// <summary>
        /// A user name that may hold any printable character but those Windows forbids in account names.
        /// </summary>
        public static bool ValidateUserNameNonAlphaNumeric(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Length <= 256 && IsPrintableAscii(name) && name.IndexOfAny("\"/[]:|<>+=;,?*".ToCharArray()) < 0;
        }

        /// <summary>
        /// A rooted local path (C:\...) or a network path (\\server\share...).
        /// </summary>
        public static bool validateLocalOrNetworkPath(string path)
        {
            return !string.IsNullOrEmpty(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0
                && (Regex.IsMatch(path, @"^[A-Za-z]:\\") || Regex.IsMatch(path, @"^\\\\[^\\]+\\[^\\]+"));
        }

        #endregion

        #region Files and names

        /// <summary>
        /// Whether this user may read (or write) the file; a file that doesn't exist may be.
        /// </summary>
        public static bool FileHasPermissions(bool write, string absolutePath)
        {
            if (!File.Exists(absolutePath))
                return true;
            try
            {
                using (new FileStream(absolutePath, FileMode.Open, write ? FileAccess.ReadWrite : FileAccess.Read, FileShare.ReadWrite))
                {
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether this user may create files in the folder.
        /// </summary>
        public static bool DirectoryHasWritePermissions(string path)
        {
            try
            {
                string probe = Path.Combine(path, Path.GetRandomFileName());
                using (new FileStream(probe, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose))
                {
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// "baseName N", with the lowest N from 1 that no item's Name holds.
        /// </summary>
        public static string GetNewName<T>(string baseName, IEnumerable<T> items)
        {
            System.Reflection.PropertyInfo name = typeof(T).GetProperty("Name");
            var taken = new HashSet<string>(items.Select(item => name.GetValue(item, null) as string).Where(n => n != null), StringComparer.OrdinalIgnoreCase);
            int n = 1;
            while (taken.Contains(baseName + " " + n))
                n++;
            return baseName + " " + n;
        }

        public static string GetCurrentMachinesFQDN()
        {
            return Dns.GetHostEntry(string.Empty).HostName;
        }

        #endregion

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
