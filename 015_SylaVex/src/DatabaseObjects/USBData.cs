/*
 * Property bag with no logic of its own: it holds a selected drive, three SecureString passwords,
 * network addressing strings, KVM and consent settings, and a copy-success flag with error text,
 * all freely settable.
 */
using System.IO;
using System.Security;

namespace SylaVex.DatabaseObjects
{
    public class USBData
    {
        public enum UserConsent
        {
            NONE = 0x00,
            KVM = 0x01,
            ALL = 0xFF,
        }

        public DriveInfo SelectedDrive { get; set; }

        /// <summary>
        /// The passwords are held as SecureString references; nothing in this class creates, copies
        /// or disposes them.
        /// </summary>
        public SecureString OldPassword { get; set; }

        public SecureString NewPassword { get; set; }

        public SecureString Password { get; set; }

        public bool UseExistingPSK { get; set; }

        public bool AMT7AndUp { get; set; }

        public string powerPackegeStr { get; set; }

        public string hostName { get; set; }
        public string domainName { get; set; }
        public bool usingDHCP { get; set; }
        public string localHostIP { get; set; }
        public string subnetMaskIP { get; set; }
        public string gatewayAddrIP { get; set; }
        public string DNSaddrIP { get; set; }
        public string secondaryDNSaddrIP { get; set; }

        public bool enableKVM { get; set; }
        public UserConsent enableUserConsent { get; set; }
        public bool enableRemoteITConsentKVM { get; set; }

        public bool SuccessCopyBin { get; set; }

        public string ErrorManualUSB { get; set; }

        public USBData()
        {
        }
    }
}
