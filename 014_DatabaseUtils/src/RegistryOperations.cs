/*
 * Reads one service's settings from a key under HKEY_LOCAL_MACHINE into a ServiceSettings object,
 * and reports problems through an out string instead of throwing.
 */
using System;
using SylaVex.DatabaseObjects;
using DatabaseUtils.Properties;

namespace DatabaseUtils
{
    public class RegistryOperations
    {
        private const string REG_BARE_METAL_ENABLE   = "BareMetalListenerEnabled";
        private const string REG_BARE_METAL_PORT     = "BareMetalListenerPort";
        private const string REG_BARE_METAL_PATH     = "BareMetalExePath";
        private const string REG_OPT_REQUIRED        = "OTPRequired";
        private const string REG_TCP_TIMEOUT         = "TCPTimeout";
        private const string REG_FILETORUN_POST_CONFIG = "FileToRunPostConfig";
        private const string REG_FILETORUN_PRE_UNCONFIG = "FileToRunPreUnconfig";
        private const string REG_FILETORUN_POST_UNCONFIG = "FileToRunPostUnconfig";
        private const string REG_SERVICE_LOGON_USER = "ServiceLogonUser";

        /// <summary>
        /// A ServiceSettings object is returned in every case. If the key is missing, or an
        /// exception stops the reads, the fields not yet read keep their defaults and error holds
        /// the reason. Callers must therefore check error for emptiness rather than trust the
        /// result alone.
        /// </summary>
        public ServiceSettings GetServiceSettings(string path, out string error)
        {
            error = string.Empty;
            var result = new ServiceSettings();
            try
            {
                var rk = Microsoft.Win32.Registry.LocalMachine;
                rk = rk.OpenSubKey(path);

                if (rk != null)
                {
                    // This is the fallback for absent binary flags: a single zero byte, which
                    // reads as false.
                    var dummyByte = new byte[1];

                    result.ServiceUserName = (string)rk.GetValue(REG_SERVICE_LOGON_USER, string.Empty);
                    // Flags are stored as binary values and only their first byte is tested. A
                    // value of another registry type makes the cast throw, which ends in the catch
                    // below with the remaining fields unread.
                    result.ListenerEnabled = ((byte[])rk.GetValue(REG_BARE_METAL_ENABLE, dummyByte))[0] != 0;
                    result.ListenerEXEPath = (string)rk.GetValue(REG_BARE_METAL_PATH, string.Empty);
                    // A missing port returns null, and Convert.ToUInt32 turns null into 0.
                    result.ListenerPort = Convert.ToUInt32(rk.GetValue(REG_BARE_METAL_PORT, null));
                    result.OTPRequired = ((byte[])rk.GetValue(REG_OPT_REQUIRED, dummyByte))[0] != 0;
                    result.PostConfigScript =  (string) rk.GetValue(REG_FILETORUN_POST_CONFIG, string.Empty);
                    result.PostUnconfigScript = (string)rk.GetValue(REG_FILETORUN_POST_UNCONFIG, string.Empty);
                    result.PreUnconfigScript = (string)rk.GetValue(REG_FILETORUN_PRE_UNCONFIG, string.Empty);
                    result.TCPTimeout = Convert.ToUInt16(rk.GetValue(REG_TCP_TIMEOUT, null));
                    // A timeout of zero, whether absent or stored as 0, marks the read as partial.
                    // Every field read so far is still returned alongside the error.
                    if (result.TCPTimeout == 0)
                    {
                        error = Resources.Failed_to_read_some_of_the_Service_settings;
                    }
                }
                else
                {
                    error = Resources.No_Service_settings_found;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return result;
        }
    }
}
