/*
 * Defines two exceptions for rejected XML: one names the invalid element and wraps the original
 * error, the other reports a file version mismatch; both take their messages from localized
 * resources.
 */
using System;
using ScsStrings.Properties;

namespace SylaVex.Common.XMLConstants
{
    public class ProfileXMLException : Exception
    {
        public string InvalidXMLElement { get; set; }
        /// <summary>
        /// The message is the localized XML_INVALID_DATA template formatted with the element name.
        /// </summary>
        public ProfileXMLException(string invalidXMLElement, Exception innerException)
            : base(string.Format(Localised.XML_INVALID_DATA, invalidXMLElement), innerException)
        {
            InvalidXMLElement = invalidXMLElement;
        }
    }

    public class InvalidXMLVersionException : Exception
    {
        public string InvalidXMLElement { get; set; }
        public InvalidXMLVersionException()
            : base(Localised.XML_file_version_does_not_match_current_version_)
        {

        }
    }
}
