/*
 * Sends pre-shared key pairs to a WMI service in one call and turns the service's return code into
 * a PSKStatus. ImportToServicePSKPairs enforces a batch limit and catches failures,
 * ImportPSKInternal builds one WMI object per key, and SendPSKsAndParseError invokes the import
 * method and maps its result.
 */
using System;
using System.Linq;
using SylaVex.Common.WMIConstants;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using System.Management;
using ScsStrings.Properties;

namespace SylaVex.Model
{
    /// <summary>
    /// Model class for serving PSK Keys
    /// </summary>
    public class SecurityKeysTableModel
    {
        /// <summary>
        /// ALL_GOOD, SOME_GOOD and ALL_BAD come from the service's return code; ERROR covers
        /// missing parameters, failed calls, unknown codes and caught exceptions.
        /// </summary>
        public enum PSKStatus
        {
            ALL_GOOD,
            SOME_GOOD,
            ALL_BAD,
            ERROR
        }

        /// <summary>
        /// Connect keys to the service.
        /// </summary>
        /// <param name="entries">The PIDs and PPSs are taken from it.</param>
        /// <param name="count">How many entries are sent to the service</param>
        /// <param name="error">Error description, if one occurs</param>
        /// <returns>Error code</returns>
        public static PSKStatus ImportToServicePSKPairs(SecurityKey[] entries, int count, out string error)
        {
            error = "";
            if (entries == null)
                return PSKStatus.ERROR;

            // The limit is 1000 keys when WMIManager.RemoteDomain is set and 250 otherwise.
            int PSKPairByTimesAllowed = WMIManager.RemoteDomain ? 1000 : 250;

            // Limit to PSKPairByTimesAllowed at a time
            if (entries.Length > PSKPairByTimesAllowed)
            {
                // Thrown before the try block, so an oversized batch reaches the caller as an
                // exception rather than as ERROR.
                throw new Exception(Localised.too_many_PSKs_sent_);
            }

            try
            {
                return ImportPSKInternal(entries, count, ref error);
            }
            catch (Exception ex)
            {
                bool handle;
                WMIManager.EditorMeForStatus.HandleExcpetion(ex, ref error, out handle);
                return PSKStatus.ERROR;
            }
        }

        private static PSKStatus ImportPSKInternal(SecurityKey[] entries, int count, ref string error)
        {

            int PSKPairByTimesAllowed = WMIManager.RemoteDomain ? 1000 : 250;

            ManagementBaseObject inParams = WMIManager.EditorMe.GetInParams(WMIManager.WMIClasses.GENERAL, WMIPSKKeysConstants.PSKFuncs.IMPORT_PSKS);
            if (inParams == null)
                return PSKStatus.ERROR;

            // The array holds min(limit, count) objects; with count 3 and five entries, the first
            // three are built and sent and the last two are never touched.
            ManagementBaseObject[] tempPSKs = new ManagementBaseObject[Math.Min(PSKPairByTimesAllowed, count)];
            int sendIndex = 0;
            foreach (SecurityKey e in entries)
            {
                ManagementClass pskObj = WMIManager.EditorMe.GetObjectClass(WMISCSClassesConstants.PSK_MOF_OBJ);

                pskObj[WMIPSKKeysConstants.PID] = e.PID;
                pskObj[WMIPSKKeysConstants.PPS] = e.PPS;
                // The current and new passwords are copied out of their secure strings into the
                // WMI object as plain strings.
                pskObj[WMIPSKKeysConstants.CURRENT_PWD] = SecureStringUtil.SecureStr2String(e.CurrentPassword);
                pskObj[WMIPSKKeysConstants.NEW_PWD] = SecureStringUtil.SecureStr2String(e.NewPassword);
                tempPSKs[sendIndex] = pskObj;

                sendIndex++;

                // Sending happens only once exactly count objects are built; if the entries run
                // out first, nothing is sent and ALL_GOOD is returned.
                if (sendIndex == count)
                {
                    return SendPSKsAndParseError(ref error, inParams, tempPSKs);
                }
            }
            return PSKStatus.ALL_GOOD;
        }

        private static PSKStatus SendPSKsAndParseError(ref string error, System.Management.ManagementBaseObject inParams, System.Management.ManagementBaseObject[] tempPSKs)
        {
            ManagementBaseObject outParams = SendPSKs(ref error, inParams, tempPSKs);
            // A full garbage collection is forced right after the call, before the result is
            // inspected.
            GC.Collect();
            if (outParams == null)
                return PSKStatus.ERROR;

            // ReturnValue is unboxed directly as uint, so any other type makes the cast throw,
            // which the outer catch turns into ERROR.
            uint res = (uint)outParams["ReturnValue"];

            if (res == 0)
            {
                return PSKStatus.ALL_GOOD;
            }
            else if (res == 0xC0000BBFu)
            {
                return PSKStatus.SOME_GOOD;
            }
            else if (res == 0xC0000BBDu)
            {
                return PSKStatus.ALL_BAD;
            }

            // Other - All failed
            return PSKStatus.ERROR;
        }

        private static System.Management.ManagementBaseObject SendPSKs(ref string error, System.Management.ManagementBaseObject inParams, System.Management.ManagementBaseObject[] tempPSKs)
        {
            inParams[WMIPSKKeysConstants.ImportPSKs.PSKS] = tempPSKs;
            // The last argument is a tenth of the batch size with a floor of 8: 250 keys give 25,
            // while 50 keys give 8.
            return WMIManager.EditorMe.InvokeMethod(WMIManager.WMIClasses.GENERAL, WMIPSKKeysConstants.PSKFuncs.IMPORT_PSKS, inParams, Math.Max(tempPSKs.Length / 10, 8), out error);
        }
    }
}
