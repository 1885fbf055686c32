/*
 * Holds facts about the local system: AMT presence and version, identifiers, enablement flags and
 * provisioning state, along with enums for result codes and modes. Three version checks compare
 * against fixed thresholds, and CanConfigureLocally combines HBPSupport, isCCMEnabled and State
 * into one answer.
 */
using SylaVex.Common.XMLConstants;


using System;
using System.Net.NetworkInformation;


namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// Hold system data
    /// </summary>
    public class SystemData
    {
        public enum ACUDLLResult
        {
            DLL_NO_ERROR = 0x00,
            DLL_COMPLETED_WITH_WARNINGS = 0x20,
            DLL_INTERFACE_ERROR = 99
        }

        public enum AMTConfigMode
        {
            NOT_PROVISIONED = 0,
            CLIENT = 1,
            ADMIN = 2,
        }

        public enum ConfigurationState
        {
            PRE_CONFIGURE,
            IN_CONFIGURE,
            POST_CONFIGURE
        }

        public enum ProvisioningTLSMode
        {
            NA,
            PSK,
            PKI
        }

        public enum Supported
        {
            NotSupported,
            Supported,
            UnKnown
        }

        public SystemData()
        {
            // Sets every reference property that has no other default, so UUID, FQDN and
            // VersionOfAMT are non-null until assigned.
            VersionOfAMT = new Version("");
            FQDN = "";
            UUID = "";
        }

        public bool IsAMT { get; set; }
        public bool isMobile { get; set; }
        public bool IsAMTEnabled { get; set; }
        public String UUID { get; set; }
        public String FQDN { get; set; }
        public Version VersionOfAMT { get; set; }
        public bool isCCMEnabled { get; set; }
        public bool isEHBCEnabled { get; set; }
        public bool isLANLess { get; set; }
        public SystemData.Supported HBPSupport { get; set; }

        /// <summary>
        /// True when the version satisfies IsGreater or CompareVersions against 6.0.0. Like the two
        /// checks below, it reads Database.Me.AMTData.VersionOfAMT rather than this instance's
        /// VersionOfAMT, so every SystemData object gives the same answer.
        /// </summary>
        public bool isKVMSupported
        {
            get
            {
                Version tempV7 = new Version("6.0.0");
                return Version.IsGreater(Database.Me.AMTData.VersionOfAMT, tempV7, 1) || Version.CompareVersions(Database.Me.AMTData.VersionOfAMT, tempV7, 1);
            }
        }

        public bool isManualConfigSupported
        {
            get
            {
                Version tempV7 = new Version("4.0.0");
                return Version.IsGreater(Database.Me.AMTData.VersionOfAMT, tempV7, 1) || Version.CompareVersions(Database.Me.AMTData.VersionOfAMT, tempV7, 1);
            }
        }

        public bool is70AndUp
        {
            get
            {
                Version tempV7 = new Version("7.0.0");
                return Version.IsGreater(Database.Me.AMTData.VersionOfAMT, tempV7, 1) || Version.CompareVersions(Database.Me.AMTData.VersionOfAMT, tempV7, 1);
            }
        }

        public ConfigurationState State { get; set; }
        public AMTConfigMode ConfigMode { get; set; }
        public ProvisioningTLSMode ProvTLSMode { get; set; }

        /// <summary>
        /// Example: HBPSupport Supported, isCCMEnabled false and State IN_CONFIGURE give false,
        /// while the same with State POST_CONFIGURE gives true; any HBPSupport other than Supported
        /// gives false.
        /// </summary>
        public bool CanConfigureLocally
        {
            get
            {
                return HBPSupport == Supported.Supported &&
                    (isCCMEnabled || (State == ConfigurationState.POST_CONFIGURE));
            }
        }
    }
}
