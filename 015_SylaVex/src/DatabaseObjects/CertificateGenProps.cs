/*
 * Describes how a certificate is obtained, in one of three modes held in CertGenType: requested
 * from a CA with a template and CN fields, requested from a mediation CA whose target is kept in
 * CertPath with info and secure info, or loaded from certificate and private-key files. Every
 * property setter resets the cached id to uint.MaxValue, and ID then recomputes it from
 * GetHashCode, which hashes only the fields of the current mode. WriteXml emits a Certificate
 * element for the mode, and ReadXml walks the same element names back in, handing subsections to
 * ReadCertGenXml, ReadCertGenCNsXml and ReadCertPathsXml. Equality is defined three ways: Equals
 * by ID, Equals(object) by FullName and CN fields, and == by the mode's own fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using ScsStrings.Properties;
using Ca = SylaVex.DatabaseObjects.CertificateAuthority;
using SylaVex.Utils;
using System.Security;
using RalleNix.Utils;
using SylaVex.Common.XMLConstants;

namespace SylaVex.DatabaseObjects
{
    public class CertificateGenProps : IComparable, IEquatable<CertificateGenProps>
    {
        #region Fields

        #region Backing Fields

        /// <summary>
        /// CN fields in their chosen order; the order matters to GetHashCode weighting, IsDefaultCN
        /// and the array comparisons.
        /// </summary>
        private CertCNField[] cnFields;
        private Ca ca;
        private string template;
        private CertGenDesc certType;
        private string certPath;
        private string privateKeyPath;
        private string certificateInfo;
        private SecureString certificateSecureInfo;
        /// <summary>
        /// Only SetCertificateSecureInfo updates this; assigning CertificateSecureInfo directly
        /// keeps the previous hash, which GetHashCode still adds for MEDIATION_CA.
        /// </summary>
        private int certificateSecureInfoHash;
        // Numeric fields to be used as a temp storage vars when reading an xml.
        public uint tempID;   // Stores cert number.
        /// <summary>
        /// Cached ID; uint.MaxValue means "not computed", and every property setter resets it to
        /// that so the next ID read rehashes the current fields.
        /// </summary>
        private uint id;

        #endregion

        /// <summary>
        /// Name of the last element passed to ReadElementString or WriteElementString; ReadXml puts
        /// it into the ProfileXMLException it throws.
        /// </summary>
        private string CurrXMLElementReading { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Starts with an empty CA object and mode NONE, so WriteXml writes nothing until a mode is
        /// chosen, and with id unset.
        /// </summary>
        public CertificateGenProps()
        {
            ca = new Ca();
            CertGenType = new CertGenDesc(CertGenDesc.CertGenType.NONE);
            id = uint.MaxValue;
        }

        #endregion

        #region Methods, properties and operators

        public CertCNField[] CNFields
        {
            get { return cnFields; }
            set { cnFields = value; id = uint.MaxValue; }
        }

        public Ca CA
        {
            get { return ca; }
            set { ca = value; id = uint.MaxValue; }
        }

        /// <summary>
        /// Any value not listed maps to an empty string, which ConvertArrayToString then joins like
        /// any other label.
        /// </summary>
        public static string CertCNFieldToString(CertCNField field)
        {
            switch (field)
            {
                case CertCNField.FQDN: return "DNS Host Name (FQDN)";
                case CertCNField.HOSTNAME: return "Host Name";
                case CertCNField.DN: return "Distinguished Name";
                case CertCNField.UPN: return "User Principal Name";
                case CertCNField.SPN: return "Service Principal Name";
                case CertCNField.SAM_ACCT: return "SAM Account Name";
                case CertCNField.UUID: return "UUID";
                default: return "";
            }
        }

        public string FullName
        {
            get
            {
                // For example, a CA whose NameForDB is "A" with template "T" gives "A: T";
                // CompareTo, Equals(object) and ToString all rely on this string.
                return CA.NameForDB + ": " + Template;
            }
        }

        public string Template
        {
            get { return template; }
            set { template = value; id = uint.MaxValue; }
        }

        public CertGenDesc CertGenType
        {
            get { return certType; }
            set { certType = value; id = uint.MaxValue; }
        }

        public string CertPath
        {
            get { return certPath; }
            set { certPath = value; id = uint.MaxValue; }
        }

        public string PrivateKeyPath
        {
            get { return privateKeyPath; }
            set { privateKeyPath = value; id = uint.MaxValue; }
        }

        public string CertificateInfo
        {
            get { return certificateInfo; }
            set { certificateInfo = value; id = uint.MaxValue; }
        }

        public int CertificateSecureInfoHash
        {
            get { return certificateSecureInfoHash; }
        }

        public SecureString CertificateSecureInfo
        {
            get { return certificateSecureInfo; }
            set { certificateSecureInfo = value; id = uint.MaxValue; }
        }

        /// <summary>
        /// Null or empty clears both the secure string and its hash to 0; otherwise the converter
        /// returns the hash through its out parameter so GetHashCode never has to read the secure
        /// content.
        /// </summary>
        public void SetCertificateSecureInfo(String password)
        {
            if (string.IsNullOrEmpty(password))
            {
                CertificateSecureInfo = null;
                certificateSecureInfoHash = 0;
                return;
            }

            CertificateSecureInfo = SecureStringUtilities.ConvertToSecureString(password, out certificateSecureInfoHash);
        }

        public override string ToString()
        {
            // A CA without a Location gives an empty label, as happens after ReadCertGenXml clears
            // the CA for a mediation CA.
            if (string.IsNullOrEmpty(CA.Location))
            {
                return "";
            }

            return FullName;
        }

        /// <summary>
        /// Joins the labels with ", ", for example { FQDN, UPN } gives "DNS Host Name (FQDN), User
        /// Principal Name"; null gives an empty string.
        /// </summary>
        public static string ConvertArrayToString(CertCNField[] arr)
        {
            string retVal = "";
            if (arr == null)
            {
                return retVal;
            }
            for (int i = 0; i < arr.Length; i++)
            {
                if (i > 0)
                {
                    retVal += ", ";
                }
                retVal += CertCNFieldToString(arr[i]);
            }
            return retVal;
        }

        public static string ConvertDefaultCNToString()
        {
            return ConvertArrayToString(ConvertDefaultCNToArray());
        }

        public static CertCNField[] ConvertDefaultCNToArray()
        {
            // A new array on each call, so a caller may change the result without affecting later
            // calls.
            return new CertCNField[] { CertCNField.FQDN, CertCNField.HOSTNAME, CertCNField.SAM_ACCT, CertCNField.UPN, CertCNField.UUID };
        }

        public static bool IsDefaultCN(CertCNField[] arr)
        {
            // Matches only the exact five-field default in its exact order; the same fields in
            // another order are not the default.
            if ((arr == null) || (arr.Length != 5))
            {
                return false;
            }
            if (((arr[0] == CertCNField.FQDN) && (arr[1] == CertCNField.HOSTNAME)) && ((arr[2] == CertCNField.SAM_ACCT) && (arr[3] == CertCNField.UPN)) && (arr[4] == CertCNField.UUID))
            {
                return true;
            }
            return false;
        }

        public bool Equals(CertificateGenProps other)
        {
            if (other == (CertificateGenProps)null)
                return false;
            // Two instances are equal here when their IDs match, which is the mode-specific hash
            // unless ID was set explicitly, so different settings with colliding hashes also
            // compare equal.
            return (this.ID == other.ID);
        }

        public int CompareTo(object obj)
        {
            CertificateGenProps t = obj as CertificateGenProps;
            // A null or non-CertificateGenProps argument returns 1, so this instance sorts after
            // it; otherwise it is a culture-sensitive comparison of FullName.
            if (t == (CertificateGenProps)null)
                return 1;
            return this.FullName.CompareTo(t.FullName);

        }

        public uint ID
        {
            get
            {
                // Computed lazily from the current fields and kept until a setter or the ID setter
                // changes it.
                if (id == uint.MaxValue)
                {
                    id = (uint)this.GetHashCode();
                }
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// There is no point in throwing anything in here as long as the DB check that must always
        /// be called before reading anything from the DB has been passed.
        /// </summary>
        public override int GetHashCode()
        {
            // Mode NONE adds nothing and yields 0; each mode hashes only the fields that ==
            // compares for it.
            int retVal = 0;

            if (CertGenType.Type == CertGenDesc.CertGenType.CA_GENERATED)
            {
                if (CA != null)
                {
                    if (CA.Ca_name != null)
                        retVal += CA.Ca_name.GetHashCode();
                    if (CA.Location != null)
                        retVal += CA.Location.GetHashCode();
                }
                if (Template != null && Template.Length > 0)
                    retVal += Template.GetHashCode();

                // CN fields are weighted by powers of 8 so order changes the hash: for values a,
                // b, c the sum is a*1 + b*8 + c*64.
                int mul = 1;
                if (CNFields != null)
                {
                    foreach (CertCNField field in CNFields)
                    {
                        retVal += (field.GetHashCode() * mul);
                        mul *= 8;
                    }
                }
            }
            else if (CertGenType.Type == CertGenDesc.CertGenType.MEDIATION_CA)
            {
                if (CertPath != null)
                    retVal += CertPath.GetHashCode();

                // Adds the hash recorded when the secure string was set rather than hashing the
                // SecureString itself.
                if (CertificateSecureInfo != null)
                    retVal += certificateSecureInfoHash;

                if (!string.IsNullOrEmpty(certificateInfo))
                    retVal += certificateInfo.GetHashCode();

                int mul = 1;
                if (CNFields != null)
                {
                    foreach (CertCNField field in CNFields)
                    {
                        retVal += (field.GetHashCode() * mul);
                        mul *= 8;
                    }
                }
            }
            else if (CertGenType.Type == CertGenDesc.CertGenType.FILE_BASED)
            {
                // FILE_BASED hashes both paths directly, with no null guard, unlike the other
                // modes.
                retVal += CertPath.GetHashCode();
                retVal += PrivateKeyPath.GetHashCode();
            }

            return retVal;
        }

        public override bool Equals(object obj)
        {
            // Compares only FullName and the CN arrays, ignoring the mode, paths and certificate
            // info.
            return obj != DBNull.Value && obj != null && ((CertificateGenProps)obj).FullName == FullName && DeepArrayCompare(CNFields, ((CertificateGenProps)obj).CNFields);
        }

        public static bool DeepArrayCompare(CertCNField[] a, CertCNField[] b)
        {
            // The same reference, including both null, counts as equal before any length or
            // element check.
            if (a == b)
                return true;
            if (a == null || b == null)
                return false;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }

        public static bool operator !=(CertificateGenProps x, CertificateGenProps y)
        {
            return !(x == y);
        }

        public static bool operator ==(CertificateGenProps x, CertificateGenProps y)
        {
            // Two nulls are equal and one null is unequal; after that the modes must match, and
            // mode NONE then counts as equal with no further checks.
            if ((object)x == null && (object)y == null)
                return true;
            if ((object)x == null || (object)y == null)
                return false;
            if (x.CertGenType.Type != y.CertGenType.Type)
                return false;
            // CA_GENERATED needs the same CA by its CompareTo, the same FullLocation and Template,
            // and CN arrays accepted by FlatArrayCompare.
            if (x.CertGenType.Type == CertGenDesc.CertGenType.CA_GENERATED &&
                (x.CA.CompareTo(y.CA) != 0 || x.CA.FullLocation != y.CA.FullLocation || x.Template != y.Template ||
                !(SylaVex.Utils.Utils.FlatArrayCompare(x.CNFields, y.CNFields))))
            {
                return false;
            }
            // MEDIATION_CA compares the target in CertPath, the certificate info and the CN
            // arrays, but not the secure info.
            if (x.CertGenType.Type == CertGenDesc.CertGenType.MEDIATION_CA &&
                (x.CertPath != y.CertPath || x.CertificateInfo != y.CertificateInfo ||
                !(SylaVex.Utils.Utils.FlatArrayCompare(x.CNFields, y.CNFields))))
            {
                return false;
            }
            if (x.CertGenType.Type == CertGenDesc.CertGenType.FILE_BASED &&
               (x.CertPath != y.CertPath || x.PrivateKeyPath != y.PrivateKeyPath))
            {
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Mutable holder of the mode; ReadXml and ReadCertGenXml change Type in place on the
        /// existing instance rather than replacing it.
        /// </summary>
        public class CertGenDesc
        {
            public CertGenType Type { get; set; }

            public CertGenDesc(CertGenType type)
            {
                Type = type;
            }

            public enum CertGenType { CA_GENERATED, FILE_BASED, MEDIATION_CA, NONE };

            /// <summary>
            /// Localised label for each mode, used as display text; a value outside the enum gives
            /// null.
            /// </summary>
            public string Name
            {
                get
                {
                    switch (Type)
                    {
                        case CertGenType.CA_GENERATED:
                            return Localised.RequestCertificateFromCA;
                        case CertGenType.FILE_BASED:
                            return Localised.UseCertificateFromAFile;
                        case CertGenType.MEDIATION_CA:
                            return Localised.RequestCertificateFromMediationCA;
                        case CertGenType.NONE:
                            return Localised.DoNotUseACertificate;
                        default:
                            return null;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the secure string with Copy and clones the CA and CN array, so the clone shares
        /// none of them; the later property setters in the initializer reset id to uint.MaxValue,
        /// so the clone recomputes its ID on first read.
        /// </summary>
        public CertificateGenProps Clone()
        {
            return new CertificateGenProps
            {
                CertGenType = new CertGenDesc(this.CertGenType.Type),
                id = (uint)this.GetHashCode(),
                certificateInfo = this.certificateInfo,
                certificateSecureInfo = this.certificateSecureInfo == null ? null : this.certificateSecureInfo.Copy(),
                certificateSecureInfoHash = this.certificateSecureInfoHash,
                CA = this.CA.Clone(),
                CNFields = this.CNFields == null ? null : (CertCNField[])this.CNFields.Clone(),
                Template = this.Template,
                CertPath = this.CertPath,
                PrivateKeyPath = this.PrivateKeyPath
            };
        }

        #region XML Parsing

        /// <summary>
        /// Null in gives null out; each byte is cast to the enum value of the same number, for
        /// example { 0, 3 } gives the fields numbered 0 and 3.
        /// </summary>
        public static CertCNField[] ConvertByteArrayToArray(byte[] arr)
        {
            if (arr == null)
            {
                return null;
            }
            CertCNField[] retVal = new CertCNField[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                retVal[i] = (CertCNField)arr[i];
            }
            return retVal;
        }

        /// <summary>
        /// Null in gives null out; otherwise each field becomes its numeric value in the same
        /// position.
        /// </summary>
        public static uint[] ConvertArrayToUintArray(CertCNField[] arr)
        {
            if (arr == null)
            {
                return null;
            }
            uint[] retVal = new uint[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                retVal[i] = (uint)arr[i];
            }
            return retVal;
        }

        public void WriteXml(XmlWriter writer)	// Write, to XML.
        {
            if (writer == null)
            {
                return;
            }
            // Mode NONE writes no element at all.
            if (CertGenType.Type == CertGenDesc.CertGenType.NONE)
            {
                return;
            }
            writer.WriteStartElement("Certificate");

            WriteElementString(writer, "CertificateId", ID.ToString());
            // Written as lower-case "true" or "false"; ReadXml reads it back with Boolean.Parse to
            // decide which section to honour.
            WriteElementString(writer, "CertificateProvided", (CertGenType.Type == CertGenDesc.CertGenType.FILE_BASED).ToString().ToLower(CultureInfo.InvariantCulture));

            if (CertGenType.Type == CertGenDesc.CertGenType.FILE_BASED)
            {
                writer.WriteStartElement("CertificateProperties");
                WriteElementString(writer, "CertificateFile", CertPath);
                WriteElementString(writer, "PrivateKeyFile", PrivateKeyPath);
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("CertificateRequestProperties");
                if (CertGenType.Type == CertGenDesc.CertGenType.MEDIATION_CA)
                {
                    // The type is written as the MediationCA value whatever CA.Ca_type holds, and
                    // the target is CertPath, which ReadCertGenXml maps back when it reads type
                    // "2".
                    WriteElementString(writer, "CertificationAuthorityType", Convert.ToInt32(Ca.CAType.MediationCA).ToString());
                    WriteElementString(writer, "CertificationAuthorityTarget", CertPath);
                    WriteElementString(writer, "CertificateInfo", CertificateInfo);
                    // The secure info is converted back to a plain string for this element.
                    WriteElementString(writer, "CertificateSecureInfo", SecureStringUtil.SecureStr2String(CertificateSecureInfo));
                }
                else
                {
                    WriteElementString(writer, "CertificationAuthorityType", Convert.ToInt32(CA.Ca_type).ToString());
                    WriteElementString(writer, "CertificationAuthorityTarget", CA.NameForDB);
                    WriteElementString(writer, "CertificateTemplate", Template);
                }

                writer.WriteStartElement("CNs");
                foreach (CertCNField elem in CNFields)
                {
                    // Each CN is written as its number, which ReadCertGenCNsXml accepts only from
                    // 0 to 6.
                    WriteElementString(writer, "CN", elem.GetHashCode().ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();		// For CNs.

                writer.WriteEndElement();	// For CertificateRequestProperties.
            }


            writer.WriteEndElement();	// For Certificate.
        }

        /// <summary>
        /// Walks nodes until the reader ends or reaches a node named Certificate; at least one
        /// properties section must be read, or InvalidDataException follows. The CertificateId goes
        /// to tempID, not id, so ID is not restored from XML.
        /// </summary>
        public void ReadXml(XmlReader reader)	    // Read, from XML.
        {
            if (reader == null)
                return;
            bool gotInfo = false;
            bool userPreferredExistingCert = false;
            // Resets the mode in place so a reader with no usable section leaves NONE.
            CertGenType.Type = CertGenDesc.CertGenType.NONE;

            try
            {
                while (reader.Read())
                {
                    // Start and end tags share a name, so each case can be reached on both; child
                    // elements of an ignored section match no case and are skipped.
                    switch (reader.Name)			                                // We process the node name, not the elements or attributes.
                    {
                        case "CertificateId":
                            string readId = ReadElementString(reader, reader.Name);
                            uint tempResult = 0;
                            if (!UInt32.TryParse(readId, out tempResult))
                                throw new InvalidDataException();
                            tempID = tempResult;
                            break;

                        case "CertificateProvided":
                            // CertificateProvided must come before the properties sections, since
                            // userPreferredExistingCert defaults to false and only the CA request
                            // section is read until it is set.
                            userPreferredExistingCert = Boolean.Parse(ReadElementString(reader, reader.Name));
                            break;

                        case "CertificateProperties":
                            {
                                if (!userPreferredExistingCert)
                                    continue; // Ignore the distinguished + private key paths if CA generated is preferred.

                                CertGenType.Type = CertGenDesc.CertGenType.FILE_BASED;
                                ReadCertPathsXml(reader);
                                gotInfo = true;
                                break;
                            }
                        case "CertificateRequestProperties":
                            {
                                if (userPreferredExistingCert) // Ignore the CA preferences if user provided certificate is preferred.
                                    continue;
                                ReadCertGenXml(reader);
                                gotInfo = true;
                                break;
                            }
                        // Returning here ends the method before the gotInfo check runs.
                        case "Certificate": return;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a ProfileXMLException naming the element last read,
                // or the element named by a nested ProfileXMLException.
                if (e.InnerException is ProfileXMLException)
                {
                    ProfileXMLException profEx = (ProfileXMLException)e.InnerException;
                    CurrXMLElementReading = profEx.InvalidXMLElement;
                }
                throw new ProfileXMLException(CurrXMLElementReading, e.InnerException);
            }
            if (!gotInfo)
            {
                throw new InvalidDataException();
            }
        }

        private string ReadElementString(XmlReader reader, string XMLElement)
        {
            // Recorded before reading so a failure in ReadString is reported against this element.
            CurrXMLElementReading = XMLElement;
            return reader.ReadString();
        }

        private void WriteElementString(XmlWriter writer, string XMLElement, string value)
        {
            // Writing reuses the same tracker, so it names the last element written.
            CurrXMLElementReading = XMLElement;
            writer.WriteElementString(XMLElement, value);
        }

        /// <summary>
        /// Reads until the CertificateRequestProperties end tag. The target and type may come in
        /// either order, so the target is held in tempCAName until the type shows whether it is a
        /// CA name or a mediation CA target.
        /// </summary>
        private void ReadCertGenXml(XmlReader reader)
        {
            if (reader.IsEmptyElement)
                return;

            string tempCAName = null;
            while (reader.Read())
            {
                switch (reader.Name)			           // We process the node name, not the elements or attributes.
                {
                    case "CertificationAuthorityTarget":
                        // If the type has already been read as mediation CA, the target goes
                        // straight to CertPath and the CA name and location are cleared.
                        if (CertGenType.Type == CertGenDesc.CertGenType.MEDIATION_CA)
                        {
                            CertPath = ReadElementString(reader, reader.Name);
                            /// The CA name and location have to be set to null even if they are already initialized to the default constructor nulls.
                            /// This indirectly messes with the ToString() and the Equals() so when we are having a MEDIATION_CA we are having a null
                            /// actual CA hence all ops which may include the CA like 'Equals()' will get into trouble. In spite of this misbehaving, it works alright.
                            CA.Location = null;
                            CA.Ca_name = null;
                        }
                        else
                            CA.NameForDB = tempCAName = ReadElementString(reader, reader.Name);
                        break;

                    case "CNs":
                        ReadCertGenCNsXml(reader);
                        break;

                    case "CertificationAuthorityType":
                        {
                            // Assumes CA_GENERATED first; only type "2" changes it to
                            // MEDIATION_CA.
                            CertGenType.Type = CertGenDesc.CertGenType.CA_GENERATED;
                            string caType = ReadElementString(reader, reader.Name);
                            // "0" maps to Enterprise, "1" to Standalone and "2" to MediationCA;
                            // any other text throws InvalidDataException.
                            if (caType == "0")
                            {
                                CA.Ca_type = Ca.CAType.Enterprise;
                            }
                            else if (caType == "1")
                            {
                                CA.Ca_type = Ca.CAType.Standalone;
                            }
                            else if (caType == "2")
                            {
                                CA.Ca_type = Ca.CAType.MediationCA;
                                // When the target came first it was stored as the CA name, so it
                                // is moved to CertPath and the CA's location fields are emptied.
                                CertGenType.Type = CertGenDesc.CertGenType.MEDIATION_CA;

                                // For mediation CA, again the target contains the URL. Yet, the tag <CertificationAuthorityType> is parsed after <CertificationAuthorityTarget>
                                // hence in the latter we have no way to know what we are going to get in the <CertificationAuthorityType> element - a regular CA Path or URL.
                                // Since tags cannot be read twice or double-read, the only option we have here is to stack-in the previously read value and assign it to CertPath here.
                                if (tempCAName != null)
                                {
                                    CertPath = tempCAName;
                                    // This must be done to deal with the ToString.
                                    CA.FullLocation = string.Empty;
                                    CA.Location = null;
                                    CA.Ca_name = null;
                                }
                            }
                            else
                            {
                                throw new InvalidDataException();
                            }
                            break;
                        }

                    case "CertificateTemplate":
                        Template = ReadElementString(reader, reader.Name);
                        break;

                    case "CertificateInfo":
                        CertificateInfo = ReadElementString(reader, reader.Name);
                        break;

                    case "CertificateSecureInfo":
                        // Goes through SetCertificateSecureInfo so the stored hash is updated with
                        // the value.
                        SetCertificateSecureInfo(ReadElementString(reader, reader.Name));
                        break;

                    case "CertificateRequestProperties":                // This signifies the end of our reading.
                        return;
                }
            }
        }

        /// <summary>
        /// An empty CNs element throws. Each CN must parse as an unsigned number no greater than 6,
        /// and the closing CNs tag needs at least one CN, for example "3" is kept and "7" or "x"
        /// throws.
        /// </summary>
        private void ReadCertGenCNsXml(XmlReader reader)
        {
            if (reader.IsEmptyElement)
                throw new InvalidDataException();

            List<CertCNField> cnFieldList = new List<CertCNField>();
            while (reader.Read())
            {
                switch (reader.Name)			                                // We process the node name, not the elements or attributes.
                {
                    case "CN":
                        string cnValue = ReadElementString(reader, reader.Name);
                        uint readCN;
                        if (!UInt32.TryParse(cnValue, out readCN))
                            throw new InvalidDataException();

                        if (readCN > 6u)
                            throw new InvalidDataException();

                        cnFieldList.Add((CertCNField)readCN);
                        break;

                    case "CNs":			                                // This signifies the end of our reading.
                        if (cnFieldList.Count >= 1)
                        {
                            // Assigned through the property so the cached id is reset.
                            CNFields = cnFieldList.ToArray();
                            return;
                        }
                        else
                        {
                            throw new InvalidDataException();
                        }
                }
            }
        }

        /// <summary>
        /// Reads the two file paths until the CertificateProperties end tag; an empty element
        /// leaves both unset.
        /// </summary>
        private void ReadCertPathsXml(XmlReader reader)
        {
            if (reader.IsEmptyElement)
                return;

            while (reader.Read())
            {
                switch (reader.Name)			           // We process the node name, not the elements or attributes.
                {
                    case "CertificateFile":
                        CertPath = ReadElementString(reader, reader.Name);
                        break;

                    case "PrivateKeyFile":
                        PrivateKeyPath = ReadElementString(reader, reader.Name);
                        break;

                    case "CertificateProperties":                // This signifies the end of our reading.
                        return;
                }
            }
        }
        #endregion
    }
}
