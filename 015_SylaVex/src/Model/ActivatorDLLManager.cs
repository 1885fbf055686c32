using System.Runtime.InteropServices;
using System.Text;

namespace SylaVex.Model
{
    /// <summary>
    /// The exports of the native activator library that ActivatorTableModel calls, with the argument
    /// lists that it gives. Every value goes by value or as a wide-character buffer with its length.
    /// </summary>
    internal static class ActivatorDLLManager
    {
        private const string ActivatorDll = "ACU.dll";

        [DllImport(ActivatorDll, CharSet = CharSet.Unicode)]
        public static extern uint ChangeMEModeToAMT(int bmIsLogToFile);

        [DllImport(ActivatorDll, CharSet = CharSet.Unicode)]
        public static extern uint GetErrorString(uint errorCode, StringBuilder errorString, int errorStringLength);

        [DllImport(ActivatorDll, CharSet = CharSet.Unicode)]
        public static extern uint ClientControlConfiguration(StringBuilder fileName, StringBuilder encryptionPassword,
            int bmIsLogToFile, int bmIsDeleteFile, int reserved1, uint newState,
            uint mode, int bmIsCompatible, int bmBreakHBPSettings, uint provTLSMode, StringBuilder oldMEBxPassword,
            StringBuilder hostName, StringBuilder domainName,
            StringBuilder amtVersion, StringBuilder uuid,
            StringBuilder networkFilePath, StringBuilder networkFilePassword, int reserved2,
            StringBuilder user, int userLength, StringBuilder password, int passwordLength, StringBuilder errorDescription,
            int errorDescriptionLength, StringBuilder domain, int domainLength,
            uint bmEmbeddedConfiguration, uint bmLANLess);

        [DllImport(ActivatorDll, CharSet = CharSet.Unicode)]
        public static extern uint Unconfigure(StringBuilder fqdn, StringBuilder provisioningRecord, StringBuilder tlsCertHandle,
            uint mode, uint bmIsCompatible, StringBuilder amtVersion, int bmIsLogToFile, StringBuilder mebxPassword,
            StringBuilder password, StringBuilder user, StringBuilder domainCertHandle, int reserved,
            int continueScriptIfNotFound, StringBuilder networkFilePath, uint timeout,
            StringBuilder errorDescription, int errorDescriptionLength, int reserved2);

        [DllImport(ActivatorDll, CharSet = CharSet.Unicode)]
        public static extern uint GetHostAndMEInfo(out uint isAMTEnabled, out uint isAMT, out uint status1, out uint hbpMode,
            out uint status2, StringBuilder version, int versionLength, out uint isMobile, out uint tlsStatus,
            StringBuilder uuid, int uuidLength, out uint isCCMEnabled, out uint hbpSupport, out uint configSettings,
            StringBuilder fqdn, int fqdnLength, uint timeout, int bmIsLogToFile, out uint ehbcStatus, out uint lanLess,
            StringBuilder errorDescription, int errorDescriptionLength);

        [DllImport(ActivatorDll, CharSet = CharSet.Unicode)]
        public static extern uint IniOutput(int outputToConsole, int outputToFile, int logLevel, int verbose, StringBuilder logLocation);

        [DllImport(ActivatorDll, CharSet = CharSet.Unicode)]
        public static extern uint SetCompatibilityMode(StringBuilder version);

        [DllImport(ActivatorDll, CharSet = CharSet.Unicode)]
        public static extern uint CreateUSBFile(StringBuilder currentMEBxPassword, StringBuilder newMEBxPassword, StringBuilder fileName,
            StringBuilder powerPackageGuid, StringBuilder hostName, StringBuilder domainName, int usingDHCP,
            StringBuilder localHostIP, StringBuilder subnetMask, StringBuilder gateway, StringBuilder dns, StringBuilder secondaryDns,
            int usingKVM, int enableKVM, int userConsent, int enableRemoteITConsentKVM, int bmIsLogToFile,
            StringBuilder errorDescription, int errorDescriptionLength);

        [DllImport(ActivatorDll, CharSet = CharSet.Unicode)]
        public static extern uint CreateUSBFileForMultipleSystems(StringBuilder currentMEBxPassword, StringBuilder newMEBxPassword,
            StringBuilder fileName, StringBuilder powerPackageGuid, int amt7AndUp, int userConsent, int bmIsLogToFile,
            StringBuilder errorDescription, int errorDescriptionLength);
    }
}
