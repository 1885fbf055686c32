/*
 * Reads a "profiles" document whose lowercase "profile" elements are deserialized as
 * SCSLiteProfile and stored in a list typed as Profile. Unlike SCS8ProfilesFile, it has no
 * per-entry error handling, so a deserialization exception ends the whole read.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SylaVex.DatabaseObjects
{
    [XmlRoot("profiles")]
    public class SCSLiteProfilesFile : IXmlSerializable
    {
        public SCSLiteProfilesFile()
        {
            profiles = new List<Profile>();
        }

        public void WriteXml(XmlWriter reader)
        {
        }

        public void ReadXml(XmlReader reader)
        {
            // An empty root returns before Clear, keeping any existing entries.
            if (reader.IsEmptyElement)
            {
                return;
            }
            profiles.Clear();
            while (reader.Read())
            {
                string name = reader.Name;
                if (name == "profile")
                {
                    SCSLiteProfile profile = new SCSLiteProfile();
                    // A new serializer is constructed for each matching element.
                    XmlSerializer x = new XmlSerializer(typeof(SCSLiteProfile));
                    profile = (SCSLiteProfile)x.Deserialize(reader.ReadSubtree());
                    profiles.Add(profile);
                }
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        #region Fields

        public List<Profile> profiles;

        #endregion
    }
}
