/*
 * Reads per-system solution discovery records from a WMI class, fetches the full data of a single
 * record, and triggers a new discovery run. EnumerateSolutionDiscovery lists records as
 * SolutionData objects, optionally filtered by system UUID. GetFullDiscoveryData fills in Data for
 * one of them. RunDiscovery asks the service to rediscover a system and then refreshes the
 * record's update time from its platform data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SylaVex.Common.WMIConstants;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using System.Management;

namespace SylaVex.Model
{
    internal class SolutionDiscoveryTableModel : ISolutionDiscoveryTableModel
    {
        public IEnumerable<SolutionData> EnumerateSolutionDiscovery(string uuid, out uint realCount, out string error)
        {
            error = "";
            realCount = 0;

            ManagementObjectCollection col;
            try
            {
                int count;
                // Backslashes are doubled before quotes are escaped, so the added escape
                // characters are not escaped again; for uuid a'b the filter becomes SystemUUID =
                // 'a\'b', and an empty uuid means no filter.
                string val =
                    string.IsNullOrEmpty(uuid) ? string.Empty : string.Format(" {0} = '{1}'", "SystemUUID", uuid.Replace("\\", "\\\\").Replace("'", "\\'"));
                col = WMIManager.SystemsMe.GetEnumeration(
                    WMISCSClassesConstants.SOLUTION_DATA_MOF_OBJ, out count, val, "", 8, out error);
            }
            catch (Exception ex)
            {
                bool handle;
                WMIManager.SystemsMeForStatus.HandleExcpetion(ex, ref error, out handle);
                return null;
            }

            // The projection is lazy: SolutionData objects are built each time the result is
            // enumerated, and a null result means the query failed or threw.
            return col != null ? from queryObj in col.Cast<ManagementObject>() select GetSolutionDiscovery(queryObj) : null;
        }

        public void GetFullDiscoveryData(SolutionData solutionDiscovery)
        {
            // Records named exactly AMT, compared with case, keep their Data unchanged; there is
            // no catch here, so WMI failures reach the caller.
            if (!solutionDiscovery.SolutionName.Equals("AMT"))
            {
                // Builds a key-path suffix naming the record by SystemUUID, SolutionName and a
                // DataType of 2.
                string val = string.Format(".{0}=\"{1}\",{2}=\"{3}\",{4}=\"{5}\"", "SystemUUID", solutionDiscovery.SystemUUID,
                    "SolutionName", solutionDiscovery.SolutionName, "DataType", "2");
                ManagementObject queryObj =
                    WMIManager.SystemsMe.GetObjectByQuery(WMISCSClassesConstants.SOLUTION_DATA_MOF_OBJ, val);
                // A null Data property becomes an empty string.
                solutionDiscovery.Data = (queryObj["Data"] ?? string.Empty).ToString();
            }
        }

        private SolutionData GetSolutionDiscovery(ManagementBaseObject queryObj)
        {
            return new SolutionData
            {
                SystemUUID = queryObj["SystemUUID"].ToString(),
                SolutionName = queryObj["SolutionName"].ToString(),
                ComponentID = queryObj["ComponentID"].ToString(),
                LastUpdateTime = WMIConstants.GetDateTime(queryObj["LastUpdateTime"].ToString(), true).ToString(),
                Data = (queryObj["Data"] ?? string.Empty).ToString()
            };
        }

        public bool RunDiscovery(SolutionData solutionDiscovery, string fqdn, out string error)
        {
            error = string.Empty;

            try
            {
                ManagementBaseObject inParams =
                    WMIManager.SystemsMe.GetInParams(WMIManager.WMIClasses.ACTIVATOR, WMIPlatformConstants.PlatformFuncs.RUN_DISCOVERY);
                if (inParams == null)
                    return false;

                inParams[WMIPlatformConstants.PlatformFuncs.RunDiscovery.UUID] = solutionDiscovery.SystemUUID;
                inParams[WMIPlatformConstants.PlatformFuncs.RunDiscovery.AMTFQDN] = fqdn;
                ManagementBaseObject outParams = WMIManager.SystemsMe.InvokeMethod(WMIManager.WMIClasses.ACTIVATOR, WMIPlatformConstants.PlatformFuncs.RUN_DISCOVERY, inParams, 150, out error);
                if (outParams == null)
                    return false;

                // The discovery XML returned by the service replaces the record's Data directly; a
                // missing value gives null.
                solutionDiscovery.Data = (string)outParams[WMIPlatformConstants.PlatformFuncs.RunDiscovery.Discovery_xml];
                var platform = new Platform();
                PlatformTableModel.GetPlatform(solutionDiscovery.SystemUUID, ref platform);

                // GetPlatform may replace the platform with null, in which case the literal text
                // is stored instead of a discovery time.
                solutionDiscovery.LastUpdateTime = platform != null ? platform.RCSDiscoveryTime : "I Just did.";
                return true;
            }
            catch (Exception ex)
            {
                bool handle;
                WMIManager.SystemsMeForStatus.HandleExcpetion(ex, ref error, out handle);
                return false;
            }
        }
    }
}
