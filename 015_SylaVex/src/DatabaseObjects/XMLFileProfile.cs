/*
 * Profile subtype backed by a file path. The constructor sets file-profile defaults, and Clone and
 * LoadProfile copy base profile fields. Equals and GetHashCode both use Path alone, so the two
 * stay consistent.
 */
using System;
using System.IO;
using System.Management;
using System.Security;
using System.Xml.Serialization;
using ScsStrings.Properties;

namespace SylaVex.DatabaseObjects
{
    [XmlRoot("Profile")]
    public class XMLFileProfile : Profile
    {
        public XMLFileProfile()
        {
            Path = "";
            Valid = true;
            versionRequired = true;

            // Transport control
            EnablePing = EnableIder = EnableSol = EnableWebui = EnableKVM
                = EnableCILABIOS = EnableCILAOS = SynchWiFi = true;
            // 802.1x
            _8021xEnabled = ACLEnabled = DomainEnabled
                = EacEnabled = WiFiEnabled = RAEnabled = WiFiEnabledInSx
                = ADIntegrationEnabled = false;
            // Every third-party flag and local time sync start off.
            _8021x3rdParty = ACL3rdParty = Domain3rdParty
                = Eac3rdParty = Interfaces3rdParty = Power3rdParty
                = TLS3rdParty = WiFi3rdParty = RA3rdParty
                = KVM3rdParty = ADIntegration3rdParty = Admin3rdParty
                = EnableLocalTimeSync = false;
            TLSData.Type = TLS.TLS_TYPE.NONE;

            // New file profiles default to the always-on power policy.
            PowerPolicy = new PowerPolicyType(PlatformPowerState.ALWAYS_ON);
            IdleTimeout = 3;
            ADCustomAttributes = "";
        }

        public void Clone(XMLFileProfile o)
        {
            // With a null o, Path resets to the empty default of a new XMLFileProfile.
            XMLFileProfile p = o ?? new XMLFileProfile();

            base.Clone(o);
            Path = p.Path;
        }

        public void LoadProfile(Profile p)
        {
            // Copies base profile fields only, so Path and the other file properties keep their
            // current values.
            base.Clone((Profile)p);
        }

        public override bool Equals(object obj)
        {
            if ((obj == DBNull.Value) || (obj == null))
            {
                return false;
            }
            // Returns false when obj is not an XMLFileProfile.
            XMLFileProfile other = obj as XMLFileProfile;
            // Two profiles with null Path compare equal. Paths are compared by ordinal string
            // equality, so a case difference makes them unequal.
            return other != null && other.Path == Path;
        }

        public override int GetHashCode()
        {
            return Path == null ? 0 : Path.GetHashCode();
        }

        #region Properties

        public string Path { get; set; }
        public string PathBeforeEdit { get; set; }
        /// <summary>
        /// Marked XmlIgnore, like FileName and ProfileWasLoaded, so it is never written to or read
        /// from the serialized profile.
        /// </summary>
        [XmlIgnore]
        public SecureString Passsword2EncryptFile { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }
        [XmlIgnore]
        public bool ProfileWasLoaded { get; set; }

        #endregion
    }
}
