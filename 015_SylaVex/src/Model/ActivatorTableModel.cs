using System;
using System.IO;
using System.Security;
using System.Globalization;
using System.Windows.Forms;
using System.Text;
using System.DirectoryServices;

using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using static SylaVex.DatabaseObjects.SystemData;
using SylaVex.Common;
using SylaVex.Common.WMIConstants;
using SylaVex.Utils;
using ScsStrings.Properties;

namespace SylaVex.Model
{
    /// <summary>
    /// Class that wraps the calls to the Activator DLL
    /// </summary>
    public class ActivatorTableModel
    {
        /// <summary>
        /// Status codes the activator library returns as unsigned 32-bit values; zero means the
        /// call succeeded.
        /// </summary>
        private const uint ACU_NO_ERROR = 0u;
        /// <summary>
        /// Completion that still logged warnings; callers treat it as success but still pass its
        /// description on.
        /// </summary>
        private const uint ACU_COMPLETED_WITH_WARNINGS = 0xC00007D7u;

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ActivatorTableModel()
        {
            // Logging is set up before compatibility mode so that the compatibility call is
            // already written to the configured log.
            IniOutput();
            SetCompatibilityMode();
        }
        #endregion

        #region Methods

        /// <summary>
        /// change AMT PLATFORM MODE from ME to AMT
        /// </summary>
        /// <param name="error">Error message</param>
        /// <returns>True if the DLL call succeed, otherwise False.</returns>
        public bool ChangeModeToAMT(out string error)
        {
            error = "";

            try
            {
                // Convert.ToInt32(true) passes 1, which the library takes as an int flag rather
                // than a managed bool.
                uint err = ActivatorDLLManager.ChangeMEModeToAMT(Convert.ToInt32(true));
                if (err != ACU_NO_ERROR)
                {
                    // Capacity 1000 is also passed as the buffer length, so the library never
                    // writes past what was allocated.
                    StringBuilder errStr = new StringBuilder(1000);
                    ActivatorDLLManager.GetErrorString(err, errStr, errStr.Capacity);
                    error = errStr.ToString();

                    // ACU_NO_ERROR can never match here because this block only runs when err is
                    // nonzero; the two other codes count as success, but error still holds their
                    // description.
                    if ((err == ACU_NO_ERROR) ||
                        (err == 0xC000277Eu) ||
                        (err == 0xC0002799u))
                        return true;
                    else
                        return false;
                }
            }
            catch
            {
                // Any exception from the native call, such as a missing DLL or entry point,
                // becomes a generic localised message instead of reaching the caller.
                error = Localised.ACTIVATOR_DLL_EXCEPTION;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Client Control Configuration
        /// </summary>
        /// <param name="filePath">File Path to for the configuration file</param>
        /// <param name="encryptionPassword">Encyption Password</param>
        /// <param name="oldPassword">Old MEBx Password</param>
        /// <param name="state">State for the AMT client: Pre Configure, Configured, Deactivated</param>
        /// <param name="configurationMode">Linked or Admin  Mode</param>
        /// <param name="provTLSMode">Provisioning TLS Mode</param>
        /// <param name="isClientCompatible">Compatiable Flag</param>
        /// <param name="isHostBasedSupported">Is Host Based Supported Exists</param>
        /// <param name="embeddedConfigurationAllowed">Embedded Configuration Allowed</param>
        /// <param name="isLANLess">Is LANLESS</param>
        /// <param name="UUID">UUID Number</param>
        /// <param name="AMTversion">AMT Version</param>
        /// <param name="networkFilePath">Network File Path</param>
        /// <param name="error">Error Message</param>
        /// <returns>The result of the DLL call.</returns>
        public ACUDLLResult ClientControlConfiguration(string filePath, SecureString encryptionPassword,  SecureString oldPassword,
            ConfigurationState state, AMTConfigMode configurationMode, ProvisioningTLSMode provTLSMode, bool isClientCompatible, 
            bool isHostBasedSupported, bool embeddedConfigurationAllowed, bool isLANLess, string UUID, string AMTversion, string networkFilePath, out string error)
        {

            // Each string is wrapped in a StringBuilder because the library signature takes
            // mutable buffers for both input and output.
            StringBuilder delFile = new StringBuilder(filePath);
            // This copies the secure password into an ordinary managed string, and that plain copy
            // stays in memory until the garbage collector reclaims it.
            string encPassWithSpaces = SecureStringUtil.SecureStr2String(encryptionPassword);
            StringBuilder encPassword = new StringBuilder(encPassWithSpaces);

            uint newState = (uint)state;
            //Old MEBx Password
            StringBuilder opass = new StringBuilder(SecureStringUtil.SecureStr2String(oldPassword));
            //Computer Name
            StringBuilder hostName = new StringBuilder(string.Empty);
            //Domain Name
            StringBuilder domainName = new StringBuilder(string.Empty);

            //Output String of the DLL call
            StringBuilder dllErrorDescription = new StringBuilder(1000); //1000 is supposed to be the maximum Error Message Length you'd ever receive
            // The user, password and domain outputs each get 256 characters, and the same value
            // 256 is passed as each length in the call below; change both together.
            StringBuilder strUser = new StringBuilder(256);
            StringBuilder strPass = new StringBuilder(256);
            StringBuilder strDomain = new StringBuilder(256);
            StringBuilder amtver = new StringBuilder(AMTversion);
            StringBuilder strUUID = new StringBuilder(UUID);
            StringBuilder netFilePath = new StringBuilder(networkFilePath);

            uint mode = (uint)configurationMode;
            int isComp = Convert.ToInt32(isClientCompatible);                               // bmIsCompatible
            int bmBreakHBPSettings = Convert.ToInt32(isHostBasedSupported);                 // bmBreakHBPSettings
            uint embedded = Convert.ToUInt32(embeddedConfigurationAllowed);                 // bmEmbeddedConfiguration
            uint lanless = Convert.ToUInt32(isLANLess);                                     // bmLANLess
            uint provTLS = (uint)provTLSMode;

            try
            {


                // The encryption password buffer is passed twice, once as the file encryption
                // password and again in a later argument slot. Host and domain are sent empty.
                uint err = ActivatorDLLManager.ClientControlConfiguration(delFile, encPassword,
                           Convert.ToInt32(true), Convert.ToInt32(true), 0, newState,
                           mode, isComp, bmBreakHBPSettings, provTLS, opass,
                           hostName, domainName,
                           amtver, strUUID,
                           netFilePath, encPassword, 0,
                           strUser, 256, strPass, 256, dllErrorDescription,
                           dllErrorDescription.Capacity, strDomain, 256,
                           embedded, lanless);

                error = string.Empty;
                // Only zero and the warning code count as success; any other code returns its
                // description together with the interface-error result.
                if ((err != ACU_NO_ERROR) && (err != ACU_COMPLETED_WITH_WARNINGS))
                {
                    error = dllErrorDescription.ToString();
                    return ACUDLLResult.DLL_INTERFACE_ERROR;
                }

                // Warnings still return the library's description, so the caller can show it while
                // treating the configuration as done.
                if (err == ACU_COMPLETED_WITH_WARNINGS)
                {
                    error = dllErrorDescription.ToString();
                    return ACUDLLResult.DLL_COMPLETED_WITH_WARNINGS;
                }
            }
            catch
            {
                error = Localised.ACTIVATOR_DLL_EXCEPTION;
                return ACUDLLResult.DLL_INTERFACE_ERROR;
            }

            return ACUDLLResult.DLL_NO_ERROR;
        }

        /// <summary>
        /// Unconfigure
        /// </summary>
        /// <param name="error">Error Message</param>
        /// <param name="networkFilePath">Network File Path</param>
        /// <returns>True if the DLL call succeed, otherwise False.</returns>
        public bool UnConfigure(out string error, SecureString adminPassword, AMTConfigMode configurationMode,
            bool isHBPSupported, string _AMTVersion, string networkFilePath)
        {
            error = "";

            // The deprovisioning call leaves these arguments empty, but the native signature still
            // requires buffers for them.
            StringBuilder tlsCertHandle = new StringBuilder(string.Empty);          //Not needed during Deprovisioning
            StringBuilder domainCertHandle = new StringBuilder(string.Empty);       //Not needed during Deprovisioning
            StringBuilder provRecord = new StringBuilder(string.Empty);             //Not needed during Deprovisioning
            StringBuilder fqdn = new StringBuilder(string.Empty);                   //Not needed during Deprovisioning
            StringBuilder user = new StringBuilder(string.Empty);                   //Not needed during Deprovisioning
            StringBuilder pass = new StringBuilder(string.Empty);                   //Not needed during Deprovisioning

            StringBuilder MEBxPassword = new StringBuilder(SecureStringUtil.SecureStr2String(adminPassword));
            StringBuilder dllErrorDescription = new StringBuilder(1000); //1000 is supposed to be the maximum Error Message Length you'd ever receive
            StringBuilder amtver = new StringBuilder(_AMTVersion);
            StringBuilder networkFilePathSB = new StringBuilder(networkFilePath);
            
            // A value of 1 tells the call to go on when the script it looks for is not found,
            // rather than failing.
            const int ContinueScriptIfNotFound = 1;
            uint mode = (uint)configurationMode;
            uint isComp = Convert.ToUInt32(isHBPSupported);

            try
            {
                // The argument order must match the native export exactly. The literal 10u is
                // passed in the same position as in GetHostAndMEInfo.
                uint err = ActivatorDLLManager.Unconfigure(fqdn,
                                                         provRecord,
                                                         tlsCertHandle,
                                                         mode,
                                                         isComp,
                                                         amtver,
                                                         Convert.ToInt32(true),
                                                         MEBxPassword,
                                                         pass,
                                                         user,
                                                         domainCertHandle,
                                                         0,
                                                         ContinueScriptIfNotFound,
                                                         networkFilePathSB,
                                                         10u,
                                                         dllErrorDescription,
                                                         dllErrorDescription.Capacity,
                                                         0);

                // A completion with warnings is reported as success, and its description is
                // dropped.
                if ((err != ACU_NO_ERROR) && (err != ACU_COMPLETED_WITH_WARNINGS))
                {
                    error = dllErrorDescription.ToString();
                    return false;
                }
            }
            catch
            {
                error = Localised.ACTIVATOR_DLL_EXCEPTION;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get Version Info for SCS Client (designed for Fast Start Up)
        /// </summary>
        /// <param name="isAMT">Is AMT</param>
        /// <param name="isAMTEnabled">Is AMT Enabled</param>
        /// <param name="isCCMEnabled">Is CCM</param>
        /// <param name="HPBSupport">Is HPB Supported</param>
        /// <param name="isLanLess">Is LANLESS</param>
        /// <param name="mode">Provisioning Mode: ADMIN or CLIENT Control</param>
        /// <param name="TLSMode">Provisioning TLS Mode: PKI or PSK</param>
        /// <param name="state">PRE_CONFIG, CONFIGURED OR DEACTIVATED</param>
        /// <param name="version">Version Class</param>
        /// <param name="uuid">UUID Number</param>
        /// <param name="error">Error Message</param>
        /// <returns>True if successful, else false</returns>
        public bool GetHostAndMEInfo(out bool isAMT, out bool isAMTEnabled, out bool isCCMEnabled, out Supported HPBSupport, out bool isEHBCEnabled,
            out bool isLanLess, out AMTConfigMode mode, out ProvisioningTLSMode TLSMode, out ConfigurationState state, out DatabaseObjects.Version version,
            out bool isMobile, out string uuid, out string fqdn, out string error)
        {
            // All outputs get defaults first, so callers see defined values even when the call
            // throws or fails before writing.
            uint configSettings = 0;
            uint HPBModeInt = 0;
            uint isAMTEnbledUint= 0;
            uint isAMTUint = 0;
            uint isMobileUint = 0;
            uint ignoredStatus1 = 0;
            uint isCCMEnbledUint= 0;
            uint bmHPBSupport = 0;
            uint bmTLSStatus = 0;
            uint ignoredStatus2 = 0;
            uint bmEHBCStatus = 0;
            uint bmLANLess = 0;

            isAMTEnabled = false;
            isMobile = false;
            isCCMEnabled = false;
            HPBSupport = Supported.NotSupported;
            mode = AMTConfigMode.NOT_PROVISIONED;
            TLSMode = ProvisioningTLSMode.NA;
            state = ConfigurationState.PRE_CONFIGURE;
            version = new DatabaseObjects.Version("");
            uuid = string.Empty;
            fqdn = string.Empty;
            error = "";

            StringBuilder sbVersion = new StringBuilder(1000);
            StringBuilder sbUUID = new StringBuilder(1000);
            StringBuilder sbFQDN = new StringBuilder(1000);
            StringBuilder sbDLLError = new StringBuilder(1000); 	// 1000 is supposed to be the maximum Error Message Length you'd ever receive

            // isAMT starts as true and is only cleared on the specific not-AMT code below; after
            // the call it is recalculated from the library flags.
            isAMT = true;
            isEHBCEnabled = false;
            isLanLess = false;

            try
            {
                // The library writes its raw integer outputs into these out parameters and fills
                // the string buffers up to each Capacity.
                uint err = ActivatorDLLManager.GetHostAndMEInfo(out isAMTEnbledUint,
                                                                out isAMTUint,
                                                                out ignoredStatus1,
                                                                out HPBModeInt,
                                                                out ignoredStatus2,
                                                                sbVersion, sbVersion.Capacity,
                                                                out isMobileUint,
                                                                out bmTLSStatus,
                                                                sbUUID, sbUUID.Capacity,
                                                                out isCCMEnbledUint,
                                                                out bmHPBSupport,
                                                                out configSettings,
                                                                sbFQDN,
                                                                sbFQDN.Capacity,
                                                                10u,
                                                                Convert.ToInt32(true),
                                                                out bmEHBCStatus,
                                                                out bmLANLess,
                                                                sbDLLError,sbDLLError.Capacity);


                // Outputs are copied before the status code is checked, so partial results reach
                // the caller even when the call fails.
                isAMTEnabled = (isAMTEnbledUint != 0);
                // A system with management enabled always counts as AMT, even if the separate AMT
                // flag reads zero.
                isAMT = (isAMTEnabled || (isAMTUint != 0));
                isMobile = (isMobileUint != 0);
                isCCMEnabled = (isCCMEnbledUint != 0);
                // These enums are cast straight from raw library values. A value with no named
                // member still passes through unchanged.
                HPBSupport = (Supported)bmHPBSupport;
                isEHBCEnabled = (bmEHBCStatus != 0);
                isLanLess = (bmLANLess != 0);

                mode = (AMTConfigMode)HPBModeInt;
                TLSMode = (ProvisioningTLSMode)bmTLSStatus;
                state = (ConfigurationState)configSettings;
                version = new DatabaseObjects.Version(sbVersion.ToString());
                uuid = sbUUID.ToString();
                fqdn = sbFQDN.ToString();
                error = "";

                // This code means the platform lacks the required firmware generation; the result
                // is false with isAMT cleared, though the other outputs are already filled.
                if (err == 0xC0000063u)
                {
                    //system is not AMT7.1 or above
                    isAMT = false;

                    StringBuilder errDes = new StringBuilder(1000);
                    ActivatorDLLManager.GetErrorString(err, errDes, errDes.Capacity);
                    error = errDes.ToString();
                    return false;
                }
                //though DLL failed after running through all status check
                //the outputs are avaliable and can be used sometimes.
                if ((err != ACU_NO_ERROR)
                       && (err != ACU_COMPLETED_WITH_WARNINGS)
                       && (err != 0xC0002715u))
                {
                    StringBuilder errDes = new StringBuilder(1000);
                    ActivatorDLLManager.GetErrorString(err, errDes, errDes.Capacity);
                    error = errDes.ToString();
                    return false;
                }

            }
            catch
            {
                error = Localised.ACTIVATOR_DLL_EXCEPTION;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the logging of the Activator DLLs
        /// </summary>
        public void IniOutput()
        {
            // Any failure to set up logging is swallowed, so building the model never fails
            // because of the log location.
            try
            {
                StringBuilder sbLogLocation = new StringBuilder(Settings.LogLocation);
                ActivatorDLLManager.IniOutput(
                    0,1,Settings.LogLevel,0,sbLogLocation
                    );
            }
            catch
            {}
        }


        /// <summary>
        /// Set compatibility mode
        /// </summary>
        public void SetCompatibilityMode()
        {
            try
            {
                // This tells the library which DLL version's behaviour to follow; any failure is
                // ignored.
                ActivatorDLLManager.SetCompatibilityMode(new StringBuilder(Constants.getDLLVersion().VersionString));
            }
            catch
            {}
        }

        /// <summary>
        ///  Generate a powerpackage file with the given admin password, DHCP or static configuration.
        /// </summary>
        /// <param name="currentMEBxPwd">The current MEBx password of the output system</param>
        /// <param name="fileName">The package file name with full path</param>
        /// <param name="powerPackegeGUID">The GUID string of the powerpackage</param>
        /// <param name="hostName">The host name of desired system</param>
        /// <param name="domainName">The domain name of the system</param>
        /// <param name="usingDHCP">The flag indicating whether to use Static IP or DHCP</param>
        /// <param name="localHostIP">The local IP of desired system</param>
        /// <param name="subnetMaskIP">The subnet mask IP</param>
        /// <param name="gatewayAddrIP">The default gateway IP</param>
        /// <param name="DNSaddrIP">The DNS IP</param>
        /// <param name="secondaryDNSaddrIP">The secondary DNS IP</param>
        /// <param name="error">Error Message</param>
        /// <returns></returns>
        public bool CreateUSBFile(
            SecureString currentMEBxPwd,
            SecureString newMEBxPwd,
            string fileName,
            string powerPackegeGUID,
            string hostName,
            string domainName,
            bool usingDHCP,
            string localHostIP,
            string subnetMaskIP,
            string gatewayAddrIP,
            string DNSaddrIP,
            string secondaryDNSaddrIP,
            bool usingKVM,
            bool enableKVM,
            USBData.UserConsent enableUserConsent,
            bool enableRemoteITConsentKVM,
            out string error)
        {
            error = "";
            int ERROR_DESC_LENGTH = 1000;

            StringBuilder sbCurrentMEBxPassword = new StringBuilder(SecureStringUtil.SecureStr2String(currentMEBxPwd));
            StringBuilder sbNewMEBxPassword = new StringBuilder(SecureStringUtil.SecureStr2String(newMEBxPwd));
            StringBuilder sbFileName = new StringBuilder(fileName);
            StringBuilder sbPowerPackageGUID = new StringBuilder(powerPackegeGUID);
            StringBuilder sbHostName = new StringBuilder(hostName);
            StringBuilder sbDomainName = new StringBuilder(domainName);
            StringBuilder sbLocalHostIP = new StringBuilder(localHostIP);
            StringBuilder sbSubnetMaskIP = new StringBuilder(subnetMaskIP);
            StringBuilder sbGatewayAddrIP = new StringBuilder(gatewayAddrIP);
            StringBuilder sbDNSaddrIP = new StringBuilder(DNSaddrIP);
            StringBuilder sbSecondaryDNSaddrIP = new StringBuilder(secondaryDNSaddrIP);
            StringBuilder dllErrorDescription = new StringBuilder(ERROR_DESC_LENGTH);

            try
            {
                // The bool and enum flags become ints in InvariantCulture, with user consent
                // converted from its enum value.
                uint err = ActivatorDLLManager.CreateUSBFile(sbCurrentMEBxPassword, sbNewMEBxPassword, sbFileName,
                                        sbPowerPackageGUID, sbHostName, sbDomainName,
                                        Convert.ToInt32(usingDHCP, CultureInfo.InvariantCulture),
                                        sbLocalHostIP, sbSubnetMaskIP, sbGatewayAddrIP,
                                        sbDNSaddrIP, sbSecondaryDNSaddrIP,
                                        Convert.ToInt32(usingKVM),
                                        Convert.ToInt32(enableKVM), Convert.ToInt32((object)enableUserConsent, CultureInfo.InvariantCulture),
                                        Convert.ToInt32(enableRemoteITConsentKVM),
                                        Convert.ToInt32(true),
                                        dllErrorDescription, ERROR_DESC_LENGTH);
                // The not-AMT code counts as success when creating a USB file, with no error text.
                if (err == 0xC0000063u)
                    return true;
                else if ((err != ACU_NO_ERROR) && (err != ACU_COMPLETED_WITH_WARNINGS))
                {
                    error = dllErrorDescription.ToString();
                    return false;
                }
            }
            catch
            {
                // Here an exception gives false with an empty error string, unlike the other
                // methods, which set a message.
                return false;
            }

            return true;
        }

        /// <summary>
        ///  Generate a powerpackage file with the given admin password, DHCP or static configuration.
        /// </summary>
        /// <param name="currentMEBxPwd">Old MEBx password</param>
        /// <param name="newMEBxPwd">New MEBx password to set for AMT</param>
        /// <param name="fileName">The package file name with full path</param>
        /// <param name="powerPackegeGUID">The GUID string of the powerpackage</param>///
        /// <param name="error">Error Message</param>
        /// <returns></returns>
        public bool CreateUSBFileForMultipleSystems(SecureString currentMEBxPwd, SecureString newMEBxPwd,
            string fileName, string powerPackegeGUID, bool AMT7AndUp, int userConsent, out string error)
        {
            error = "";
 		    int ERROR_DESC_LENGTH = 1000;

             StringBuilder sbCurrentMEBxPassword = new StringBuilder(SecureStringUtil.SecureStr2String(currentMEBxPwd));
             StringBuilder sbNewMEBxPassword = new StringBuilder(SecureStringUtil.SecureStr2String(newMEBxPwd));
            StringBuilder sbFileName = new StringBuilder(fileName);
            StringBuilder sbPowerPackageGUID = new StringBuilder(powerPackegeGUID);
            StringBuilder dllErrorDescription = new StringBuilder(ERROR_DESC_LENGTH);

            try
            {
                // userConsent is passed as the caller gave it, with no check of its range.
                uint err = ActivatorDLLManager.CreateUSBFileForMultipleSystems(sbCurrentMEBxPassword, sbNewMEBxPassword, sbFileName,
                                        sbPowerPackageGUID, 
                                        Convert.ToInt32(AMT7AndUp), userConsent,
                                        Convert.ToInt32(true),
                                        dllErrorDescription, ERROR_DESC_LENGTH);

                if ((err != ACU_NO_ERROR) && (err != ACU_COMPLETED_WITH_WARNINGS))
                {
                    error = dllErrorDescription.ToString();
                    return false;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }

            return true;
        }
        #endregion
    }
}
