using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml;

namespace SylaVex.Utils
{
    /// <summary>
    /// General helpers shared by the console, the core library and the database tools.
    /// </summary>
    public static class Utils
    {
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
