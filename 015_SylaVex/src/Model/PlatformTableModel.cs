using System;
using System.Collections;
using System.Management;
using SylaVex.Common.WMIConstants;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;

namespace SylaVex.Model
{
    /// <summary>
    /// The managed systems that the service keeps (its AMT objects). Each method returns false on
    /// failure with the reason in error.
    /// </summary>
    public class PlatformTableModel
    {
        /// <summary>
        /// Reads the system with the given UUID into platform.
        /// </summary>
        public static bool GetPlatform(string uuid, ref Platform platform)
        {
            string error = string.Empty;
            try
            {
                int count;
                ManagementObjectCollection systems = WMIManager.SystemsMe.GetEnumeration(WMISCSClassesConstants.PLATFORM_MOF_OBJ, out count,
                    string.Format(" {0} = '{1}'", WMIPlatformConstants.UUID, uuid.Replace("\\", "\\\\").Replace("'", "\\'")), null, 8, out error);
                if (systems == null)
                    return false;
                foreach (ManagementObject system in systems)
                {
                    if (platform == null)
                        platform = new Platform();
                    ReadPlatform(system, platform);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                bool rerun;
                WMIManager.SystemsMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }

        /// <summary>
        /// How many systems the filter (a WQL condition; empty for all) selects.
        /// </summary>
        public static bool GetPlatformsCount(string SQLFilter, out uint count)
        {
            return WMIManager.SystemsMe.GetCount(WMISCSClassesConstants.PLATFORM_MOF_OBJ, SQLFilter, WMIManager.WMIClasses.PLATFORM, out count);
        }

        /// <summary>
        /// The systems that the filter selects, in the given order, each with its identifiers and
        /// addresses.
        /// </summary>
        public static bool GetAllPlatformsIDs(ref ArrayList platforms, string SQLFilter, string SQLSort, out string error)
        {
            error = string.Empty;
            try
            {
                int count;
                ManagementObjectCollection systems = WMIManager.SystemsMe.GetEnumeration(WMISCSClassesConstants.PLATFORM_MOF_OBJ, out count, SQLFilter, SQLSort, 8, out error);
                platforms.Clear();
                if (systems == null)
                    return count == 0;
                foreach (ManagementObject system in systems)
                {
                    platforms.Add(new Platform
                    {
                        WMIID = (string)system[WMIPlatformConstants.INSTANCE_ID],
                        UUID = (string)system[WMIPlatformConstants.UUID],
                        AMTFQDN = (string)system[WMIPlatformConstants.AMT_FQDN],
                        AMTIPv4 = (string)system[WMIPlatformConstants.AMT_IPV4]
                    });
                }
                return true;
            }
            catch (Exception ex)
            {
                bool rerun;
                WMIManager.SystemsMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }

        private static void ReadPlatform(ManagementBaseObject system, Platform platform)
        {
            platform.WMIID = (string)system[WMIPlatformConstants.INSTANCE_ID];
            platform.UUID = (string)system[WMIPlatformConstants.UUID];
            platform.Version = (string)system[WMIPlatformConstants.AMT_VERSION];
            platform.SKU = WMIPlatformConstants.GetSKU((uint)(system[WMIPlatformConstants.SKU] ?? 0u));
            platform.ProfileName = (string)system[WMIPlatformConstants.PROFILE_ID];
            platform.OrganizationalUnit = (string)system[WMIPlatformConstants.ADOU];
            platform.AMTFQDN = (string)system[WMIPlatformConstants.AMT_FQDN];
            platform.AMTIPv4 = (string)system[WMIPlatformConstants.AMT_IPV4];
            platform.PskID = (string)system[WMIPlatformConstants.PSK_ID];
            platform.ConfigStatus = (Platform.PlatformConfigurationStatus)(uint)(system[WMIPlatformConstants.CONFIG_STATUS] ?? 0u);
            platform.ConnectionStatus = WMIPlatformConstants.GetConnectionStatus((uint)(system[WMIPlatformConstants.CONNECTION_STATUS] ?? 0u));
            platform.ErrorStatus = (Platform.PlatformErrorStatus)(uint)(system[WMIPlatformConstants.ERROR_STATUS] ?? 0u);
            platform.LastConfigureTime = (string)system[WMIPlatformConstants.LAST_CONFIG_TIME];
            platform.LastConnection = (string)system[WMIPlatformConstants.LAST_CONECTION_TIME];
            platform.CryptoEnabled = (bool)(system[WMIPlatformConstants.CRYPTO_ENABLED] ?? false);
            platform.NewOrganizationalUnit = (string)system[WMIPlatformConstants.NEW_ADOU];
            platform.NewAMTFQDN = (string)system[WMIPlatformConstants.NEW_AMT_FQDN];
            platform.NewAMTIPv4 = (string)system[WMIPlatformConstants.NEW_AMT_IPV4];
            platform.ManagedState = WMIPlatformConstants.GetManagedState((uint)(system[WMIPlatformConstants.MANAGED_STATE] ?? 0u));
            platform.HostMismatch = WMIPlatformConstants.GetNetworkSettingsState((uint)(system[WMIPlatformConstants.HOST_MISMATCH] ?? 0u));
            platform.ConnectionType = (Platform.PlatformConnectionType)(uint)(system[WMIPlatformConstants.CONNECTION_TYPE] ?? 0u);
            platform.certsExpiryDate = (string)system[WMIPlatformConstants.CERT_EXPIRY_DATE];
            platform.RCSDiscoveryData = (string)system[WMIPlatformConstants.AMT_RCS_DISCOVERY];
            platform.RCSDiscoveryTime = (string)system[WMIPlatformConstants.AMT_RCS_DISCOERY_TIME];
            platform.AuxData = (string)system[WMIPlatformConstants.AMT_AUX_DATA];
            platform.AuxTime = (string)system[WMIPlatformConstants.AMT_AUX_DATA_TIME];
        }
    }
}
