/*
 * Fills a profile from an XML document by walking the reader node by node and dispatching on
 * element names. ReadXml is the entry point; for block elements it hands the reader to one of the
 * private Read helpers. Each helper sets its own members and returns when it meets a node carrying
 * its own block's name again, so the outer loop carries on from there. A malformed value raises an
 * exception inside a helper; ReadXml rewraps it as a ProfileXMLException. After parsing, ReadXml
 * works out WiFiConnectionless from what was read.
 */
using SylaVex.Common.XMLConstants;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using SylaVex.Utils;

namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// In this class we have create specific instances for each XML file create by the SCS lite webpage
    /// The instances are done not through X509 parsing routines, but by having Read methods inserted for each class
    /// </summary>
    [XmlRootAttribute("profile")]
    public class SCSLiteProfile : Profile, IXmlSerializable
    {
        #region IXmlSerializable Members

        /// <summary>
        /// Parse each element, the elements are tell us which instances to create and how to fill in the object members
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // An empty root element returns here, before WiFiConnectionless is reset, so every
            // member keeps its prior value.
            if (reader.IsEmptyElement)
                return;
            WiFiConnectionless = false;
            try
            {
                // The loop runs until the reader has no more nodes, not just until the root's end
                // tag. Names not listed fall to default and are skipped.
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "description":
                            Description = ReadElementString(reader, reader.Name);
                            break;
                        case "profile_name":
                            Name = ReadElementString(reader, reader.Name);
                            break;
                        case "admin_password":
                            AdminPassword = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                            break;
                        case "mebx_password":
                            RCSData.MEBXPassword = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                            break;
                        // The boolean elements go through bool.Parse, which accepts only "true" or
                        // "false" in any letter case. Any other text, such as "1", throws
                        // FormatException and ends up in the catch below.
                        case "enable_ping":
                            EnablePing = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "enable_host_vpn_routing":
                            EnableHostVpn = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "enable_wireless":
                            WiFiEnabled = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "wifi_enabled_in_Sx":
                            WiFiEnabledInSx = bool.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "enabled_interfaces":
                            ReadInterfaces(reader);
                            break;
                        case "power_options":
                            ReadPowerOptions(reader);
                            break;
                        case "KVM_options":
                            ReadKVM(reader);
                            break;
                        case "wireless_profile":
                            ReadWiFiProfile(reader);
                            break;
                        case "environment_detection":
                            ReadDomains(reader);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // When a ProfileXMLException is the inner exception, its InvalidXMLElement takes
                // the place of CurrXMLElementReading in the rethrown exception.
                var profileEx = e.InnerException as ProfileXMLException;
                if (profileEx != null)
                {
                    CurrXMLElementReading = profileEx.InvalidXMLElement;  // We pass the xml element to the upper layer
                }

                // The new exception carries e.InnerException as its inner exception, not e itself.
                throw new ProfileXMLException(CurrXMLElementReading, e.InnerException);
            }
            // Wireless enabled with no wireless_profile blocks read means connectionless Wi-Fi.
            // With one profile, or with wireless disabled, the flag stays false.
            if (WiFiProfiles.Count == 0 && WiFiEnabled) WiFiConnectionless = true;

        }

        /// <summary>
        /// Parses the domains from the XML
        /// We don't have a clear way to understand if the domain is enabled so we enable if we have at least one domain enabled
        /// in our collection
        /// </summary>
        /// <param name="reader"></param>
        private void ReadDomains(XmlReader reader)
        {
            // An empty environment_detection element has no end tag for the loop below to stop on,
            // so it is rejected.
            if (reader.IsEmptyElement)
                throw new InvalidDataException();

            while(reader.Read())
            {
                switch (reader.Name)
                {
                    // Each domain element is added in document order. Two domain entries give two
                    // list items and DomainEnabled true. With none, DomainEnabled keeps whatever
                    // value it had.
                    case "domain":
                        EnterpriseDomains.Add(ReadElementString(reader, reader.Name));
                        DomainEnabled = true;
                        break;
                    // Reaching a node with the block's own name marks the end of the block.
                    // Control returns to ReadXml's loop.
                    case "environment_detection":
                        return;
                }
            }
        }

        /// <summary>
        /// Parses the WifiProfile from the XML
        /// </summary>
        /// <param name="reader"></param>
        private void ReadWiFiProfile(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                throw new InvalidDataException();
            }
            var wp = new WiFiProfile();
            while(reader.Read())
            {
                switch (reader.Name)
                {
                    case "profile_name":
                        wp.Name = ReadElementString(reader, reader.Name);
                        break;
                    // Priority must parse as an unsigned 32-bit value. "5" gives 5, while "-1" or
                    // "high" throws InvalidDataException.
                    case "profile_priority":
                        string nafPriorStr = ReadElementString(reader, reader.Name);
                        uint nafPrior = 0;
                        if (!UInt32.TryParse(nafPriorStr, out nafPrior))
                        {
                            throw new InvalidDataException();
                        }
                        wp.Priority = nafPrior;
                        break;
                    // A pass_phrase element also sets UsePassphrase, so a profile without one
                    // keeps that member's default.
                    case "pass_phrase":
                        wp.PassPhrase = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                        wp.UsePassphrase = true;
                        break;
                    // Only 0 (Open) and 1 (WPA) are accepted. Text that does not parse as an Int32
                    // throws, and so does a number such as 2 that falls outside 0..1.
                    case "security_settings_type":
                        string authProtStr = ReadElementString(reader, reader.Name);
                        int authProt = 0;
                        if (!Int32.TryParse(authProtStr, out authProt))
                        {
                            throw new InvalidDataException();
                        }
                        if(authProt < 0 || authProt >1)
                        {
                            throw new InvalidDataException();
                        }
                        switch(authProt)
                        {
                            case 0:
                                wp.Protocol = WiFiProfile.ProtocolType.Open;
                                break;
                            case 1:
                                wp.Protocol = WiFiProfile.ProtocolType.WIFI_WPA;
                                break;
                        }
                        break;
                    // The same check applies here: 0 gives CCMP, 1 gives TKIP, and any other value
                    // throws.
                    case "encryption_type":
                        string encProtStr = ReadElementString(reader, reader.Name);
                        int encProt = 0;
                        if (!Int32.TryParse(encProtStr, out encProt))
                        {
                            throw new InvalidDataException();
                        }
                        if (encProt < 0 || encProt > 1)
                        {
                            throw new InvalidDataException();
                        }
                        switch(encProt)
                        {
                            case 0:
                                wp.Encryption = WiFiProfile.EncryptionAlgo.WIFI_CCMP;
                                break;
                            case 1:
                                wp.Encryption = WiFiProfile.EncryptionAlgo.WIFI_TKIP;
                                break;
                        }
                        break;                        
                    case "ssid":
                        wp.SSID = ReadElementString(reader, reader.Name);
                        break;
                    // Any node with this name adds the profile, whether it is the closing tag or
                    // another opening tag.
                    case "wireless_profile":
                        // it doesn't matter how we are getting here, at the end we added profile to
                        // the list
                        WiFiProfiles.Add(wp);
                        return;
                }
            }
        }

        /// <summary>
        /// Parses the KVM data from the XML
        /// </summary>
        /// <param name="reader"></param>
        private void ReadKVM(XmlReader reader)
        {
            if(reader.IsEmptyElement)
            {
                throw new InvalidDataException();
            }
            ProfileKVMSettings kvm = new ProfileKVMSettings();

            while(reader.Read())
            {
                switch(reader.Name)
                {
                    case "enable_user_consent":
                        kvm.optin = bool.Parse(ReadElementString(reader, reader.Name));
                        break;
                    case "rfb_password":
                        kvm.RFBPassword = SecureStringUtil.String2SecureStr(ReadElementString(reader, reader.Name));
                        break;
                    case "user_consent_timeout":
                        string timeoutStr = ReadElementString(reader, reader.Name);
                        // TryParse overwrites the 300 in every case, and a failed parse throws. A
                        // parsed value or an exception are therefore the only possible results.
                        uint timeout = 300;
                        if(!UInt32.TryParse(timeoutStr, out timeout))
                        {
                            throw new InvalidDataException();
                        }
                        kvm.optinTimeout = timeout;
                        break;
                    case "KVM_options":
                        KVMSettings = kvm;
                        return;
                }
            }
        }

        /// <summary>
        /// Parses the power options from the XML
        /// </summary>
        /// <param name="reader"></param>
        private void ReadPowerOptions(XmlReader reader)
        {
            if(reader.IsEmptyElement)
            {
                throw new InvalidDataException();
            }
            while(reader.Read())
            {
                switch(reader.Name)
                {
                    case "power_state":
                        string powerStr = ReadElementString(reader, reader.Name);
                        
                        // The match is exact and case-sensitive. "PowerStateS0" gives S0_ONLY,
                        // "PowerStateS5" gives ALWAYS_ON, and anything else throws
                        // InvalidDataException.
                        if (powerStr == "PowerStateS0")
                            PowerPolicy = new PowerPolicyType(PlatformPowerState.S0_ONLY);
                        else if (powerStr == "PowerStateS5")
                            PowerPolicy = new PowerPolicyType(PlatformPowerState.ALWAYS_ON);
                        else
                            throw new InvalidDataException();
                        break;
                    case "wake_on_net_access_sleep_timer":
                        string idleTimeoutStr = ReadElementString(reader, reader.Name);
                        int idleTimeout = 0;
                        // The timer is parsed as a signed Int32, so a negative number like "-10"
                        // is accepted unchanged.
                        if (!Int32.TryParse(idleTimeoutStr, out idleTimeout))
                        {
                            throw new InvalidDataException();
                        }
                        IdleTimeout = idleTimeout;
                        break;
                    case "power_options":
                        return;
                }
            }
        }

        /// <summary>
        /// Parses the interface settings from the XML
        /// </summary>
        /// <param name="reader"></param>
        private void ReadInterfaces(XmlReader reader)
        {
            // As with the other blocks, an empty element cannot be closed by the loop and is
            // rejected.
            if (reader.IsEmptyElement)
            {
                throw new InvalidDataException();
            }
            while(reader.Read())
            {
                switch(reader.Name)
                {
                    // Each interface flag is set only if its element is present. A missing element
                    // leaves that flag as it was.
                    case "IDER":
                        EnableIder = bool.Parse(ReadElementString(reader, reader.Name));
                        break;
                    case "SOL":
                        EnableSol = bool.Parse(ReadElementString(reader, reader.Name));
                        break;
                    case "WebUI":
                        EnableWebui = bool.Parse(ReadElementString(reader, reader.Name));
                        break;
                    case "KVM":
                        EnableKVM = bool.Parse(ReadElementString(reader, reader.Name));
                        break;
                    case "enabled_interfaces":
                        return;
                }
            }
        }
        #endregion
    }
}
