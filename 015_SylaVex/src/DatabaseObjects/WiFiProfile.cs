/*
 * Models a Wi-Fi network profile and reads and writes it as a "Profile" XML element. A profile
 * authenticates either with a passphrase or with an attached IEEE 802.1x profile, as chosen by
 * UsePassphrase. WriteXml emits only the matching credential, and ReadXml decodes
 * SecuritySettingsType back into both Protocol and UsePassphrase. The read and write helpers
 * record the element being handled in CurrXMLElementReading, so a failure can name that element in
 * a ProfileXMLException. The == operator compares all settings, while Equals and GetHashCode go by
 * Name alone, and nested descriptor classes turn the protocol and encryption enums into localised
 * display names.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Security;
using System.Xml;
using System.Xml.Serialization;
using SylaVex.Common.XMLConstants;
using SylaVex.Utils;
using System.IO;

namespace SylaVex.DatabaseObjects
{
	public class WiFiProfile
	{
		public enum ProtocolType
		{
			WIFI_WPA,
			WIFI_RSN,
			Open,
		}

		/// <summary>
		/// The numeric values matter: WriteXml writes them as numbers in EncryptionType and ReadXml
		/// parses them back, so 3 is TKIP and 4 is CCMP.
		/// </summary>
		public enum EncryptionAlgo
		{
			WIFI_TKIP=3,
			WIFI_CCMP,
		}

		/// <summary>
		/// The defaults are a WPA/TKIP profile with an empty name, SSID and passphrase.
		/// UsePassphrase stays false and WiFi8021xProfile stays null, so a new profile counts as
		/// 802.1x-based.
		/// </summary>
		public WiFiProfile()
		{
			Name = SSID = "";
			PassPhrase = SecureStringUtil.String2SecureStr("");
			Protocol = ProtocolType.WIFI_WPA;
			Encryption = EncryptionAlgo.WIFI_TKIP;
			Priority = 0;
		}

		public static bool operator !=(WiFiProfile x, WiFiProfile y)
		{
			return !(x == y);
		}

		/// <summary>
		/// Copies every setting from o into this instance, and a null o leaves it unchanged.
		/// PassPhrase and WiFi8021xProfile are reference types, so both profiles then share the
		/// same objects.
		/// </summary>
		public void Clone(WiFiProfile o)
		{
			if (o == null)
				return;
			UsePassphrase = o.UsePassphrase;
			WiFi8021xProfile = o.WiFi8021xProfile;
			Name = o.Name;
			Encryption = o.Encryption;
			PassPhrase = o.PassPhrase;
			Priority = o.Priority;
			Protocol = o.Protocol;
			SSID = o.SSID;
		}

		/// <summary>
		/// Two nulls are equal, and exactly one null is not. The 802.1x profiles are compared only
		/// when both sides use 802.1x, so passphrase profiles with different leftover 802.1x
		/// references can still be equal.
		/// </summary>
		public static bool operator ==(WiFiProfile x, WiFiProfile y)
		{
			if ((object)x == null && (object)y == null)
				return true;
			if ((object)x == null || (object)y == null)
				return false;
			if (x.UsePassphrase == y.UsePassphrase && !x.UsePassphrase && x.WiFi8021xProfile != y.WiFi8021xProfile)
				return false;
			if (x.Name != y.Name ||
				x.Encryption != y.Encryption ||
				x.PassPhrase != y.PassPhrase ||
				x.Priority != y.Priority ||
				x.Protocol != y.Protocol ||
				x.SSID != y.SSID ||
				x.UsePassphrase != y.UsePassphrase)
				return false;
			return true;
		}
		#region Properties
		public string Name { get; set; }
		public string SSID { get; set; }
		public ProtocolType Protocol { get; set; }
		public ushort ProtocolUint
		{
			// Encodes protocol and authentication in one code: WPA gives 4, any other protocol
			// gives 6, and 802.1x adds 1. For example, WPA with a passphrase is 4 and RSN with
			// 802.1x is 7, and ReadXml decodes the same 4–7 range.
			get { return (ushort) ((Protocol == ProtocolType.WIFI_WPA ? 4 : 6) + (UsePassphrase ? 0 : 1)); }
		}
		public EncryptionAlgo Encryption { get; set; }
		public bool UsePassphrase { get; set; }

		/// <summary>
		/// Passphrase profiles show the inactive icon, and 802.1x profiles show the active P1 icon.
		/// </summary>
		public System.Drawing.Bitmap AuthenticationImage
		{
			get { if (UsePassphrase) return SCSResources.inactive; else return SCSResources.Compatible_P1_Active__13x15_; }
		}
		public System.Drawing.Bitmap DisabledAuthenticationImage
		{
			get { if (UsePassphrase) return SCSResources.inactive; else return SCSResources.Compatible_P1_Inactive__13x15_; }
		}

		/// <summary>
		/// Picks an icon from the attached 802.1x profile's EAC support: NAP gives P2 and ALL gives
		/// P1. Passphrase use, a missing 802.1x profile or any other support level gives the
		/// inactive icon.
		/// </summary>
		public System.Drawing.Bitmap EACCompatabilityImage
		{
			get
			{
				if (UsePassphrase) return SCSResources.inactive;
				if (WiFi8021xProfile != null)
				{
					Ieee8021xProfile.ProtocolDesc pDesc = new Ieee8021xProfile.ProtocolDesc(WiFi8021xProfile.Protocol);
					if (pDesc.EACSupport == Ieee8021xProfile.ProtocolDesc.EACType.NAP)
					{
						return SCSResources.Compatible_P2_Active__13x15_;
					}
					else if (pDesc.EACSupport == Ieee8021xProfile.ProtocolDesc.EACType.ALL)
					{
						return SCSResources.Compatible_P1_Active__13x15_;
					}
				}
				return SCSResources.inactive;
			}
		}
		/// <summary>
		/// Makes the same choice as EACCompatabilityImage, but uses the inactive variants of the P1
		/// and P2 icons.
		/// </summary>
		public System.Drawing.Bitmap DisabledEACCompatabilityImage
		{
			get
			{
				if (UsePassphrase) return SCSResources.inactive;
				if (WiFi8021xProfile != null)
				{
					Ieee8021xProfile.ProtocolDesc pDesc = new Ieee8021xProfile.ProtocolDesc(WiFi8021xProfile.Protocol);
					if (pDesc.EACSupport == Ieee8021xProfile.ProtocolDesc.EACType.NAP)
					{
						return SCSResources.Compatible_P2_Inactive__13x15_;
					}
					else if (pDesc.EACSupport == Ieee8021xProfile.ProtocolDesc.EACType.ALL)
					{
						return SCSResources.Compatible_P1_Inactive__13x15_;
					}
				}
				return SCSResources.inactive;
			}
		}

		public SecureString PassPhrase { get; set; }

		public Ieee8021xProfile WiFi8021xProfile{get;set;}

		public uint Priority { get; set; }

		public override string ToString()
		{
			return Name;
		}

		#region ReadXml()

		/// <summary>
		/// Records the element name before reading its text, so if parsing the value throws, the
		/// handler in ReadXml reports this element.
		/// </summary>
		private String ReadElementString(XmlReader reader, String XMLElement)
		{
			CurrXMLElementReading = XMLElement;
			return reader.ReadString();
		}
		
		/// <summary>
		/// Records the element being written in the same tracking property that reading uses.
		/// </summary>
		private void WriteElementString(XmlWriter writer, String xmlElement, String value)
		{
			CurrXMLElementReading = xmlElement;
			writer.WriteElementString(xmlElement, value);
		}

		private String CurrXMLElementReading { get; set; }

		/// <summary>
		/// A null writer is ignored. One credential element is written at most: the 802.1x profile
		/// id when no passphrase is used, or the passphrase converted to a plain string. A
		/// non-passphrase profile with no attached 802.1x profile writes neither.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			if (writer == null)
				return;
			writer.WriteStartElement("Profile");
			WriteElementString(writer, "ProfileName", Name);
			WriteElementString(writer, "SSID", SSID);
			WriteElementString(writer, "SecuritySettingsType", ProtocolUint.ToString(CultureInfo.InvariantCulture));
			// For an int-backed enum, GetHashCode yields the underlying value, for example 3 for
			// TKIP.
			WriteElementString(writer, "EncryptionType", Encryption.GetHashCode().ToString(CultureInfo.InvariantCulture));
			if (WiFi8021xProfile != null && !UsePassphrase)
				WriteElementString(writer, "IEEE8021xProfileId", WiFi8021xProfile.UniqueId.ToString(CultureInfo.InvariantCulture));
			else if (UsePassphrase)
				WriteElementString(writer, "PassPhrase", SecureStringUtil.SecureStr2String(PassPhrase));
			WriteElementString(writer, "ProfilePriority", Priority.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}

		/// <summary>
		/// An empty element leaves the current values unchanged. Otherwise it reads forward,
		/// assigns each known child element by name, and stops at the next node named Profile,
		/// which is the closing tag. Unknown nodes are skipped.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			try
			{
				if (reader.IsEmptyElement)
					return;
				while (reader.Read())
				{
					switch (reader.Name)
					{
						case "ProfileName":
							Name = ReadElementString(reader, reader.Name);
							break;
						case "SSID":
							SSID = ReadElementString(reader, reader.Name);
							break;
						case "ProfilePriority":
							uint priority;
							if (!uint.TryParse(ReadElementString(reader, reader.Name), out priority))
								throw new InvalidDataException();
							Priority = priority;
							break;
						case "SecuritySettingsType":
							uint securityType;
							if (!uint.TryParse(ReadElementString(reader, reader.Name), out securityType) ||
								securityType < 4 || securityType > 7)
								throw new InvalidDataException();
							// Reverses ProtocolUint: 4 and 5 become WIFI_WPA, and 6 and 7 become
							// WIFI_RSN. Even codes mean a passphrase, so 7 gives RSN with 802.1x.
							Protocol = (ProtocolType)(securityType <= 5 ? 0 : 1);
							UsePassphrase = (securityType % 2 == 0);
							break;
						case "EncryptionType":
							// Enum.Parse accepts the numeric text that WriteXml writes, such as
							// "4" for WIFI_CCMP.
							Encryption = (EncryptionAlgo)Enum.Parse(typeof(EncryptionAlgo), ReadElementString(reader, reader.Name));
							break;
						case "PassPhrase":
							PassPhrase = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
							break;
						case "IEEE8021xProfileId":
							// Creates a placeholder 802.1x profile that holds only the stored id
							// in tempID.
							WiFi8021xProfile = new Ieee8021xProfile();
							WiFi8021xProfile.tempID = uint.Parse(ReadElementString(reader, reader.Name));
							break;
						case "Profile":
							// When the closing tag is reached and the decoded settings say
							// passphrase, any 802.1x placeholder is dropped, so only one
							// credential remains set.
							if (UsePassphrase)
								WiFi8021xProfile = null;
							return;
					}
				}
			}
			catch (Exception ex)
			{
				// Every failure becomes a ProfileXMLException. If the inner exception is already
				// one, its element name replaces the tracked name, so the innermost element is
				// reported.
				if (ex.InnerException is ProfileXMLException)
				{
					var e = (ProfileXMLException)ex.InnerException;
					CurrXMLElementReading = e.InvalidXMLElement;
				}
				throw new ProfileXMLException(CurrXMLElementReading, ex.InnerException);
			}
		}
		#endregion
		/// <summary>
		/// Pairs a ProtocolType with its localised display name; Open has no name and returns null.
		/// </summary>
		public class ProtocolDesc
		{
			WiFiProfile.ProtocolType type;
			public ProtocolDesc(WiFiProfile.ProtocolType protocol)
			{
				type=protocol;
			}
			public string Name
			{
				get
				{
					switch (type)
					{
						case WiFiProfile.ProtocolType.WIFI_WPA:
							return ScsStrings.Properties.Localised.WPA;
						case WiFiProfile.ProtocolType.WIFI_RSN:
							return ScsStrings.Properties.Localised.RSN;
						default:
							return null;
					}
				}
			}

			static ArrayList allProtocols;
			/// <summary>
			/// Built on first access and cached in a static list, with one entry per ProtocolType
			/// value in enum order.
			/// </summary>
			public static ArrayList AllProtocols
			{
				get
				{
					if (allProtocols == null)
					{
						allProtocols = new ArrayList();
						foreach (WiFiProfile.ProtocolType protocol in System.Enum.GetValues(typeof(WiFiProfile.ProtocolType)))
						{
							allProtocols.Add(new ProtocolDesc(protocol));
						}
					}
					return allProtocols;
				}
			}
		}

		

		/// <summary>
		/// Display wrapper for EncryptionAlgo. The constructor is private, so instances come only
		/// from AllAlgorithms.
		/// </summary>
		public class EncryptionAlgoDesc
		{
			WiFiProfile.EncryptionAlgo type;
			EncryptionAlgoDesc(WiFiProfile.EncryptionAlgo protocol)
			{
				type = protocol;
			}
			public string Name
			{
				get
				{
					switch (type)
					{
						case WiFiProfile.EncryptionAlgo.WIFI_TKIP:
							return ScsStrings.Properties.Localised.TKIP;
						case WiFiProfile.EncryptionAlgo.WIFI_CCMP:
							return ScsStrings.Properties.Localised.CCMP;
						default:
							return null;
					}
				}
			}

			/// <summary>
			/// Returns the same name as Name without building a descriptor, and null for values
			/// outside the enum.
			/// </summary>
			public static string GetString(WiFiProfile.EncryptionAlgo algo)
			{
				switch (algo)
				{
					case WiFiProfile.EncryptionAlgo.WIFI_TKIP:
						return ScsStrings.Properties.Localised.TKIP;
					case WiFiProfile.EncryptionAlgo.WIFI_CCMP:
						return ScsStrings.Properties.Localised.CCMP;
					default:
						return null;
				}
			}
			static ArrayList allAlgorithms;
			/// <summary>
			/// Built lazily and cached like AllProtocols, with one entry each for TKIP and CCMP.
			/// </summary>
			public static ArrayList AllAlgorithms
			{
				get
				{
					if (allAlgorithms == null)
					{
						allAlgorithms = new ArrayList();
						foreach (WiFiProfile.EncryptionAlgo algoDesc in System.Enum.GetValues(typeof(WiFiProfile.EncryptionAlgo)))
						{
							allAlgorithms.Add(new EncryptionAlgoDesc(algoDesc));
						}
					}
					return allAlgorithms;
				}
			}
		}
		#endregion
		/// <summary>
		/// Hashes by Name only, to match Equals; a null Name hashes to 0.
		/// </summary>
		public override int GetHashCode()
		{
			return Name == null ? 0 : Name.GetHashCode();
		}

		/// <summary>
		/// Unlike ==, equality here rests on the profile name alone, and null and DBNull.Value are
		/// never equal to a profile.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == DBNull.Value || obj == null || ((WiFiProfile)obj).Name != this.Name)
				return false;
			return true;
		}
	}
}
