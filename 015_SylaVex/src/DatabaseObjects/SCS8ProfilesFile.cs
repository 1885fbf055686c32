/*
 * Serializes a list of Profile objects under a "profiles" root through IXmlSerializable. Reading
 * accepts entries named either "profile" or "Profile", deserializes each one from a subtree reader
 * and appends it to profiles. An entry that fails to deserialize is skipped, and reading continues
 * with later nodes.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SylaVex.DatabaseObjects
{
    [XmlRoot("profiles")]
    public class SCS8ProfilesFile : IXmlSerializable
    {
        public SCS8ProfilesFile()
        {
            profiles = new List<Profile>();
        }
        /// <summary>
        /// Stores the given list itself, not a copy, so ReadXml clearing and refilling profiles
        /// also changes the caller's list.
        /// </summary>
        public SCS8ProfilesFile(List<Profile> aProfiles)
        {
            profiles = aProfiles;
        }

        public void WriteXml(XmlWriter writer)
        {
            // A new Profile serializer is created for each entry, using Profile's default root
            // element.
            foreach (Profile prof in profiles)
            {
                XmlSerializer x = new XmlSerializer(typeof(Profile));
                x.Serialize(writer, prof);
            }
        }

        public void ReadXml(XmlReader reader)
        {
            // An empty root element leaves the existing list untouched, since Clear runs only
            // after this check.
            if (reader.IsEmptyElement)
            {
                return;
            }
            profiles.Clear();
            try
            {
                while (reader.Read())
                {
                    // Errors from one entry are caught here so a bad profile does not drop the
                    // ones after it.
                    try
                    {
                        string name = reader.Name;
                        if (name == "profile")
                        {
                            Profile profile = new Profile();
                            // The lowercase root needs an XmlRootAttribute override. That
                            // serializer is built on first use and kept in a static field for all
                            // later entries and instances.
                            XmlSerializer x = lowercaseProfileSerializer;
                            if (x == null)
                            {
                                XmlRootAttribute xRoot = new XmlRootAttribute();
                                xRoot.ElementName = "profile";
                                xRoot.IsNullable = true;
                                x = new XmlSerializer(typeof(Profile), xRoot);
                                lowercaseProfileSerializer = x;
                            }
                            profile = (Profile)x.Deserialize(reader.ReadSubtree());
                            profiles.Add(profile);
                        }
                        else if (name == "Profile")
                        {
                            Profile profile = new Profile();
                            XmlSerializer x = new XmlSerializer(typeof(Profile));
                            profile = (Profile)x.Deserialize(reader.ReadSubtree());
                            profiles.Add(profile);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        #region Fields

        public List<Profile> profiles;

        private static XmlSerializer lowercaseProfileSerializer;

        #endregion
    }
}
