/*
 * Holds one access-control entry: either a digest identity (user name and password) or a Kerberos
 * identity (SDDL string and the SID bytes taken from it), plus an access type and a list of
 * realms. The entry writes and reads itself as XML through IXmlSerializable. ReadXml walks the
 * elements and hands the Digest, Kerberos and Realms blocks to private readers, and each of those
 * returns at its own closing tag. Every read and write helper records the current element name in
 * CurrXMLElementReading, so a parse failure can be rethrown as a ProfileXMLException that names
 * the element being handled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SylaVex.Common.XMLConstants;
using SylaVex.Controls;
using SylaVex.Utils;

namespace SylaVex.DatabaseObjects
{
    [XmlRoot("ACL")]
    public class AclEntry : IComparison, IXmlSerializable
    {
        public enum AclEntryType
        {
            NONE = 0,
            ACL_TYPE_DIGEST = 1,
            ACL_TYPE_KERBEROS = 2
        };

        /// <summary>
        /// AclType is not set here, so it keeps the enum default NONE and Digest reads false.
        /// </summary>
        public AclEntry()
        {
            UserName = "";
            Password = null;
            Realms = new List<RealmDesc>();
            Access = AccessType.ACCESS_REMOTE;
        }

        /// <summary>
        /// Copies every field from o, or resets to a fresh entry when o is null. UserName is read
        /// through its getter, so a Kerberos source with an empty name gives the copy its SDDL as
        /// the user name. The Sid array is duplicated, the Realms list is refilled in place and the
        /// Password SecureString reference is shared.
        /// </summary>
        public void Clone(AclEntry o)
        {
            var entry = o ?? new AclEntry();

            AclType = entry.AclType;
            UserName = entry.UserName;
            Password = entry.Password;
            Access = entry.Access;
            Sid = entry.Sid == null ? null : (byte[]) entry.Sid.Clone();
            SDDL = entry.SDDL;
            Realms.Clear();
            Realms.AddRange(entry.Realms);
        }

        public bool IsEqual(IComparison o)
        {
            if (!(o is AclEntry))
            {
                return false;
            }
            var right = (AclEntry) o;
            // SDDL is not compared on its own; it matters here only when the UserName getter
            // returns it. SecureString does not overload ==, so Password is compared by reference.
            return (right.AclType == AclType) && (right.UserName == UserName)
                   && (right.Password == Password) && (right.Access == Access)
                   && Utils.Utils.FlatArrayCompare(right.Sid, Sid)
                   && Utils.Utils.FlatArrayCompare(right.Realms, Realms);
        }

        public AclEntryType AclType { get; set; }

        public bool Digest
        {
            get { return AclType == AclEntryType.ACL_TYPE_DIGEST; }
            // Setting false picks KERBEROS, so NONE can never be restored through this property.
            set { AclType = value ? AclEntryType.ACL_TYPE_DIGEST : AclEntryType.ACL_TYPE_KERBEROS; }
        }
        private string _UserName;
        public string UserName
        {
            get
            {
                // For a non-digest entry with no stored name, the SDDL stands in as the name. When
                // there is no SDDL either, a null name becomes "" so callers never get null.
                if (!Digest)
                {
                    if (String.IsNullOrEmpty(_UserName))
                    {
                        if (!String.IsNullOrEmpty(SDDL))
                        {
                            return SDDL;
                        }
                        else
                        {
                            _UserName = "";
                        }
                    }
                }
                return _UserName;
            }
            set
            {
                _UserName = value;
            }
        }
        public SecureString Password { get; set; }
        public byte[] Sid { get; set; }
        public string SDDL { get; set; }
        public List<RealmDesc> Realms { get; private set; }
        public AccessType Access { get; set; }

        public AclEntry Entry
        {
            get { return this; }
        }

        public string MyProperty { get; set; }

        /// <summary>
        /// Records the element name before writing, so a later failure can report the element being
        /// handled.
        /// </summary>
        private void WriteElementString(XmlWriter writer, string XMLElement, string value)
        {
            CurrXMLElementReading = XMLElement;
            writer.WriteElementString(XMLElement, value);
        }

        private string CurrXMLElementReading { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            // Produces "true" or "false" in lower case; Boolean.Parse in ReadXml accepts either
            // case.
            WriteElementString(writer, "IsDigestUser",
                               Digest.ToString().ToLower(CultureInfo.InvariantCulture));
            if (Digest)
            {
                writer.WriteStartElement("Digest");
                WriteElementString(writer, "DigestUsername", UserName);
                // The password is written as plain text inside DigestPassword.
                WriteElementString(writer, "DigestPassword",
                                   SecureStringUtil.SecureStr2String(Password));
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("Kerberos");
                WriteElementString(writer, "KerberosSID", SDDL);
                writer.WriteEndElement();
            }
            // Access is stored as its integer value, not its name.
            WriteElementString(writer, "AccessPermissionType",
                               ((int) Access).ToString(CultureInfo.InvariantCulture));
            writer.WriteStartElement("Realms");
            foreach (var realm in Realms)
            {
                // Each realm is written only as the integer of its Type.
                WriteElementString(writer, "RealmId",
                                   ((int) realm.Type).ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }

        private string ReadElementString(XmlReader reader, string XMLElement)
        {
            CurrXMLElementReading = XMLElement;
            // ReadString returns the text content of the element the reader is on.
            return reader.ReadString();
        }

        public void ReadXml(XmlReader reader)
        {
            try
            {
                if (reader.IsEmptyElement) return;
                // The element name is checked on start and end tags alike. Sub-blocks are consumed
                // by their own readers up to their closing tags, so reaching the name "ACL" here
                // means the closing root tag, and the loop returns there.
                while (reader.Read())
                switch (reader.Name)
                {
                    case "IsDigestUser":
                        Digest = Boolean.Parse(ReadElementString(reader, reader.Name));
                        break;
                    case "Digest":
                        ReadDigestXML(reader);
                        break;
                    case "AccessPermissionType":
                        Access = (AccessType) Enum.Parse(typeof (AclEntryType), ReadElementString(reader, reader.Name));
                        break;
                    case "Realms":
                        ReadRealms(reader);
                        break;
                    case "Kerberos":
                        ReadKerberosXML(reader);
                        break;
                    case "ACL":
                        return;
                }
            }
            catch (Exception ex)
            {
                // A nested ProfileXMLException already names the failing element, so its name
                // replaces the one recorded here. Only ex.InnerException is passed on to the new
                // exception, not ex itself.
                if (ex.InnerException is ProfileXMLException)
                {
                    var xmlex = (ProfileXMLException) ex.InnerException;
                    CurrXMLElementReading = xmlex.InvalidXMLElement;
                }
                throw new ProfileXMLException(CurrXMLElementReading, ex.InnerException);
            }
        }

        private void ReadKerberosXML(XmlReader reader)
        {
            if (reader.IsEmptyElement) return;
            while (reader.Read())
            switch (reader.Name)
            {
                case "KerberosSID":
                    SDDL = ReadElementString(reader, reader.Name);
                    // The SID bytes are always derived from the SDDL just read, so the two stay in
                    // step.
                    Sid = ActiveDirectoryManager.convertSDDLToSid(SDDL);
                    break;
                case "Kerberos":
                    return;
            }
        }

        public XmlSchema GetSchema()
        {
            // Returning null is the usual IXmlSerializable answer when no schema is supplied.
            return null;
        }

        private void ReadRealms(XmlReader reader)
        {
            if (reader.IsEmptyElement) return;
            while (reader.Read())
            switch (reader.Name)
            {
                case "RealmId":
                    var str = ReadElementString(reader, reader.Name);
                    uint num = 0;
                    // Only unsigned numeric text is accepted. For example, "abc" throws
                    // InvalidDataException, while "3" passes and Enum.Parse turns it into
                    // RealmType 3. Parsed realms are appended to the existing list; it is not
                    // cleared first.
                    if (!uint.TryParse(str, out num))
                    {
                        throw new System.IO.InvalidDataException();
                    }
                    Realms.Add(new RealmDesc((RealmType) Enum.Parse(typeof (RealmType), str)));
                    break;
                case "Realms":
                    return;
            }
        }

        private void ReadDigestXML(XmlReader reader)
        {
            // Unlike the Kerberos and Realms readers, an empty Digest element is treated as
            // invalid data.
            if (reader.IsEmptyElement)
            {
                throw new System.IO.InvalidDataException();
            }
            while (reader.Read())
            switch (reader.Name)
            {
                case "DigestUsername":
                    UserName = ReadElementString(reader, reader.Name);
                    break;
                case "DigestPassword":
                    Password = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                    break;
                case "Digest":
                    return;
            }
        }
    }
}
