using System;
using System.Management;
using SylaVex.Common.WMIConstants;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;

namespace SylaVex.Model
{
    /// <summary>
    /// Reads and writes the service's settings and its master password through the service's general
    /// class. Each method returns false on failure with the reason in error.
    /// </summary>
    public class ServiceSettingsTableModel
    {
        public static bool GetServiceSettings(out ServiceSettings settings, out string error)
        {
            settings = new ServiceSettings();
            try
            {
                ManagementBaseObject outParams = WMIManager.EditorMe.InvokeMethod(WMIManager.WMIClasses.GENERAL,
                    WMIPSKKeysConstants.ServiceFuncs.GET_SETTINGS, null, 8, out error);
                if (outParams == null)
                    return false;

                settings.ListenerEnabled = (bool)outParams[ServiceConstants.GetSetServiceSettings.LISTENER_ENABLED];
                settings.ListenerPort = (uint)outParams[ServiceConstants.GetSetServiceSettings.LISTENER_PORT];
                settings.ListenerEXEPath = (string)outParams[ServiceConstants.GetSetServiceSettings.LISTENER_EXE_PATH];
                settings.OTPRequired = (bool)outParams[ServiceConstants.GetSetServiceSettings.OTP_REQUIRED];
                settings.TCPTimeout = (UInt16)outParams[ServiceConstants.GetSetServiceSettings.TCP_TIMEOUT];
                uint capabilities = (uint)outParams[ServiceConstants.GetSetServiceSettings.RCS_CAPABILITIES];
                settings.storesAMT = (capabilities & (uint)ServiceConstants.RCSCapabilitiesBitMap.StoreAMTBit) != 0;
                settings.PostConfigScript = (string)outParams[ServiceConstants.GetSetServiceSettings.POST_CONFIG_SCRIPT];
                settings.PreUnconfigScript = (string)outParams[ServiceConstants.GetSetServiceSettings.PRE_UNCONFIG_SCRIPT];
                settings.PostUnconfigScript = (string)outParams[ServiceConstants.GetSetServiceSettings.POST_UNCONFIG_SCRIPT];
                settings.UnconfigureScriptOnFailure = (bool)outParams[ServiceConstants.GetSetServiceSettings.POST_CONFIG_UNCONFIGURE_ON_FALIURE];
                settings.AuthenticateScripts = (bool)outParams[ServiceConstants.GetSetServiceSettings.AUTHENTICATE_SCRIPTS];
                settings.ScriptTimeout = (uint)outParams[ServiceConstants.GetSetServiceSettings.SCRIPTS_TIMEOUT];
                settings.CAMediation = (bool)outParams[ServiceConstants.GetSetServiceSettings.CA_MEDIATION];
                return true;
            }
            catch (Exception ex)
            {
                error = string.Empty;
                bool rerun;
                WMIManager.EditorMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }

        public static bool SetServiceSettings(ServiceSettings settings, out string error)
        {
            error = string.Empty;
            try
            {
                ManagementBaseObject inParams = WMIManager.EditorMe.GetInParams(WMIManager.WMIClasses.GENERAL, WMIPSKKeysConstants.ServiceFuncs.SET_SETTINGS);
                if (inParams == null)
                    return false;

                inParams[ServiceConstants.GetSetServiceSettings.LISTENER_ENABLED] = settings.ListenerEnabled;
                inParams[ServiceConstants.GetSetServiceSettings.LISTENER_PORT] = settings.ListenerPort;
                inParams[ServiceConstants.GetSetServiceSettings.LISTENER_EXE_PATH] = settings.ListenerEXEPath;
                inParams[ServiceConstants.GetSetServiceSettings.OTP_REQUIRED] = settings.OTPRequired;
                inParams[ServiceConstants.GetSetServiceSettings.TCP_TIMEOUT] = settings.TCPTimeout;
                inParams[ServiceConstants.GetSetServiceSettings.RCS_CAPABILITIES] = (uint)(ServiceConstants.RCSCapabilitiesBitMap.ProfilesBit
                    | (settings.storesAMT ? ServiceConstants.RCSCapabilitiesBitMap.StoreAMTBit : 0)
                    | (settings.CAMediation ? ServiceConstants.RCSCapabilitiesBitMap.CAMediationBit : 0));
                inParams[ServiceConstants.GetSetServiceSettings.POST_CONFIG_SCRIPT] = settings.PostConfigScript;
                inParams[ServiceConstants.GetSetServiceSettings.PRE_UNCONFIG_SCRIPT] = settings.PreUnconfigScript;
                inParams[ServiceConstants.GetSetServiceSettings.POST_UNCONFIG_SCRIPT] = settings.PostUnconfigScript;
                inParams[ServiceConstants.GetSetServiceSettings.POST_CONFIG_UNCONFIGURE_ON_FALIURE] = settings.UnconfigureScriptOnFailure;
                inParams[ServiceConstants.GetSetServiceSettings.AUTHENTICATE_SCRIPTS] = settings.AuthenticateScripts;
                inParams[ServiceConstants.GetSetServiceSettings.SCRIPTS_TIMEOUT] = settings.ScriptTimeout;
                inParams[ServiceConstants.GetSetServiceSettings.CA_MEDIATION] = settings.CAMediation;

                return WMIManager.EditorMe.InvokeMethod(WMIManager.WMIClasses.GENERAL, WMIPSKKeysConstants.ServiceFuncs.SET_SETTINGS, inParams, 8, out error) != null;
            }
            catch (Exception ex)
            {
                bool rerun;
                WMIManager.EditorMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }

        public static bool IsMasterPasswordSet(out bool isSet, out string error)
        {
            isSet = false;
            try
            {
                ManagementBaseObject outParams = WMIManager.EditorMe.InvokeMethod(WMIManager.WMIClasses.GENERAL,
                    WMIPSKKeysConstants.DMPFuncs.IS_DMP, null, 8, out error);
                if (outParams == null)
                    return false;
                isSet = (bool)outParams[DMPConstants.IsDMPSet.IS_EXIST];
                return true;
            }
            catch (Exception ex)
            {
                error = string.Empty;
                bool rerun;
                WMIManager.EditorMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }

        public static bool SetMasterPassword(System.Security.SecureString password, out string error)
        {
            error = string.Empty;
            try
            {
                ManagementBaseObject inParams = WMIManager.EditorMe.GetInParams(WMIManager.WMIClasses.GENERAL, WMIPSKKeysConstants.DMPFuncs.SET_DMP);
                if (inParams == null)
                    return false;
                inParams[DMPConstants.SetDMP.NEW_DMP] = SecureStringUtil.SecureStr2String(password);
                return WMIManager.EditorMe.InvokeMethod(WMIManager.WMIClasses.GENERAL, WMIPSKKeysConstants.DMPFuncs.SET_DMP, inParams, 8, out error) != null;
            }
            catch (Exception ex)
            {
                bool rerun;
                WMIManager.EditorMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }
    }
}
