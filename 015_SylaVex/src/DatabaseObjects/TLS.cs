using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using SylaVex.Common.XMLConstants;

namespace SylaVex.DatabaseObjects
{
	/// <summary>
	/// Class that encapsulates the information needed by MS_Target to be
	/// TLS-enabled.
	/// </summary>
	[XmlRoot("TLSSettings")]
	public class TLS : IXmlSerializable
	{
		/// <summary>
		/// Represents the different types of TLS-enablement states that MS_Target
		/// can have.
		/// </summary>
		public enum TLS_TYPE
		{
			/// <summary>
			/// No TLS-enablement.
			/// </summary>
			NONE,

			/// <summary>
			/// TLS only on the server side.
			/// </summary>
			SERVER,

			/// <summary>
			/// TLS on both the server and client sides.
			/// </summary>
			MUTUAL
		}


		/// <summary>
		/// Class that represents the information needed for a CRL in CRLList.
		/// </summary>
		public class CRL
		{
			public CRL()
			{
				SerialNumbers = new List<String>();
			}

			/// <summary>
			/// Name attribute of CRL in DB.  Name is the path to the CRL file.
			/// </summary>
			public String Name { get; set; }


			/// <summary>
			/// List of SerialNumbers related to given Name for a CRL.
			/// </summary>
			public List<String> SerialNumbers { get; private set; }
		}

		/// <summary>
		/// Lists and CertGenProps are created here, so ReadXml, WriteXml and == can use them
		/// without null checks.
		/// </summary>
		public TLS()
		{
			CertGenProps = new CertificateGenProps();

			// Initialize CA structure.
			var CA = new CertificateAuthority();
			CertGenProps.CA = CA;

			TrustedDomains = new List<string>();
			CRLList = new List<CRL>();
		}

		/// <summary>
		/// Stores the 'current' element we are reading.
		/// </summary>
		public String CurrXMLElementReading { get; set; }

		/// <summary>
		/// Basic TLS info... NONE, SERVER, MUTUAL.
		/// </summary>
		public TLS_TYPE Type { get; set; }

		/// <summary>
		/// The certificate generation properties structure.  Used when generating
		/// certificates for MS_Target or the Users.
		/// </summary>
		public CertificateGenProps CertGenProps { get; set; }

		/// <summary>
		/// If SETUP is mutual exchange, there will be a CertGenProp row to write 
		/// to the XML Profile.  However, we read the CertGenProp2 row and grab 
		/// the ID attribute, which is seen as a Foreign Key in MS_Target 
		/// the MS_Target.TLSServerCertificate attribute in the database.
		/// </summary>
		public UInt32 CertGenPropsID { get; set; }


		/// <summary>
		/// List of FQDN (suffixes) that are trusted.
		/// </summary>
		public List<String> TrustedDomains { get; private set; }


		/// <summary>
		/// List of CRLs that we trust in the XML Profile.
		/// </summary>
		public List<CRL> CRLList { get; private set; }

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void WriteXml(XmlWriter writer)
		{
			// Type is written as its numeric value, for example MUTUAL as "2". Enum.Parse in
			// ReadXml accepts either that number or the name.
			var type = (int) Type;

			WriteElementString(writer,
				"NetworkTLSAuthentication",
				type.ToString(CultureInfo.InvariantCulture));

			// Trusted domains are written only for MUTUAL. ReadXml accepts them whatever the type.
			if (Type == TLS_TYPE.MUTUAL)
			{
				// Write out all trusted domains.
				foreach (String fqdn in TrustedDomains)
				{
					WriteElementString(writer, "TrustedFqdnSuffix", fqdn);
				}
			}

			// Otherwise, have to write out TLS cert generation properties.
			// We write out the ID as a reference point for the database
			// only.  If TLS == DISABLED, don't write out this element.
			if (Type != TLS_TYPE.NONE)
			{
				// Only the ID is written here. ReadXml stores it into CertGenPropsID, not into
				// CertGenProps.ID.
				WriteElementString(writer,
					"TLSServerCertificate",
					CertGenProps.ID.ToString(CultureInfo.InvariantCulture));
			}
			
			// CRLs is always written, even for NONE and SERVER. With no children it comes out as
			// an empty element, which ReadCRLsXml skips through its IsEmptyElement check.
			writer.WriteStartElement("CRLs");

			// Only write out CRL tags if we are MUTUAL
			if (Type == TLS_TYPE.MUTUAL)
			{
				foreach (CRL crl in CRLList)
				{
					writer.WriteStartElement("CRL");

					WriteElementString(writer, "CRLUri", crl.Name);

					writer.WriteStartElement("SerialNumbers");

					foreach (String sn in crl.SerialNumbers)
					{
						WriteElementString(writer, "SerialNumber", sn);
					}

					writer.WriteEndElement();

					writer.WriteEndElement();
				}
			}

			writer.WriteEndElement();
		}

		public void ReadXml(XmlReader reader)
		{
			try
			{
				// Each case name also matches that element's end tag. The "TLSSettings" case is
				// what stops the loop. ReadString leaves the reader on an element's end tag, which
				// the next Read steps past.
				while (reader.Read())
				{
					String element = reader.Name;

					// Read the reference to the cert gen properties ID.  It will define
					// whether read in from the XML profile or from the CertGenProps2
					// database variant.
					switch (element)
					{
						// Optional read method.
						case "NetworkTLSAuthentication":
							Type = (TLS_TYPE)Enum.Parse(typeof(TLS_TYPE), 
								ReadElementString(reader, reader.Name));
							break;


						// Optional read method.
						case "TrustedFqdnSuffix":
							TrustedDomains.Add(ReadElementString(reader, reader.Name));
							break;
						

						// Mandatory read method without SERVERTLS.  Needed otherwise.
						case "CRLs":
							ReadCRLsXml(reader);
							break;


						case "TLSServerCertificate":
						{
							// This will read the TLSServerCertificate as a reference point
							// to the CertGenProps2 DB to read the MS_Target.TLSServerCertificate CertGenProps.
							String out_id = ReadElementString(reader, reader.Name);

							UInt32 id = 0;
							// An empty, negative, non-numeric or over-4294967295 value throws here
							// and is rewrapped by the catch below.
							if (!UInt32.TryParse(out_id, out id))
							{
								throw new InvalidDataException();
							}

							CertGenPropsID = id;

							break;
						}
						
						// If we reach the end element, the stop.
						case "TLSSettings":
							return;
					}
				}
			}
			catch (Exception e)
			{
				// For other failures, CurrXMLElementReading keeps the last element name set by
				// ReadElementString or WriteElementString.
				if (e.InnerException is ProfileXMLException)
				{
					var pe = (ProfileXMLException)e.InnerException;
					CurrXMLElementReading = pe.InvalidXMLElement;
				}
	
				// Throw outward of the exception until the main reader reads the
				// exception and gets the 'current' element we are reading.
				throw new Exception(
					String.Format(ScsStrings.Properties.Localised.error_Deserializing__0_,
						reader.Name), e.InnerException);
			}
		}

		private void ReadCRLsXml(XmlReader reader)
		{
			// If element is empty, don't print out any CRLs.
			if (reader.IsEmptyElement)
			{
				return;
			}

			while (reader.Read())
			{
				switch (reader.Name)
				{
					case "CRL":
						ReadCRLXml(reader);
						break;

					// If we reach the end element, then stop.
					case "CRLs":
						return;
				}
			}
		}

		private void ReadCRLXml(XmlReader reader)
		{
			// If element is empty, don't print out any CRLs.
			if (reader.IsEmptyElement)
			{
				// An empty <CRL/> adds nothing to CRLList.
				return;
			}

			var crl = new CRL();

			while (reader.Read())
			{
				switch (reader.Name)
				{
					case "CRLUri":
						crl.Name = ReadElementString(reader, reader.Name);
						break;

					case "SerialNumbers":
						ReadCRLSNsXml(reader, ref crl);
						break;

					// If we reach the end element, then stop.
					case "CRL":
						// The CRL is only added once its end tag is reached. A CRL whose end tag
						// is missing is dropped.
						CRLList.Add(crl);
						return;
				}
			}
		}

		private void ReadCRLSNsXml(XmlReader reader, ref CRL crl)
		{
			// If element is empty, don't print out any serial numbers.
			if (reader.IsEmptyElement)
			{
				return;
			}

			while (reader.Read())
			{
				switch (reader.Name)
				{
					case "SerialNumber":
						crl.SerialNumbers.Add(ReadElementString(reader, reader.Name));
						break;

					// If we reach the end element, then stop.
					case "SerialNumbers":
						return;
				}
			}
		}

		/// <summary>
		/// Records the element name first, so a failure can report where reading stopped.
		/// </summary>
		private String ReadElementString(XmlReader reader, String XMLElement)
		{
			CurrXMLElementReading = XMLElement;
			return reader.ReadString();
		}

		private void WriteElementString(XmlWriter writer, String XMLElement, String value)
		{
			CurrXMLElementReading = XMLElement;
			writer.WriteElementString(XMLElement, value);
		}

		#endregion

		public static bool operator !=(TLS x, TLS y)
		{
			return !(x == y);
		}


		public static bool operator ==(TLS x, TLS y)
		{
			if (ReferenceEquals(x, null) && ReferenceEquals(y, null))
			{
				return true;
			}

			if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
			{
				return false;
			}

			// CertGenPropsID and CurrXMLElementReading take no part in equality. The order of CRLs
			// and domains is ignored.
			if (x.CertGenProps != y.CertGenProps)
			{
				return false;
			}

			if (x.Type != y.Type)
			{
				return false;
			}

			if (x.CRLList.Count != y.CRLList.Count)
			{
				return false;
			}

			// A CRL in x with a serial number missing from a same-named CRL in y makes the two
			// unequal.
			foreach (CRL px in x.CRLList)
			{
				var found = true;

				foreach (CRL py in y.CRLList)
				{
					if (px.Name == py.Name)
					{
						foreach (String sn in px.SerialNumbers)
						{
							if (!py.SerialNumbers.Contains(sn))
							{
								found = false;
								break;
							}
						}
					}

					if (!found)
					{
						return false;
					}
				}
			}

			// Check TrustedDomains for differences.
			if (x.TrustedDomains.Count != y.TrustedDomains.Count)
			{
				return false;
			}

			foreach (String fqdn in x.TrustedDomains)
			{
				var found = false;

				foreach (String yfqdn in y.TrustedDomains)
				{
					if (fqdn == yfqdn)
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					return false;
				}
			}

			return true;
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}


		public override bool Equals(object obj)
		{
			return obj != (object)DBNull.Value && obj != null && (TLS)obj == this;
		}


		/// <summary>
		/// Custom clone method to allow a Deep Copy to occur from the value passed.
		/// </summary>
		/// <param name="o">The profile that will be deep copied (cloned).</param>
		public void Clone(TLS o)
		{
			// A null source resets this instance to the defaults of a new TLS.
			TLS h = o ?? new TLS();

			Type = h.Type;

			TrustedDomains.Clear();
			TrustedDomains.AddRange(h.TrustedDomains);

			CRLList.Clear();
			// AddRange copies references, so the CRL objects, including their SerialNumbers lists,
			// stay shared with the source.
			CRLList.AddRange(h.CRLList);

			// CertGenPropsID is not copied.
			CertGenProps = h.CertGenProps.Clone();
		}

	}
}
