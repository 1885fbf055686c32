/*
 * Holds the XML element and attribute names used for network settings, so the code that reads them
 * and the code that writes them share one spelling.
 */
namespace SylaVex.Common.XMLConstants
{
    public class NetworkXMLConst
    {
        public const string NetworkSettings = "NetworkSettings";
        public const string CreatedFor = "CreatedFor";
        public const string AmtIP = "AmtIP";
        public const string NewAmtFQDN = "NewAmtFQDN";
        public const string CurrentAmtFQDN = "CurrentAmtFQDN";
        public const string AmtIPAddress = "AmtIPAddress";
        public const string AmtSubnet = "AmtSubnet";
        /// <summary>
        /// XML names are case-sensitive, so "NewAMTFQDN" here and "NewAmtFQDN" above are two
        /// different names.
        /// </summary>
        public const string NewAMTFQDN = "NewAMTFQDN";
        public const string CurrentAMTAddress = "CurrentAmtAddress";
        public const string AmtDNS = "AmtDNS";
        public const string AmtSecondaryDNS = "AmtSecondaryDNS";
        public const string SourceForAMTName = "SourceForAMTName";
        public const string SharedFQDN = "SharedFQDN";
        public const string DynamicDNSUpdate = "DNSUpdate";
        /// <summary>
        /// Its value is the identifier name of DynamicDNSUpdate, whose own value is "DNSUpdate", so
        /// the two constants match different names.
        /// </summary>
        public const string DynamicDNSUpdateOld = "DynamicDNSUpdate";
        public const string SourceForAMTIP = "SourceForAMTIP";
        public const string DedicatedNetworkSettingsFile = "DedicatedNetworkSettingsFile";
    }
}
