using SylaVex.Utils;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// SCS Lite specify no serialization for output, and load only the relevant data of the source security key XML
    /// </summary>
    [XmlRootAttribute("PSK-PAIR")]
    public class SCSLiteSecurityKey :SecurityKey, IXmlSerializable
    {
        #region IXmlSerializable Members

        /// <summary>
        /// SCS lite does not supply a serialization method, since
        /// we don't need to save user credentials
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter reader)
        {
            
        }

        /// <summary>
        /// We do not have XSD for this format of input 
        /// </summary>
        public XmlSchema GetSchema()
        {
            // GetSchema returns null, which is the value IXmlSerializable implementations are
            // expected to return.
            return null;   
        }

        /// <summary>
        /// Loads some properties from the SCS lite Security key XML
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        { 
            // A null reader or an empty PSK-PAIR element leaves all key fields unchanged.
            if (reader == null)
                return;
            if (reader.IsEmptyElement)
            {
                return;
            }
            // Reads to the end of the input; a repeated element overwrites the earlier value, and
            // GUID is never set from this format.
            while (reader.Read())
            {
                switch (reader.Name)
                {
                    case "PID":       // entry key PID
                        // ReadString returns the element's text content; it is trimmed so
                        // surrounding whitespace or newlines inside the element do not become part
                        // of the key.
                        PID = reader.ReadString().Trim();
                        break;
                    case "PPS":      // entry key PPS
                        PPS = reader.ReadString().Trim();
                        break;
                    case "current_admin_password":      // entry key password
                        CurrentPassword = SecureStringUtil.String2SecureStr(reader.ReadString().Trim());
                        break;
                    case "new_admin_password":      // entry key Value also default password
                        NewPassword = SecureStringUtil.String2SecureStr(reader.ReadString().Trim());
                        break;
                }
            }
        }

        #endregion
    }
}
