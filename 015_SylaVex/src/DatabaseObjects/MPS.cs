/*
 * Holds the settings for one MPS server connection: address, port, common name, and either
 * certificate properties or a username and password. It reads and writes these as an MPS element
 * in profile XML. Every property setter resets the private id to UInt32.MaxValue, and the ID
 * getter then recomputes it from GetHashCode, so the ID tracks the current settings until the ID
 * setter assigns a database value. ReadXml fills the object through the same setters and keeps the
 * XML's IDs in tempID fields, while WriteXml writes the computed ID.
 */
using System;
using SylaVex.Utils;

using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using System.Xml;
using System.IO;

using SylaVex.Common;
using SylaVex.Common.XMLConstants;


namespace SylaVex.DatabaseObjects
{
    public class MPS
    {
        public enum AuthType
        {
            CERTIFICATE = 0,
            DIGEST = 1
        }
        private string serverNameOrIP;
        private uint listeningPort;
        private string CN; //common name
        private CertificateGenProps certgen;
        private AuthType authType;
        private string userName;
        private SecureString password;
        public uint tempID; // temporary id used for parsing the XML preferences
        /// <summary>
        /// UInt32.MaxValue means the ID has not been computed yet; see ID.
        /// </summary>
        private uint id; 

        /// <summary>
        /// The setters run here too, so id ends as MaxValue and the first ID read hashes these
        /// defaults: port 80, certificate authentication and a fresh CertificateGenProps.
        /// </summary>
        public MPS()
        {
            id = UInt32.MaxValue;
            ListeningPort = 80;
            ClientAuthenticationType = AuthType.CERTIFICATE;
            CertGenProps = new CertificateGenProps();
        }

        public string ServerNameOrIP         
        { 
            get
            {
                return serverNameOrIP;
            }
            set
            {
                serverNameOrIP = value;
                id = UInt32.MaxValue;
            }
        }
        
        public uint ListeningPort
        { 
            get
            {
                return listeningPort;
            }
            set
            {
                listeningPort = value;
                id = UInt32.MaxValue;
            }
        }

        public string MPS_CN
        {
            get
            {
                return CN;
            }
            set
            {
                CN = value;
                id = UInt32.MaxValue;    
            }
        }

        public CertificateGenProps CertGenProps
        {
            get
            {
                return certgen;
            }
            set
            {
                certgen = value;
                id = UInt32.MaxValue;
            }
        }

        public AuthType ClientAuthenticationType
        {
            get
            {
                return authType;
            }
            set
            {
                authType = value;
                id = UInt32.MaxValue;
            }
        }
        
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
                id = UInt32.MaxValue;
            }
        }

        public SecureString Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                id = UInt32.MaxValue;
            }
        }

        /// <summary>
        /// Copies through the setters, so the clone's id starts unset and is recomputed from its
        /// own settings; an ID set from the database and tempID are not carried over. The Password
        /// is the same SecureString instance as in this object, and when CertGenProps is null the
        /// clone keeps the new one its constructor made.
        /// </summary>
        public MPS Clone()
        {
            MPS m = new MPS();
            if (this.CertGenProps != null)
            {
                m.CertGenProps = this.CertGenProps.Clone(); // no reference coping
            }
            m.ClientAuthenticationType = this.ClientAuthenticationType;
            m.ListeningPort = this.ListeningPort;
            m.MPS_CN = this.MPS_CN;
            m.Password = this.Password;
            m.ServerNameOrIP = this.ServerNameOrIP;
            m.UserName = this.UserName;
            return m;
        }

        public string Name
        {
            get //used in the MPS grid
            {
                return ToString();
            }
        }

        /// <summary>
        /// Gives "name:port" with the port in invariant digits; for example, server alpha on port
        /// 80 gives "alpha:80".
        /// </summary>
        public override string ToString()
        {
            return this.ServerNameOrIP + ":" + this.ListeningPort.ToString(CultureInfo.InvariantCulture);
        }

        public uint ID
        {
            get //dynamic value - recalculated once an attribute is changed.
            {
                // In the default unchecked context the cast keeps the bits, so a hash of -2
                // becomes 4294967294; a hash of -1 maps to the sentinel itself and is recomputed,
                // to the same value, on every read.
                if (id == UInt32.MaxValue)
                    id = (uint)(this.GetHashCode());
                return id;
            }
            set //used after the database operation
            {
                id = value;
            }
        }

        public override int GetHashCode()
        {
            // Sums the hashes of the fields used by the chosen authentication type, and the sum
            // wraps on overflow in the default unchecked context. ServerNameOrIP must be set, and
            // in digest mode UserName and Password too, or the calls below throw.
            Int32 hash = 0;

            hash += ServerNameOrIP.GetHashCode();
            hash += (int)ListeningPort;

            if (MPS_CN != null)
                hash += MPS_CN.GetHashCode();

            if (ClientAuthenticationType == AuthType.CERTIFICATE)
            {
                hash += CertGenProps.GetHashCode();
            }
            else
            {
                hash += UserName.GetHashCode();
                hash += Password.GetHashCode();
            }
           
            return hash;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is MPS))
                return false;
            MPS mps = (MPS) obj;

            // Password is compared by reference, so two objects holding equal password text in
            // separate SecureString instances are unequal. Unlike GetHashCode, this compares every
            // field whatever the authentication type.
            return    CertGenProps.Equals(mps.CertGenProps)
                   && ClientAuthenticationType == mps.ClientAuthenticationType
                   && ListeningPort == mps.ListeningPort
                   && Name == mps.Name
                   && MPS_CN == mps.MPS_CN
                   && Object.ReferenceEquals(Password, mps.Password)
                   && ServerNameOrIP == mps.ServerNameOrIP
                   && UserName == mps.UserName;
        }

        private void WriteElementString(XmlWriter writer, string XMLElement, string value)
        {
            // Records the element name, so a failure on the read side can report the last element
            // handled.
            CurrXMLElementReading = XMLElement;
            writer.WriteElementString(XMLElement, value);
        }

        private string ReadElementString(XmlReader reader, string XMLElement)
        {
            CurrXMLElementReading = XMLElement;
            // ReadString returns the text content of the current element; the XMLElement argument
            // is only recorded.
            return reader.ReadString();
        }

        /// <summary>
        /// Last element name passed to WriteElementString or ReadElementString; ReadXml puts it
        /// into the ProfileXMLException it throws.
        /// </summary>
        private string CurrXMLElementReading { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            // A null writer writes nothing and raises no error.
            if (writer == null) return;

            writer.WriteStartElement("MPS");

            WriteElementString(writer, "MPSAddress", ServerNameOrIP);
            // Reading ID here computes and caches the hash when no database ID has been set.
            WriteElementString(writer, "MPSId",ID.ToString(CultureInfo.InvariantCulture));
            WriteElementString(writer, "MPSaddressPort", ListeningPort.ToString(CultureInfo.InvariantCulture));
            // Writes "true" or "false" in lower case, which bool.Parse in ReadXml accepts.
            WriteElementString(writer, "MPSAuthenticationUsingCertificate", (ClientAuthenticationType == AuthType.CERTIFICATE).ToString().ToLower(CultureInfo.InvariantCulture));
            WriteElementString(writer, "MPSCn",MPS_CN);
            if (ClientAuthenticationType == AuthType.CERTIFICATE)
            {
                // Only the certificate's ID is written; ReadXml stores it back in
                // CertGenProps.tempID.
                WriteElementString(writer, "MPSCertificate", CertGenProps.ID.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                writer.WriteStartElement("MPSCredentials");
                WriteElementString(writer, "MPSUsername", UserName);
                // The password is converted from the SecureString to a regular string so it can be
                // written as element text.
                WriteElementString(writer, "MPSPassword", SecureStringUtil.SecureStr2String(Password));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            try
            {
                // Expects the reader to be on the MPS start element; an empty MPS element is
                // rejected.
                if (reader.IsEmptyElement)
                    throw new InvalidDataException();
                // Nodes whose names match no case below are skipped.
                while (reader.Read())
                {
                    string elementName = reader.Name;

                    switch (elementName)
                    {
                        case "MPSAddress":
                            {
                                ServerNameOrIP = ReadElementString(reader, reader.Name);
                                break;
                            }
                        case "MPSaddressPort":
                            {
                                string read = ReadElementString(reader, reader.Name);
                                uint port = 0;
                                if (!UInt32.TryParse(read, out port))
                                {
                                    throw new InvalidDataException();
                                }
                                // TryParse already limits the value to the uint range, and this
                                // check limits it to the port range 0 to 65535; for example
                                // "70000" is rejected.
                                if (port > 65535)
                                {
                                    throw new InvalidDataException();
                                }
                                ListeningPort = port;
                                break;
                            }
                        case "MPSAuthenticationUsingCertificate":
                            {
                                // bool.Parse accepts "true" or "false" in any letter case and
                                // throws on other text, which the catch turns into a
                                // ProfileXMLException.
                                bool usingCert = bool.Parse(ReadElementString(reader, reader.Name));
                                ClientAuthenticationType = (usingCert)? AuthType.CERTIFICATE : AuthType.DIGEST;
                                break;
                            }
                        case "MPSCertificate":
                            {
                                // Keeps only the certificate ID from the XML, in
                                // CertGenProps.tempID, and leaves the rest of CertGenProps
                                // unchanged.
                                CertGenProps.tempID = UInt32.Parse(ReadElementString(reader,reader.Name));
                                break;
                            }
                        case "MPSCn":
                            {
                                MPS_CN = ReadElementString(reader, reader.Name);
                                break;
                            }
                        case "MPSId":
                            {
                                // The XML ID goes to tempID and not to ID, so the ID property
                                // still follows the parsed settings.
                                this.tempID = UInt32.Parse(ReadElementString(reader, reader.Name));
                                break;
                            }
                        case "MPSCredentials":
                            {
                                ReadMPSCredentials(reader);
                                break;
                            }
                        // Meeting the name MPS again means the closing tag of this element, which
                        // ends the read.
                        case "MPS":
                            return;
                    } //switch
                } //while
            }
            catch (Exception e)
            {

                // When the failure carries an inner ProfileXMLException, its element name replaces
                // the one recorded here, so the innermost failing element is reported.
                if (e.InnerException is ProfileXMLException)
                {
                    var xe = (ProfileXMLException)e.InnerException;
                    CurrXMLElementReading = xe.InvalidXMLElement;
                }

                throw new ProfileXMLException(CurrXMLElementReading, e.InnerException);
            }
            
        }
        private void ReadMPSCredentials(XmlReader reader)
        {
            // An empty credentials element leaves UserName and Password unchanged.
            if (reader.IsEmptyElement)
                return;
            while (reader.Read())
            {
                string elementName = reader.Name;
                switch (elementName)
                {
                    case "MPSUsername":
                        UserName = ReadElementString(reader, reader.Name);
                        break;
                    case "MPSPassword":
                        // Each setter also resets id, so the ID reflects the credentials just
                        // read.
                        Password = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                        break;
                    // Stops at the closing credentials tag and hands the reader back to the loop
                    // in ReadXml.
                    case "MPSCredentials":
                        return;
                }
            }
        }
    }
}
