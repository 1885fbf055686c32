/*
 * Holds one 802.1x authentication profile (name, EAP protocol, RADIUS server verification level
 * and string, roaming identity, client certificate generation properties and trusted root
 * certificate) and writes and reads it as an IEEE8021xProfile XML element. The setters of Name,
 * Protocol, Verification, RadiusServerVerificationString and ClientCertGenProps reset the cached
 * id to uint.MaxValue, so UniqueId recomputes it from GetHashCode on its next read, and WriteXml
 * writes that id. The nested ProtocolDesc wraps each ProtocolType with a display name and
 * capability flags. ReadXml stores the profile and root certificate ids in tempID fields instead
 * of resolving them, and turns parse failures into a ProfileXMLException naming the element last
 * touched.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

using SylaVex.Common.XMLConstants;

namespace SylaVex.DatabaseObjects
{
	/// <summary>
	/// 802.1x Profile
	/// </summary>
	public class Ieee8021xProfile
	{
		public bool RoamingId { get; set; }
		/// <summary>
		/// uint.MaxValue marks the id as not yet computed, so the getter replaces it with the
		/// current hash cast to uint. A value assigned through set lasts only until one of the
		/// resetting setters runs.
		/// </summary>
		public uint UniqueId
		{
			get
			{
				if (_uID == uint.MaxValue)
				{
					_uID = (uint)GetHashCode();
				}
				return _uID;
			}
			set { _uID = value; }
		}
		private string _VerificationString;
		/// <summary>
		/// Filled by ReadXml from IEEE8021xProfileId and kept apart from UniqueId, which is still
		/// derived from the hash.
		/// </summary>
		public uint tempID = 0;
		private uint _uID;

		public static bool operator !=(Ieee8021xProfile x, Ieee8021xProfile y)
		{
			return ! (x == y);
		}
		/// <summary>
		/// Two nulls are equal and one null is not. Otherwise ClientCertGenProps and
		/// TrustedRootCert are compared with their own operators, and Name, Protocol, verification
		/// string, RoamingId and Verification by value. This is stricter than Equals, which looks
		/// only at Name.
		/// </summary>
		public static bool operator ==(Ieee8021xProfile x, Ieee8021xProfile y)
		{
			if ((object)x == null && (object)y == null)
			{
				return true;
			}
			else if ((object)x == null || (object)y == null)
			{
				return false;
			}

			if (x.ClientCertGenProps != y.ClientCertGenProps)
			{
				return false;
			}
			if (x.ClientCertGenProps != null)
			{
				if (x.ClientCertGenProps != y.ClientCertGenProps)
				{
					return false;
				}
			}

			if (x.Name != y.Name ||
					x.Protocol != y.Protocol ||
			        x.RadiusServerVerificationString != y.RadiusServerVerificationString ||
			        x.RoamingId != y.RoamingId ||
			        x.Verification != y.Verification ||
			        x.TrustedRootCert != y.TrustedRootCert)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The strings start empty rather than null because GetHashCode calls GetHashCode on Name
		/// and RadiusServerVerificationString. Both validity flags start true.
		/// </summary>
		public Ieee8021xProfile()
		{
			Name = RadiusServerVerificationString = "";
			Protocol = ProtocolType.EAP_FAST_MSCHAP;
			TrustedRootCert = null;
			ClientCertGenProps = new CertificateGenProps();
			verificationValid = protocolValid = true;
			_uID = uint.MaxValue;
		}
		private string _Name;
		public string Name
		{
			get { return _Name; }
			set
			{
				_Name = value;
				_uID = uint.MaxValue;
			}
		}
		private ProtocolType _Protocol;
		public ProtocolType Protocol
		{
			get { return _Protocol; }
			// An undefined value such as (ProtocolType)9 keeps the previous protocol but sets
			// protocolValid to false. A later defined value sets it back to true.
			set
			{
				if (Enum.IsDefined(typeof(ProtocolType), value))
				{
					_Protocol = value;
				}
				protocolValid = Enum.IsDefined(typeof(ProtocolType), value);
				_uID = uint.MaxValue;
			}
		}

		public class ProtocolDesc
		{
			/// <summary>
			/// specific type of protocol
			/// </summary>
			public ProtocolType Type;

			/// <summary>
			/// Constructor which sets initial protocol
			/// </summary>
			/// <param name="protocol"></param>
			public ProtocolDesc(ProtocolType protocol)
			{
				Type = protocol;
			}

			/// <summary>
			/// whether protocol supports NAC/NAP
			/// </summary>
			public EACType EACSupport
			{
				// PEAP gives NAP only, the three EAP-FAST variants give ALL, and every other type
				// gives NONE. This matches what GetEACVendor reports for a profile.
				get
				{
					if (Type == ProtocolType.EAP_PEAP)
						return EACType.NAP;
					if (Type == ProtocolType.EAP_FAST_GTC ||
					    Type == ProtocolType.EAP_FAST_MSCHAP ||
					    Type == ProtocolType.EAP_FAST_TLS)
						return EACType.ALL;

					return EACType.NONE;
				}
			}
			public enum EACType
			{
				NONE,
				NAP,
				ALL
			}

			/// <summary>
			/// type name of protocol
			/// </summary>
			public string Name
			{
				get
				{
					// Returns null for a value outside the enum.
					switch (Type)
					{
					case ProtocolType.EAP_TLS: return "EAP-TLS";
					case ProtocolType.EAP_TTLS: return "EAP-TTLS (MS-CHAP v2)";

					case ProtocolType.EAP_PEAP: return "EAP-PEAP (MS-CHAP v2)";
					case ProtocolType.EAP_GTC: return "EAP (GTC)";
					case ProtocolType.EAP_FAST_MSCHAP: return "EAP-FAST (MS-CHAP v2)";
					case ProtocolType.EAP_FAST_GTC: return "EAP-FAST (GTC)";
					case ProtocolType.EAP_FAST_TLS: return "EAP-FAST (TLS)";
					}
					return null;
				}
			}

			/// <summary>
			/// whether protocol requires certificate on client
			/// </summary>
			public bool RequireClientCert
			{
				get
				{
					switch (Type)
					{
					case ProtocolType.EAP_TLS:
					case ProtocolType.EAP_FAST_TLS: return true;

					case ProtocolType.EAP_TTLS:
					case ProtocolType.EAP_PEAP:
					case ProtocolType.EAP_GTC:
					case ProtocolType.EAP_FAST_MSCHAP:
					case ProtocolType.EAP_FAST_GTC: return false;
					}
					return false;
				}
			}

			/// <summary>
			/// whether client cert is beneficial (not necessarily required)
			/// </summary>
			public bool CertificateBased
			{
				get
				{
					// Among the defined types only EAP_GTC returns false.
					switch (Type)
					{
					case ProtocolType.EAP_GTC: return false;

					case ProtocolType.EAP_TLS:
					case ProtocolType.EAP_TTLS:

					case ProtocolType.EAP_PEAP:
					case ProtocolType.EAP_FAST_MSCHAP:
					case ProtocolType.EAP_FAST_GTC:
					case ProtocolType.EAP_FAST_TLS: return true;
					}

					return false;
				}
			}

			/// <summary>
			/// whether protocol supports roaming identities
			/// </summary>
			public bool AllowRoamingIdentity
			{
				get
				{
					// EAP_TLS has no statement of its own and falls through to the EAP_GTC case,
					// so both return false.
					switch (Type)
					{
					case ProtocolType.EAP_TLS:

						// not allowed in EAP_GTC at all!
					case ProtocolType.EAP_GTC: return false;
					case ProtocolType.EAP_TTLS:

					case ProtocolType.EAP_PEAP:
					case ProtocolType.EAP_FAST_MSCHAP:
					case ProtocolType.EAP_FAST_GTC:
					case ProtocolType.EAP_FAST_TLS: return true;
					}

					return false;
				}
			}

			static System.Collections.ArrayList allProtocols = null;

			/// <summary>
			/// list of protocol wrappers
			/// </summary>
			public static System.Collections.ArrayList AllProtocols
			{
				get
				{
					// The list is built on first access, with one ProtocolDesc per enum member in
					// declaration order. Later calls return the same static instance.
					if (allProtocols == null)
					{
						allProtocols = new System.Collections.ArrayList();
						foreach (ProtocolType p in Enum.GetValues(typeof(Ieee8021xProfile.ProtocolType)))
						{
							allProtocols.Add(new ProtocolDesc(p));
						}
					}
					return allProtocols;
				}
			}
		}

		public CertificateGenProps ClientCertGenProps
		{
			get
			{
				return this._ClientCertGenProps;
			}
			set
			{
				this._ClientCertGenProps = value;
				_uID = uint.MaxValue;
			}
		}
		public DisplayCertificate TrustedRootCert { get; set; }

		/// <summary>
		/// String names of protocols
		/// </summary>
		public enum ProtocolType : int {EAP_TLS, EAP_TTLS, EAP_PEAP, EAP_GTC, EAP_FAST_MSCHAP, EAP_FAST_GTC, EAP_FAST_TLS};


		/// <summary>
		/// Currently valid string name of protocol
		/// </summary>
		public string ID { get; set; }
		private CertificateGenProps _ClientCertGenProps;
		private RADIUSVerification _Verification;
		/// <summary>
		/// Verification Level
		/// </summary>
		public RADIUSVerification Verification
		{
			get { return this._Verification; }
			set
			{
				// Works like the Protocol setter: an undefined level keeps the old value and
				// clears verificationValid.
				if (Enum.IsDefined(typeof(RADIUSVerification), value))
				{
					this._Verification = value;
				}
				verificationValid = Enum.IsDefined(typeof(RADIUSVerification), value);
				_uID = uint.MaxValue;
			}
		}

		public string RadiusServerVerificationString
		{
			get { return this._VerificationString; }
			set
			{
				this._VerificationString = value;
				_uID = uint.MaxValue;
			}
		}
		public bool protocolValid { get; private set; }
		public bool verificationValid { get; private set; }
		public bool Valid
		{
			// False if either the last Protocol or the last Verification assignment was outside
			// its enum.
			get { return protocolValid && verificationValid; }
		}

		public enum RADIUSVerification {NONE, FQDN, SUFFIX};

		/// <summary>
		/// determines whether profile supports NAC and NAP
		/// </summary>
		public void GetEACVendor(out bool NAC, out bool NAP)
		{
			// Both flags start false, so protocols not listed below report neither NAC nor NAP.
			NAC = NAP = false;
			switch (Protocol)
			{
			case ProtocolType.EAP_PEAP:
				NAP = true;
				break;
			case ProtocolType.EAP_FAST_GTC:
			case ProtocolType.EAP_FAST_MSCHAP:
			case ProtocolType.EAP_FAST_TLS:
				NAC = NAP = true;
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Temporary variable holding name of the current
		/// xml element being read or written.
		/// </summary>
		private string _CurrXMLElementReading { get; set; }
		private void WriteElementString(XmlWriter writer, string XMLElement, string value)
		{
			// The element name is recorded before the write so that a failure can be reported
			// against that element.
			_CurrXMLElementReading = XMLElement;
			writer.WriteElementString(XMLElement, value);
		}
		private string ReadElementString(XmlReader reader, string XMLElement)
		{
			_CurrXMLElementReading = XMLElement;
			// Returns the text content of the current element. The element name is passed only so
			// it can be recorded.
			return reader.ReadString();
		}

		/// <summary>
		/// 8021xProfile writer for 8021xProfileList
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			if (writer == null)
				return;

			writer.WriteStartElement("IEEE8021xProfile");

			// Enum values are written as their underlying integers; for example EAP_PEAP is
			// written as "2". RoamingId is written lowercased as "true" or "false".
			WriteElementString(writer, "IEEE8021xProfileId", UniqueId.ToString(CultureInfo.InvariantCulture));
			WriteElementString(writer, "IEEE8021xProfileName", Name);
			WriteElementString(writer, "Protocol", Protocol.GetHashCode().ToString(CultureInfo.InvariantCulture));
			WriteElementString(writer, "RoamingIdentity", RoamingId.ToString().ToLower(CultureInfo.InvariantCulture));
			WriteElementString(writer, "SubjectNameVerification", Verification.GetHashCode().ToString(CultureInfo.InvariantCulture));
			WriteElementString(writer, "SubjectName", RadiusServerVerificationString);

			// The client certificate id is written only when generation properties exist, their
			// generation type is not NONE, and the protocol is not EAP_GTC.
			if (ClientCertGenProps != null && ClientCertGenProps.CertGenType.Type != CertificateGenProps.CertGenDesc.CertGenType.NONE && Protocol != ProtocolType.EAP_GTC)
			{
				WriteElementString(writer, "IEEE8021xCertificate", ClientCertGenProps.ID.ToString(CultureInfo.InvariantCulture));
			}
			if (TrustedRootCert != null && Protocol != ProtocolType.EAP_GTC)
			{
				// The root certificate is identified by its hash code cast to uint.
				WriteElementString(writer, "IEEE8021xRootCertificate", ((uint)(TrustedRootCert.GetHashCode())).ToString(CultureInfo.InvariantCulture));
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// 8021xProfile reader for 8021xProfileList
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			try
			{
				// An empty profile element has no children, so all defaults from the constructor
				// remain.
				if (reader.IsEmptyElement)
					return;

				// Text and whitespace nodes fall to the default case. The loop stops when it meets
				// a node named IEEE8021xProfile, which ends this profile's children.
				while (reader.Read())
				{
					switch (reader.Name)
					{
					case "IEEE8021xProfileId":
						tempID = uint.Parse(ReadElementString(reader, reader.Name));
						break;
					case "IEEE8021xProfileName":
						Name = ReadElementString(reader, reader.Name);
						break;
					case "Protocol":
						// Enum.Parse accepts the numeric text WriteXml produces, so "2" becomes
						// EAP_PEAP. An out-of-range number such as "9" still parses, and the
						// setter then marks the profile invalid.
						Protocol = (ProtocolType)Enum.Parse(typeof(ProtocolType), ReadElementString(reader, reader.Name));
						break;
					case "RoamingIdentity":
						RoamingId = bool.Parse(ReadElementString(reader, reader.Name));
						break;
					case "SubjectNameVerification":
						Verification = (RADIUSVerification)Enum.Parse(typeof(RADIUSVerification), ReadElementString(reader, reader.Name));
						break;
					case "SubjectName":
						RadiusServerVerificationString = ReadElementString(reader, reader.Name);
						break;
					case "IEEE8021xCertificate":
						// Writes into the ClientCertGenProps instance the constructor created.
						ClientCertGenProps.ID = uint.Parse(ReadElementString(reader, reader.Name));
						break;
					case "IEEE8021xRootCertificate":
						if (TrustedRootCert == null)
						{
							// Creates a placeholder DisplayCertificate that holds only the read id
							// in tempID.
							TrustedRootCert = new DisplayCertificate();
						}
						TrustedRootCert.tempID = uint.Parse(ReadElementString(reader, reader.Name));
						break;
					case "IEEE8021xProfile":
						return;
					default:
						break;
					}
				}
			}
			catch (Exception ex)
			{
				#region Detect ProfileXMLException
				// An element name carried by a nested ProfileXMLException takes precedence over
				// the one recorded here.
				if (ex.InnerException is ProfileXMLException)
				{
					ProfileXMLException inner_ex = (ProfileXMLException)ex.InnerException;
					_CurrXMLElementReading = inner_ex.InvalidXMLElement;
				}
				#endregion Detect ProfileXMLException

				// The new exception carries the recorded element name and the caught exception's
				// inner exception.
				throw new ProfileXMLException(_CurrXMLElementReading, ex.InnerException);
			}
		}

		/// <summary>
		/// Clone this object
		/// </summary>
		public Ieee8021xProfile Clone()
		{
			// ClientCertGenProps is cloned through its own Clone, while TrustedRootCert is shared
			// by reference. UniqueId and tempID are not copied, so the clone computes its own id.
			// If the source has no ClientCertGenProps, the clone keeps the default instance from
			// its constructor.
			Ieee8021xProfile clone = new Ieee8021xProfile();

			if (ClientCertGenProps != null)
			{
				clone.ClientCertGenProps = ClientCertGenProps.Clone();
			}

			clone.Name = Name;
			clone.Protocol = Protocol;
			clone.RadiusServerVerificationString = RadiusServerVerificationString;
			clone.RoamingId = RoamingId;
			clone.Verification = Verification;
			clone.TrustedRootCert = TrustedRootCert;

			return clone;
		}

		/// <summary>
		/// overridden equals method simple compares names
		/// </summary>
		public override bool Equals(object obj)
		{
			// Only Name is compared, so profiles that differ in protocol or certificates are still
			// Equals.
			if (!(obj is Ieee8021xProfile) || ((Ieee8021xProfile)obj).Name != Name)
				return false;

			return true;
		}

		/// <summary>
		/// Returns the name of the profile
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Override GetHashCode method to compute sum of member variables
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Hashes are added in an unchecked int, so overflow wraps. RoamingId is not included,
			// so changing it leaves UniqueId unchanged.
			int hashCode = 0;
			hashCode += Name.GetHashCode();
			hashCode += Protocol.GetHashCode();
			if (ClientCertGenProps != null)
				hashCode += ClientCertGenProps.GetHashCode();
			if (TrustedRootCert != null)
				hashCode += TrustedRootCert.GetHashCode();
			hashCode += _Verification.GetHashCode();
			hashCode += RadiusServerVerificationString.GetHashCode();

			return hashCode;
		}
	}
}
