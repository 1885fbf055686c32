/*
 * Wraps a loaded profile XML document and takes the profile's solution GUID from the component-id
 * attribute of its first ManagedElement element. Construction throws when that element is absent.
 */
using System;
using System.Xml;

namespace ProfileEditorDLL.Models
{
    class Profile
    {
        internal Profile(XmlDocument profile)
        {
            ProfileXml = profile;
            Solution = ParseGuid(ProfileXml);
        }

        Guid ParseGuid(XmlDocument profile)
        {
            XmlNode node = profile.GetElementsByTagName("ManagedElement").Item(0);
            if (node != null)
            {
                // Double quotes are trimmed from both ends before parsing. A missing attribute or
                // a value that is not a GUID throws here.
                Guid parsedGuid = new Guid(node.Attributes["component-id"].Value.Trim(new Char[] { '"' }));
                return parsedGuid;
            }

            throw new Exception("Invalid Profile!");
        }

        internal XmlDocument ProfileXml { get; private set; }

        internal Guid Solution { get; private set; }
    }
}
