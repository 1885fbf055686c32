/*
 * Reads operation log records through the WMI helper: a count query sets the size-dependent number
 * passed to the enumeration, and each enumerated instance is converted into a LogItem.
 */
using System;
using System.Collections.Generic;
using System.Management;
using SylaVex.Common.WMIConstants;
using static SylaVex.Controls.WMIManager;
using SylaVex.DatabaseObjects;

namespace SylaVex.Model
{
    class LogTableModel
    {

        /// <summary>
        /// Counts log instances matching the filter; any exception gives false.
        /// </summary>
        public static bool GetLogsCount(string SQLFilter, out uint count)
        {
            count = 0;
            try
            {
                return SystemsMe.GetCount(WMISCSClassesConstants.OP_LOG_MOF_OBJ,
                                          SQLFilter, WMIClasses.LOG, out count);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces the caller's list with the logs matching the filter, in the order given by
        /// SQLSort.
        /// </summary>
        public static bool GetAllLogs(ref List<LogItem> logs, string SQLFilter, string SQLSort, out string error)
        {
            error = "";
            try
            {
                int count;
                uint logCount;
                // The success flag is not checked. The count raises the number passed to
                // GetEnumeration by one per 500 logs: 1200 logs give 8 + 1200/500 = 10 by integer
                // division, and a count of 0 gives 8.
                GetLogsCount(SQLFilter, out logCount);
                ManagementObjectCollection logEnumeration = SystemsMe.GetEnumeration(
                    WMISCSClassesConstants.OP_LOG_MOF_OBJ, out count, SQLFilter, SQLSort, 8 +  (int)logCount/500, out error);
                logs.Clear();
                if (logEnumeration == null)
                {
                    return false;
                }

                foreach (ManagementObject iter in logEnumeration)
                {
                    var log = new LogItem();
                    if (GetPartialOpLog(iter, ref log))
                    {
                        logs.Add(log);
                    }

                }
            }
            catch (Exception exc)
            {
                bool connectionFailed;
                SystemsMeForStatus.HandleExcpetion(exc, ref error, out connectionFailed);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps one operation log instance onto the LogItem and always returns true, so every
        /// enumerated record is added unless a cast throws, which ends the whole load in the catch
        /// block of GetAllLogs. A missing time becomes default(DateTime).
        /// </summary>
        private static bool GetPartialOpLog(ManagementObject queryObj, ref LogItem log)
        {
            log.Description = (string) queryObj[WMILogConstants.DESCRIPTION];
            log.ErrorCode = (uint) queryObj[WMIOpLogConstants.OP_RESULT];
            string time = (string) queryObj[WMILogConstants.TIME];
            log.InsertTime = time != null ? WMIConstants.GetDateTime(time, true) : default(DateTime);
            log.IsStartOperation = (bool) queryObj[WMIOpLogConstants.IS_START];
            log.Operation = (LogItem.LogOperation) (uint) queryObj[WMIOpLogConstants.OP_TYPE];
            log.OriginatorServer = (string) queryObj[WMILogConstants.SERVER];
            log.PlatformFQDN = (string) queryObj[WMIOpLogConstants.AMT_FQDN];
            log.WMIID = (string) queryObj[WMILogConstants.INSTANCE_ID];
            log.UUID = (string) queryObj[WMIOpLogConstants.UUID];
            log.IP = (string) queryObj[WMIOpLogConstants.AMT_IPV4];
            log.Severity = (LogItem.LogSeverity) (uint) queryObj[WMILogConstants.SEVERITY];

            return true;
        }
    }
}
