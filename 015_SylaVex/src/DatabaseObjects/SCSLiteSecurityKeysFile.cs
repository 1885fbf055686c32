/*
 * Reads security keys from its root element: each "PSK-PAIR" element is deserialized as an
 * SCSLiteSecurityKey and appended to keys, a list typed as SecurityKey.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SylaVex.DatabaseObjects
{
    [XmlRoot("vProStorage")]
    public class SCSLiteSecurityKeysFile : IXmlSerializable
    {
        public SCSLiteSecurityKeysFile()
        {
            keys = new List<SecurityKey>();
        }

        public void WriteXml(System.Xml.XmlWriter reader)
        {     
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // An empty root returns before keys is cleared, so earlier contents remain.
            if (reader.IsEmptyElement)
            {
                return;
            }
            keys.Clear();
            // Other element names are stepped over; exceptions from deserialization propagate to
            // the caller.
            while (reader.Read())
            {
                string name = reader.Name;
                if (name == "PSK-PAIR")
                {
                    XmlSerializer keySerilaizer = new XmlSerializer(typeof(SCSLiteSecurityKey));
                    SCSLiteSecurityKey key = (SCSLiteSecurityKey)keySerilaizer.Deserialize(reader.ReadSubtree());
                    keys.Add(key);
                }
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        #region Fields

        public List<SecurityKey> keys;

        #endregion
    }
}
