/*
 * Models one configuration profile kept in a database and converts it to and from a custom XML
 * form through IXmlSerializable. Most features have an enable flag and a paired 3rdParty flag.
 * WriteXml emits a feature's section only when its 3rdParty flag is false. ReadXml starts with
 * every such flag true and clears each one when it meets that section, so a missing section reads
 * back as third-party controlled. Objects that point at each other (certificate generations,
 * 802.1x profiles, trusted roots, MPS servers) are written as numeric ids and reconnected by
 * matching tempID values after the read loop. The Xml property and Clone fully parse only profiles
 * whose TargetSolution GUID is KnownGuids.AMT; other profiles carry their XML as an opaque string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Xml.Schema;
using System.Globalization;
using ScsStrings.Properties;
using SylaVex.Common;
using XMLConstants = SylaVex.Common.XMLConstants;
using SylaVex.Utils;
using ProfileEditorCommons;

namespace SylaVex.DatabaseObjects
{/// <summary>
 /// Class represents a profile in the database
 /// </summary>
    [Serializable, XmlRoot("Profile")]
    public class Profile : ProfileMetadata, IXmlSerializable
    {
        #region public data

        /// <summary>
        /// RCS related parameters of the profile
        /// </summary>
        public RCSParams RCSData;

        /// <summary>
        /// Profile Network settings
        /// </summary>
        public NetworkSettings Network { get; set; }

        /// <summary>
        /// Unique identifier for the profile
        /// </summary>
        public uint Id
        {
            get
            {
                // Maps the nullable InstanceId onto a plain uint, so a profile whose InstanceId is
                // null reports Id 0. WriteXml treats 0 as having no id and leaves out ProfileId.
                // Equals and the == operator compare this value, so two unsaved profiles both have
                // Id 0.
                return InstanceId ?? 0;
            }
            set
            {
                InstanceId = value;
            }
        }

        /// <summary>
        /// Profile as XML. AMT profiles are serialized in full, other profiles keep their XML as a string.
        /// </summary>
        public override string Xml
        {
            get
            {
                // For the AMT target the whole object is serialized on each read of this property.
                // Because Profile implements IXmlSerializable, XmlSerializer writes the Profile
                // root named by XmlRoot and fills it through WriteXml. Any other target returns
                // the string stored in the base class unchanged, and its content is never parsed
                // here.
                if (TargetSolution.PluginGuid.Equals(KnownGuids.AMT))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(Profile));
                    StringWriter writer = new StringWriter();
                    serializer.Serialize(writer, this);
                    return writer.ToString();
                }
                return base.Xml;
            }
            set
            {
                if (TargetSolution.PluginGuid.Equals(KnownGuids.AMT))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(Profile));
                    StringReader reader = new StringReader(value);
                    // Deserialize builds a fresh Profile, whose constructor sets defaults and
                    // empty lists, and fills it through ReadXml. Clone then copies that result
                    // into this instance. Reading into a separate object matters because the
                    // section readers only append to lists, while Clone clears or replaces this
                    // instance's lists before refilling them.
                    Profile profile = (Profile)serializer.Deserialize(reader);
                    Clone(profile);
                    return;
                }
                base.Xml = value;
            }
        }

		/// <summary>
		/// Is profile valid
		/// </summary>
		public bool Valid {get;set;}

        /// <summary>
        /// Admin password if admin password source is defined.
        /// </summary>
        public SecureString AdminPassword { get; set; }
        
        /// <summary>
        /// Enumeration describing which source admin password is retrieved from
        /// </summary>
        public enum AdminPasswordSource {FIXED, RANDOM, MASTER}
        /// <summary>
        /// Selects which of the three sources the admin password comes from. Only FIXED makes
        /// WriteXml write AdminPassword itself. The value travels in XML as Defined, Random or
        /// Master, produced and parsed by the two helpers below.
        /// </summary>
        public AdminPasswordSource SourceForAdminPassword { get; set;}

        /// <summary>
        /// Return AdminPasswordSource as a string
        /// </summary>
        /// <returns>Correct admin source password as a string. Used in serialization to XML</returns>
        private string GetAdminPasswordSourceString()
        { switch (SourceForAdminPassword)
            {
                // FIXED is written as Defined rather than Fixed. MASTER shares the default branch,
                // so any enum value outside the three named ones is also written as Master.
                case AdminPasswordSource.FIXED:
                    return "Defined";  
                case AdminPasswordSource.RANDOM:
                    return "Random";
                case AdminPasswordSource.MASTER:
                default:
                    return "Master";
            }
        }

        /// <summary>
        /// Get correct AdminPasswordSource from a string
        /// </summary>
        /// <param name="str">String to translate into an AdminPasswordSource. Used by Deserialize from XML</param>
        /// <returns>AdminPasswordSource from a string</returns>
        private AdminPasswordSource GetAdminPasswordSourceFromString(string str)
        {   if (str.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "defined") return AdminPasswordSource.FIXED;
            if (str.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "random") return AdminPasswordSource.RANDOM;
            return AdminPasswordSource.MASTER;
        }

        /// <summary>
        /// User for authenitcation with a Profile enterprise domain
        /// </summary>
        public string DomainUser { get; set; }

        /// <summary>
        /// Password for authenitcation with a Profile enterprise domain
        /// </summary>
        public SecureString DomainUserPassword { get; set; }

        /// <summary>
        /// Whether Active Directory Integration is enabled or not
        /// </summary>
        public bool ADIntegrationEnabled { get; set; }

        /// <summary>
        /// ADIntegrationAdvancedControl - whether AD feature is 3rd party controlled or not
        /// </summary>
        public bool ADIntegration3rdParty { get; set; }

        /// <summary>
        /// Active Directory FQDN
        /// </summary>
        public string ADPath { get; set; }

        /// <summary>
        /// Whether Active Directory settings is defined as AD path
        /// </summary>
        public bool ADPathBased { get; set; }

        /// <summary>
        /// Active Directory OU  Name
        /// </summary>
        public string ADOU { get; set; }

         /// <summary>
        /// Active Directory Custom Attributes 
        /// </summary>
        public string ADCustomAttributes { get; set; }

         /// <summary>
        ///  Active Directory object name should be set to the host OS HostName
        /// </summary>
        public bool ADIsADobjectNameOSHostName { get; set; }

        /// <summary>
        /// Whether Access Control mechanism feature is defined in profile
        /// </summary>
        public bool ACLEnabled { get; set; }

        /// <summary>
        /// ACLAdvancedControl - whether AMT access controls feature is 3rd party controlled or not
        /// </summary>
        public bool ACL3rdParty { get; set; }

        /// <summary>
        /// Collection of the ACL entries exists in a Profile
        /// </summary>
        public List<AclEntry> AclList { get; private set; }

        /// <summary>
        /// Whether any ACL entry uses Kerberos (non Digest) authentication.
        /// </summary>
        public bool HasKrbACLs
        {
            get
            {
                // Returns false at once when ACLs are off or third-party controlled, whatever
                // AclList holds. Otherwise it stops at the first entry whose Digest is false. An
                // empty list gives false.
                if (!ACLEnabled || ACL3rdParty) return false;
                foreach (AclEntry acl in AclList)
                    if (acl.Digest == false) return true;

                return false;
            }
        }

        /// <summary>
        /// Whether Wireless is defined in a profile
        /// </summary>
        public bool WiFiEnabled { get; set; }

        /// <summary>
        /// Whether Wireless should be enabled in Sx state.
        /// </summary>
        public bool WiFiEnabledInSx { get; set; } 

        /// <summary>
        /// WirelessAdvancedControl - whether Wireless support configuration feature is 3rd party controlled or not
        /// </summary>
        public bool WiFi3rdParty { get; set; }

        /// <summary>
        /// Whether 8021x profile is enabled or not
        /// </summary>
        public bool _8021xEnabled { get; set; }

        /// <summary>
        /// _8021xControlAdvancedControl - whether 8021x configuration feature is 3rd party controlled or not
        /// </summary>
        public bool _8021x3rdParty { get; set; }

        /// <summary>
        /// Marks a wireless setup with no profiles. ReadWirelessProfilesXml sets it when the
        /// Profiles element is empty. ReadWirelessSettingsXml clears it at the end of the Wireless
        /// section when wireless is disabled. Clone copies it and the == operator compares it.
        /// </summary>
        public bool WiFiConnectionless { get; set; }

        /// <summary>
        /// 802.1x Profile used when profile is uploadad using pxe pr uac.
        /// </summary>
        /// <see cref="_8021xS0Control"/>
        public Ieee8021xProfile _8021xProfile { get; set; }

        /// <summary>
        /// When set high the _8021xProfile is used also in SO mode
        /// </summary>
        public bool _8021xS0Control { get; set; }

        /// <summary>
        /// Specifies the desire to get profile by pxe after power up if no LAN exists.
        /// </summary>
        public uint _8021xPxeTimeout { get; set; }

        /// <summary>
        /// Whether PXE boot is allowed with 802.1x
        /// </summary>
        public bool _8021xPxeEnable { get; set; }

        /// <summary>
        /// Collection of 8021x profiles defined in a profile
        /// </summary>
        public List<Ieee8021xProfile> _802Profiles { get; private set; }

        /// <summary>
        /// Whether the specific  given 802.1x profile is used in a profile or not
        /// </summary>
        /// <param name="p">802.1x profile to check if used</param>
        /// <returns>true if 802.1x profile is used in a Profile (either as an 802.1x profile or a wifi Profile), otherwise false</returns>
        public bool Is802InUse(Ieee8021xProfile p)
        {
            // First case: the wired 802.1x profile counts as in use only when wired 802.1x is
            // enabled, controlled here and set. Matching is by UniqueId, not by reference, so a
            // clone with the same UniqueId also matches.
            if (_8021xEnabled && _8021xProfile != null && !_8021x3rdParty &&
                _8021xProfile.UniqueId == p.UniqueId)
                return true;

            // Second case: a wireless profile uses p only if wireless is enabled and controlled
            // here, that wireless profile does not use a passphrase, and its 802.1x profile has
            // p's UniqueId. Wireless profiles with a null 802.1x reference are skipped.
            if (!WiFi3rdParty && WiFiEnabled)
                foreach (WiFiProfile w in WiFiProfiles)
                    if (!w.UsePassphrase && w.WiFi8021xProfile != null &&
                        w.WiFi8021xProfile.UniqueId == p.UniqueId)
                        return true;

            return false;
        }

        /// <summary>
        /// Does the profile has a non GTC 802.1x profile that is used
        /// </summary>
        public bool AnyNonGTC802InUse
        {
            get
            {
                // EAP_GTC profiles are skipped before Is802InUse is called, so a profile whose
                // only used 802.1x profile is GTC gives false.
                foreach (Ieee8021xProfile p in _802Profiles)
                    if (p.Protocol != Ieee8021xProfile.ProtocolType.EAP_GTC &&
                        Is802InUse(p)) return true;

                return false;
            }
        }

        /// <summary>
        /// Whether any of the features is 3rd party controlled
        /// </summary>
        public bool hasAny3rdParty
        {
            get
            {
                // ORs all twelve 3rdParty flags. ReadXml sets these same twelve flags to true
                // before reading, so after a read this is false only when every one of those
                // sections was present.
                return _8021x3rdParty || ACL3rdParty || Domain3rdParty || Eac3rdParty || Interfaces3rdParty ||
                    Power3rdParty || TLS3rdParty || WiFi3rdParty || RA3rdParty || KVM3rdParty ||
                    ADIntegration3rdParty || Admin3rdParty;
            }
        }

        /// <summary>
        /// Whether there is any wifi profile that uses 802.1x
        /// </summary>
        public bool AnyWifiUses802
        {
            get
            {
                // A wireless profile counts as using 802.1x whenever it does not use a passphrase,
                // whether or not its WiFi8021xProfile is set. WriteXml uses this to decide on the
                // IEEE8021xProfiles section and in the test that skips the Certificates section.
                if (!WiFiEnabled || WiFi3rdParty) return false;
                foreach (WiFiProfile wifiProfile in WiFiProfiles)
                    if (wifiProfile.UsePassphrase == false) return true;
                return false;
            }
        }

        /// <summary>
        /// Whether any 802.1x profile is in use
        /// </summary>
        public bool Has802sInUse
        {
            get
            {
                // True as soon as any listed 802.1x profile passes Is802InUse. An empty
                // _802Profiles gives false.
                foreach (Ieee8021xProfile p in _802Profiles)
                    if (Is802InUse(p)) return true;

                return false;
            }
        }

        /// <summary>
        /// Whether TLS is defined on the profile
        /// </summary>
        public bool TlsEnabled
        {
            // TLS has no separate enable flag. It is on whenever its type is not NONE.
            get { return TLSData.Type != TLS.TLS_TYPE.NONE; }
        }

        /// <summary>
        /// TLSAdvancedControl - whether TLS configuration feature is 3rd party controlled or not
        /// </summary>
        public bool TLS3rdParty { get; set; }

        /// <summary>
        /// Profile TLS settings
        /// </summary>
        public TLS TLSData { get; set; }

        /// <summary>
        /// Collection of ecterprise domains names that are set in the profile
        /// </summary>
       public List<string> EnterpriseDomains { get; private set; }

        /// <summary>
        /// Collection of all given client certificates (of RCS CA and of the root certification authority to which the client certificates chain to, in the case of Smart Card authentication in the EAP-TLS method)
        /// </summary>
        public List<DisplayCertificate> TrustedRootCertificates { get; private set; }

        /// <summary>
        /// When true the AMT firmware will remove all existing RCS CA root certs and add only the once in the profile.
        /// </summary>
        public bool AddOnly { get; set; }

        /// <summary>
        /// Decides in WriteXml whether a RootCertificates section is written at all. It is true
        /// when at least one of TLS, wired 802.1x or remote access is controlled here. It is also
        /// true when a non-GTC 802.1x profile is in use, which can happen through wireless while
        /// the other three are third-party.
        /// </summary>
        protected bool controlsSomeOfTROptions()
        {
            return (!TLS3rdParty || !_8021x3rdParty || AnyNonGTC802InUse || !RA3rdParty);
        }
	
        /// <summary>
        /// When one of the features used in the profile requires adding
        /// trusted roots, the AddOnly flag should be false (unless the RCS
        /// is also controlled.
        /// </summary>
        public bool needsSomeOfTROptions()
        { 
            // Decides in WriteXml whether root certificate entries are listed inside
            // RootCertificates. Example: TLS third-party, no non-GTC 802.1x in use, and remote
            // access controlled and enabled gives true through the last term. With remote access
            // disabled as well it gives false, and RootCertificates is then written holding only
            // AddOnly.
            return (!TLS3rdParty && TlsEnabled && TLSData.Type == TLS.TLS_TYPE.MUTUAL) ||
                AnyNonGTC802InUse ||
                (!RA3rdParty && RAEnabled);
        }
		
        /// <summary>
        /// Collection of 3 types (well known SSID, SSID and password, EAP)  of wireless profiles
        /// </summary>
        public List<WiFiProfile> WiFiProfiles { get; private set; }

        /// <summary>
        /// Producing a list of wifi profile names - meant for UI
        /// </summary>
        /// <returns>List of the wifi profiles names</returns>
        public List<string> GetWiFiNames()
        {
            // Names come out in list order and may repeat if two wireless profiles share a name.
            // The returned list is new, so changing it does not touch WiFiProfiles.
            List<string> ret = new List<string>();
            foreach (WiFiProfile p in WiFiProfiles)
            {
                ret.Add(p.Name);
            }
            return ret;
        }

        /// <summary>
        /// Producing a list of 802.1x profile names - meant for UI
        /// </summary>
        /// <returns>List of the 8021x profiles names</returns>
        public List<string> Get802Names()
        {
            // Works like GetWiFiNames but over _802Profiles, including profiles that are not in
            // use.
            List<string> ret = new List<string>();
            foreach (Ieee8021xProfile p in _802Profiles)
            {
                ret.Add(p.Name);
            }
            return ret;
        }

        /// <summary>
        /// Whether remote access is defined in the profile
        /// </summary>
        public bool RAEnabled { get; set; }

        /// <summary>
        /// Whether remote access is 3rd party controlled or not
        /// </summary>
        public bool RA3rdParty { get; set; }

        /// <summary>
        /// Remote access policies (tirggers)
        /// </summary>
        public List<RemoteAccessPolicy> RAPolicies { get; private set; }

        /// <summary>
        /// List of MPS servers defined in a profile
        /// </summary>
        public BindingList<MPS> MPSs { get; private set; }

        /// <summary>
        /// Are all three triggers in use
        /// </summary>
        public bool hasAllTriggers
        {
            // True only when each of the three trigger kinds appears in at least one policy. Each
            // check already returns false when remote access is disabled or third-party, so this
            // does too.
            get { return HasFCFH && HasAlert && HasPeriodic; }
        }

        /// <summary>
        /// Whether user initiated trigger is defined and used in a profile or not
        /// </summary>
        public bool HasFCFH
        {
            get
            {
                // This guard, and the matching ones in HasAlert and HasPeriodic, make triggers
                // count only for remote access that is enabled and controlled here. Otherwise the
                // policy list is not consulted.
                if (!RAEnabled || RA3rdParty) return false;
                foreach (RemoteAccessPolicy p in RAPolicies)
                    if (p.TriggerUserInitiated) return true;
                return false;
            }
        }

        /// <summary>
        /// Whether alert trigger is used in a profile or not
        /// </summary>
        public bool HasAlert
        {
            get
            {
                if (!RAEnabled || RA3rdParty) return false;
                foreach (RemoteAccessPolicy p in RAPolicies)
                    if (p.TriggerAlert) return true;
                return false;
            }
        }

        /// <summary>
        /// Whether periodic trigger is used in a profile or not
        /// </summary>
        public bool HasPeriodic
        {
            get
            {
                if (!RAEnabled || RA3rdParty) return false;
                foreach (RemoteAccessPolicy p in RAPolicies)
                    if (p.TriggerPeriodically) return true;
                return false;
            }
        }

        /// <summary>
        /// The constructor sets this false. When a derived class sets it true, ReadXml throws
        /// InvalidXMLVersionException after reading a document that had no SCSVersion element.
        /// </summary>
        protected bool versionRequired { get; set; }

        /// <summary>
        /// Whether detection by user connection is allowed or not
        /// </summary>
        public bool DomainEnabled { get; set; }
        /// <summary>
        /// Whether Domain Detection basild is 3rd party controlled or not
        /// </summary>
        public bool Domain3rdParty { get; set; }

        /// <summary>
        /// Whether the EnabledInterface option is 3rd party controlled or not
        /// </summary>
        public bool Interfaces3rdParty { get; set; }
        /// <summary>
        /// Whether the KVM option is 3rd party controlled or not
        /// </summary>
        public bool KVM3rdParty { get; set; }
        /// <summary>
        /// Whether the Admin Credentials option is 3rd party controlled or not
        /// </summary>
        public bool Admin3rdParty { get; set; }
        /// <summary>
        /// Whether the Power option is 3rd party controlled or not
        /// </summary>
        public bool Power3rdParty { get; set; }
        /// <summary>
        /// Whether to synch Profile wireless with WLAN service
        /// </summary>
        public bool SynchWiFi { get; set; }

        /// <summary>
        /// Whether VPN should be setup or not
        /// </summary>
        public bool EnableHostVpn { get; set; }

        /// <summary>
        /// Whether CIRA is active on AMT LAN interface when host OS is up
        /// </summary>
        public bool EnableCILAOS { get; set; }

        /// <summary>
        /// Whether CIRA is active on the AMT LAN interface when host OS is not up
        /// </summary>
        public bool EnableCILABIOS { get; set; }

        /// <summary>
        /// Whether Ping is enable or not
        /// </summary>
        public bool EnablePing { get; set; }

        /// <summary>
        /// Whether local time synchronization is enabled or not
        /// </summary> 
        public bool EnableLocalTimeSync { get; set; }
 
        /// <summary>
        /// Whether enable network VLAN or not
        /// </summary>
        public bool EnableVlan { get; set; }

        /// <summary>
        /// VLAN configured on the AMT LAN interface 
        /// </summary>
        public int VlanTag { get; set; }

        /// <summary>
        /// Whether webui is enabled or not
        /// </summary>
        public bool EnableWebui { get; set; }

        /// <summary>
        /// Whether SOL is enabled or not
        /// </summary>
        public bool EnableSol { get; set; }

        /// <summary>
        /// Whether IDE-R is enabled or not
        /// </summary>
        public bool EnableIder { get; set; }

        /// <summary>
        /// Whether KVM is enabled or not
        /// </summary>
        public bool EnableKVM { get; set; }

        /// <summary>
        /// Profile KVM Settings
        /// </summary>
        public ProfileKVMSettings KVMSettings { get; set; }

        /// <summary>
        /// Kerberos clock tolerance
        /// </summary> 
        public int KrbClockTolerance { get; set; }

        /// <summary>
        /// Idle timeout when S5 is chosen. Time after wich the system will hibenate. 
        /// </summary>
        public int IdleTimeout { get; set; }

        /// <summary>
        /// PSK encryption method selected (set in firmware version 3.2 and above)
        /// Possible values are "RC4","AES+RC4","AES_DEFAULT"
        /// </summary>
        public string PskEncryption { get; set; }

        /// <summary>
        /// Describes wheter the system will go always to S5 or S0.
        /// </summary>
        [XmlIgnore]
        public PowerPolicyType PowerPolicy { get; set; }

        /// <summary>
        /// Whether EAC is enabled or not
        /// </summary>
        public bool EacEnabled { get; set; }

        /// <summary>
        /// EAC 3rd party controlien or not
        /// </summary>
        public bool Eac3rdParty { get; set; }

        /// <summary>
        /// Posture certificate generation properties
        /// </summary>
        [XmlIgnore]
        public CertificateGenProps EacCert { get; set; }

        /// <summary>
        /// Whether NAC option is chosen in EAC
        /// </summary>
        public bool NAC { get; set; }

        /// <summary>
        /// Whether NAP option is chosen in EAC
        /// </summary>
        public bool NAP { get; set; }

        /// <summary>
        /// Packs the two flags into one number: NAC is 0x01, NAP is 0x02, both give 0x03 and
        /// neither gives 0x00. WriteXml stores this number as EACVendors.
        /// </summary>
        public uint Vendors
        {
            get
            {
                if (NAC && NAP) return 0x03;
                if (NAP) return 0x02;
                if (NAC) return 0x01;
                return 0x00;
            }
            set
            {
                // Both flags are cleared first, so the new value replaces the old one entirely.
                // Any value other than 1, 2 or 3 leaves both false; for example 4 gives NAC false
                // and NAP false. ReadEACSettingsXML rejects values above 3 before calling this.
                NAC = NAP = false;
                if (value == 0x03) NAC = NAP = true;
                else if (value == 0x02) NAP = true;
                else if (value == 0x01) NAC = true;
            }
        }

        /// <summary>
        /// Members take the values 0 to 3 in declaration order. WriteXml stores
        /// EAC_SHA.GetHashCode(), which for an int-based enum is that underlying number, so
        /// SHA2_256 is written as 2. ReadEACSettingsXML rejects anything above 3 and casts the
        /// number back.
        /// </summary>
        public enum EACSha { NONE = 0, SHA1, SHA2_256, SHA2_384}
        public EACSha EAC_SHA { get; set; }

        /// <summary>
        /// Is AD accounts credentials in needed for bringing a client into Managed mode using the RCS?
        /// (It can also be the Credential of the domain set in the RCS)
        /// </summary>
        public bool MayRequireCredentials
        {
            get
            {
                // True when AD integration is controlled here and not path-based, or when any
                // generation collected by CertGensInProfile is CA_GENERATED. That collection is
                // rebuilt on this call, so it reflects the current feature flags.
                if (ADIntegrationEnabled && !ADPathBased && !ADIntegration3rdParty)
                    return true;

                foreach (CertificateGenProps c in CertGensInProfile)
                    if (c.CertGenType.Type == CertificateGenProps.CertGenDesc.CertGenType.CA_GENERATED)
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Whether CN field that relates to AD is used or not.
        /// </summary>
        public bool HasADRelatedCNs { get {
            // Scans every collected certificate generation for a CN field of SPN or DN and stops
            // at the first one found. Generations with null CNFields are skipped.
            foreach (CertificateGenProps c in CertGensInProfile)
                if (c.CNFields != null)
                    foreach (CertCNField cn in c.CNFields)
                        if (cn == CertCNField.SPN || cn == CertCNField.DN)
                            return true;
            return false;
        } }

        /// <summary>
        /// List of certificate generation properties defined in a profile
        /// </summary>
        public List<CertificateGenProps> CertGensInProfile
        {
            get
            {
                // Builds a new list on every access, in a fixed order: TLS, wired 802.1x client,
                // wireless 802.1x clients, EAC, then MPS servers. Every source after TLS checks
                // Contains before adding, so a generation shared by two features appears once.
                // WriteXml and the == operator read this repeatedly, and each read rebuilds the
                // list.
                List<CertificateGenProps> ret = new List<CertificateGenProps>();

                // There are 2 reasons for including a cert gen in the list:
                //   1) it is in use directly by the profile (eg. for TLS client or EAC cert)
                //   2) it is in use by another object (eg. MPS) that we're also going to make
                //      a Certificate out of, and so that thing needs the cert gen (and possibly
                //      a copy of a root cert).

                if (TlsEnabled)
                    ret.Add(TLSData.CertGenProps);

                // The wired client generation is added only when all of these hold: wired 802.1x
                // is enabled and controlled here, a profile and its generation exist, the protocol
                // is not EAP_GTC, the generation is not already listed, and its type is not NONE.
                if (!_8021x3rdParty && _8021xEnabled && _8021xProfile != null &&
                    _8021xProfile.ClientCertGenProps != null && 
                    _8021xProfile.Protocol != Ieee8021xProfile.ProtocolType.EAP_GTC &&   // exclude GTC as it cannot use cert
                    !ret.Contains(_8021xProfile.ClientCertGenProps) &&
                    _8021xProfile.ClientCertGenProps.CertGenType.Type !=
                        CertificateGenProps.CertGenDesc.CertGenType.NONE &&
                            _8021xProfile.Protocol != Ieee8021xProfile.ProtocolType.EAP_GTC)   // exclude GTC as it cannot use cert
                    ret.Add(_8021xProfile.ClientCertGenProps);

                // Wireless client generations are taken only while wireless is enabled and
                // controlled here. They come only from wireless profiles that do not use a
                // passphrase and whose generation has a Template or is FILE_BASED or MEDIATION_CA.
                // Other kinds, such as NONE, are left out.
                if (WiFiEnabled && !WiFi3rdParty)
                {
                    foreach (WiFiProfile w in WiFiProfiles)
                    {
                        if (w.WiFi8021xProfile != null) // it might be null, since the upper GUI layers (temporarily) allow a null value to indicate "none"
                        {
                            // client certificate (for anything except GTC, and you can't have a client cert with GTC=graphical screen obfuscated password)
                            if (w.WiFi8021xProfile.ClientCertGenProps != null &&
                                (w.WiFi8021xProfile.ClientCertGenProps.Template != null ||   // MS CA
                                    w.WiFi8021xProfile.ClientCertGenProps.CertGenType.Type ==    // file based
                                    CertificateGenProps.CertGenDesc.CertGenType.FILE_BASED ||
                                    w.WiFi8021xProfile.ClientCertGenProps.CertGenType.Type == // mediation ca
                                    CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA))
                                if (!w.UsePassphrase)
                                    if (!ret.Contains(w.WiFi8021xProfile.ClientCertGenProps))
                                        ret.Add(w.WiFi8021xProfile.ClientCertGenProps);

                            // root certificates might be considered as well - but now we don't gather them
                            // from each 802.1x in the wifi profile, but instead each time we add one, we
                            // get all of them via CertGensInProfile above.  So nothing to do here.
                        }
                    }
                }

                // Check that EACCert is needed and it's 3rd party handling is managed by SCS
                // if EACCert is null then something is wrong after XML read
                if (EacEnabled && EacCert != null && !Eac3rdParty && !ret.Contains(EacCert))
                    ret.Add(EacCert);

                // MPS generations count only while remote access is enabled and controlled here,
                // and only for servers whose client authentication is not DIGEST. A null
                // generation is skipped.
                if (RAEnabled && !RA3rdParty)
                { 
                    foreach (MPS mps in MPSs)
                    {
                        // username and password auth (e.g., for AD)
                        if (mps.ClientAuthenticationType != MPS.AuthType.DIGEST)
                            if (!ret.Contains(mps.CertGenProps))
                                if (mps.CertGenProps != null)
                                    ret.Add(mps.CertGenProps);
                    }
                }

                return ret;
            }
        }

        #endregion

        /// <summary>
        /// Writes the children of the Profile element; XmlSerializer supplies the root element
        /// itself. Sections appear in a fixed order. Each optional section is guarded by the same
        /// 3rdParty flag that ReadXml clears when it finds the section, so leaving a section out is
        /// how third-party control is recorded. ReadXml dispatches by element name and resolves
        /// references after its loop, so it does not depend on this order.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // empty namespace so that no namespace declarations are written
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Only the AclEntry serialization below receives this namespace set. RCSParams and TLS
            // are serialized without it.
            ns.Add("", "");

            // Profile Summary 
            WriteElementString(writer, "SCSVersion", Constants.getDLLVersion().VersionString);
            // Name is written only when non-empty, and ProfileId only when Id is above 0.
            // Description is written even when empty.
            if (!string.IsNullOrEmpty(Name)) WriteElementString(writer, "RCSProfileName", Name);
            if (Id > 0) WriteElementString(writer, "ProfileId", Id.ToString(CultureInfo.InvariantCulture));
            WriteElementString(writer, "Description", Description);

            // RCS Parameters
            if (!string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(RCSData.MEBXPassword))
                    || !string.IsNullOrEmpty(RCSData.RCSAddress))
            {
                // XmlSerializer writes the RCSParameters element named by the XmlRoot of RCSParams
                // and calls RCSParams.WriteXml for its children. The guard above matches the first
                // check inside that method, so the section is written only when it will hold at
                // least MEbxPassword or the RCS fields.
                XmlSerializer s = new XmlSerializer(typeof(RCSParams));
                s.Serialize(writer, RCSData);
            }

            // Domain User Credentials 
            if (!string.IsNullOrEmpty(DomainUser))
            {
                // The section exists only when DomainUser is non-empty. The password is turned
                // from its SecureString into a string and written as element text, and
                // ReadDomainUserSettingsXML turns it back.
                writer.WriteStartElement("DomainUserCredentials");
                WriteElementString(writer, "DomainUser", DomainUser);
                WriteElementString(writer, "DomainUserPassword", SecureStringUtil.SecureStr2String(DomainUserPassword));
                writer.WriteEndElement();
            }

            // Network Settings
            writer.WriteStartElement("NetworkSettings");
            // NetworkSettings is written for every profile, with no 3rdParty guard. Booleans here
            // and in most sections are written as lowercase true or false through the invariant
            // culture, and bool.Parse on the read side accepts either case.
            WriteElementString(writer, "SourceForAMTName", Network.strFQDNSource);
            WriteElementString(writer, "SharedFQDN", Network.SharedFQDN.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
            WriteElementString(writer, "DNSUpdate", Network.strDDNS);
            WriteElementString(writer, "SourceForAMTIP", Network.strIPSource);
            writer.WriteEndElement();

            // Admin Password
            if (!Admin3rdParty)
            {
                // SourceForAdminPassword is always written inside this section, but the password
                // element follows only for FIXED. RANDOM and MASTER profiles therefore read back
                // with AdminPassword unchanged, which is null on a new profile.
                writer.WriteStartElement("AdminCredentials");
                WriteElementString(writer, "SourceForAdminPassword", GetAdminPasswordSourceString());
                if (SourceForAdminPassword == AdminPasswordSource.FIXED)
                    WriteElementString(writer, "AdminPassword", SecureStringUtil.SecureStr2String(AdminPassword));
                writer.WriteEndElement();
            }

            // Enabled Interfaces
            if (!Interfaces3rdParty)
            {
                writer.WriteStartElement("EnabledInterfaces");
                WriteElementString(writer, "EnableSOL", EnableSol.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                WriteElementString(writer, "EnableIDER", EnableIder.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                WriteElementString(writer, "EnableWebUI", EnableWebui.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                WriteElementString(writer, "EnablePingResponse", EnablePing.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                WriteElementString(writer, "EnableLocalTimeSync", EnableLocalTimeSync.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            // KVM Settings
            if (!KVM3rdParty)
            {
                writer.WriteStartElement("KVMOptions");
                // EnableKVM is always written in this section. The password, consent and timeout
                // follow only when KVM is enabled, and the password only when it is non-empty.
                // ReadKVMSettingsXml starts from a blank struct, so a missing password reads back
                // as a null RFBPassword with RandomizeRFB false.
                WriteElementString(writer, "EnableKVM", EnableKVM.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                if (EnableKVM)
                {
                    if (!string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(KVMSettings.RFBPassword)))
                        WriteElementString(writer, "RFBPassword", SecureStringUtil.SecureStr2String(KVMSettings.RFBPassword));
                    WriteElementString(writer, "EnableUserConsent", KVMSettings.optin.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                    WriteElementString(writer, "UserConsentTimeout", KVMSettings.optinTimeout.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();
            }

            // Power Settings
            if (!Power3rdParty)
            {
                writer.WriteStartElement("PowerOptions");
                // S0_ONLY is written as PowerStateS0 with a sleep timer of 0. ALWAYS_ON is written
                // as PowerStateS5 with IdleTimeout as the timer. Other policy values write neither
                // child. ReadPowerSettingsXml maps the two state names back the same way.
                if (PowerPolicy.policy == PlatformPowerState.S0_ONLY)
                {
                    WriteElementString(writer, "PowerState", "PowerStateS0");
                    WriteElementString(writer, "WakeOnNetAccessSleepTimer", "0");
                }
                else if (PowerPolicy.policy == PlatformPowerState.ALWAYS_ON)
                {
                    WriteElementString(writer, "PowerState", "PowerStateS5");
                    WriteElementString(writer, "WakeOnNetAccessSleepTimer", IdleTimeout.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();
            }

            // TLS Settings
            if (!TLS3rdParty)
            {
                // The TLS object's own serialization supplies the element. ReadXml looks for it
                // under the name TLSSettings, and only that case clears TLS3rdParty.
                XmlSerializer s = new XmlSerializer(typeof(TLS));
                s.Serialize(writer, TLSData);
            }

            // Access Control Entities
            if (!ACL3rdParty)
            {
                // The ACLs element is present whenever ACLs are controlled here, even if they are
                // disabled. ReadACLsXml sets ACLEnabled only when it meets an ACL entry, so
                // ACLEnabled true with an empty AclList reads back as false.
                writer.WriteStartElement("ACLs");
                if (ACLEnabled)
                {
                    XmlSerializer s = new XmlSerializer(typeof(AclEntry));
                    foreach(AclEntry acl in AclList)
                        s.Serialize(writer, acl, ns);
                }
                writer.WriteEndElement();
            }

            // Enterprise Domain suffixes
            if (!Domain3rdParty)
            {
                // Suffixes are written only while domain detection is enabled, and AllowVPN is
                // forced to false when it is not. On read, DomainEnabled comes from the presence
                // of Suffix elements, so enabled with no suffixes reads back as disabled.
                writer.WriteStartElement("EnvironmentDetection");
                if (DomainEnabled)
                {
                    foreach(string s in EnterpriseDomains)
                        WriteElementString(writer, "Suffix", s);
                    WriteElementString(writer, "AllowVPN", EnableHostVpn.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                }
                else WriteElementString(writer, "AllowVPN", "false");
                writer.WriteEndElement();
            }

            // Remote Access options
            if (!RA3rdParty)
            {
                writer.WriteStartElement("RemoteAccess");

                // The two client-initiated flags are written even when remote access is disabled.
                // The MPS list and the policies follow only when it is enabled.
                // ReadCIRAPoliciesXML sets RAEnabled for each policy it meets, so enabled with no
                // policies reads back as disabled.
                WriteElementString(writer, "EnableClientInitiatedViaOS", EnableCILAOS.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                WriteElementString(writer, "EnableClientInitiatedViaBIOS", EnableCILABIOS.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));

                if (RAEnabled)
                {
                    writer.WriteStartElement("MPSs");
                    foreach (MPS mps in MPSs)
                        mps.WriteXml(writer);
                    writer.WriteEndElement();
                    writer.WriteStartElement("RemoteAccessPolicies");
                    foreach (RemoteAccessPolicy rap in RAPolicies)
                        rap.WriteXml(writer);
                    writer.WriteEndElement();
                }
                
                writer.WriteEndElement();
            }

            // WiFi settings
            if (!WiFi3rdParty)
            {
                // EnableWirelessInSx is written only with wireless enabled. The Profiles element
                // is always written but stays empty when wireless is disabled. SynchWiFi is stored
                // as 3 or 0; the reader treats 3 as true and any other number as false.
                writer.WriteStartElement("Wireless");
                WriteElementString(writer, "EnableWireless", WiFiEnabled.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                if (WiFiEnabled)
                    WriteElementString(writer, "EnableWirelessInSx", WiFiEnabledInSx.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                WriteElementString(writer, "WIFISyncType", SynchWiFi ? "3" : "0");
                // wifi profiles
                writer.WriteStartElement("Profiles");
                if (WiFiEnabled)
                {
                    foreach (WiFiProfile wifiProfile in WiFiProfiles)
                        wifiProfile.WriteXml(writer);
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            // IEEE802.1x profiles
            if (_802Profiles.Count > 0)
                if ((_8021xEnabled && !_8021x3rdParty) || AnyWifiUses802)
                {
                    // Written only when there is at least one 802.1x profile and either wired
                    // 802.1x is enabled and controlled here or a wireless profile uses 802.1x.
                    // Profiles that fail Is802InUse are dropped, so an unused profile does not
                    // survive a save and reload. Reading this section changes no 3rdParty flag.
                    writer.WriteStartElement("IEEE8021xProfiles");
                    // 8021x profile
                    foreach (Ieee8021xProfile p in _802Profiles)
                        if (Is802InUse(p))
                            p.WriteXml(writer);
                    writer.WriteEndElement();
                }


            // Wired 802.1x settings
            if (!_8021x3rdParty)
            {
                writer.WriteStartElement("Wired8021xSetting");
                WriteElementString(writer, "Enable8021xSettings", _8021xEnabled.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                // PXETimeout also carries the enable flag: 0 when PXE is not allowed, otherwise
                // the timeout. Read802WiredSettingsXML sets _8021xPxeEnable from timeout != 0. So
                // PXE enabled with a timeout of 0 reads back disabled, and PXE disabled with
                // timeout 30 is written as 0, losing the 30.
                if (_8021xEnabled)
                {
                    // pxe timeout expect 0 if not allowed
                    WriteElementString(writer, "PXETimeout", _8021xPxeEnable ? _8021xPxeTimeout.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0");
                    WriteElementString(writer, "EnableAMTonly8021x", _8021xS0Control.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                    // Needs _8021xProfile to be set while wired 802.1x is enabled. The id written
                    // here is read back into a placeholder's tempID. ReadXml later swaps in the
                    // loaded 802.1x profile whose tempID matches.
                    WriteElementString(writer, "IEEE8021xProfileId", _8021xProfile.UniqueId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();
            }

            // EAC settings
            if(!Eac3rdParty)
            { 
                writer.WriteStartElement("EACSettings");
                WriteElementString(writer, "EnableEAC", EacEnabled.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                if (EacEnabled)
                {
                    // Vendors gives 0 to 3, and EACHash gives the numeric value of EAC_SHA.
                    // EACCertificate holds only the generation's ID, which ReadXml later matches
                    // against the tempID of a generation from the Certificates section.
                    WriteElementString(writer, "EACVendors", Vendors.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    WriteElementString(writer, "EACHash", EAC_SHA.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture));
                    if (EacCert != null) //may be null after open profile file containing certificate of different type than template or fileBased
                        WriteElementString(writer, "EACCertificate", EacCert.ID.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();

            }

            // AD Integration
            if (!ADIntegration3rdParty)
            { 
                writer.WriteStartElement("ADIntegration");
                 // Integration details follow only when integration is enabled. Path-based
                 // profiles store the object path. Otherwise the OU is written, with custom
                 // attributes added only when non-empty.
                 WriteElementString(writer, "EnableADIntegration", ADIntegrationEnabled.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                 if (ADIntegrationEnabled)
                 {
                     WriteElementString(writer, "ADObjectProvided", ADPathBased.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                     // ADIsOSHostName is written with bool.ToString(), which gives True or False
                     // rather than lowercase; bool.Parse on read accepts both.
                     WriteElementString(writer, "ADIsOSHostName", ADIsADobjectNameOSHostName.ToString());
                     if (ADPathBased)
                     {
                         WriteElementString(writer, "AdObjectFilePath", ADPath);
                     }
                     else
                     { 
                         WriteElementString(writer, "ADOU", ADOU);
                         // ADCustomAttributes must not be null here. The constructor sets it to an
                         // empty string.
                         if (ADCustomAttributes.Length > 0) 
                         { 
                             WriteElementString(writer,"ADCustomAttributes", ADCustomAttributes);
                         }
                     }
                 }
                writer.WriteEndElement();
            }

            // Certificate Generation Properties
            if (TLS3rdParty && _8021x3rdParty && Eac3rdParty && (WiFi3rdParty || !AnyWifiUses802) && RA3rdParty)
            {
                // no certificates needed if everything is 3rd party.
            }
            else
            {
                // The outer test skips the section when every certificate-using feature is
                // third-party, counting wireless as third-party when no wireless profile uses
                // 802.1x. Otherwise the section is written when there is at least one generation,
                // or as an empty element when all five features are controlled here. Example: TLS
                // controlled but type NONE, nothing else needing a certificate, and 802.1x
                // third-party gives no section.
                if (CertGensInProfile.Count > 0 ||
                    (!TLS3rdParty && !_8021x3rdParty && !Eac3rdParty && !WiFi3rdParty && !RA3rdParty))
                { 
                    CurrXMLElementReading = "Certificates";
                    writer.WriteStartElement("Certificates");
                    foreach (CertificateGenProps c in CertGensInProfile)
                        c.WriteXml(writer);
                    writer.WriteEndElement();
                }
            }

            // Trusted roots
            if (controlsSomeOfTROptions()) 
            {
                writer.WriteStartElement("RootCertificates");
                // AddOnly is computed here, not taken from the AddOnly property. It is true unless
                // TLS, wired 802.1x, EAC and remote access are all controlled here. Example: TLS
                // controlled and remote access third-party gives AddOnly true.
                WriteElementString(writer, "AddOnly", (!controlsAllOfTROptions()).ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
                if (needsSomeOfTROptions())
                {
                    foreach (DisplayCertificate c in TrustedRootCertificates)
                    {
                        writer.WriteStartElement("RootCertificate");
                        WriteElementString(writer, "RootCertificateId", c.ID.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        // Each root goes out as its ID and the Base64 of RawData.
                        // ReadTrustedRootXml reads the ID back into tempID, which 802.1x profiles
                        // are matched against, and accepts the two children in either order.
                        string base64Root = Convert.ToBase64String(c.RawData);
                        WriteElementString(writer, "RootCertificateBase64", base64Root);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
        }


        /// <summary>
        /// Whether it's possible to control all of the Root Cert options.
        /// </summary>
        private bool controlsAllOfTROptions()
        {
            // Covers four features. Wireless is not part of this test.
            return !TLS3rdParty && !_8021x3rdParty && !Eac3rdParty && !RA3rdParty;
        }

        /// <summary>
        /// Deserialize all of the properties from an Xml Element
        ///  until Profile is reached
        /// </summary>
        /// <param name="reader"> The reader positioned on the Profile element</param> 
        public void ReadXml(XmlReader reader)
        {
            // Every feature starts as third-party. Each section handler below clears its own flag,
            // so a section absent from the document leaves that feature third-party controlled,
            // which matches how WriteXml omits sections.
            Interfaces3rdParty = true;
            KVM3rdParty = true;
            Admin3rdParty = true;
            WiFi3rdParty = true;
            TLS3rdParty = true;
            Power3rdParty = true;
            Domain3rdParty = true;
            ACL3rdParty = true;
            ADIntegration3rdParty = true;
            _8021x3rdParty = true;
            Eac3rdParty = true;
            RA3rdParty = true;

            // version must be detected first
            bool detected = false;

            try
            {
                // While that's not the Profile node and there are still elements to be read
                while (reader.Read())
                {
                    // Records the current node name for error reports. Nested readers overwrite it
                    // with the element they are on, so the catch below reports the innermost
                    // element reached.
                    CurrXMLElementReading = reader.Name;
                    // Each handler reads through its section's end tag and returns when it meets
                    // the same name again, so this loop normally sees only section start tags.
                    // Names without a case, including the Profile root, are skipped.
                    switch (reader.Name)
                    {
                        // Network Setting Deserializer
                        case "NetworkSettings":
                            ReadNetworkSettingsXml(reader);
                            break;

                        // AD Integration Deserializer
                        case "ADIntegration":
                            ReadADXml(reader);
                            ADIntegration3rdParty = false;
                            break;

                        // Root Certificate Deserializer
                        case "RootCertificates":
                            ReadTrustedRootsXml(reader);
                            break;

                        // Profile Settings
                        case "RCSProfileName":
                            Name = ReadElementString(reader, reader.Name);
                            break;
                        case "ProfileId":
                            // Convert.ToUInt32 throws on text that is not a number within uint
                            // range. The exception reaches the catch below and is reported under
                            // ProfileId.
                            Id = Convert.ToUInt32(ReadElementString(reader, reader.Name));
                            break;
                        // A document containing ProfileID or ProfileName is refused. The exception
                        // thrown here has a plain inner exception, so the catch below wraps it in
                        // a ProfileXMLException naming the element.
                        case "ProfileID":
                        case "ProfileName":
                            throw new Exception(Localised.Invalid_profile, new Exception(Localised.Wireless_profile__missing_full_profile));
                        case "SCSVersion":
                            // ver is the version text from the document, and current is the
                            // running assembly's version. The document passes when either check
                            // returns true; otherwise InvalidXMLVersionException is thrown. Like
                            // any exception inside this try, it goes through the catch below and
                            // is wrapped under SCSVersion.
                            string ver = ReadElementString(reader, reader.Name);
                            Version current = Constants.getDLLVersion();
                            bool vSmall = current.CompareVersions(ver, 2); //is ver:sourceVersion = current:toCheckVersion
                            if (!vSmall && !(Version.IsGreater(current, new Version(ver), 2))) //is current:targetVersion >= ver:sourceVersion 
                            {
                                throw new XMLConstants.InvalidXMLVersionException();
                            }
                            // Lets the versionRequired check after the loop pass.
                            detected = true;
                            break;
                        case "Description":
                            Description = ReadElementString(reader, reader.Name);
                            break;
                        case "RCSParameters":
                            // ReadSubtree confines the serializer to this element, which reaches
                            // RCSParams.ReadXml through IXmlSerializable. RCSData is replaced by
                            // the new object, not merged into the old one.
                            XmlSerializer s = new XmlSerializer(typeof(RCSParams));
                            RCSData = (RCSParams)s.Deserialize(reader.ReadSubtree());
                            break;
                        case "DomainUserCredentials":
                            ReadDomainUserSettingsXML(reader);
                            break;
                        case "RemoteAccess":
                            // Remote access flags, servers and policies are read together.
                            // RAEnabled is set inside the policy reader, not here.
                            ReadCIRASettingsXML(reader);
                            RA3rdParty = false;
                            break;
                        case "Wired8021xSetting":
                            Read802WiredSettingsXML(reader);
                            _8021x3rdParty = false;
                            break;
                        case "EACSettings":
                            ReadEACSettingsXML(reader);
                            Eac3rdParty = false;
                            break;
                        case "IEEE8021xProfiles":
                            // No 3rdParty flag is tied to this section; the wired and wireless
                            // sections decide that.
                            Read802ProfilesXml(reader);
                            break;
                        case "Wireless":
                            ReadWirelessSettingsXml(reader);
                            WiFi3rdParty = false;
                            break;
                        case "TLSSettings":
                            XmlSerializer t = new XmlSerializer(typeof(TLS));
                            TLSData = (TLS)t.Deserialize(reader.ReadSubtree());
                            TLS3rdParty = false;
                            break;

                        case "EnabledInterfaces":
                            ReadInterfacesXml(reader);
                            Interfaces3rdParty = false;
                            break;
                        case "KVMOptions":
                            ReadKVMSettingsXml(reader);
                            KVM3rdParty = false;
                            break;
                        case "PowerOptions":
                            ReadPowerSettingsXml(reader);
                            Power3rdParty = false;
                            break;
                        case "EnvironmentDetection":
                            ReadEnvDetectionXml(reader);
                            Domain3rdParty = false;
                            break;
                        case "AdminCredentials":
                            ReadAdminCredentialsXml(reader);
                            Admin3rdParty = false;
                            break;
                        case "ACLs":
                            ReadACLsXml(reader);
                            ACL3rdParty = false;
                            break;
                        case "Certificates":
                            // Generations are held in loadedCertGens and attached to their owners
                            // only after the loop, so the order of sections does not matter.
                            ReadCertGensXml(reader);
                            break;
                        
                    }
                }
            }
            catch (Exception x)
            {
                // An inner ProfileXMLException carries the element where a nested reader failed,
                // and that name replaces the current one. If no element name has been recorded,
                // the original exception is rethrown unchanged. Otherwise a new
                // ProfileXMLException is raised carrying x's inner exception rather than x itself.
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                else if (string.IsNullOrEmpty(CurrXMLElementReading)) throw; // nothing has been read
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
            // Checked after the loop, so the SCSVersion element may appear anywhere in the
            // document.
            if (!detected && versionRequired)
            {
                throw new XMLConstants.InvalidXMLVersionException();
            }

            // Reference resolution starts here. The TLS generation is found by matching a loaded
            // generation's tempID against TLSData.CertGenPropsID. The match is cloned, and the id
            // is then replaced by the clone's hash code. Without a Certificates section,
            // loadedCertGens stays null and TLSData keeps what was deserialized.
            if (TlsEnabled && loadedCertGens != null)
                foreach (CertificateGenProps c in loadedCertGens)
                    if (c.tempID == TLSData.CertGenPropsID)
                    {
                        TLSData.CertGenProps = c.Clone();
                        TLSData.CertGenPropsID = (uint)TLSData.CertGenProps.GetHashCode();
                        break;
                    }

            // Read802WiredSettingsXML left a placeholder holding only tempID; here it is swapped
            // for the loaded profile with the same tempID. With no match, the placeholder stays.
            if (_8021xEnabled && _802Profiles != null)
                foreach (Ieee8021xProfile p in _802Profiles)
                    if (p.tempID == _8021xProfile.tempID)
                    {
                        _8021xProfile = p;
                        break;
                    }

            // May have client certificate gens or trusted roots in the current 802 profile
            foreach (Ieee8021xProfile p in _802Profiles)
            {
                // Each 802.1x profile's client generation ID is compared with the loaded tempIDs.
                // On a match it is replaced by a clone whose ID becomes the clone's hash code. The
                // profile's trusted root is swapped for the object with the same tempID in
                // TrustedRootCertificates, so profile and root list share one instance.
                if (p.ClientCertGenProps != null && loadedCertGens != null)
                    foreach (CertificateGenProps c in loadedCertGens)
                        if (c.tempID == p.ClientCertGenProps.ID)
                        {
                            p.ClientCertGenProps = c.Clone();
                            p.ClientCertGenProps.ID = (uint)p.ClientCertGenProps.GetHashCode();
                            break;
                        }

                if (p.TrustedRootCert != null && TrustedRootCertificates != null)
                    foreach (DisplayCertificate t in TrustedRootCertificates)
                        if (t.tempID == p.TrustedRootCert.tempID)
                        {
                            p.TrustedRootCert = t;
                            break;
                        }
            }

            // May have 802 profiles in the current wifi profiles
            if (_802Profiles != null && WiFiProfiles != null)
                foreach (WiFiProfile w in WiFiProfiles)
                    if (w.WiFi8021xProfile != null)
                        foreach (Ieee8021xProfile p in _802Profiles)
                            if (p.tempID == w.WiFi8021xProfile.tempID)
                            {
                                // Wireless profiles are redirected to the 802.1x objects held in
                                // _802Profiles, whose generations and roots were just resolved
                                // above. This pass must therefore follow that one.
                                w.WiFi8021xProfile = p;
                                break;
                            }

            // EacCert holds the ID read from EACCertificate. The matching loaded generation
            // replaces it as a clone with a new hash-code ID, the same treatment TLS gets.
            if (EacEnabled && EacCert != null && loadedCertGens != null)
                foreach (CertificateGenProps c in loadedCertGens)
                    if (c.tempID == EacCert.ID)
                    {
                        EacCert = c.Clone();
                        EacCert.ID = (uint)EacCert.GetHashCode();
                        break;
                    }

            // May have certificate gens in the MPS servers
            if (RAEnabled && MPSs != null)
            {
                // Each server's generation is matched by tempID and replaced by a clone whose ID
                // is kept as cloned. When a Certificates section was read, every server must have
                // a CertGenProps object, since its tempID is read here without a null check.
                foreach (MPS m in MPSs)
                {
                    if (loadedCertGens != null)
                        foreach (CertificateGenProps c in loadedCertGens)
                            if (c.tempID == m.CertGenProps.tempID)
                            {
                                m.CertGenProps = c.Clone();
                                break;
                            }
                }

                // Must adjust RAPolicies and MPS servers pointers.
                foreach(RemoteAccessPolicy p in RAPolicies)
                {
                    foreach(MPS m in MPSs)
                    { 
                        // A policy refers to at most two servers, at index 0 and optionally index
                        // 1. Each is replaced by the server in MPSs with the same tempID, so
                        // policies and MPSs share instances. Every policy must hold at least one
                        // server, because index 0 is read without a count check.
                        if (m.tempID == p.MpsList[0].tempID) p.MpsList[0] = m;
                        if (p.MpsList.Count > 1 && m.tempID == p.MpsList[1].tempID) p.MpsList[1] = m;
                    }
                }
            }
        }

        /// <summary>
        /// Reads until the NetworkSettings end tag and writes straight into Network. It has no
        /// catch of its own, so failures surface through ReadXml's catch. SourceForAMTName,
        /// SourceForAMTIP and DNSUpdate call reader.ReadString directly and do not update
        /// CurrXMLElementReading.
        /// </summary>
        private void ReadNetworkSettingsXml(XmlReader reader)
        {
            // boolean to verify that this profile was created with version greater or equal to 2.1.7 version.
            bool hasSharedFQDN = false;
            
            // Check if the node is an empty one
            if (reader.IsEmptyElement) return;

            while (reader.Read())
            {
                switch (reader.Name)
                {
                    case "SourceForAMTName":
                        Network.strFQDNSource = reader.ReadString();
                        break;
                    case "SourceForAMTIP":
                        Network.strIPSource = reader.ReadString();
                        break;
                    case "SharedFQDN":
                        Network.SharedFQDN = bool.Parse(ReadElementString(reader, reader.Name));
                        break;
                    // The older boolean form is used only if DNSUpdate has not been seen yet: true
                    // becomes DNSFullUpdate and false becomes DNSNoUpdate. A DNSUpdate element
                    // appearing after it still overwrites the result, so the newer element wins in
                    // either order.
                    case "DynamicDNSUpdate": // Profiles created with old version, omitted if SharedFQDN exsits.
                        if (!hasSharedFQDN)
                        {
                            bool useDDNSBool = bool.Parse(ReadElementString(reader, reader.Name));
                            Network.DDNS = (useDDNSBool) ? NetworkSettings.DNSUpdateOptions.DNSFullUpdate : NetworkSettings.DNSUpdateOptions.DNSNoUpdate;
                        }
                        break;
                    case "DNSUpdate":
                        hasSharedFQDN = true;
                        Network.strDDNS = reader.ReadString();
                        break;
                    case "NetworkSettings": return;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Each IEEE8021xProfile element is read by a new profile's own ReadXml and appended;
        /// ReadXml later matches other sections against these profiles' tempID.
        /// CurrXMLElementReading is set before the nested read, so a failure that carries no
        /// element name of its own is reported under IEEE8021xProfile.
        /// </summary>
        private void Read802ProfilesXml(XmlReader reader)
        {
            try
            {
                if (reader.IsEmptyElement) return;

                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "IEEE8021xProfile":
                            CurrXMLElementReading = "IEEE8021xProfile";
                            Ieee8021xProfile p = new Ieee8021xProfile();
                            p.ReadXml(reader);
                            _802Profiles.Add(p);
                            break;
                        case "IEEE8021xProfiles":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        /// <summary>
        /// Name of the last element read or written. Every reader and writer in Profile shares it,
        /// and it labels ProfileXMLException. The nested RCSParams keeps its own copy.
        /// </summary>
        protected string CurrXMLElementReading { get; set; }
        /// <summary>
        /// Returns an empty string when reader is null. Otherwise it records the element name
        /// first, so a failure while reading or parsing the text is reported under that element,
        /// and then returns the element's text content.
        /// </summary>
        protected string ReadElementString(XmlReader reader, string XMLElement)
        {
            if (reader == null)
                return "";
            CurrXMLElementReading = XMLElement;
            return reader.ReadString();
        }

        /// <summary>
        /// Records the element name the same way the reader side does, then writes one element
        /// holding the given text.
        /// </summary>
        private void WriteElementString(XmlWriter writer, string XMLElement, string value)
        {
            CurrXMLElementReading = XMLElement;
            writer.WriteElementString(XMLElement, value);
        }

        /// <summary>
        /// Appends to TrustedRootCertificates in document order and stores AddOnly. An empty
        /// RootCertificates element leaves both unchanged.
        /// </summary>
        private void ReadTrustedRootsXml(XmlReader reader)
        {
            // Check if the node is an empty one
            if (reader.IsEmptyElement) return;

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "RootCertificate": // in effect - Trusted Roots
                            TrustedRootCertificates.Add(ReadTrustedRootXml(reader));
                            break;
                        case "AddOnly":
                            AddOnly = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "RootCertificates":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        /// <summary>
        /// An empty RootCertificate element is rejected, and that InvalidDataException, thrown
        /// outside this try, reaches the catch in ReadTrustedRootsXml. The id and the Base64 data
        /// may come in either order. Id first creates a bare certificate whose tempID is carried
        /// into the one built from the data; data first builds the certificate, and the id is then
        /// set on it.
        /// </summary>
        private DisplayCertificate ReadTrustedRootXml(XmlReader reader)
        {
            DisplayCertificate ret = null;
            // Check if the node is an empty one
            if (reader.IsEmptyElement)
                throw new InvalidDataException();


            try
            {
                while (reader.Read())
                    switch (reader.Name)
                    {
                        case "RootCertificateBase64":
                            string str = ReadElementString(reader, reader.Name);
                            byte[] b64Enc = new byte[str.Length];
                            b64Enc = Convert.FromBase64String(str);
                            if (ret == null) ret = new DisplayCertificate(b64Enc);
                            else ret = new DisplayCertificate(b64Enc, ret.tempID);
                            break;
                        case "RootCertificateId":
                            if (ret == null) ret = new DisplayCertificate();
                            ret.tempID = uint.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "RootCertificate":
                            return ret;
                        default:
                            break;
                    }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
            return ret;
        }

        /// <summary>
        /// An empty EACSettings element is rejected. Vendors and hash must parse as unsigned
        /// numbers no greater than 3. EACCertificate creates a placeholder generation holding only
        /// the ID for later matching. At the end tag the section is accepted if a certificate was
        /// given or EAC is disabled; EAC enabled without a certificate throws InvalidDataException.
        /// </summary>
        private void ReadEACSettingsXML(XmlReader reader)
        {
            // for validation
            bool reqSha = false;

            // Check if the node is an empty one
            if (reader.IsEmptyElement)
                throw new InvalidDataException();

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "EnableEAC":
                            EacEnabled = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "EACVendors":
                            string v = ReadElementString(reader, reader.Name);
                            uint vnum = 0;
                            // For example, -1 or abc fails TryParse and 4 fails the range check.
                            // Both raise InvalidDataException, reported under EACVendors.
                            if (!uint.TryParse(v, out vnum)) throw new InvalidDataException();
                            if (vnum > 3)
                                throw new InvalidDataException();
                            Vendors = vnum;
                            break;
                        case "EACHash":
                            string sha = ReadElementString(reader, reader.Name);
                            uint shaNum = 0;
                            if (!uint.TryParse(sha, out shaNum)) throw new InvalidDataException();
                            if (shaNum > 3)
                                throw new InvalidDataException();
                            EAC_SHA = (EACSha)shaNum;
                            break;
                        case "EACCertificate":
                            EacCert = new CertificateGenProps();
                            EacCert.ID = uint.Parse(ReadElementString(reader, reader.Name));
                            reqSha = true;
                            break;
                        case "EACSettings":
                            if (reqSha || !EacEnabled) return;
                            throw new InvalidDataException();
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        /// <summary>
        /// Follows the same pattern as the EAC reader. An empty element is rejected, and at the end
        /// tag an enabled wired 802.1x setting must have named an IEEE8021xProfileId, or
        /// InvalidDataException is thrown.
        /// </summary>
        private void Read802WiredSettingsXML(XmlReader reader)
        {
            // validation
            bool hasProfileId = false;

            if (reader.IsEmptyElement)
                throw new InvalidDataException();

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "Enable8021xSettings":
                            _8021xEnabled = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "PXETimeout":
                            string pxet = ReadElementString(reader, reader.Name);
                            uint pxetn = 0;
                            if (!uint.TryParse(pxet, out pxetn)) throw new InvalidDataException();
                            _8021xPxeTimeout = pxetn;
                            // The enable flag is derived, not stored. PXETimeout 0 gives
                            // _8021xPxeEnable false; 30 gives a timeout of 30 with PXE enabled.
                            _8021xPxeEnable = (_8021xPxeTimeout != 0);
                            break;
                        case "EnableAMTonly8021x":
                            _8021xS0Control = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "IEEE8021xProfileId":
                            string id = ReadElementString(reader, reader.Name);
                            uint idn = 0;
                            if (!uint.TryParse(id, out idn)) throw new InvalidDataException();
                            // Creates a placeholder profile carrying only tempID. ReadXml replaces
                            // it with the loaded profile once every section has been read.
                            _8021xProfile = new Ieee8021xProfile();
                            _8021xProfile.tempID = idn; 
                            hasProfileId = true;
                            break;
                        case "Wired8021xSetting":
                            if (hasProfileId || !_8021xEnabled) return;
                            throw new InvalidDataException();
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        /// <summary>
        /// Fields are stored as found, with no check that the path and OU fields agree with
        /// ADObjectProvided. An empty ADIntegration element is rejected.
        /// </summary>
        private void ReadADXml(XmlReader reader)
        {
            // Check the node content for validity end return if reached the end and validity is OK.
            if (reader.IsEmptyElement)
                throw new InvalidDataException();

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "EnableADIntegration":
                            ADIntegrationEnabled = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "ADObjectProvided":
                            ADPathBased = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "AdObjectFilePath":
                            ADPath = ReadElementString(reader, reader.Name);
                            break;
                        case "ADOU":
                            ADOU = ReadElementString(reader, reader.Name);
                            break;
                        case "ADCustomAttributes":
                            ADCustomAttributes = ReadElementString(reader,reader.Name);
                            break;
                        case "ADIsOSHostName":
                            ADIsADobjectNameOSHostName = bool.Parse(ReadElementString(reader,reader.Name));
                            break;
                        case "ADIntegration":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        /// <summary>
        /// Stays null until a Certificates section is read. Every resolution step after the read
        /// loop checks for null, so a profile without that section keeps its placeholders.
        /// </summary>
        private List<CertificateGenProps> loadedCertGens = null; // will hold Certificates until we create the whole profile.

        /// <summary>
        /// The list is created before the empty-element check, so an empty Certificates element
        /// still leaves loadedCertGens non-null but empty. A second Certificates section would
        /// replace the first list.
        /// </summary>
        private void ReadCertGensXml(XmlReader reader)
        {
            loadedCertGens = new List<CertificateGenProps>();

            // Check if the node is an empty one
            if (reader.IsEmptyElement) return;

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        // Certificate Generation Properties
                        case "Certificate":
                            CertificateGenProps c = new CertificateGenProps();
                            c.ReadXml(reader);
                            loadedCertGens.Add(c);
                            break;
                        case "Certificates":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        /// <summary>
        /// Both children are optional. An empty section leaves DomainUser and its password
        /// unchanged.
        /// </summary>
        private void ReadDomainUserSettingsXML(XmlReader reader)
        {
            // Check if the node is an empty one
            if (reader.IsEmptyElement) return;

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "DomainUser":
                            DomainUser = ReadElementString(reader, reader.Name);
                            break;
                        case "DomainUserPassword":
                            DomainUserPassword = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                            break;
                        case "DomainUserCredentials":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        /// <summary>
        /// Each interface flag is optional. Missing ones keep their current values, which are false
        /// on a new profile.
        /// </summary>
        private void ReadInterfacesXml(XmlReader reader)
        {
            // Check if the node is an empty one
            if (reader.IsEmptyElement) return;

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "EnableIDER":
                            EnableIder = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "EnableSOL":
                            EnableSol = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "EnableWebUI":
                            EnableWebui = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "EnablePingResponse":
                            EnablePing = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "EnableLocalTimeSync":
                            EnableLocalTimeSync = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "EnabledInterfaces":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }


        /// <summary>
        /// The source text goes through GetAdminPasswordSourceFromString, so an unknown word
        /// becomes MASTER rather than failing.
        /// </summary>
        private void ReadAdminCredentialsXml(XmlReader reader)
        {
            // Check if the node is an empty one
            if (reader.IsEmptyElement) return;

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "SourceForAdminPassword":
                            SourceForAdminPassword = GetAdminPasswordSourceFromString(ReadElementString(reader, reader.Name));
                            break;
                        case "AdminPassword":
                            AdminPassword = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                            break;
                        case "AdminCredentials":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        /// <summary>
        /// Has no catch of its own. Failures here and in the MPS and policy readers reach ReadXml's
        /// catch directly.
        /// </summary>
        private void ReadCIRASettingsXML(XmlReader reader)
        {
            if (reader.IsEmptyElement) return;

            while (reader.Read())
            {
                switch (reader.Name)
                {
                    case "EnableClientInitiatedViaOS":
                        EnableCILAOS = bool.Parse(ReadElementString(reader, reader.Name));
                        break;
                    case "EnableClientInitiatedViaBIOS":
                        EnableCILABIOS = bool.Parse(ReadElementString(reader, reader.Name));
                        break;
                    case "MPSs":
                        ReadMPSsXML(reader);
                        break;
                    case "RemoteAccessPolicies":
                        ReadCIRAPoliciesXML(reader);
                        break;
                    case "RemoteAccess":
                        return;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Policies are appended in document order. The server entries they hold are linked to the
        /// objects in MPSs only after the read loop in ReadXml.
        /// </summary>
        private void ReadCIRAPoliciesXML(XmlReader reader)
        {
            if (reader.IsEmptyElement) return;

            while (reader.Read())
            {
                switch (reader.Name)
                {
                    case "RemoteAccessPolicy":
                        // Read the Policy
                        RemoteAccessPolicy ra = new RemoteAccessPolicy();
                        ra.ReadXml(reader);
                        RAPolicies.Add(ra);

                        // Now that we have at least one policy - we have RA in the profile settings.
                        RAEnabled = true;

                        break;
                    case "RemoteAccessPolicies":
                        // End of Service Array
                        return;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Each MPS is read by its own ReadXml and appended to the BindingList, which raises
        /// ListChanged for any bound listeners.
        /// </summary>
        private void ReadMPSsXML(XmlReader reader)
        {
            if (reader.IsEmptyElement) return;

            while (reader.Read())
            {
                switch (reader.Name)
                {
                    case "MPS":
                        MPS m = new MPS();
                        m.ReadXml(reader);
                        MPSs.Add(m);
                        break;
                    case "MPSs":
                        // End of Array
                        return;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Each ACL element is deserialized from its own subtree. ACLEnabled is only ever set true
        /// here, so an ACLs section with no entries leaves it at its prior value, which is false
        /// for a new profile.
        /// </summary>
        private void ReadACLsXml(XmlReader reader)
        {
            // Check if the node is an empty one
            if (reader.IsEmptyElement) return;

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "ACL":
                            AclEntry e = new AclEntry();
                            XmlSerializer s = new XmlSerializer(typeof(AclEntry));
                            e = (AclEntry)s.Deserialize(reader.ReadSubtree());
                            AclList.Add(e);
                            ACLEnabled = true; // mark that there are ACLs
                            break;
                        case "ACLs":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }


        /// <summary>
        /// IdleTimeout is cleared before anything else, so a section without
        /// WakeOnNetAccessSleepTimer reads back 0. An empty element is rejected.
        /// </summary>
        private void ReadPowerSettingsXml(XmlReader reader)
        {
            IdleTimeout = 0;
            if (reader.IsEmptyElement)
                throw new InvalidDataException();

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "PowerState":
                            string str = ReadElementString(reader, reader.Name);
                            // State names are compared exactly, including case, so a value such as
                            // powerstates0 is rejected.
                            if (str == "PowerStateS0")
                            {
                                PowerPolicy = new PowerPolicyType(PlatformPowerState.S0_ONLY);
                            }
                            else if (str == "PowerStateS5")
                            {
                                PowerPolicy = new PowerPolicyType(PlatformPowerState.ALWAYS_ON);
                            }
                            else throw new InvalidDataException();
                            
                            break;
                        case "WakeOnNetAccessSleepTimer":
                            string str1 = ReadElementString(reader, reader.Name);
                            int timeout = 0;
                            // int.TryParse accepts negative numbers, so -5 is stored as -5; only
                            // non-numeric text is rejected.
                            if (!int.TryParse(str1, out timeout)) throw new InvalidDataException();
                            IdleTimeout = timeout;
                            break;
                        case "PowerOptions":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }
        /// <summary>
        /// An empty Profiles element marks the profile connectionless. Otherwise each Profile child
        /// is read by a new WiFiProfile and appended. The child shares its name with the document
        /// root, but this loop runs only inside Profiles and returns at its end tag.
        /// </summary>
        private void ReadWirelessProfilesXml(XmlReader reader)
        {
            try
            {
                // if there are no profiles mark as connectionless
                if (reader.IsEmptyElement) 
                {
                    WiFiConnectionless = true;
                    return;
                }

                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "Profile":
                            CurrXMLElementReading = "Profile";
                            WiFiProfile w = new WiFiProfile();
                            w.ReadXml(reader);
                            WiFiProfiles.Add(w);
                            break;
                        case "Profiles":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }
        private void ReadWirelessSettingsXml(XmlReader reader)
        {
            // Check the node content for validity end return if reached the end and validity is OK.
            if (reader.IsEmptyElement)
                throw new InvalidDataException();

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "Profiles":
                            ReadWirelessProfilesXml(reader);
                            break;
                        case "EnableWireless":
                            WiFiEnabled = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "EnableWirelessInSx":
                            WiFiEnabledInSx = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "WIFISyncType":
                            string str = ReadElementString(reader, reader.Name);
                            uint wifiType = 0;
                            if (!uint.TryParse(str, out wifiType)) throw new InvalidDataException();
                            // Only 3 turns synchronization on; 0, 1 or any other number gives
                            // false.
                            SynchWiFi = (wifiType == 3);
                            break;
                        // Example: EnableWireless true with an empty Profiles element leaves
                        // WiFiConnectionless true. EnableWireless false clears it here, whatever
                        // the Profiles element held.
                        case "Wireless":
                            {
                                // Verify that when we reach here we have either a connectionless profile or a profile 
                                // with wifi enabled. Having a profile that defines wifi as disabled and at the same time 
                                // having wireless profiles is an error
                                if (!WiFiEnabled) WiFiConnectionless = false;
                                return;
                            }
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        /// <summary>
        /// Settings are collected in a fresh struct and assigned to KVMSettings only at the
        /// KVMOptions end tag. An empty element, or a failure partway through, leaves the previous
        /// settings in place. RandomizeRFB is not read and stays false in the new struct.
        /// </summary>
        private void ReadKVMSettingsXml(XmlReader reader)
        {
            // Check if the node is an empty one
            if (reader.IsEmptyElement) return;

            try
            {
                ProfileKVMSettings kvm = new ProfileKVMSettings();
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "RFBPassword":
                            kvm.RFBPassword = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                            break;
                        case "UserConsentTimeout":
                            string str1 = ReadElementString(reader, reader.Name);
                            uint uintTimeout = 300;
                            if (!uint.TryParse(str1, out uintTimeout)) throw new InvalidDataException();
                            kvm.optinTimeout = uintTimeout;
                            break;
                        case "EnableUserConsent":
                            kvm.optin = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "EnableKVM":
                            EnableKVM = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "KVMOptions":
                            KVMSettings = kvm;
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        /// <summary>
        /// DomainEnabled is reset first and turned on by the first Suffix, so the flag follows the
        /// presence of suffixes rather than a stored value. Suffixes are appended to
        /// EnterpriseDomains in document order.
        /// </summary>
        private void ReadEnvDetectionXml(XmlReader reader)
        {
            // Check if the node is an empty one
            DomainEnabled = false; // specualtive - can happen with an XML advance control that has no value.
            if (reader.IsEmptyElement) return;

            try
            {
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "Suffix": // We have at least one 
                            DomainEnabled = true;
                            EnterpriseDomains.Add(ReadElementString(reader, reader.Name));
                            break;
                        case "AllowVPN":
                            EnableHostVpn = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "EnvironmentDetection":
                            return;
                        default:
                            break;
                    }
                }
            }
            catch (Exception x)
            {
                if (x.InnerException is XMLConstants.ProfileXMLException)
                {
                    XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                    CurrXMLElementReading = ex.InvalidXMLElement;
                }
                throw new XMLConstants.ProfileXMLException(CurrXMLElementReading, x.InnerException);
            }
        }

        #region Overrides

        /// <summary>
        /// Falls back to an asterisk when the name is null or empty.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Name)) return Name;
            return "*";
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares Id only. Two profiles with the same Id but different settings are therefore
        /// Equal, while the == operator, which compares content, may call them different. Null and
        /// DBNull give false, and obj is cast without a type check.
        /// </summary>
        public override bool Equals(object obj)
        {
            // if it's not the same type of object
            if (obj == DBNull.Value || obj == null) return false;

            return ((Profile)obj).Id == Id;
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Returns null, as IXmlSerializable permits; XmlSerializer then works through WriteXml and
        /// ReadXml alone.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return (null);
        }

        #endregion

        /// <summary>
        /// RCS related parameters
        /// </summary>
        [XmlRoot("RCSParameters")]
        public class RCSParams : IXmlSerializable
        {

            #region Constants

            /// <summary>
            /// Value the constructor gives RetryForBusy.
            /// </summary>
            private const int RETRY_DEFAULT = 0;

            #endregion

            #region XML Serialization

            /// <summary>
            /// Nothing is written when neither the MEBX password nor the RCS address is set. With
            /// only the password, MEbxPassword is written and the method returns, since the
            /// remaining fields need an RCS address.
            /// </summary>
            public void WriteXml(XmlWriter writer)
            {
                if (string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(MEBXPassword))
                    && string.IsNullOrEmpty(RCSAddress)) return;

                if (!string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(MEBXPassword))) WriteElementString(writer, "MEbxPassword", SecureStringUtil.SecureStr2String(MEBXPassword));
                if (string.IsNullOrEmpty(RCSAddress)) return;

                // CCM is stored as PreferredMode 1, and non-CCM as 2. RCSParams.ReadXml accepts
                // only these two numbers.
                int verNum = (CCM) ? 1 : 2;
                WriteElementString(writer, "PreferredMode", verNum.ToString(CultureInfo.InvariantCulture));
                WriteElementString(writer, "RetryForBusy", RetryForBusy.ToString(CultureInfo.InvariantCulture));
                WriteElementString(writer, "RCSAddress", RCSAddress);
                
                if (!string.IsNullOrEmpty(WMIUser)) WriteElementString(writer, "WMIUser", WMIUser);
                if (!string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(WMIUserPassword))) WriteElementString(writer, "WMIUserPassword", SecureStringUtil.SecureStr2String(WMIUserPassword));
                // These two booleans are always written once an address exists, while WMIUser and
                // its password are optional.
                WriteElementString(writer, "SetADObjectViaRCS", SetADObjectViaRCS.ToString().ToLower(CultureInfo.InvariantCulture));
                WriteElementString(writer, "RequestCertificateViaRCS", RequestCertificateViaRCS.ToString().ToLower(CultureInfo.InvariantCulture));
            }

            /// <summary>
            /// Reads until the RCSParameters end tag. The catch rethrows as a plain Exception whose
            /// message names reader.Name and whose inner exception is x's inner exception. The
            /// catch in Profile.ReadXml then reports the failure under RCSParameters.
            /// </summary>
            public void ReadXml(XmlReader reader)
            {
                try
                {
                    while (reader.Read())
                    {
                        switch (reader.Name)
                        {
                            case "MEbxPassword":
                                MEBXPassword = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                                break;
                            case "PreferredMode":
                                string str = ReadElementString(reader, reader.Name);
                                uint verNum = 0;
                                if (!uint.TryParse(str, out verNum)) throw new InvalidDataException();
                                // Example: 3 or 0 parses but fails this check; only 1 (giving CCM
                                // true) and 2 are kept.
                                if (verNum != 2 && verNum != 1) throw new InvalidDataException();
                                CCM = (verNum == 1);

                                break;
                            case "RetryForBusy":
                                string str2 = ReadElementString(reader, reader.Name);
                                uint retryBusy = 0;
                                if (!uint.TryParse(str2, out retryBusy)) throw new InvalidDataException();
                                // Values 0 to 100 are accepted; 101 raises InvalidDataException.
                                if (retryBusy > 100) throw new InvalidDataException();
                                RetryForBusy = retryBusy;
                                break;
                            case "RCSAddress":
                                RCSAddress = ReadElementString(reader, reader.Name);
                                break;
                            case "WMIUser":
                                WMIUser = ReadElementString(reader, reader.Name);
                                break;
                            case "WMIUserPassword":
                                WMIUserPassword = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                                break;
                            case "RequestCertificateViaRCS":
                                RequestCertificateViaRCS = bool.Parse(ReadElementString(reader, reader.Name));
                                break;
                            case "SetADObjectViaRCS":
                                SetADObjectViaRCS = bool.Parse(ReadElementString(reader, reader.Name));
                                break;
                            case "RCSParameters":
                                return;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception x)
                {
                    if (x.InnerException is XMLConstants.ProfileXMLException)
                    {
                        XMLConstants.ProfileXMLException ex = (XMLConstants.ProfileXMLException)x.InnerException;
                        CurrXMLElementReading = ex.InvalidXMLElement;
                    }
                    throw new Exception( string.Format(Localised.error_Deserializing__0_, reader.Name), x.InnerException);
                }
            }

            /// <summary>
            /// Separate from the Profile property of the same name, and public here.
            /// </summary>
            public string CurrXMLElementReading { get; set; }

            private string ReadElementString(XmlReader reader, string XMLElement)
            {
                CurrXMLElementReading = XMLElement;
                return reader.ReadString();
            }

            private void WriteElementString(XmlWriter writer, string XMLElement, string value)
            {
                CurrXMLElementReading = XMLElement;
                writer.WriteElementString(XMLElement, value);
            }

            #endregion

            #region Public members

            public SecureString MEBXPassword { get; set; }

            public string RCSAddress { get; set; }

            public string WMIUser { get; set; }

            public SecureString WMIUserPassword { get; set; }

            public uint RetryForBusy { get; set; }

            public bool CCM { get; set; }

            public bool RequestCertificateViaRCS {get; set;}

            public bool SetADObjectViaRCS { get; set; }

            #endregion

             #region Constructor

            /// <summary>
            /// Sets default values
            /// </summary>                                                                                                                                                                                
            public RCSParams()
            {
                // Strings and secure strings start null, and RetryForBusy starts at RETRY_DEFAULT.
                // CCM and the two RCS flags keep the bool default of false.
                RCSAddress = WMIUser = null;
                MEBXPassword = WMIUserPassword = null;
                this.RetryForBusy = RETRY_DEFAULT;
            }

            #endregion

            #region Equal

            /// <summary>
            /// Compares all eight fields. The SecureString fields are compared with !=, which for
            /// SecureString is reference comparison, so two instances holding the same password
            /// count as different. Strings compare by value.
            /// </summary>
            public static bool operator !=(RCSParams x, RCSParams y)
            {
		 	    if (((object)x) == null && (object)y == null) return false;
                if (((object)x) == null || (object)y == null) return true;
                if (x.CCM != y.CCM || x.MEBXPassword != y.MEBXPassword || 
                    x.RetryForBusy != y.RetryForBusy || x.RCSAddress != y.RCSAddress ||
                    x.WMIUser != y.WMIUser || x.WMIUserPassword != y.WMIUserPassword ||
                    x.SetADObjectViaRCS != y.SetADObjectViaRCS ||
                    x.RequestCertificateViaRCS != y.RequestCertificateViaRCS)
                    return true;
                return false;
            }

            /// <summary>
            /// Mirrors != field for field. Two nulls are equal; one null and one non-null are not.
            /// </summary>
            public static bool operator ==(RCSParams x, RCSParams y)
            {
                if (((object)x) == null && (object)y == null)
                    return true;
                if (((object)x) == null || (object)y == null)
                    return false;
                if (x.CCM != y.CCM || x.MEBXPassword != y.MEBXPassword || 
                    x.RetryForBusy != y.RetryForBusy || x.RCSAddress != y.RCSAddress ||
                    x.WMIUser != y.WMIUser || x.WMIUserPassword != y.WMIUserPassword ||
                    x.SetADObjectViaRCS != y.SetADObjectViaRCS ||
                    x.RequestCertificateViaRCS != y.RequestCertificateViaRCS)
                    return false;
                return true;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                // if it's not the same type of object
                if (obj == DBNull.Value || obj == null) return false;
                    
                // Delegates to ==, so passwords are again compared by reference. obj is cast
                // without a type check.
                return (((RCSParams)obj) == this);
            }

            #endregion

            #region Cloning

            /// <summary>
            /// Copies every field from o, or resets to constructor defaults when o is null.
            /// SecureString and string values are shared by reference, not duplicated.
            /// </summary>
            public void Clone(RCSParams o)
            {
                RCSParams p = o ?? new RCSParams();

                CCM = p.CCM;
                MEBXPassword = p.MEBXPassword;
                RCSAddress = p.RCSAddress;
                WMIUser = p.WMIUser;
                WMIUserPassword = p.WMIUserPassword;
                RequestCertificateViaRCS = p.RequestCertificateViaRCS;
                SetADObjectViaRCS = p.SetADObjectViaRCS;
                RetryForBusy = p.RetryForBusy;
            }
            #endregion 

            #region IXmlSerializable Members

            public XmlSchema GetSchema()
            {
                return (null);
            }

            #endregion
        }


        #region Authn Types

        /// <summary>
        /// Equals compares DomainName only, so two domains that differ only in AllowSubDomain are
        /// equal.
        /// </summary>
        public struct Domain
        {
            public string DomainName;
            public bool AllowSubDomain;

            #region Overrides
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                // if it's not the same type of object
                if (obj == DBNull.Value || obj == null) return false;

                return (((Domain)obj).DomainName == DomainName);
            }
            #endregion
        }

        #endregion

        #region Subsystems

        /// <summary>
        /// Equals and == compare all four fields, with RFBPassword compared by reference.
        /// </summary>
        public struct ProfileKVMSettings
        {
            public SecureString RFBPassword;
            public bool RandomizeRFB;
            public bool optin;
            public uint optinTimeout;

            #region Overrides

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                // if it's not the same type of object
                if (obj == DBNull.Value || obj == null) return false;

                return (((ProfileKVMSettings)obj).RFBPassword == RFBPassword) &&
                    (((ProfileKVMSettings)obj).RandomizeRFB == RandomizeRFB) &&
                    (((ProfileKVMSettings)obj).optin == optin) &&
                    (((ProfileKVMSettings)obj).optinTimeout == optinTimeout);
            }

            #endregion

            #region Equal

            public static bool operator ==(ProfileKVMSettings x, ProfileKVMSettings y)
            {
                return (x.optin == y.optin) &&
                    (x.optinTimeout == y.optinTimeout) &&
                    (x.RandomizeRFB == y.RandomizeRFB) &&
                    (x.RFBPassword == y.RFBPassword);
            }

            public static bool operator !=(ProfileKVMSettings x, ProfileKVMSettings y)
            {
                return !(x == y);
            }

            #endregion
        }

        #endregion

        #region Comparision

        /// <summary>
        /// Checks every ACL entry regardless of ACLEnabled or ACL3rdParty. Returns true at the
        /// first non-Digest entry that has a realm of type REALM_ADMIN.
        /// </summary>
        public static bool IsADUserPTAdminExist(Profile profile)
        {
            foreach (AclEntry ace in profile.AclList)
            {
                if (!ace.Digest)
                {
                    if (ace.Realms.Exists(realm => realm.Type == RealmType.REALM_ADMIN))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares two profiles by content in stages and returns false at the first difference.
        /// Passwords are SecureStrings and compare by reference. Lists are compared by count plus
        /// each element of x being found in y, so order does not matter. With duplicates, for
        /// example x holding a, a and y holding a, b, such a check passes. A feature's details are
        /// compared only when x has it enabled, after the enable flags were checked equal.
        /// </summary>
        public static bool operator ==(Profile x, Profile y)
        {
            if (((object)x == null) && ((object)y == null)) return true;

            if ((((object)x == null) && ((object)y != null)) || (((object)x != null) && ((object)y == null)))
                return false;

            // Profile common attributes
            if ((x.Id != y.Id) || (x.Name != y.Name) ||
                (x.Description != y.Description))
                return false;

            // Enterprise Domains
            if (x.EnterpriseDomains.Count != y.EnterpriseDomains.Count)
                return false;
            // Domain names are compared as strings through List.Contains, so differences in case
            // count.
            foreach (string s in x.EnterpriseDomains)
                if (!y.EnterpriseDomains.Contains(s))
                    return false;

            // administration password details
            if (x.AdminPassword != y.AdminPassword || x.SourceForAdminPassword != y.SourceForAdminPassword)
                return false;

            // RCS settings
            if (x.RCSData != y.RCSData)
                return false;

            // features
            if (x.ACLEnabled != y.ACLEnabled || x.ACL3rdParty != y.ACL3rdParty ||
                x.TlsEnabled != y.TlsEnabled || x.TLS3rdParty != y.TLS3rdParty ||
                x._8021xEnabled != y._8021xEnabled || x._8021x3rdParty != y._8021x3rdParty ||
                x.RAEnabled != y.RAEnabled || x.RA3rdParty != y.RA3rdParty ||
                x.EacEnabled != y.EacEnabled || x.Eac3rdParty != y.Eac3rdParty ||
                x.DomainEnabled != y.DomainEnabled || x.Domain3rdParty != y.Domain3rdParty ||
                x.WiFiEnabled != y.WiFiEnabled || x.WiFiEnabledInSx != y.WiFiEnabledInSx || x.WiFi3rdParty != y.WiFi3rdParty)
                    return false;

            // TLS settings
            if (x.TlsEnabled && (x.TLSData != y.TLSData))
                return false;

            // Network
            if (x.Network != y.Network)
                return false;

            // TrustedRootCertificates
            if (x.TrustedRootCertificates.Count != y.TrustedRootCertificates.Count)
                return false;

            // Roots match when CompareTo returns 0.
            foreach (DisplayCertificate tt in x.TrustedRootCertificates)
            {
                bool b = false;
                foreach (DisplayCertificate z in y.TrustedRootCertificates)
                    if (tt.CompareTo(z) == 0)
                    {
                        b = true;
                        break;
                    }
                if (!b) return false;
            }

            // ACL
            if (x.ACLEnabled)
            {
                // ACL entries are compared with AclEntry.IsEqual, and only when ACLs are enabled
                // on x.
                if (x.AclList.Count != y.AclList.Count)
                    return false;

                foreach (AclEntry e in x.AclList)
                {
                    bool found = false;
                    foreach (AclEntry e1 in y.AclList)
                        if (e.IsEqual(e1))
                        {
                            found = true;
                            break;
                        }
                    if (!found) return false;
                }
            }

            // IEEE 802.1x
            if (x._8021xEnabled)
            {
                // Compares 802.1x profiles with their == operator, and only when wired 802.1x is
                // enabled on x.
                if (x._802Profiles.Count != y._802Profiles.Count) return false;
                foreach (Ieee8021xProfile t in x._802Profiles)
                {
                    bool found = false;
                    foreach (Ieee8021xProfile tt in y._802Profiles)
                        if (t == tt)
                        {
                            found = true;
                            break;
                        }
                    if (!found) return false;
                }
            }


            // Certificate Gens
            if (x.CertGensInProfile.Count != y.CertGensInProfile.Count) return false;
            // Each access to CertGensInProfile builds a new list, so this loop rebuilds y's list
            // for every element of x. Generations are matched with their == operator.
            foreach (CertificateGenProps cgp in x.CertGensInProfile)
            {
                bool found = false;
                foreach (CertificateGenProps cgp1 in y.CertGensInProfile)
                    if (cgp == cgp1)
                    {
                        found = true;
                        break;
                    }
                if (!found) return false;
            }

            // 802.1x
            if (x._8021xProfile != y._8021xProfile ||
                x._8021xPxeEnable != y._8021xPxeEnable ||
                x._8021xPxeTimeout != y._8021xPxeTimeout ||
                x._8021xS0Control != y._8021xS0Control)
                return false;

            // Connectionless Wireless
            if (x.WiFiConnectionless != y.WiFiConnectionless)
                return false;

            // Wireless Profiles
            if (x.WiFiEnabledInSx != y.WiFiEnabledInSx)
                return false;

            // Wireless profiles are compared only when x has wireless enabled.
            if (x.WiFiEnabled)
            {
                if (x.WiFiProfiles.Count != y.WiFiProfiles.Count) return false;
                foreach (WiFiProfile t in x.WiFiProfiles)
                {
                    bool found = false;
                    foreach (WiFiProfile tt in y.WiFiProfiles)
                        if (t == tt)
                        {
                            found = true;
                            break;
                        }
                    if (!found) return false;
                }
            }

            // KVM Options
            if (x.EnableKVM && x.KVMSettings != y.KVMSettings) return false;

            // EAC
            if (x.EacEnabled)
            {
                // When EAC is enabled, both EacCert objects must be non-null. The hash, the CA
                // through CompareTo and the Template are compared, but not the generation's ID.
                if (x.EAC_SHA != y.EAC_SHA ||
                    x.EacCert.CA.CompareTo(y.EacCert.CA) != 0 ||
                    x.EacCert.Template != y.EacCert.Template)
                    return false;
            }

            // Subsystems
            if (x.EnableHostVpn != y.EnableHostVpn ||
                x.EnablePing != y.EnablePing ||
                x.EnableLocalTimeSync != y.EnableLocalTimeSync ||
                x.EnableVlan != y.EnableVlan ||
                x.VlanTag != y.VlanTag ||
                x.EnableWebui != y.EnableWebui ||
                x.EnableSol != y.EnableSol ||
                x.SynchWiFi != y.SynchWiFi ||
                x.EnableCILAOS != y.EnableCILAOS ||
                x.EnableCILABIOS != y.EnableCILABIOS ||
                x.EnableIder != y.EnableIder ||
                x.EnableKVM != y.EnableKVM ||
                x.KrbClockTolerance != y.KrbClockTolerance ||
                x.IdleTimeout != y.IdleTimeout ||
                x.PskEncryption != y.PskEncryption ||
                !(x.PowerPolicy.Equals(y.PowerPolicy))
                )
                return false;

            // MPS
            if (x.RAEnabled && y.RAEnabled)
            {
                // Servers and policies are compared as sets in both directions with Contains,
                // which uses their Equals, so order is ignored. RAEnabled was already checked
                // equal, so this runs whenever remote access is enabled on both.
                if (x.MPSs.Where((j) => !y.MPSs.Contains(j)).Any())
                    return false;

                if (y.MPSs.Where((j) => !x.MPSs.Contains(j)).Any())
                    return false;

                if (x.RAPolicies.Where((j) => !y.RAPolicies.Contains(j)).Any())
                    return false;

                if (y.RAPolicies.Where((j) => !x.RAPolicies.Contains(j)).Any())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Defined as the negation of ==, so null handling matches it.
        /// </summary>
        public static bool operator !=(Profile x, Profile y)
        {
            return (!(x == y));
        }

        #endregion

        #region Cloning

        /// <summary>
        /// Makes this profile a copy of o; with o null it copies a new default Profile. ACLs,
        /// 802.1x profiles, wireless profiles, the EAC generation, servers and policies are cloned.
        /// Roots, wireless 802.1x links and policy server links are re-pointed to objects inside
        /// this profile. Passwords and root certificate objects are shared.
        /// </summary>
        public void Clone(Profile o)
        {
            Profile profile = o ?? new Profile();

            // set common attributes
            Id = profile.Id;
            Name = profile.Name;
            Description = profile.Description;
            Valid = profile.Valid;
            // A new SolutionFramework is built from the source's GUID and title, so the two
            // profiles do not share one TargetSolution object.
            TargetSolution = new SolutionFramework() { PluginGuid = profile.TargetSolution.PluginGuid, Title = profile.TargetSolution.Title };
            // Non-AMT profiles copy only identity, Valid, target and the opaque XML string. Every
            // other field of this instance keeps its value.
            if (!TargetSolution.PluginGuid.Equals(KnownGuids.AMT))
            {
                // for all profiles other than AMT profiles, we treat them as generics.
                // they get identification so they can be exported, and the solution-specific XML that they
                // contain is in a string.
                base.Xml = profile.Xml;
                return;
            }

            // but AMT profiles are parsed and constructed in detail (as before)..
            AclList = new List<AclEntry>();
            // ACL entries are copied one by one through AclEntry.Clone into a new list.
            for (int i = 0; i < profile.AclList.Count; i++)
            {
                AclEntry entry = new AclEntry();
                entry.Clone(profile.AclList[i]);
                AclList.Add(entry);
            }

            DomainUser = profile.DomainUser;
            DomainUserPassword = profile.DomainUserPassword;

            Network = profile.Network;

            ADIntegration3rdParty = profile.ADIntegration3rdParty;
            ADIntegrationEnabled = profile.ADIntegrationEnabled;
            ADOU = profile.ADOU;
            ADCustomAttributes = profile.ADCustomAttributes;
            ADPath = profile.ADPath;
            ADPathBased = profile.ADPathBased;
            ADIsADobjectNameOSHostName = profile.ADIsADobjectNameOSHostName;

            EnterpriseDomains.Clear();
            EnterpriseDomains.AddRange(profile.EnterpriseDomains);

            AdminPassword = profile.AdminPassword;

            SourceForAdminPassword = profile.SourceForAdminPassword;

            ACLEnabled = profile.ACLEnabled;
            ACL3rdParty = profile.ACL3rdParty;

            TLS3rdParty = profile.TLS3rdParty;

            // TLS settings are copied into the existing TLSData object rather than sharing the
            // source's object.
            TLSData.Clone(profile.TLSData);

            // Keep Ordering.
            TrustedRootCertificates.Clear();
            // Roots must be in place before the 802.1x loop below, which looks them up in this
            // list.
            foreach (DisplayCertificate c in profile.TrustedRootCertificates)
                TrustedRootCertificates.Add(c);

            RCSData = profile.RCSData;

            _802Profiles.Clear();
            foreach (Ieee8021xProfile p in profile._802Profiles)
            {
                // Each 802.1x profile is cloned and its trusted root re-pointed to the matching
                // object in TrustedRootCertificates. If none matches, Find returns null and the
                // clone has no root.
                Ieee8021xProfile q = (Ieee8021xProfile)p.Clone();
                if (p.TrustedRootCert != null)
                    q.TrustedRootCert = TrustedRootCertificates.Find(p.TrustedRootCert.Equals); // equals compares the TempID of the 2 objects and thus finds it in the list.
                _802Profiles.Add(q);
            }

            _8021xEnabled = profile._8021xEnabled;
            _8021x3rdParty = profile._8021x3rdParty;

            _8021xProfile = profile._8021xProfile;
            _8021xS0Control = profile._8021xS0Control;

            _8021xPxeTimeout = profile._8021xPxeTimeout;
            _8021xPxeEnable = profile._8021xPxeEnable;

            WiFiEnabled = profile.WiFiEnabled;
            WiFiEnabledInSx = profile.WiFiEnabledInSx;
            WiFi3rdParty = profile.WiFi3rdParty;

            WiFiConnectionless = profile.WiFiConnectionless;

            WiFiProfiles.Clear();
            foreach (WiFiProfile p in profile.WiFiProfiles)
            {
                // A new WiFiProfile is added and filled by Clone. Its 802.1x link is then looked
                // up among the 802.1x clones made above, giving null when none matches.
                WiFiProfiles.Add(new WiFiProfile());
                WiFiProfiles[WiFiProfiles.Count-1].Clone(p);
                if (p.WiFi8021xProfile != null)
                {
                    WiFiProfiles[WiFiProfiles.Count - 1].WiFi8021xProfile =
                        _802Profiles.Find(p.WiFi8021xProfile.Equals);   // this equals actually matches the tempID
                }
            }

            // The source's EacCert must not be null. The constructor always provides one, and the
            // EAC reader only replaces it with another object.
            EacCert = profile.EacCert.Clone();

            EacEnabled = profile.EacEnabled;
            Eac3rdParty = profile.Eac3rdParty;

            // Servers are cloned before policies so each policy can be pointed at the new server
            // objects.
            RAPolicies.Clear();
            MPSs.Clear();

            // MPS
            foreach (MPS m in profile.MPSs)
                MPSs.Add(m.Clone());
			
            // Through MPS/RAPolicy relation there's a need to make sure that RA has the same mps pointers
            foreach (RemoteAccessPolicy p in profile.RAPolicies)
            {
                // For each server the source policy lists, the matching clone is found in MPSs by
                // Equals and appended to the new policy's list. If none matches, a blank MPS is
                // appended in its place.
                RemoteAccessPolicy q = p.Clone();
                // loops on mps list - could only be one or two - one for cloud and several for others (wireless, eas)
                for (int i = 0; i < p.MpsList.Count; i++ )
                {
                    MPS w = new MPS();
                    for (int j = 0; j < MPSs.Count; j++)
                    {
                        if (p.MpsList[i].Equals(MPSs[j]))
                        {
                            w = MPSs[j];
                            break;
                        }
                    }
                    q.MpsList.Add(w);
                }
                RAPolicies.Add(q);
            }

            NAC = profile.NAC;
            NAP = profile.NAP;
            EAC_SHA = profile.EAC_SHA;

            // The struct is rebuilt field by field, and RFBPassword is shared by reference.
            var newkvmSet = new ProfileKVMSettings();
            newkvmSet.optin = profile.KVMSettings.optin;
            newkvmSet.optinTimeout = profile.KVMSettings.optinTimeout;
            newkvmSet.RandomizeRFB = profile.KVMSettings.RandomizeRFB;
            newkvmSet.RFBPassword = profile.KVMSettings.RFBPassword;
            KVMSettings = newkvmSet;

            EnableKVM = profile.EnableKVM;
            KVM3rdParty = profile.KVM3rdParty;

            SynchWiFi = profile.SynchWiFi;
            DomainEnabled = profile.DomainEnabled;
            Domain3rdParty = profile.Domain3rdParty;
            RAEnabled = profile.RAEnabled;
            RA3rdParty = profile.RA3rdParty;

            EnableCILABIOS = profile.EnableCILABIOS;
            EnableCILAOS = profile.EnableCILAOS;
            EnableHostVpn = profile.EnableHostVpn;
            EnablePing = profile.EnablePing;
            EnableLocalTimeSync = profile.EnableLocalTimeSync;
            EnableVlan = profile.EnableVlan;
            VlanTag = profile.VlanTag;
            EnableWebui = profile.EnableWebui;
            EnableSol = profile.EnableSol;
            EnableIder = profile.EnableIder;

            Interfaces3rdParty = profile.Interfaces3rdParty;

            KrbClockTolerance = profile.KrbClockTolerance;
            IdleTimeout = profile.IdleTimeout;
            PskEncryption = profile.PskEncryption;

            PowerPolicy = profile.PowerPolicy;
            Power3rdParty = profile.Power3rdParty;
            Admin3rdParty = profile.Admin3rdParty;
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Creates a profile with default settings.
        /// </summary>
        public Profile()
        {
            // Every collection is created here, and the readers only append to them, so reading
            // twice into one instance would accumulate entries. Clone clears or replaces them
            // before copying.
            AclList = new List<AclEntry>();
            TLSData = new TLS();
            WiFiProfiles = new List<WiFiProfile>();
            _802Profiles = new List<Ieee8021xProfile>();
            EnterpriseDomains = new List<string>();
            RAPolicies = new List<RemoteAccessPolicy>();
            MPSs = new BindingList<MPS>();
            // Defaults include a Kerberos clock tolerance of 5, an IdleTimeout of 0, and both
            // client-initiated remote access flags on.
            KrbClockTolerance = 5;
            EnableLocalTimeSync = EnableIder = false;
            EnablePing = EnableSol = EnableWebui = false;
            Name = Description = "";
            // These KVM defaults differ from what ReadKVMSettingsXml starts from. Here
            // RandomizeRFB and optin are true and the timeout is 300, while a KVMOptions section
            // read from XML begins with all fields at their type defaults.
            KVMSettings = new ProfileKVMSettings() { RandomizeRFB = true, optin = true, optinTimeout = 300 };
            TrustedRootCertificates = new List<DisplayCertificate>();
            RCSData = new RCSParams();
            EacCert = new CertificateGenProps();
            Network = new NetworkSettings();
            IdleTimeout = 0;
            EnableCILABIOS = EnableCILAOS = true;
            versionRequired = false;
            ADCustomAttributes = "";
            PowerPolicy = new PowerPolicyType(PlatformPowerState.ALWAYS_ON);
            // TargetSolution defaults to AMT, so Xml and Clone treat a new profile as fully
            // parsed.
            TargetSolution = KnownSolutions.AMT;
        }

        #endregion

    }
}
