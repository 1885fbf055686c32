using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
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
        /// The format of the file that GetAllPlatforms exports the systems to.
        /// </summary>
        public enum FileFormat
        {
            Excel,
            JSON
        }

        /// <summary>
        /// Reads the systems that the filter selects, in the given order, with all that the lists
        /// show; fullCount is how many the filter selects. With exportPath, the systems are also
        /// written there (Excel as comma-separated values).
        /// </summary>
        public static bool GetAllPlatforms(ref List<Platform> platforms, string SQLFilter, string SQLSort, int timeoutInSeconds, out uint fullCount, out string error, string exportPath, FileFormat format)
        {
            error = string.Empty;
            fullCount = 0;
            try
            {
                int count;
                ManagementObjectCollection systems = WMIManager.SystemsMe.GetEnumeration(WMISCSClassesConstants.PLATFORM_MOF_OBJ, out count, SQLFilter, SQLSort, timeoutInSeconds, out error);
                platforms.Clear();
                if (systems != null)
                {
                    foreach (ManagementObject system in systems)
                    {
                        var platform = new Platform();
                        ReadPlatform(system, platform);
                        platforms.Add(platform);
                    }
                }
                fullCount = (uint)platforms.Count;
                if (!string.IsNullOrEmpty(exportPath))
                    Export(platforms, exportPath, format);
                return systems != null || count == 0;
            }
            catch (Exception ex)
            {
                bool rerun;
                WMIManager.SystemsMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }

        private static void Export(List<Platform> platforms, string path, FileFormat format)
        {
            string[] names = { "UUID", "AMTFQDN", "AMTIPv4", "Version", "SKU", "ProfileName", "OrganizationalUnit", "ConnectionStatus", "LastConnection", "LastConfigureTime", "ManagedState" };
            Func<Platform, string[]> values = p => new[] { p.UUID, p.AMTFQDN, p.AMTIPv4, p.Version, p.SKU, p.ProfileName, p.OrganizationalUnit, p.ConnectionStatus, p.LastConnection, p.LastConfigureTime, p.ManagedState };
            Func<string, string> csv = v => "\"" + (v ?? string.Empty).Replace("\"", "\"\"") + "\"";
            Func<string, string> json = v => v == null ? "null" : "\"" + v.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            using (var writer = new StreamWriter(path))
            {
                if (format == FileFormat.Excel)
                {
                    writer.WriteLine(string.Join(",", names));
                    foreach (Platform p in platforms)
                        writer.WriteLine(string.Join(",", values(p).Select(csv)));
                }
                else
                {
                    writer.Write("[" + string.Join(",", platforms.Select(p => "{" + string.Join(",", values(p).Select((v, n) => json(names[n]) + ":" + json(v))) + "}")) + "]");
                }
            }
        }

        /// <summary>
        /// The admin password that the service configured on the system.
        /// </summary>
        public static bool GetAdminPassword(Platform platform, out SecureString password, out string error)
        {
            password = null;
            ManagementBaseObject inParams = WMIManager.SystemsMe.GetInParams(WMIManager.WMIClasses.GENERAL, WMIPlatformConstants.PlatformFuncs.GET_PASSWORD);
            inParams[WMIPlatformConstants.PlatformFuncs.GetPassword.UUID] = platform.UUID;
            inParams[WMIPlatformConstants.PlatformFuncs.GetPassword.AMTFQDN] = platform.AMTFQDN;
            inParams[WMIPlatformConstants.PlatformFuncs.GetPassword.AMTIP] = platform.AMTIPv4;
            ManagementBaseObject result = WMIManager.SystemsMe.InvokeMethod(WMIManager.WMIClasses.GENERAL, WMIPlatformConstants.PlatformFuncs.GET_PASSWORD, inParams, 30, out error);
            if (result == null)
                return false;
            password = new SecureString();
            foreach (char c in (string)result[WMIPlatformConstants.PlatformFuncs.GetPassword.Password] ?? string.Empty)
                password.AppendChar(c);
            return true;
        }

        /// <summary>
        /// Removes the system with the given UUID from the service.
        /// </summary>
        public static bool DeletePlatform(string uuid, out string error)
        {
            error = string.Empty;
            try
            {
                int count;
                ManagementObjectCollection systems = WMIManager.SystemsMe.GetEnumeration(WMISCSClassesConstants.PLATFORM_MOF_OBJ, out count,
                    string.Format(" {0} = '{1}'", WMIPlatformConstants.UUID, uuid.Replace("\\", "\\\\").Replace("'", "\\'")), null, 8, out error);
                ManagementObject system = systems == null ? null : systems.Cast<ManagementObject>().FirstOrDefault();
                if (system == null)
                    return false;
                system.Delete();
                return true;
            }
            catch (Exception ex)
            {
                bool rerun;
                WMIManager.SystemsMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }

        /// <summary>
        /// Moves the system with the given UUID to the managed systems.
        /// </summary>
        public static bool MovePlatformToManaged(string uuid, out string error)
        {
            ManagementBaseObject inParams = WMIManager.SystemsMe.GetInParams(WMIManager.WMIClasses.GENERAL, WMIPlatformConstants.PlatformFuncs.MOVE_TO_MANAGED);
            inParams[WMIPlatformConstants.PlatformFuncs.MoveToManaged.UUID] = uuid;
            return WMIManager.SystemsMe.InvokeMethod(WMIManager.WMIClasses.GENERAL, WMIPlatformConstants.PlatformFuncs.MOVE_TO_MANAGED, inParams, 30, out error) != null;
        }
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
