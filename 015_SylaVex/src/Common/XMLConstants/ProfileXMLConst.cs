/*
 * Names used in the profile XML, grouped by section in nested classes so a reference reads like
 * its place in the document, for example ProfileXMLConst.CIRA.Server.MPSAddress. All are const, so
 * they can be switch labels when dispatching on a node name. XML names are case-sensitive, so each
 * value must match the document exactly.
 */
namespace SylaVex.Common.XMLConstants
{
    internal class ProfileXMLConst
    {
        public const string Profile = "Profile";
        public const string ProfileVersion = "ProfileVersion";
        /// <summary>
        /// Version holds SCSVersion, not ProfileVersion, which has its own constant above.
        /// </summary>
        public const string Version = "SCSVersion";
        public const string ProfileId = "ProfileId";
        /// <summary>
        /// ProfileId and ProfileID differ only in the case of the last letter; XML treats them as
        /// different names, so use the one whose exact spelling the node has.
        /// </summary>
        public const string ProfileID = "ProfileID";
        public const string Description = "Description";
        public const string AdminCredentials = "AdminCredentials";
        /// <summary>
        /// mebx_password is a separate name from RCS.MEbxPassword; the two are not interchangeable.
        /// </summary>
        public const string mebx_password = "mebx_password";
        /// <summary>
        /// Same value as _802WiredSettings.PXETimeout, so the name alone does not show which
        /// section a node belongs to.
        /// </summary>
        public const string PXETimeout = "PXETimeout";
        public const string EnvironmentDetection = "EnvironmentDetection";
        public const string Suffix = "Suffix";
        public const string AllowVPN = "AllowVPN";

        public const string AdminPassword = "AdminPassword";
        public const string SourceForAdminPassword = "SourceForAdminPassword";

        public class DomainUserData
        {
            /// <summary>
            /// DomainUser is a prefix of both DomainUserCredentials and DomainUserPassword, so
            /// compare whole names rather than prefixes.
            /// </summary>
            public const string DomainUserCredentials = "DomainUserCredentials";
            public const string DomainUser = "DomainUser";
            public const string DomainUserPassword = "DomainUserPassword";
        }

        public class RCS
        {
            public const string RCSParameters          = "RCSParameters";
            public const string PreferredMode          = "PreferredMode";
            public const string RetryForBusy           = "RetryForBusy";
            public const string RCSAddress             = "RCSAddress";
            public const string RCSProfileName         = "RCSProfileName";
            /// <summary>
            /// ProfileName differs from RCSProfileName and equals WirelessProfile.ProfileName.
            /// </summary>
            public const string ProfileName           = "ProfileName";
            public const string MEbxPassword           = "MEbxPassword";
            public const string WMIUser                = "WMIUser";
            public const string WMIUserPassword        = "WMIUserPassword";
            public const string SetADObjectViaRCS      = "SetADObjectViaRCS";
            public const string RequestCertificateViaRCS = "RequestCertificateViaRCS";
        }

        public class TLS
        {
            public const string TLSSettings = "TLSSettings";
            public const string TLSServerCertificate = "TLSServerCertificate";
            public const string TrustedFqdnSuffix = "TrustedFqdnSuffix";
            public const string NetworkTLSAuthentication = "NetworkTLSAuthentication";
            /// <summary>
            /// Plural and singular pairs such as CRLs/CRL and SerialNumbers/SerialNumber are
            /// distinct strings that differ by one letter.
            /// </summary>
            public const string CRLs = "CRLs";
            public const string CRL = "CRL";
            public const string CRLUri = "CRLUri";
            public const string SerialNumber = "SerialNumber";
            public const string SerialNumbers = "SerialNumbers";
        }

        public class CIRA
        {
            public const string RemoteAccess = "RemoteAccess";
            public const string EnableClientInitiatedViaOS = "EnableClientInitiatedViaOS";
            public const string EnableClientInitiatedViaBIOS = "EnableClientInitiatedViaBIOS";

            public class Server
            {
                public const string MPSs = "MPSs";
                public const string MPS = "MPS";
                public const string MPSId = "MPSId";
                public const string MPSAddress = "MPSAddress";
                /// <summary>
                /// MPSaddressPort has a lower-case a, unlike MPSAddress; keep the exact case.
                /// </summary>
                public const string MPSaddressPort = "MPSaddressPort";
                public const string MPSCn = "MPSCn";
                public const string MPSAuthenticationUsingCertificate = "MPSAuthenticationUsingCertificate";
                public const string MPSCertificate = "MPSCertificate";
                public const string MPSCredentials = "MPSCredentials";
                public const string MPSUsername = "MPSUsername";
                public const string MPSPassword = "MPSPassword";
            }

            public class Policy
            {
                public const string RemoteAccessPolicies = "RemoteAccessPolicies";
                public const string RemoteAccessPolicy = "RemoteAccessPolicy";
                /// <summary>
                /// PrimaryMps and SecondaryMps write Mps, not the MPS used in the Server names.
                /// </summary>
                public const string PrimaryMps = "PrimaryMps";
                public const string SecondaryMps = "SecondaryMps";
                public const string RemoteAccessPolicyName = "RemoteAccessPolicyName";
                public const string TunnelLifeTime = "TunnelLifeTime";
                public const string UserTrigger = "UserTrigger";
                public const string AlertTrigger = "AlertTrigger";
                public const string PeriodicTrigger = "PeriodicTrigger";
                public const string TimeBetweenConn = "TimeBetweenConn";
            }
        }

        public class Power
        {
            public const string PowerOptions = "PowerOptions";
            public const string PowerState = "PowerState";
            public const string WakeOnNetAccessSleepTimer = "WakeOnNetAccessSleepTimer";
        }

        public class Interfaces
        {
            public const string EnabledInterfaces = "EnabledInterfaces";
            public const string EnableSOL = "EnableSOL";
            public const string EnableIDER = "EnableIDER";
            public const string EnableWebUI = "EnableWebUI";
            public const string EnablePingResponse = "EnablePingResponse";
            public const string EnableLocalTimeSync = "EnableLocalTimeSync";

            public const string EnableKVM = "EnableKVM";
            public const string RFBPassword = "RFBPassword";
            public const string KVMOptions = "KVMOptions";
            public const string EnableUserConsent = "EnableUserConsent";
            public const string UserConsentTimeout = "UserConsentTimeout";
        }

        public class AD
        {
            public const string ADIntegration = "ADIntegration";
            public const string EnableADIntegration = "EnableADIntegration";
            /// <summary>
            /// ADOU has the same value as WMIPlatformConstants.ADOU; adouDN below starts with a
            /// lower-case a.
            /// </summary>
            public const string ADOU = "ADOU";
            public const string ADObjectProvided = "ADObjectProvided";
            /// <summary>
            /// AdObjectFilePath writes Ad, not the AD used by the other names in this class.
            /// </summary>
            public const string AdObjectFilePath = "AdObjectFilePath";
            public const string adouDN = "adouDN";
            public const string ADCustomAttributes = "ADCustomAttributes";
            public const string ADIsOSHostName = "ADIsOSHostName";
        }

        public class ACLData
        {
            public const string ACLs = "ACLs";
            public const string ACL = "ACL";
            public const string IsDigestUser = "IsDigestUser";
            public const string Digest = "Digest";
            public const string DigestUsername = "DigestUsername";
            public const string DigestPassword = "DigestPassword";
            public const string Kerberos = "Kerberos";
            public const string KerberosSID = "KerberosSID";
            public const string AccessPermissionType = "AccessPermissionType";
            public const string Realms = "Realms";
            public const string RealmId = "RealmId";
        }

        public class TrustedRoot
        {
            public const string RootCertificates = "RootCertificates";
            public const string AddOnly = "AddOnly";
            /// <summary>
            /// RootCertificates and RootCertificate differ by one letter, as do Certificates and
            /// Certificate in CertGeneration.
            /// </summary>
            public const string RootCertificate = "RootCertificate";
            public const string RootCertificateId = "RootCertificateId";
            public const string RootCertificateFile = "RootCertificateFile";
            public const string RootCertificateBase64 = "RootCertificateBase64";
        }

        public class CertGeneration
        {
            public const string Certificates = "Certificates";
            public const string Certificate = "Certificate";
            public const string CertificateProperties = "CertificateProperties";
            public const string CertificateFile = "CertificateFile";
            public const string PrivateKeyFile = "PrivateKeyFile";
            public const string CertificateRequestProperties = "CertificateRequestProperties";
            public const string CertificateProvided = "CertificateProvided";
            public const string CertificationAuthorityType = "CertificationAuthorityType";
            public const string CertificateTemplate = "CertificateTemplate";
            public const string CertificateInfo = "CertificateInfo";
            public const string CertificateSecureInfo = "CertificateSecureInfo";
            public const string CNs = "CNs";
            public const string CN = "CN";
            public const string CertificateId = "CertificateId";
            public const string CertificationAuthorityTarget = "CertificationAuthorityTarget";
        }

        public class WirelessProfile
        {
            public const string EnableWireless = "EnableWireless";
            /// <summary>
            /// EnableWireless is a prefix of EnableWirelessInSx, so compare whole names rather than
            /// prefixes.
            /// </summary>
            public const string EnableWirelessInSx = "EnableWirelessInSx";
            public const string Wireless = "Wireless";
            public const string Profiles = "Profiles";
            public const string WIFISyncType = "WIFISyncType";
            /// <summary>
            /// Profile and ProfileName equal ProfileXMLConst.Profile and RCS.ProfileName, so
            /// matching on the name alone cannot tell these nodes apart from those.
            /// </summary>
            public const string Profile = "Profile";
            public const string ProfileName = "ProfileName";
            public const string ProfilePriority = "ProfilePriority";
            public const string SSID = "SSID";
            public const string SecuritySettingsType = "SecuritySettingsType";
            public const string EncryptionType = "EncryptionType";
            public const string PassPhrase = "PassPhrase";
            /// <summary>
            /// IEEE8021xProfileId has the same value here, in _802WiredSettings and in
            /// _802xProfile.
            /// </summary>
            public const string IEEE8021xProfileId = "IEEE8021xProfileId";
        }

        public class EAC
        {
            public const string EACSettings = "EACSettings";
            public const string EnableEAC = "EnableEAC";
            public const string EACVendors = "EACVendors";
            public const string EACHash = "EACHash";
            public const string EACCertificate = "EACCertificate";
        }

        /// <summary>
        /// The leading underscore is needed because a C# identifier cannot start with a digit;
        /// _802xProfile below follows the same rule.
        /// </summary>
        public class _802WiredSettings
        {
            public const string Wired8021xSetting = "Wired8021xSetting";
            public const string Enable8021xSettings = "Enable8021xSettings";
            public const string PXETimeout = "PXETimeout";
            public const string EnableAMTonly8021x = "EnableAMTonly8021x";
            public const string IEEE8021xProfileId = "IEEE8021xProfileId";
        }

        public class _802xProfile
        {
            public const string IEEE8021xProfiles = "IEEE8021xProfiles";
            /// <summary>
            /// IEEE8021xProfiles and IEEE8021xProfile differ by one letter, the plural being a
            /// separate name.
            /// </summary>
            public const string IEEE8021xProfile = "IEEE8021xProfile";
            public const string IEEE8021xProfileId = "IEEE8021xProfileId";
            public const string IEEE8021xProfileName = "IEEE8021xProfileName";
            public const string RoamingIdentity = "RoamingIdentity";
            public const string Protocol = "Protocol";
            public const string SubjectNameVerification = "SubjectNameVerification";
            /// <summary>
            /// SubjectName is a prefix of SubjectNameVerification, so compare whole names rather
            /// than prefixes.
            /// </summary>
            public const string SubjectName = "SubjectName";
            public const string IEEE8021xCertificate = "IEEE8021xCertificate";
            public const string IEEE8021xRootCertificate = "IEEE8021xRootCertificate";
        }
    }
}
