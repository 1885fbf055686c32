/*
 * Holds one machine's network settings: where the AMT FQDN and IP come from, and how DNS is
 * updated. The str* properties turn each enum into a fixed text form and back, ignoring case.
 * Equality looks only at the source and update choices, not at the address values. XML
 * serialization stamps the local host name. Reading a file stamped with another host sets bad and
 * discards its address data.
 */
using System;
using System.Net;
using System.Globalization;

namespace SylaVex.DatabaseObjects
{
    using System.Xml.Serialization;

    [XmlRoot("NetworkSettings")]
    public class NetworkSettings : IXmlSerializable
    {
        /// <summary>
        /// The values have a gap between 4 and 10. NameAMT has no text form, so strFQDNSource
        /// returns "" for it, and NameNone is what unrecognised text parses to.
        /// </summary>
        public enum AMTNameSource : int
        {
            NameDNS = 0,
            NameSpecificDNS = 1,
            NameHOST = 2,
            NameAD = 3,
            NameDNSLookUp = 4,
            NameAMT = 10,
            NameFILE = 11,
            NameNone = 12,
        }

        /// <summary>
        /// DNSNotValide is only produced by parsing unrecognised text, and its text form is "".
        /// </summary>
        public enum DNSUpdateOptions : int
        {
            DNSNoUpdate = 0,
            DNSFullUpdate = 1,
            DNSOnlyDHCPUpdate = 2,
            DNSNotValide = 3,
        }

        /// <summary>
        /// IPAMT and None both read back as "" through strIPSource, and None is what unrecognised
        /// text parses to.
        /// </summary>
        public enum IPNameSource : int
        {
            DHCP = 0,
            HostStaticIP = 1,
            IPAMT = 10,
            IPFile = 11,
            None = 12,
        }

        /// <summary>
        /// Set by ReadXml when the file's CreatedFor host differs from Dns.GetHostName(). While it
        /// is set, NewAMTFQDN stays empty and a read IP or subnet becomes "N/A".
        /// </summary>
        public bool bad { get; set; }

        public bool SharedFQDN { get; set; }

        public DNSUpdateOptions DDNS { get; set; }

        /// <summary>
        /// The comparison ignores case: "viadhcponly" sets DNSOnlyDHCPUpdate, which reads back as
        /// "VIADHCPONLY". A null value throws at ToUpper.
        /// </summary>
        public string strDDNS
        {
            get { return this.GetDnsUpdateString(this.DDNS); }
            set { this.DDNS = this.GetDnsUpdateString(value); }
        }
                   
        public string NewAMTFQDN { get; set; }

        public string CurrentAMTFQDN { get; set; }

        public string IP { get; set; }

        public string Subnet { get; set; }

        public AMTNameSource FQDNSource { get; set; }

        /// <summary>
        /// Setting "file" gives NameFILE, which reads back as "File". Any text outside the six
        /// known names gives NameNone, which reads back as "".
        /// </summary>
        public string strFQDNSource
        {
            get { return this.GetFQDNSourceString(this.FQDNSource); }
            set { this.FQDNSource = this.GetFQDNSourceFromString(value); }
        }

        public IPNameSource IPSource { get; set; }

        /// <summary>
        /// Only "DHCP", "HostStaticIP" and "File" are recognised, in any case. Anything else sets
        /// None, which reads back as "".
        /// </summary>
        public string strIPSource
        {
            get { return this.GetIPSourceString(this.IPSource); }
            set { this.IPSource = this.GetIPSourceFromString(value); }
        }

        /// <summary>
        /// CurrentAMTFQDN is not set here and stays null, unlike the other strings.
        /// </summary>
        public NetworkSettings()
        {
            this.FQDNSource = AMTNameSource.NameDNS;
            this.IPSource = IPNameSource.DHCP;
            this.NewAMTFQDN = string.Empty;
            this.IP = string.Empty;
            this.Subnet = string.Empty;
            this.SharedFQDN = true;
            this.DDNS = DNSUpdateOptions.DNSFullUpdate;
            this.bad = false;
        }

        public static bool operator !=(NetworkSettings x, NetworkSettings y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Both arguments are cast to object for the null checks so they don't call this operator
        /// again. Only IPSource, FQDNSource, DDNS and SharedFQDN are compared. Two instances with
        /// different IP, Subnet or FQDN strings are therefore equal.
        /// </summary>
        public static bool operator ==(NetworkSettings x, NetworkSettings y)
        {
            if (((object)x == null) && ((object)y == null))
                return true;

            if (((object)x == null) || ((object)y == null))
                return false;

            if (x.IPSource != y.IPSource) return false; 
            if (x.FQDNSource != y.FQDNSource) return false;            
            if (x.DDNS != y.DDNS) return false;
            if (x.SharedFQDN != y.SharedFQDN) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// DBNull and null give false. Any other object is cast to NetworkSettings and compared
        /// with the overloaded == above.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == System.DBNull.Value) return false;
            if (obj == null) return false;

            NetworkSettings retval = (NetworkSettings)obj;
            if (retval == this) return true;
            return false;
        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return (null);
        }

        /// <summary>
        /// CreatedFor is written first so that ReadXml sees the host stamp before the address
        /// elements. The FQDN is written only when its source is NameFILE and the value is
        /// non-empty. The AmtIP block is written only for IPFile with a non-empty IP, and the
        /// subnet is then written even if empty. The sources and DDNS are not written.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            if (writer == null) return;

            writer.WriteElementString("CreatedFor", Dns.GetHostName());            
            if (!string.IsNullOrEmpty(this.NewAMTFQDN) && (this.FQDNSource == AMTNameSource.NameFILE))
                writer.WriteElementString("NewAmtFQDN", this.NewAMTFQDN);
            if ((this.IPSource == IPNameSource.IPFile) && (!string.IsNullOrEmpty(this.IP)))
            {
                writer.WriteStartElement("AmtIP");
                writer.WriteElementString("AmtIPAddress", this.IP);
                writer.WriteElementString("AmtSubnet", this.Subnet);
                writer.WriteEndElement();
            }
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            this.bad = false;
            if (reader == null) return;

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "CreatedFor":
                            string host = reader.ReadString();
                            if (host.Equals(Dns.GetHostName()) == false)
                            {
                                this.bad = true;
                                this.NewAMTFQDN = string.Empty;

                                this.IP = string.Empty;
                                this.Subnet = string.Empty;
                            }
                            break;
                        case "NewAmtFQDN":
                            string newamtfqdn = reader.ReadString();
                            if (this.bad == false)
                                this.NewAMTFQDN = newamtfqdn;
                            break;
                        case "AmtIPAddress":
                            string AmtIPAddress = reader.ReadString();
                            // The IPSource switch depends on the file's value, not on bad, so a
                            // foreign file still marks the IP as file-sourced.
                            this.IP = (this.bad == false) ? AmtIPAddress : "N/A";
                            if (!string.IsNullOrEmpty(AmtIPAddress))
                                this.IPSource = IPNameSource.IPFile;
                            break;
                        case "AmtSubnet":
                            string AmtSubnet = reader.ReadString();
                            this.Subnet = (this.bad == false) ? AmtSubnet : "N/A";
                            if (!string.IsNullOrEmpty(AmtSubnet))
                                this.IPSource = IPNameSource.IPFile;
                            break;
                    }
                }
            }
            catch
            {
                //set defaults back
                this.FQDNSource = AMTNameSource.NameDNS;
                // The constructor's defaults are restored here, except bad and SharedFQDN, which
                // keep whatever value they held when the exception was thrown.
                this.IPSource = IPNameSource.DHCP;

                this.NewAMTFQDN = string.Empty;

                this.IP = string.Empty;
                this.Subnet = string.Empty;

                this.DDNS = DNSUpdateOptions.DNSFullUpdate;
            }
        }

        #endregion

        private string GetFQDNSourceString(AMTNameSource source)
        {
            // NameAMT and NameNone fall through to "".
            if (source == AMTNameSource.NameAD) return "AD";
            if (source == AMTNameSource.NameDNS) return "DNS";
            if (source == AMTNameSource.NameSpecificDNS) return "SpecificDNS";
            if (source == AMTNameSource.NameDNSLookUp) return "DNSLookup";
            if (source == AMTNameSource.NameFILE) return "File";
            if (source == AMTNameSource.NameHOST) return "Host";

            return "";
        }

        private AMTNameSource GetFQDNSourceFromString(string source)
        {
            // The input is upper-cased with the invariant culture before each comparison, so
            // matching does not depend on the current locale.
            if (source.ToUpper(CultureInfo.InvariantCulture) == "AD") return AMTNameSource.NameAD;
            if (source.ToUpper(CultureInfo.InvariantCulture) == "DNS") return AMTNameSource.NameDNS;
            if (source.ToUpper(CultureInfo.InvariantCulture) == "SPECIFICDNS") return AMTNameSource.NameSpecificDNS;
            if (source.ToUpper(CultureInfo.InvariantCulture) == "DNSLOOKUP") return AMTNameSource.NameDNSLookUp;
            if (source.ToUpper(CultureInfo.InvariantCulture) == "FILE") return AMTNameSource.NameFILE;
            if (source.ToUpper(CultureInfo.InvariantCulture) == "HOST") return AMTNameSource.NameHOST;

            return AMTNameSource.NameNone;
        }

        private string GetIPSourceString(IPNameSource source)
        {
            if (source == IPNameSource.DHCP) return "DHCP";
            if (source == IPNameSource.HostStaticIP) return "HostStaticIP";
            if (source == IPNameSource.IPFile) return "File";

            return "";
        }

        private IPNameSource GetIPSourceFromString(string source)
        {
            if (source.ToUpper(CultureInfo.InvariantCulture) == "DHCP") return IPNameSource.DHCP;
            if (source.ToUpper(CultureInfo.InvariantCulture) == "HOSTSTATICIP") return IPNameSource.HostStaticIP;
            if (source.ToUpper(CultureInfo.InvariantCulture) == "FILE") return IPNameSource.IPFile;

            return IPNameSource.None;
        }

        private string GetDnsUpdateString(DNSUpdateOptions source)
        {
            // This overload and the one below share a name. The argument type picks the direction:
            // an enum gives text, and a string gives an enum.
            if (source == DNSUpdateOptions.DNSFullUpdate) return "DYNAMICUPDATE";
            if (source == DNSUpdateOptions.DNSNoUpdate) return "NOUPDATE";
            if (source == DNSUpdateOptions.DNSOnlyDHCPUpdate) return "VIADHCPONLY";

            return "";
        }

        private DNSUpdateOptions GetDnsUpdateString(string source)
        {
            // Unknown text gives DNSNotValide, which maps back to "" through the overload above.
            if (source.ToUpper(CultureInfo.InvariantCulture) == "DYNAMICUPDATE") return DNSUpdateOptions.DNSFullUpdate;
            if (source.ToUpper(CultureInfo.InvariantCulture) == "NOUPDATE") return DNSUpdateOptions.DNSNoUpdate;
            if (source.ToUpper(CultureInfo.InvariantCulture) == "VIADHCPONLY") return DNSUpdateOptions.DNSOnlyDHCPUpdate;

            return DNSUpdateOptions.DNSNotValide;
        }
    }
}
