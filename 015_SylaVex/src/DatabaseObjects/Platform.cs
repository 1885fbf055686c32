using System;
using System.Security.Cryptography;
using SylaVex.Utils;
using System.Security;

namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// Represents an AMT Platform in the Sql DataBase
    /// </summary>
    public class Platform : IComparable
    {
        /// <summary>
        /// Platform Configuration States
        /// </summary>
        public enum PlatformConfigurationStatus : int
        {
            UNKNOWN             = 0,
            MISSING_DATA        = 1,
            PENDING_CONFIG      = 2,
            CONFIGURED          = 3,
            FAILED_CONFIG       = 4,
            UNCONFIGURED        = 5,
            PENDING_UNCONFIG    = 6,
            FAILED_UNCONFIG     = 7,
            PENDING_RECONFIG    = 8,
            FAILED_RECONFIG     = 9,
            PENDING_HELLO       = 10,
            FQDN_IN_USE         = 11,
            MAINTENANCE_SUCCEEDED = 12,
            MAINTENANCE_FAILED  = 13,
            CONN_CHECK_FAILED   = 14,
            CONFIG_SCRIPT_FAILED = 15
        }

        /// <summary>
        /// Platform Connection States
        /// </summary>
        public enum PlatformConnectionStatus : int
        {
            UNKNOWN         = 0,
            CONNECTED       = 1,
            DISCONNECTED    = 2,
            PROBLEM         = 3
        }

        /// <summary>
        /// Platform Managed State
        /// </summary>
        public enum PlatformManagedState : int
        {
            UNMANAGED   = 0,
            MANAGED     = 1
        }

        /// <summary>
        /// Platform Network Settings State
        /// </summary>
        public enum PlatformNetworkSettingsState : int
        {
            SYNCHRONIZED    = 0,
            MISMATCH        = 1,
            UNKNOWN         = 2
        }

        /// <summary>
        /// Platform Connection Types
        /// </summary>
        public enum PlatformConnectionType : int
        {
            UNKNOWN_CONNECTION  = 0,
            PSK_CONNECTION      = 1,
            PKI_CONNECTION      = 2,
            UNKNOWN_POST_CONNECTION = 3,
            HTTP_CONNECTION     = 4,
            SSL_CONNECTION      = 5
        }

        /// <summary>
        /// Platform Error States
        /// </summary>
        public enum PlatformErrorStatus : int
        {
            NONE            = 0,
            FAILED_CONFIG   = 1,
            FAILED_RECONFIG = 2
        }

        /// <summary>
        /// Possible values for Platform.SKU
        /// </summary>
        public enum PlatformSKU : int
        {
            STANDARD    = 0,
            UPGRADE     = 1,
            VPRO        = 2,
        }

        /// <summary>
        /// Columns that can be used for comparison
        /// </summary>
        private enum comparable : int
        {
            UUID,
            AMT_FQDN,
            AMT_IPv4,
            LAST_ACTION,
            STATUS,
            VERSION,
            PROFILE,
            ADOU,
            SKU,
            CONNECTION_STATUS,
            CONNECTION_TIME,
            CONFIG_TIME,
            MANAGED_STATE,
            NETWORK_SETTINGS_STATE
        }
        /// <summary>
        /// Sort column shared by every Platform instance, because CompareTo takes no column
        /// argument. Changing it changes the order of every list sorted afterwards, not just one
        /// view.
        /// </summary>
        private static comparable toCompare = comparable.UUID;
        /// <summary>
        /// Multiplier applied to every CompareTo result, so it is always 1 or -1. With 1 the
        /// natural comparison order stands, and with -1 it is reversed.
        /// </summary>
        private static int descending = 1;

        /// <summary>
        /// Converts the AMT IPv4 address to a integer
        /// </summary>
        /// <returns>Integer representation of the AMT IP address</returns>
        private ulong AMTIPV4ToInteger()
        {
            // Parse the AMT IP address from string to byte array
            System.Net.IPAddress AMTaddr = string.IsNullOrEmpty(AMTIPv4) ? System.Net.IPAddress.Any : System.Net.IPAddress.Parse(AMTIPv4);
            byte[] AMTIPbytes = AMTaddr.GetAddressBytes();

            // Convert byte array to integer
            return (((ulong)AMTIPbytes[0] << 24) | ((ulong)AMTIPbytes[1] << 16) | ((ulong)AMTIPbytes[2] << 8) | AMTIPbytes[3]);
        }

        /// <summary>
        /// Compares two platforms based in a determine column value, for sorting purposes
        /// </summary>
        /// <param name="obj">Platform to compare with</param>
        /// <returns>-1 : This platform < obj. 0 : This platform == obj. 1 : This platform > obj</returns>
        public int CompareTo(object obj)
        {
            // A null or a non-Platform argument compares as greater, which puts this instance
            // after it.
            Platform y = obj as Platform;
            if (y == null)
                return 1;
            // Any exception from a column comparison is treated as equal. That covers a null
            // string field on this side or an address that IPAddress.Parse rejects, so such rows
            // keep no defined order.
            try
            {
                switch (toCompare)
                {
                    case comparable.UUID:
                        // String columns use string.CompareTo, which is culture-sensitive. A null
                        // field on this side throws and reaches the catch below.
                        return descending * this.UUID.CompareTo(y.UUID);
                    case comparable.ADOU:
                        return descending * this.OrganizationalUnit.CompareTo(y.OrganizationalUnit);
                    case comparable.AMT_FQDN:
                        return descending * this.AMTFQDN.CompareTo(y.AMTFQDN);
                    case comparable.AMT_IPv4:
                        return descending * this.AMTIPV4ToInteger().CompareTo(y.AMTIPV4ToInteger());
                    case comparable.CONFIG_TIME:
                        return descending * this.LastConfigureTime.CompareTo(y.LastConfigureTime);
                    case comparable.CONNECTION_STATUS:
                        return descending * this.ConnectionStatus.CompareTo(y.ConnectionStatus);
                    case comparable.CONNECTION_TIME:
                        return descending * this.LastConnection.CompareTo(y.LastConnection);
                    case comparable.PROFILE:
                        return descending * this.ProfileName.CompareTo(y.ProfileName);
                    case comparable.SKU:
                        return descending * this.SKU.CompareTo(y.SKU);
                    case comparable.STATUS:
                        // PlatformStatus is localised display text, so this column orders by the
                        // translated wording, not by configuration state.
                        return descending * this.PlatformStatus.CompareTo(y.PlatformStatus);
                    case comparable.LAST_ACTION:
                        // This column is compared by subtracting the enum values rather than
                        // calling CompareTo. The values run from 0 to 15, so the difference stays
                        // within -15..15 and cannot overflow. For example, CONFIGURED (3) minus
                        // FAILED_CONFIG (4) gives -1.
                        return descending * ((int)this.ConfigStatus - (int)y.ConfigStatus);
                    case comparable.VERSION:
                        return descending * this.Version.CompareTo(y.Version);
                    case comparable.MANAGED_STATE:
                        return descending * this.ManagedState.CompareTo(y.ManagedState);
                    case comparable.NETWORK_SETTINGS_STATE:
                        // The network settings column sorts on the HostMismatch string, not on the
                        // PlatformNetworkSettingsState enum.
                        return descending * this.HostMismatch.CompareTo(y.HostMismatch);
                    default:
                        break;
                }
            }
            catch
            {
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Used to set up a default checked value for Ascending - Descending function
        /// </summary>
        /// <param name="desc">True : Descending. False : Ascending</param>
        public static void setDescending(bool desc)
        {
            // True sets the multiplier to -1, which reverses the comparison result. False keeps it
            // at 1, leaving it unchanged.
            if (desc)
                descending = -1;
            else
                descending = 1;
        }

        /// <summary>
        /// Sets the column that is going to be used for comparison
        /// </summary>
        /// <param name="colName">Name of the column that is going to be used</param>
        public static void setColumn(string colName)
        {
            // The names must match the list column header text exactly, including case. Any other
            // name, including null, falls back to sorting by UUID.
            switch (colName)
            {
                case "UUID":
                    toCompare = comparable.UUID;
                    break;
                case "Intel AMT FQDN":
                    toCompare = comparable.AMT_FQDN;
                    break;
                case "Status":
                    toCompare = comparable.STATUS;
                    break;
                case "Last Action":
                    toCompare = comparable.LAST_ACTION;
                    break;
                case "Version":
                    toCompare = comparable.VERSION;
                    break;
                case "Profile":
                    toCompare = comparable.PROFILE;
                    break;
                case "Active Directory OU":
                    toCompare = comparable.ADOU;
                    break;
                case "Sku":
                    toCompare = comparable.SKU;
                    break;
                case "Connection status":
                    toCompare = comparable.CONNECTION_STATUS;
                    break;
                case "Intel AMT IPv4":
                    toCompare = comparable.AMT_IPv4;
                    break;
                case "Last Connection Time":
                    toCompare = comparable.CONNECTION_TIME;
                    break;
                case "Last Configuration Time":
                    toCompare = comparable.CONFIG_TIME;
                    break;
                case "Managed State":
                    toCompare = comparable.MANAGED_STATE;
                    break;
                case "Host FQDN Mismatch":
                    toCompare = comparable.NETWORK_SETTINGS_STATE;
                    break;
                default:
                    toCompare = comparable.UUID;
                    break;
            }
        }

        /// <summary>
        /// Converts a Platform SKU value to the appropriate string to be shown to user
        /// </summary>
        /// <param name="sku">Platform SKU</param>
        /// <returns>String with the Platform SKU</returns>
        public static string GetSKU(PlatformSKU sku)
        {
            // A value outside the defined SKUs, for example one cast from an integer, yields an
            // empty string.
            switch (sku)
            {
                case PlatformSKU.STANDARD:
                    return ScsStrings.Properties.Localised.SKU_BASIC;
                case PlatformSKU.UPGRADE:
                    return ScsStrings.Properties.Localised.SKU_UPGRADE;
                case PlatformSKU.VPRO:
                    return ScsStrings.Properties.Localised.SKU_VPRO;
                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Converts a Platform Configuration Status value to the appropriate string to be shown to user
        /// </summary>
        /// <param name="status">Platform Configuration Status</param>
        /// <param name="active">Platform Active status</param>
        /// <returns>String with the Platform Configuration Status</returns>
        private static string GetConfigStatus(PlatformConfigurationStatus status, bool active)
        {
            // MISSING_DATA and the three PENDING states have two texts each, picked by whether an
            // operation is currently active. Every other state ignores the flag.
            switch (status)
            {
                case PlatformConfigurationStatus.UNCONFIGURED:
                    return ScsStrings.Properties.Localised.UNCONFIGURATION_SUCCEEDED;
                case PlatformConfigurationStatus.CONFIGURED:
                    return ScsStrings.Properties.Localised.CONFIGURATION_SUCCEEDED;
                case PlatformConfigurationStatus.MISSING_DATA:
                    if (!active)
                        return ScsStrings.Properties.Localised.PLATFORM_STATUS_MISSING_DATA;
                    else
                        return ScsStrings.Properties.Localised.PLATFORM_STATUS_MISSING_DATA_ACTIVE;
                case PlatformConfigurationStatus.FAILED_CONFIG:
                    return ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURATION_FAILED;
                case PlatformConfigurationStatus.FAILED_RECONFIG:
                    return ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURATION_UPDATE_FAILED;
                case PlatformConfigurationStatus.FAILED_UNCONFIG:
                    return ScsStrings.Properties.Localised.PLATFORM_STATUS_UNCONFIGURATION_FAILED;
                case PlatformConfigurationStatus.PENDING_CONFIG:
                    if (!active)
                        return ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURATION_PENDING;
                    else
                        return ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURATION_ACTIVE;
                case PlatformConfigurationStatus.PENDING_RECONFIG:
                    if (!active)
                        return ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURATION_UPDATE_PENDING;
                    else
                        return ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURATION_UPDATE_ACTIVE;
                case PlatformConfigurationStatus.PENDING_UNCONFIG:
                    if (!active)
                        return ScsStrings.Properties.Localised.PLATFORM_STATUS_UNCONFIGURATION_PENDING;
                    else
                        return ScsStrings.Properties.Localised.PLATFORM_STATUS_UNCONFIGURATION_ACTIVE;
                case PlatformConfigurationStatus.PENDING_HELLO:
                    return ScsStrings.Properties.Localised.PLATFORM_STATUS_HELLO_PENDING;
                case PlatformConfigurationStatus.UNKNOWN:
                    return ScsStrings.Properties.Localised.UNKNOWN;
                case PlatformConfigurationStatus.FQDN_IN_USE:
                    return ScsStrings.Properties.Localised.PLATFORM_STATUS_FQDN_IN_USE;
                case PlatformConfigurationStatus.MAINTENANCE_SUCCEEDED:
                    return ScsStrings.Properties.Localised.MAINTENANCE_SUCCEEDED;
                case PlatformConfigurationStatus.MAINTENANCE_FAILED:
                    return ScsStrings.Properties.Localised.MAINTENANCE_FAILED;
                case PlatformConfigurationStatus.CONN_CHECK_FAILED:
                    return ScsStrings.Properties.Localised.CONN_CHECK_FAILED;
                case PlatformConfigurationStatus.CONFIG_SCRIPT_FAILED:
                    return ScsStrings.Properties.Localised.CONFIG_SCRIPT_FAILED;
                default:
                    break;
            }
            // Values outside the defined enum produce an empty string rather than the UNKNOWN
            // text.
            return "";
        }

        /// <summary>
        /// Converts a Platform Configuration Status value to the appropriate string to be shown to user
        /// </summary>
        /// <param name="status">Platform Configuration Status</param>
        /// <returns>String with the Platform Configuration Status</returns>
        public static string GetConfigStatus(PlatformConfigurationStatus status)
        {
            // The public overload always uses the inactive wording, so callers without an active
            // flag get the pending texts.
            return GetConfigStatus(status, false);
        }

        /// <summary>
        /// Converts a Platform Configuration Status string to the appropriate uint value
        /// </summary>
        /// <param name="status">Platform Configuration Status</param>
        /// <returns>uint with the Platform Configuration Status</returns>
        public static uint GetConfigStatus(string status)
        {
            // This is the reverse of the display conversion, matching on exact localised text.
            // Only the inactive wordings are recognised, so an "active" text, a column text with
            // spacing appended, or null all map to UNKNOWN.
            if (status == ScsStrings.Properties.Localised.UNCONFIGURATION_SUCCEEDED)
                return (uint)PlatformConfigurationStatus.UNCONFIGURED;
            else if (status == ScsStrings.Properties.Localised.CONFIGURATION_SUCCEEDED)
                return (uint)PlatformConfigurationStatus.CONFIGURED;
            else if (status == ScsStrings.Properties.Localised.PLATFORM_STATUS_MISSING_DATA)
                return (uint)PlatformConfigurationStatus.MISSING_DATA;
            else if (status == ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURATION_FAILED)
                return (uint)PlatformConfigurationStatus.FAILED_CONFIG;
            else if (status == ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURATION_UPDATE_FAILED)
                return (uint)PlatformConfigurationStatus.FAILED_RECONFIG;
            else if (status == ScsStrings.Properties.Localised.PLATFORM_STATUS_UNCONFIGURATION_FAILED)
                return (uint)PlatformConfigurationStatus.FAILED_UNCONFIG;
            else if (status == ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURATION_PENDING)
                return (uint)PlatformConfigurationStatus.PENDING_CONFIG;
            else if (status == ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURATION_UPDATE_PENDING)
                return (uint)PlatformConfigurationStatus.PENDING_RECONFIG;
            else if (status == ScsStrings.Properties.Localised.PLATFORM_STATUS_UNCONFIGURATION_PENDING)
                return (uint)PlatformConfigurationStatus.PENDING_UNCONFIG;
            else if (status == ScsStrings.Properties.Localised.PLATFORM_STATUS_HELLO_PENDING)
                return (uint)PlatformConfigurationStatus.PENDING_HELLO;
            else if (status == ScsStrings.Properties.Localised.PLATFORM_STATUS_FQDN_IN_USE)
                return (uint)PlatformConfigurationStatus.FQDN_IN_USE;
            else if (status == ScsStrings.Properties.Localised.MAINTENANCE_SUCCEEDED)
                return (uint)PlatformConfigurationStatus.MAINTENANCE_SUCCEEDED;
            else if (status == ScsStrings.Properties.Localised.MAINTENANCE_FAILED)
                return (uint)PlatformConfigurationStatus.MAINTENANCE_FAILED;
            else if (status == ScsStrings.Properties.Localised.CONN_CHECK_FAILED)
                return (uint)PlatformConfigurationStatus.CONN_CHECK_FAILED;
            else if (status == ScsStrings.Properties.Localised.CONFIG_SCRIPT_FAILED)
                return (uint)PlatformConfigurationStatus.CONFIG_SCRIPT_FAILED;
            else
                return (uint)PlatformConfigurationStatus.UNKNOWN;
        }

        /// <summary>
        /// Converts a Platform Connection Status value to the appropriate string to be shown to user
        /// </summary>
        /// <param name="status">Platform Connection Status</param>
        /// <returns>String with the Platform Connection Status</returns>
        public static string GetConnectionStatus(PlatformConnectionStatus status)
        {
            // PROBLEM is shown with the pending connection text. Undefined values give an empty
            // string.
            switch (status)
            {
                case PlatformConnectionStatus.UNKNOWN:
                    return ScsStrings.Properties.Localised.CONNECTION_STATUS_UNKNOWN;
                case PlatformConnectionStatus.CONNECTED:
                    return ScsStrings.Properties.Localised.PLATFORM_CONNECTION_CONNECTED;
                case PlatformConnectionStatus.DISCONNECTED:
                    return ScsStrings.Properties.Localised.PLATFORM_CONNECTION_DISCONNECTED;
                case PlatformConnectionStatus.PROBLEM:
                    return ScsStrings.Properties.Localised.PLATFORM_CONNECTION_PENDING;
                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Converts a Platform Managed State value to the appropriate string to be shown to user
        /// </summary>
        /// <param name="state">Platform Managed State</param>
        /// <returns>String with the Platform Managed State</returns>
        public static string GetManagedState(PlatformManagedState state)
        {
            // Undefined values give an empty string.
            switch (state)
            {
                case PlatformManagedState.UNMANAGED:
                    return ScsStrings.Properties.Localised.PLATFORM_STATE_UNMANAGED;
                case PlatformManagedState.MANAGED:
                    return ScsStrings.Properties.Localised.PLATFORM_STATE_MANAGED;
                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Converts a Platform Network Settings State value to the appropriate string to be shown to user
        /// </summary>
        /// <param name="state">Platform Network Settings State</param>
        /// <returns>String with the Platform Network Settings State</returns>
        public static string GetNetworkSettingsState(PlatformNetworkSettingsState state)
        {
            // UNKNOWN shares the generic UNKNOWN text with the configuration status.
            switch (state)
            {
                case PlatformNetworkSettingsState.SYNCHRONIZED:
                    return ScsStrings.Properties.Localised.NETWORK_SETTING_OK;
                case PlatformNetworkSettingsState.MISMATCH:
                    return ScsStrings.Properties.Localised.NETWORK_SETTING_MISMATCH;
                case PlatformNetworkSettingsState.UNKNOWN:
                    return ScsStrings.Properties.Localised.UNKNOWN;
                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Converts a Platform Managed State string to the appropriate uint
        /// </summary>
        /// <param name="status">Platform Managed State</param>
        /// <returns>uint with the Platform Managed State</returns>
        public static uint GetManagedState(string status)
        {
            // Exact match on the localised text. Anything unrecognised, including null, counts as
            // unmanaged.
            if (status == ScsStrings.Properties.Localised.PLATFORM_STATE_MANAGED)
                return (uint)PlatformManagedState.MANAGED;
            else if (status == ScsStrings.Properties.Localised.PLATFORM_STATE_UNMANAGED)
                return (uint)PlatformManagedState.UNMANAGED;
            else
                // Default to unmanaged
                return (uint)PlatformManagedState.UNMANAGED;
        }

        /// <summary>
        /// Converts a Platform Network Settings State string to the appropriate uint
        /// </summary>
        /// <param name="state">Platform Network Settings State</param>
        /// <returns>uint with the Platform Network Settings State</returns>
        public static uint GetNetworkSettingsState(string state)
        {
            // Exact match on the localised text. Any other text, including the UNKNOWN text and
            // null, maps to UNKNOWN.
            if (state == ScsStrings.Properties.Localised.NETWORK_SETTING_OK)
                return (uint)PlatformNetworkSettingsState.SYNCHRONIZED;
            else if (state == ScsStrings.Properties.Localised.NETWORK_SETTING_MISMATCH)
                return (uint)PlatformNetworkSettingsState.MISMATCH;
            else
                return (uint)PlatformNetworkSettingsState.UNKNOWN;
        }

        /// <summary>
        /// SKU field of the platform
        /// </summary>
        public string SKU { get; set; }

        /// <summary>
        /// AMT FQDN field of the platform
        /// </summary>
        public string AMTFQDN { get; set; }

        /// <summary>
        /// AMT IPv4 field of the platform
        /// </summary>
        public string AMTIPv4 { get; set; }

        /// <summary>
        /// New AMT FQDN field of the platform
        /// </summary>
        public string NewAMTFQDN { get; set; }

        /// <summary>
        /// New AMT IPv4 field of the platform
        /// </summary>
        public string NewAMTIPv4 { get; set; }

        /// <summary>
        /// UUID field of the platform
        /// </summary>
        public string UUID { get; set; }

        /// <summary>
        /// Active directory object type of the platform
        /// </summary>
        public uint ADOType = UInt32.MaxValue;

        /// <summary>
        /// Organizational Unit where AMT is Located
        /// </summary>
        public string OrganizationalUnit { get; set; }

        /// <summary>
        /// New Organizational Unit where AMT is Located
        /// </summary>
        public string NewOrganizationalUnit { get; set; }

        /// <summary>
        /// WMI field of the platform
        /// </summary>
        public string WMIID { get; set; }

        /// <summary>
        /// PSK ID field of the platform
        /// </summary>
        public string PskID { get; set; }

        /// <summary>
        /// Profile Name field of the platform
        /// </summary>        
        public string ProfileName { get; set; }

        /// <summary>
        /// Profile Display Name field of the platform
        /// </summary>
        public string ProfileDisplayName { get { return ""; } }

        /// <summary>
        /// Profile Instance ID field of the platform
        /// </summary>        
        public uint ProfileInstanceID = UInt32.MaxValue;

        /// <summary>
        /// Profile ID field of the platform
        /// </summary>        
        public uint ProfileProfileID = UInt32.MaxValue;

        /// <summary>
        /// Profile Version field of the platform
        /// </summary> 
        public uint ProfileVersion = UInt32.MaxValue;

        /// <summary>
        /// Details about the last RCS discovery, so as to avoid querying
        /// RCS for this information.
        /// </summary>
        public string RCSDiscoveryData { get; set; }

        /// <summary>
        /// Time of the last RCS discovery; this will be used for informational
        /// purposes.
        /// </summary>
        public string RCSDiscoveryTime { get; set; }

        /// <summary>
        /// Details about the machine's auxiliary properties.
        /// </summary>
        public string AuxData { get; set; }

        /// <summary>
        /// Time stamp of the last platform auxiliary data record.
        /// </summary>
        public string AuxTime { get; set; }

        /// <summary>
        /// Managed State of the platform (either "Managed" or "Unmanged").
        /// </summary>        
        public string ManagedState { get; set; }

        /// <summary>
        /// Host Mismatch state of the platform
        /// </summary>        
        public string HostMismatch { get; set; }

        /// <summary>
        /// certsExpiryDate field of the platform
        /// </summary>
        public string certsExpiryDate { get; set; }

        /// <summary>
        /// Admin password field of the platform
        /// </summary>
        public SecureString AdminPassword { get; set; }
        
        /// <summary>
        /// New admin password field of the platform
        /// </summary>
        public SecureString newAdminPassword { get; set; }

        /// <summary>
        /// MEBx password field of the platform
        /// </summary>
        public SecureString MEBxPassword { get; set; }
        
        /// <summary>
        /// RFB password field of the platform
        /// </summary>
        public SecureString RFBPassword { get; set; }

        /// <summary>
        /// Active directory object password field of the platform
        /// </summary>
        public SecureString ADObjPassword { get; set; }

        /// <summary>
        /// Otp field of the platform
        /// </summary>
        public string Otp { get; set; }

        /// <summary>
        /// Config profile name field of the platform
        /// </summary>
        public string ConfigProfileName { get; set; }

        /// <summary>
        /// Config Profile Instance ID field of the platform
        /// </summary>
        public uint ConfigProfileInstanceID = UInt32.MaxValue;

        /// <summary>
        /// Config Profile ID field of the platform
        /// </summary>
        public uint ConfigProfileProfileID = UInt32.MaxValue;

        /// <summary>
        /// Config Profile Version field of the platform
        /// </summary>
        public uint ConfigProfileVersion = UInt32.MaxValue;

        /// <summary>
        /// Active Operation ID field of the platform
        /// </summary>
        public uint ActiveOperationID = UInt32.MaxValue;
        
        /// <summary>
        /// Platform Version field
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Last connection field of the platform
        /// </summary>
        public string LastConnection { get; set; }

        /// <summary>
        /// Is Crypto enabled field of the platform
        /// </summary>
        public bool CryptoEnabled { get; set; }

        /// <summary>
        /// Error Status field of the platform
        /// </summary>
        public PlatformErrorStatus ErrorStatus { get; set; }

        /// <summary>
        /// Last Configure time field of the platform
        /// </summary>
        public string LastConfigureTime { get; set; }

        /// <summary>
        /// Platform Configuration Status field of the platform
        /// </summary>
        public PlatformConfigurationStatus ConfigStatus { get; set; }

        /// <summary>
        /// Platform Connection Type field of the platform
        /// </summary>
        public PlatformConnectionType ConnectionType { get; set; }

        /// <summary>
        /// Platform Connection Status field of the platform
        /// </summary>
        public string ConnectionStatus { get; set; }

        /// <summary>
        /// Platform Connection Status string field for the column in list view control of the platform
        /// due to possible color changes.
        /// </summary>
        public string ConnectionStatusForColumn { get { return ConnectionStatus + ScsStrings.Properties.Localised.IMG_COLUMN_SPACING; } }

        /// <summary>
        /// Platform Configuration Status field string
        /// </summary>
        public string ConfigStatusString { get { return GetConfigStatus(ConfigStatus, CurrentlyActive); } }

        /// <summary>
        /// Platform Configuration Status field string for the column in list view control of the platform
        /// due to possible color changes.
        /// </summary>
        public string ConfigStatusStringForColumn { get { return GetConfigStatus(ConfigStatus, CurrentlyActive) + ScsStrings.Properties.Localised.IMG_COLUMN_SPACING; } }

        /// <summary>
        /// Platform Status string field
        /// </summary>
        public string PlatformStatus
        {
            get
            {
                // This is a three-way result. A null IsConfigured, which only happens when
                // ConfigStatus is UNKNOWN, gets its own text, separate from configured and
                // unconfigured.
                if (IsConfigured == null)
                    return ScsStrings.Properties.Localised.PLATFORM_STATUS_UNKNOWN;
                else
                    return IsConfigured == true ? ScsStrings.Properties.Localised.PLATFORM_STATUS_CONFIGURED : ScsStrings.Properties.Localised.PLATFORM_STATUS_UNCONFIGURED;
            }
        }

        /// <summary>
        /// Is Platform currently active field of the platform
        /// </summary>
        public bool CurrentlyActive { get; set; }

        /// <summary>
        /// Converts a Platform Configuration Status uint value to the appropriate string to be shown to user
        /// </summary>
        /// <param name="status">Platform Configuration Status</param>
        /// <returns>String with the Platform Configuration Status</returns>
        public static string GetConfigStatus(uint status)
        {
            // Numeric form of the enum overload, always using the inactive wording. Numbers
            // outside 0..15 give an empty string.
            switch (status)
            {
                case (uint)PlatformConfigurationStatus.UNKNOWN:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.UNKNOWN);
                case (uint)PlatformConfigurationStatus.MISSING_DATA:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.MISSING_DATA);
                case (uint)PlatformConfigurationStatus.PENDING_CONFIG:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.PENDING_CONFIG);
                case (uint)PlatformConfigurationStatus.CONFIGURED:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.CONFIGURED);
                case (uint)PlatformConfigurationStatus.FAILED_CONFIG:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.FAILED_CONFIG);
                case (uint)PlatformConfigurationStatus.UNCONFIGURED:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.UNCONFIGURED);
                case (uint)PlatformConfigurationStatus.PENDING_UNCONFIG:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.PENDING_UNCONFIG);
                case (uint)PlatformConfigurationStatus.FAILED_UNCONFIG:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.FAILED_UNCONFIG);
                case (uint)PlatformConfigurationStatus.PENDING_RECONFIG:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.PENDING_RECONFIG);
                case (uint)PlatformConfigurationStatus.FAILED_RECONFIG:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.FAILED_RECONFIG);
                case (uint)PlatformConfigurationStatus.PENDING_HELLO:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.PENDING_HELLO);
                case (uint)PlatformConfigurationStatus.FQDN_IN_USE:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.FQDN_IN_USE);
                case (uint)PlatformConfigurationStatus.MAINTENANCE_SUCCEEDED:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.MAINTENANCE_SUCCEEDED);
                case (uint)PlatformConfigurationStatus.MAINTENANCE_FAILED:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.MAINTENANCE_FAILED);
                case (uint)PlatformConfigurationStatus.CONN_CHECK_FAILED:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.CONN_CHECK_FAILED);
                case (uint)PlatformConfigurationStatus.CONFIG_SCRIPT_FAILED:
                    return Platform.GetConfigStatus(PlatformConfigurationStatus.CONFIG_SCRIPT_FAILED);
                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Retrieves if wether the platform is configured or not
        /// </summary>
        public bool? IsConfigured
        {
            get 
            {
                // UNKNOWN yields null rather than false, so callers must test "== true" or "==
                // false" explicitly. MISSING_DATA, PENDING_CONFIG, FAILED_CONFIG, UNCONFIGURED,
                // PENDING_HELLO and FQDN_IN_USE give false.
                return this.ConfigStatus == PlatformConfigurationStatus.UNKNOWN ? (bool?)null :
                    (this.ConfigStatus == PlatformConfigurationStatus.CONFIGURED ||
                    this.ConfigStatus == PlatformConfigurationStatus.PENDING_UNCONFIG ||
                    this.ConfigStatus == PlatformConfigurationStatus.FAILED_UNCONFIG ||
                    this.ConfigStatus == PlatformConfigurationStatus.FAILED_RECONFIG ||
                    this.ConfigStatus == PlatformConfigurationStatus.PENDING_RECONFIG ||
                    this.ConfigStatus == PlatformConfigurationStatus.MAINTENANCE_SUCCEEDED ||
                    this.ConfigStatus == PlatformConfigurationStatus.MAINTENANCE_FAILED ||
                    this.ConfigStatus == PlatformConfigurationStatus.CONN_CHECK_FAILED ||
                    this.ConfigStatus == PlatformConfigurationStatus.CONFIG_SCRIPT_FAILED);
            }
        }

        /// <summary>
        /// Retrieves if wether the platform is potentially configured, because is not clear if config beyond some point really happened
        /// </summary>
        public bool IsPotentiallyConfigured
        {
            get 
            {
                // This widens IsConfigured with FAILED_CONFIG and PENDING_CONFIG. Those two states
                // also make IsUnConfigured true, so the two properties can both be true at once.
                return this.IsConfigured == true ||
                    this.ConfigStatus == PlatformConfigurationStatus.FAILED_CONFIG ||
                    this.ConfigStatus == PlatformConfigurationStatus.PENDING_CONFIG;                
            }
        }

        /// <summary>
        /// Retrieves if wether the platform is unconfigured or not
        /// </summary>
        public bool IsUnConfigured
        {
            get 
            {
                // UNKNOWN counts as unconfigured here, while IsConfigured returns null for it.
                // FQDN_IN_USE satisfies neither IsConfigured nor this property.
                return this.ConfigStatus == PlatformConfigurationStatus.FAILED_CONFIG ||
                    this.ConfigStatus == PlatformConfigurationStatus.MISSING_DATA ||
                    this.ConfigStatus == PlatformConfigurationStatus.PENDING_CONFIG ||
                    this.ConfigStatus == PlatformConfigurationStatus.UNCONFIGURED ||
                    this.ConfigStatus == PlatformConfigurationStatus.PENDING_HELLO ||
                    this.ConfigStatus == PlatformConfigurationStatus.UNKNOWN;
            }
        }

        /// <summary>
        /// toString Function, to see in the debugging window
        /// </summary>
        /// <returns>String with the relevant information</returns>
        public override string ToString()
        {
            // Each field is written as "key value" followed by a tab. FromString splits on tabs
            // and then on the first space, so every key must be one word without spaces and must
            // match a case there. A value containing a tab would break the record apart.
            string result = "amtID " + WMIID + "\t";
            result += "Name " + UUID + "\t";
            result += "AMTVersion " + Version + "\t";
            result += "AMTSku " + SKU + "\t";
            // uint fields left at UInt32.MaxValue are written as 4294967295, which reads back to
            // the same value.
            result += "ProfileID " + ProfileProfileID.ToString() + "\t";
            result += "ADOU " + OrganizationalUnit + "\t";
            result += "adObjType " + ADOType.ToString() + "\t";
            result += "AMTFqdn " + AMTFQDN + "\t";
            result += "AMTIPv4 " + AMTIPv4 + "\t";
            result += "pskID " + PskID + "\t";
            // The enum is written by name, for example "CONFIGURED", which Enum.Parse in
            // FromString reads back.
            result += "ConfigurationStatus " + ConfigStatus + "\t";
            result += "ConnectionStatus " + ConnectionStatus + "\t";
            result += "ConnectionType " + ConnectionType.ToString() + "\t";
            result += "ConfigurationTime " + LastConfigureTime + "\t";
            result += "LastConnectionTime " + LastConnection + "\t";
            result += "CryptoEnabled " + CryptoEnabled.ToString() + "\t";
            result += "NewADOU " + NewOrganizationalUnit + "\t";
            result += "LastRCSDiscovery " + RCSDiscoveryTime + "\t";
            result += "RCSDiscoveryInfo " + RCSDiscoveryData + "\t";
            result += "LastAuxMachineInfo " + AuxTime + "\t";
            result += "AuxMachineInfo " + AuxData + "\t";
            result += "certsExpiryDate " + certsExpiryDate + "\t";

            // ManagedState is written as its stored string, not as the enum number.
            result += "ManagedState " + ManagedState + "\t";

            // Secure strings are converted to plain text so FromString can rebuild them with
            // String2SecureStr.
            result += "AMTPassword " + SecureStringUtil.SecureStr2String(AdminPassword) + "\t";
            result += "NewAMTPassword " + SecureStringUtil.SecureStr2String(newAdminPassword) + "\t";

            result += "MebxPassword " + SecureStringUtil.SecureStr2String(MEBxPassword) + "\t";
            // The last field ends with a newline instead of a tab, so the record forms one line.
            result += "RfbPassword " + SecureStringUtil.SecureStr2String(RFBPassword) + "\n";

            return result;

        }

        /// <summary>
        /// Rebuilds fields from a line produced by ToString. It only assigns the keys it finds, so
        /// fields missing from the line keep their current values.
        /// </summary>
        public void FromString(string line)
        {
            
            // A line with no tab gives a single field and is ignored entirely, leaving the object
            // unchanged.
            string[] fields = line.Split('\t');

            if (fields.Length < 2)
                return;

            foreach (string item in fields)
            {
                // Splitting at the first space only lets values contain spaces. A field with no
                // space, such as an empty trailing field, is skipped.
                string[] parts = item.Split(new char[] { ' ' }, 2);
                if (parts.Length == 2)
                {
                    string var = parts[0];
                    string value = parts[1];

                    var = var.Trim();
                    value = value.Trim();

                    // Each field has its own try, so a bad number, boolean or enum name drops only
                    // that field and the rest of the line is still applied.
                    try
                    {
                        // Keys are matched case-sensitively. Unknown keys are ignored, so extra
                        // fields in the line do no harm.
                        switch (var)
                        {
                            case "amtID":
                                WMIID = value;
                                break;
                            case "Name":
                                UUID = value;
                                break;
                            case "AMTVersion":
                                Version = value;
                                break;
                            case "AMTSku":
                                SKU = value;
                                break;
                            case "ProfileID":
                                // Convert.ToUInt32 throws on text that is not a number or lies
                                // outside 0..4294967295. The catch below then leaves the previous
                                // value.
                                ProfileProfileID = Convert.ToUInt32(value);
                                break;
                            case "ADOU":
                                OrganizationalUnit = value;
                                break;
                            case "adObjType":
                                ADOType = Convert.ToUInt32(value);
                                break;
                            case "AMTFqdn":
                                AMTFQDN = value;
                                break;
                            case "AMTIPv4":
                                AMTIPv4 = value;
                                break;
                            case "pskID":
                                PskID = value;
                                break;
                            case "ConfigurationStatus":
                                // Enum.Parse accepts the member name or its number as text. A
                                // number that is not a defined member is accepted as-is, and the
                                // display conversions then show it as an empty string.
                                ConfigStatus = (Platform.PlatformConfigurationStatus)Enum.Parse(typeof(Platform.PlatformConfigurationStatus), value);
                                break;
                            case "ConnectionStatus":
                                ConnectionStatus = value;
                                break;
                            case "ConnectionType":
                                // This is read the same way as the configuration status: by name,
                                // or by number as text.
                                ConnectionType = (Platform.PlatformConnectionType)Enum.Parse(typeof(Platform.PlatformConnectionType), value);
                                break;
                            case "ConfigurationTime":
                                LastConfigureTime = value;
                                break;
                            case "LastConnectionTime":
                                LastConnection = value;
                                break;
                            case "CryptoEnabled":
                                // Convert.ToBoolean accepts "True" or "False" in any case, which
                                // matches bool.ToString output. Any other text throws and is
                                // skipped.
                                CryptoEnabled = Convert.ToBoolean(value);
                                break;
                            case "NewADOU":
                                NewOrganizationalUnit = value;
                                break;
                            case "LastRCSDiscovery":
                                RCSDiscoveryTime = value;
                                break;
                            case "RCSDiscoveryInfo":
                                RCSDiscoveryData = value;
                                break;
                            case "LastAuxMachineInfo":
                                AuxTime = value;
                                break;
                            case "AuxMachineInfo":
                                AuxData = value;
                                break;
                            case "certsExpiryDate":
                                certsExpiryDate = value;
                                break;
                            case "ManagedState":
                                ManagedState = value;
                                break;
                            case "AMTPassword":
                                // A new SecureString is built from the text and replaces the old
                                // reference.
                                AdminPassword = SecureStringUtil.String2SecureStr(value);
                                break;
                            case "NewAMTPassword":
                                newAdminPassword = SecureStringUtil.String2SecureStr(value);
                                break;
                            case "MebxPassword":
                                MEBxPassword = SecureStringUtil.String2SecureStr(value);
                                break;
                            case "RfbPassword":
                                RFBPassword = SecureStringUtil.String2SecureStr(value);
                                break;
                            default:
                                break;
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }


    }
}
