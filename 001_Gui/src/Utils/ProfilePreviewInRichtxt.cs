/*
 * Renders a read-only, formatted summary of a configuration profile into a RichTextBox. It writes
 * either grouped settings sections or, for framework profiles, an indented dump of the profile's
 * XML. Both public entry points first store the target box in the static richTxt field, rebuild
 * the shared fonts and clear the box. Every private helper then writes at the caret through
 * SelectedText, so the helpers only work after that setup. Headers and subtitles switch font and
 * color before their text and restore the regular font and ControlText color after it, so section
 * bodies inherit plain formatting. In the profile editor's GPO mode, account names for ACL entries
 * are resolved in a background worker behind a modal progress dialog before the ACL section is
 * written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AMT_SW_GUI;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;

namespace Gui.Utils
{
    /// <summary>
    /// Static-only helper whose state lives in static fields, so each fill overwrites the box and
    /// fonts left by the previous one.
    /// </summary>
    class ProfilePreviewInRichtxt
    {
        /// <summary>
        /// Signature handed to ProgressWindow as its work routine: the worker used for progress
        /// reports, the event args, and the argument array passed along with it.
        /// </summary>
        private delegate void ProgressFunc(BackgroundWorker worker, DoWorkEventArgs e, object[] obj);

        /// <summary>
        /// A line break followed by five spaces; prefixing text with it starts a new indented line,
        /// and adding another five spaces gives the deeper indent used for sub-items.
        /// </summary>
        private static string SPACES = "\n" + "     ";
        /// <summary>
        /// Box currently being filled; FillProfileText or FillFrameworkProfileText sets it and
        /// every helper reads it.
        /// </summary>
        static RichTextBox richTxt;

        /// <summary>
        /// Shared fonts rebuilt by GetFont at the start of each fill; the heading helpers and
        /// WriteBoldText restore regular after writing, so it must be set before any of them runs.
        /// </summary>
        static Font title;
        static Font regular;
        static Font largeTitle;

        // prevents creation of instances of this class
        private ProfilePreviewInRichtxt()
        {
        }

        /// <summary>
        /// Background work run by ProgressWindow: obj[0] must be the profile's
        /// List&lt;AclEntry&gt;, and entries are updated in place, so once the dialog closes the
        /// caller's list already carries the resolved names.
        /// </summary>
        private static void GetUsernamesFromSids(BackgroundWorker worker, DoWorkEventArgs e, Object[] obj)
        {
            List<AclEntry> aclList = (List<AclEntry>)obj[0];

            // if there are no entries, don't find their names for their SIDs
            if (aclList.Count == 0)
            {
                return;
            }
            // Each entry advances progress by an equal integer share; with 4 entries the reports
            // are 25, 50, 75, 100, and with 3 entries they are 33, 66, 99.
            int percOfTotal = 100 / aclList.Count;
            int progress = percOfTotal;
            // go over every element in the acllist
            foreach (AclEntry entry in aclList)
            {
                // if its a user, and the username is the SDDL it means we should convert the sddl to username using the OS
                if (entry.AclType == AclEntry.AclEntryType.ACL_TYPE_KERBEROS && entry.UserName == entry.SDDL)
                {
                    entry.UserName = ActiveDirectoryManager.ConvertSidToUsernameIfFound(entry.SDDL);
                }
                // Progress is reported for every entry, including ones that needed no lookup, so
                // the bar moves evenly across the list.
                worker.ReportProgress(progress);
                progress += percOfTotal;
            }
        }

        /// <summary>
        /// Builds the full settings preview: it resets the shared state and writes the name, type
        /// and description block, then appends sections in a fixed order. The order is network,
        /// Active Directory, ACL, domains, remote access, TLS, network (WiFi, wired 802.1x, EAC),
        /// trusted roots and general settings. Most sections appear only when their feature is
        /// enabled and not marked as handled by a third party.
        /// </summary>
        public static void FillProfileText(RichTextBox RichTxt, Profile profile)
        {
            // Must come before any helper call, since all of them write through the static field.
            richTxt = RichTxt;
            GetFont();

            bool addWPAPhrase = false;

            // After Clear the caret sits at the start, so each following SelectedText assignment
            // appends in order.
            richTxt.Clear();


            // The red note appears only when local configuration is unavailable and the wizard
            // runs in WMI mode; the color goes back to ControlText immediately after the note.
            if (!Database.Me.AMTData.CanConfigureLocally && Program.WizardFlow.Mode == WizardState.WizardMode.WMI)
            {
                richTxt.SelectionColor = System.Drawing.Color.Red;
                richTxt.SelectedText = ScsStrings.Properties.Localised.Note__These_details_describe_the_local_copy_of_the_XML_file_;
                richTxt.SelectionColor = System.Drawing.SystemColors.ControlText;
            }


            FillNameTypeDescription(profile);

            {
                setSubTitle(ScsStrings.Properties.Localised.Network_Settings);

                // strFQDNSource is the fallback text; each recognized FQDNSource value below
                // replaces it with a localized label, and NameAMT bypasses it with a separate
                // sentence.
                string baseFQDN = profile.Network.strFQDNSource;

                if (profile.Network.FQDNSource == NetworkSettings.AMTNameSource.NameDNS)
                    baseFQDN = ScsStrings.Properties.Localised.Primary_DNS_FQDN;
                if (profile.Network.FQDNSource == NetworkSettings.AMTNameSource.NameSpecificDNS)
                    baseFQDN = ScsStrings.Properties.Localised.On_board_LAN_connection_specific_DNS_FQDN;
                if (profile.Network.FQDNSource == NetworkSettings.AMTNameSource.NameHOST)
                    baseFQDN = ScsStrings.Properties.Localised.Host_Name;
                if (profile.Network.FQDNSource == NetworkSettings.AMTNameSource.NameAD)
                    baseFQDN = ScsStrings.Properties.Localised.Active_Directory_FQDN;
                if (profile.Network.FQDNSource == NetworkSettings.AMTNameSource.NameDNSLookUp)
                    baseFQDN = ScsStrings.Properties.Localised.DNS_Look_Up_FQDN;



                if (profile.Network.FQDNSource == NetworkSettings.AMTNameSource.NameAMT)
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.FQDN_will_be_the_taken_from_a_network_settings_file;
                else
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.FQDN_will_be_the_same_as_the_ + baseFQDN;

                
                // HostStaticIP and DHCP get their own sentences; every other IPSource value falls
                // through to the network-settings-file wording.
                if (profile.Network.IPSource == NetworkSettings.IPNameSource.HostStaticIP)
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.IP_will_be_same_as_host__for_static_IP_only_;
                else if (profile.Network.IPSource == NetworkSettings.IPNameSource.DHCP)
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.IP_will_be_taken_from_DHCP;
                else
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.IP_will_be_taken_from_network_settings_file;

                richTxt.SelectedText = "\n";


            }

            // Written only when AD integration is enabled and not third-party; most later sections
            // use the same enabled-and-not-third-party test.
            if (profile.ADIntegrationEnabled && !profile.ADIntegration3rdParty)
            {
                setSubTitle(ScsStrings.Properties.Localised.Active_Directory_Integration);

                // Path-based profiles show the path of the file that holds the OU; otherwise the
                // OU itself is shown.
                if (profile.ADPathBased)
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Path_to_file_containing_path_of_Active_Directory_OU_ + profile.ADPath;
                else
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Active_Directory_OU_ + profile.ADOU;

                if (!string.IsNullOrEmpty(profile.ADCustomAttributes))
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.AD_Custom_Attributes_;
                    // Custom attributes are stored newline-separated; for example, "a\nb" becomes
                    // two lines, each indented nine spaces, with a break between them but none
                    // after the last.
                    string[] attributes = profile.ADCustomAttributes.Split('\n');
                    for (int i = 0; i < attributes.Length; i++)
                    {
                        richTxt.SelectedText = "         " + attributes[i];
                        if (i != attributes.Length - 1)
                        {
                            richTxt.SelectedText = "\n";
                        }
                    }
                }


            }

            if (profile.ACLEnabled && !profile.ACL3rdParty)
            {
                setSubTitle(ScsStrings.Properties.Localised.PROFILE_ACL_TITLE);

                // for ProfDll (GPO settings) only - convert SIDs to username when possible - the ProfDll checks
                // what SIDs on the local HD are in the ACL and the UI needs to display their names 
                if (Program.WizardFlow.EXEType == WizardState.GUIType.PROFILE_EDITOR_GPO)
                {
                    // The ACL list is the only argument; GetUsernamesFromSids reads it back from
                    // obj[0].
                    object[] arg = new object[] { profile.AclList };
                    using (ProgressWindow prog = new ProgressWindow(new ProgressFunc(GetUsernamesFromSids), arg, ScsStrings.Properties.Localised.Loading_Profile, "", true, false))
                    {
                        // ShowDialog blocks until the background lookups finish, so the loop below
                        // reads the resolved names.
                        prog.ShowDialog();
                    }

                }

                // Entries are numbered from 1 in list order; each one writes a name line, an
                // access line and then its realm permissions.
                for (int i = 0; i < profile.AclList.Count; i++)
                {
                    AclEntry ae = profile.AclList[i];
                    // Digest entries get the digest-user label and all others the AD-user label.
                    richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_ACL, (i + 1).ToString(), ae.UserName, ae.Digest? ScsStrings.Properties.Localised.PROFILE_VIEW_ACL_DISEST_USER : ScsStrings.Properties.Localised.PROFILE_VIEW_AD_USER);

                    string userType = null;

                    // An Access value other than the three listed writes no access line.
                    switch (ae.Access)
                    {
                        case AccessType.ACCESS_LOCAL:
                            richTxt.SelectedText = ScsStrings.Properties.Localised.PROFILE_VIEW_ACL_LOCAL_ACCESS;
                            break;
                        case AccessType.ACCESS_REMOTE:
                            richTxt.SelectedText = ScsStrings.Properties.Localised.PROFILE_VIEW_ACL_REMOTE_ACCESS;
                            break;
                        case AccessType.ACCESS_BOTH:
                            richTxt.SelectedText = ScsStrings.Properties.Localised.PROFILE_VIEW_ACL_LOCAL_AND_REMOTE_ACCESS;
                            break;
                    }

                    string realmPermissions = "";
                    // Realms are joined with ", " and no trailing separator, so realms A, B, C
                    // give "A, B, C" and an empty list gives an empty string.
                    for (int j = 0; j < ae.Realms.Count; j++)
                    {
                        realmPermissions += ae.Realms[j];
                        if (j < ae.Realms.Count - 1)
                        {
                            realmPermissions += ", ";
                        }
                    }

                    richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_ACL_PERMISSION, userType, realmPermissions);
                }

            }


            if (profile.DomainEnabled && !profile.Domain3rdParty)
            {
                setSubTitle(ScsStrings.Properties.Localised.PROFILE_DOMAINS_TITLE);

                // Domains are numbered from 1 in stored order.
                for (int i = 0; i < profile.EnterpriseDomains.Count; i++)
                {
                    richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_DOMAIN, (i + 1).ToString(), profile.EnterpriseDomains[i]);
                }

                // Exactly one VPN line is written in this section, whichever way EnableHostVpn is
                // set.
                if (profile.EnableHostVpn)
                {
                    richTxt.SelectedText = ScsStrings.Properties.Localised.PROFILE_VIEW_DOMAIN_ENABLE_VPN;
                }
                else
                {
                    richTxt.SelectedText = ScsStrings.Properties.Localised.PROFILE_VIEW_DOMAIN_DISENABLE_VPN;
                }
            }

            if (profile.RAEnabled && !profile.RA3rdParty)
            {
                // Reset for each policy; collects trigger descriptions in a fixed order:
                // user-initiated, then alert, then periodic.
                string trigger = "";
                setSubTitle(ScsStrings.Properties.Localised.PROFILE_RA_TITLE);
                for (int i = 0; i < profile.RAPolicies.Count; i++)
                {
                    trigger = "";
                    RemoteAccessPolicy ra = profile.RAPolicies[i];

                    if (ra.TriggerUserInitiated)
                    {
                        trigger += ScsStrings.Properties.Localised.PROFILE_VIEW_RA_TRIGGER_FAST_CALL_FOR_HELP;
                        // The OS-only or BIOS-only qualifier is added only when exactly one of the
                        // two interfaces is enabled; with both or neither, no qualifier follows.
                        if (profile.EnableCILAOS && !profile.EnableCILABIOS)
                        {
                            trigger += ScsStrings.Properties.Localised.__via_OS_interface_only_;
                        }
                        else if (!profile.EnableCILAOS && profile.EnableCILABIOS)
                        {
                            trigger += ScsStrings.Properties.Localised.__via_BIOS_interface_only_;
                        }
                    }
                    if (ra.TriggerAlert)
                    {
                        trigger += ScsStrings.Properties.Localised.PROFILE_VIEW_RA_TRIGGER_ALERTS;
                    }
                    if (ra.TriggerPeriodically)
                    {
                        string periodicalTimer = "";
                        // The timer is shown in the largest whole unit using integer division: 45
                        // gives 45 seconds, 90 gives 1 minute, 300 gives 5 minutes, 5400 gives 1
                        // hour and 7200 gives 2 hours.
                        if (ra.PeriodicalTimer < 60)
                        {
                            periodicalTimer = string.Format(ScsStrings.Properties.Localised._0__seconds, ra.PeriodicalTimer);
                        }
                        else if (ra.PeriodicalTimer >= 60 && ra.PeriodicalTimer < 3600)
                        {
                            periodicalTimer = string.Format(ScsStrings.Properties.Localised._0__minutes, ra.PeriodicalTimer / 60);
                        }
                        else if (ra.PeriodicalTimer >= 3600)
                        {
                            periodicalTimer = ra.PeriodicalTimer / 60 / 60 + " hours";
                        }
                        trigger += string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_RA_TRIGGER_SCHEDULED_MAINTENANCE, periodicalTimer);
                    }
                    // A TunnelLifetime of 0 shows the no-limit text; any other value is divided by
                    // 60 before formatting, so 600 shows as 10.
                    richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_RA, (i + 1).ToString(), ra.PolicyName, ra.TunnelLifetime == 0 ? ScsStrings.Properties.Localised.No_Limit : string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_RA_LIMIT, ra.TunnelLifetime / 60), trigger);
                    richTxt.SelectedText = "\n";

                    // Servers alternate by position: even indexes (0, 2, …) are labeled preferred
                    // and odd indexes alternative.
                    for (int j = 0; j < ra.MpsList.Count; j++)
                    {
                        WriteBoldText(j % 2 == 0 ? ScsStrings.Properties.Localised.PROFILE_VIEW_RA_PREFERRED_SERVER : ScsStrings.Properties.Localised.PROFILE_VIEW_RA_ALTERNATIVE_SERVER);
                        MPS mps = ra.MpsList[j];
                        richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_RA_MPS, mps.ServerNameOrIP, mps.ListeningPort);
                        // Certificate details are printed only when there is a template or when
                        // the type is mediation.
                        if (mps.CertGenProps.Template != null || mps.CertGenProps.CertGenType.Type == CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA)
                        {
                            FillCertGenText(mps.CertGenProps);
                        }
                        // A line break closes each server block, whether or not certificate
                        // details were written.
                        richTxt.SelectedText = "\n";
                    }

                }
            }

            if (profile.TlsEnabled && !profile.TLS3rdParty)
            {
                setSubTitle(ScsStrings.Properties.Localised.PROFILE_TLS_TITLE);

                // Only MUTUAL and SERVER get a description line, and only SERVER starts it on a
                // new indented line; any other type goes straight to the certificate properties.
                if (profile.TLSData.Type == TLS.TLS_TYPE.MUTUAL)
                {
                    richTxt.SelectedText = ScsStrings.Properties.Localised.PROFILE_VIEW_TLS_MUTUAL_REMOTE;
                }
                else if (profile.TLSData.Type == TLS.TLS_TYPE.SERVER)
                {
                    richTxt.SelectedText = SPACES;
                    richTxt.SelectedText = ScsStrings.Properties.Localised.PROFILE_VIEW_TLS_SERVER_REMOTE;
                }


                richTxt.SelectedText = SPACES;
                WriteBoldText(ScsStrings.Properties.Localised.Server_Authentication_Certificate_Properties_);
                // Server certificate properties are printed for every TLS type that reaches this
                // block.
                FillCertGenText(profile.TLSData.CertGenProps);
                richTxt.SelectedText = "\n";

            }
            // This subtitle is written every time, even when every network subsection below is
            // skipped.
            setSubTitle(ScsStrings.Properties.Localised.PROFILE_NETWORK_TITLE);

            // The WiFi block depends only on the third-party flag; WiFiEnabled decides whether the
            // setups list appears.
            if (!profile.WiFi3rdParty)
            {
                richTxt.SelectedText = SPACES;
                WriteBoldText(ScsStrings.Properties.Localised.WiFi);

                if (profile.SynchWiFi)
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Enable_synchronization_of_Intel_AMT_with_host_platform_WiFi_profiles;
                }
                else
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Do_not_enable_synchronization_of_Intel_AMT_with_host_platform_WiFi_profiles;
                }

                if (profile.WiFiEnabled)
                {
                    if (profile.WiFiEnabledInSx)
                    {
                        richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Enable_WiFi_connection_in_all_operating_system_power_states__S0_S5_;
                    }

                    int num = 1;
                    // Setups are listed by ascending Priority and numbered from 1 in that sorted
                    // order; for example, priorities 5, 1, 3 appear as setup 1 (priority 1), setup
                    // 2 (priority 3) and setup 3 (priority 5).
                    foreach (WiFiProfile wp in profile.WiFiProfiles.OrderBy(w => w.Priority))
                    {
                        richTxt.SelectedText = SPACES + String.Format(ScsStrings.Properties.Localised.Setup__0____1_, num, wp.Name);
                        if (!String.IsNullOrEmpty(wp.SSID))
                        {
                            richTxt.SelectedText = SPACES + String.Format(ScsStrings.Properties.Localised.SSID___0_, wp.SSID);
                        }
                        richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Key_Management_Protocol__ + new WiFiProfile.ProtocolDesc(wp.Protocol).Name;
                        richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Encryption_Algorithm__ + WiFiProfile.EncryptionAlgoDesc.GetString(wp.Encryption);

                        // 802.1x details are shown only for setups that do not use a passphrase.
                        if (!wp.UsePassphrase)
                        {
                            Fill802ProfileText(wp.WiFi8021xProfile);
                        }


                        ++num;
                    }
                }
                // Closing break for the WiFi block, written even when WiFi is disabled.
                richTxt.SelectedText = "\n";

            }

            // Wired 802.1x reuses the same per-profile writer as WiFi, followed by the
            // host-authorization and PXE lines.
            if (profile._8021xEnabled && !profile._8021x3rdParty)
            {
                richTxt.SelectedText = SPACES;
                WriteBoldText(ScsStrings.Properties.Localised.Wired_802_1x);

                Fill802ProfileText(profile._8021xProfile);

                if (profile._8021xS0Control)
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Enable_802_1x_for_AMT_even_if_host_is_not_authorized_for_802_1x;
                }
                else
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Do_not_enable_802_1x_for_AMT_even_if_host_is_not_authorized_for_802_1x;
                }

                if (profile._8021xPxeEnable)
                {
                    // The timeout is cast to uint and divided by 60, so 120 shows as 2.
                    richTxt.SelectedText = SPACES + String.Format(ScsStrings.Properties.Localised.Keep_802_1x_session_after_boot_to_allow_PXE_boot_for__0__minutes, (uint)profile._8021xPxeTimeout / 60);
                }
                richTxt.SelectedText = "\n";
            }

            if (profile.EacEnabled && !profile.Eac3rdParty)
            {
                richTxt.SelectedText = SPACES;
                WriteBoldText(ScsStrings.Properties.Localised.End_Point_Access_Control__EAC_);

                // NAC with NAP shows both; NAC alone shows NAC; every other combination, including
                // neither flag set, shows the NAP or hybrid wording.
                if (profile.NAC && profile.NAP)
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.EAC_vendor_support__NAP_and_NAC;
                }
                else if (profile.NAC)
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.EAC_vendor_support__NAC;
                }
                else
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.EAC_vendor_support__NAP_or_NAP_NAC_Hybrid;
                }

                richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Highest_hash_algorithm_supported_by_authentication_server__;
                // SHA1 and SHA2_256 get their own names; any other EAC_SHA value is shown as
                // SHA-384. The name is appended to the prompt text without a break.
                if (profile.EAC_SHA == Profile.EACSha.SHA1)
                {
                    richTxt.SelectedText = "SHA-1";
                }
                else if (profile.EAC_SHA == Profile.EACSha.SHA2_256)
                {
                    richTxt.SelectedText = "SHA-256";
                }
                else
                {
                    richTxt.SelectedText = "SHA-384";
                }

                // The EAC certificate details follow directly after the hash algorithm.
                FillCertGenText(profile.EacCert);
                richTxt.SelectedText = "\n";

            }

            // Shown only when at least one root certificate exists and needsSomeOfTROptions
            // returns true.
            if (profile.TrustedRootCertificates.Count > 0 && profile.needsSomeOfTROptions())
            {
                setSubTitle(ScsStrings.Properties.Localised.Trusted_Root_Certificates);
                richTxt.SelectedText = Environment.NewLine + ScsStrings.Properties.Localised.Below_are_the_trusted_root_certificates_used_in_this_profile_;
                // Certificates are numbered from 1 and listed by display name.
                for (int i = 0; i < profile.TrustedRootCertificates.Count; i++)
                {
                    DisplayCertificate certDisplay = profile.TrustedRootCertificates[i];
                    richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_TLS_ROOT_CERTS, (i + 1).ToString(), certDisplay.DisplayName);
                }
                richTxt.SelectedText = "\n";

            }

            // The general section opens if any one of KVM, interfaces, power or remote access is
            // not third-party; blocks inside check their own flags again.
            if (!profile.KVM3rdParty || !profile.Interfaces3rdParty || !profile.Power3rdParty || !profile.RA3rdParty)
            {
                setSubTitle(ScsStrings.Properties.Localised.PROFILE_GS_TITLE); //KVM-Gen settings Redirection-Power-Interfaces

                if (!profile.Interfaces3rdParty)
                {
                    // When web UI, SOL and IDE redirection are all off, only the none-enabled line
                    // is written, and KVM is not listed even if EnableKVM is set.
                    if (!profile.EnableIder && !profile.EnableSol && !profile.EnableWebui)
                    {
                        richTxt.SelectedText = "\n" + "     " + ScsStrings.Properties.Localised.No_management_interfaces_enabled;
                    }
                    else
                    {

                        richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Enabled_Management_Interfaces__;
                        // Each enabled interface goes on its own indented line; disabled ones
                        // write nothing.
                        WriteBasedOnPredicate(profile.EnableWebui, ScsStrings.Properties.Localised.Web_UI);
                        if (profile.EnableWebui)
                        {
                            // Bulleting switches on after the first enabled interface and then
                            // stays on; the SelectionBullet checks below keep it from being set
                            // again.
                            richTxt.SelectionBullet = true;
                        }
                        WriteBasedOnPredicate(profile.EnableSol, ScsStrings.Properties.Localised.Serial_Over_LAN);
                        if (profile.EnableSol && !richTxt.SelectionBullet)
                        {
                            richTxt.SelectionBullet = true;
                        }
                        WriteBasedOnPredicate(profile.EnableIder, ScsStrings.Properties.Localised.IDE_Redirection);
                        if (profile.EnableIder && !richTxt.SelectionBullet)
                        {
                            richTxt.SelectionBullet = true;
                        }
                        WriteBasedOnPredicate(profile.EnableKVM, ScsStrings.Properties.Localised.KVM);


                        // Bulleting is forced on before the KVM details, whichever interfaces were
                        // listed.
                        if (!richTxt.SelectionBullet)
                        {
                            richTxt.SelectionBullet = true;
                        }

                        if (profile.EnableKVM)
                        {
                            // The SecureString password is converted to a plain string here only
                            // to test whether one is defined.
                            if (string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(profile.KVMSettings.RFBPassword)))
                            {
                                richTxt.SelectedText = SPACES + "     " + ScsStrings.Properties.Localised.RFB_password_not_defined;
                            }
                            else
                            {
                                richTxt.SelectedText = addWPAPhrase ? SPACES +
                                    "     " + ScsStrings.Properties.Localised.The_password_used_for_KVM_sessions__ + profile.KVMSettings.RFBPassword : SPACES + "     " + ScsStrings.Properties.Localised.RFB_password_set;
                            }
                            // Bulleting is cleared after the password line so the consent-timeout
                            // line is not bulleted.
                            richTxt.SelectionBullet = false;



                            // Exact runtime type check: subclasses of WMIProfile do not get the
                            // consent-timeout line. The timeout is divided by 60, so 300 shows as
                            // 5.
                            if ((typeof(WMIProfile) == profile.GetType()) && profile.KVMSettings.optin)
                            {
                                richTxt.SelectedText = SPACES + "     ";
                                richTxt.SelectedText += string.Format(ScsStrings.Properties.Localised.Timeout_for_user_consent___0__minutes,
                                profile.KVMSettings.optinTimeout / 60);
                            }
                        }

                        // The closing break and bullet reset end the interfaces block whether or
                        // not KVM was written.
                        richTxt.SelectedText = "\n";
                        richTxt.SelectionBullet = false;
                    }
                }

                // The power line needs both a PowerPolicy and a non-third-party power setting; the
                // idle timeout is written right after it only for policies other than S0_ONLY.
                if (profile.PowerPolicy != null && !profile.Power3rdParty)
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Power_Management_Settings__ + profile.PowerPolicy.ToString();

                    richTxt.SelectionBullet = false;

                    if (profile.PowerPolicy.policy != PlatformPowerState.S0_ONLY)
                    {
                        richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.__Timeout_if_idle___0__minutes, profile.IdleTimeout);
                    }
                }

                // The clock-sync line is written whenever this section opens, regardless of any
                // third-party flag.
                if (profile.EnableLocalTimeSync)
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.ProfilePreviewInRichtxt_FillProfileText_EnableSyncClockTrue;
                }
                else
                {
                    richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.ProfilePreviewInRichtxt_FillProfileText_EnableSyncClockFalse;
                }

                // The ping line is governed by the same third-party flag as the management
                // interfaces.
                if (!profile.Interfaces3rdParty)
                {
                    if (profile.EnablePing)
                    {
                        richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Intel_AMT_set_to_respond_to_ping_requests;
                    }
                    else
                    {
                        richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised.Intel_AMT_will_not_respond_to_ping_requests;
                    }
                }

                richTxt.SelectionBullet = false;

                // CILA counts as enabled when either the OS or the BIOS interface is on; the
                // qualifier follows only when exactly one of them is.
                if (!profile.RA3rdParty)
                {
                    richTxt.SelectedText = String.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_CILA, (profile.EnableCILAOS || profile.EnableCILABIOS ? ScsStrings.Properties.Localised.PROFILE_VIEW_CILA_ENABLE : ScsStrings.Properties.Localised.PROFILE_VIEW_CILA_DISABLE));

                    if (profile.EnableCILAOS && !profile.EnableCILABIOS)
                    {
                        richTxt.SelectedText = ScsStrings.Properties.Localised._via_OS_interface_only;
                    }
                    else if (!profile.EnableCILAOS && profile.EnableCILABIOS)
                    {
                        richTxt.SelectedText = ScsStrings.Properties.Localised._via_BIOS_interface_only;
                    }
                }

                // Bulleting is turned off and a final break closes the section.
                richTxt.SelectionBullet = false;
                richTxt.SelectedText = "\n";

            }
        }

        /// <summary>
        /// Writes the top block: the name as a large header, then the type as a subtitle. For
        /// XML-file profiles without a type, a header built from the file name is written instead.
        /// The description comes last. When hasAny3rdParty is set, the headers carry the
        /// delta-configuration label.
        /// </summary>
        private static void FillNameTypeDescription(Profile profile)
        {
            if (!String.IsNullOrEmpty(profile.Name))
            {
                // The name header is skipped entirely for an empty or null name.
                setHeader(ScsStrings.Properties.Localised.Profile_Name_ + " " + profile.Name + Environment.NewLine, profile.hasAny3rdParty);
            }
            if (profile.TargetSolution != null && !String.IsNullOrEmpty(profile.TargetSolution.Title))
            {
                // Passing true puts the line break after the type line instead of before it.
                setSubTitle(ScsStrings.Properties.Localised.Profile_Type_ + " " + profile.TargetSolution.Title + Environment.NewLine, true);
            }
            else if (typeof(XMLFileProfile) == profile.GetType()) // No acces to profile type from DB
            {
                // Reached only when the runtime type is exactly XMLFileProfile and no target
                // solution title exists.
                XMLFileProfile xmlProfile = profile as XMLFileProfile;
                // Takes the text after the last backslash, or the whole path when there is none,
                // then drops the last four characters; for example, folder\Office.xml gives
                // Office.xml and then Office.
                var friendlyName = xmlProfile.Path.Substring(xmlProfile.Path.LastIndexOf(@"\") + 1);
                setHeader(friendlyName.Substring(0, friendlyName.Length - 4), profile.hasAny3rdParty);
            }
            // The description is written only when non-empty, through the localized general-view
            // format.
            if (!String.IsNullOrEmpty(profile.Description))
            {
                richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_GENERAL, profile.Description);
            }
        }

        /// <summary>
        /// Preview for framework profiles: the same top block as FillProfileText, then the
        /// profile's XML rendered as an indented tree instead of settings sections. Shared state is
        /// set up in the same order before any writing.
        /// </summary>
        public static void FillFrameworkProfileText(RichTextBox RichTxt, Profile profile)
        {
            richTxt = RichTxt;
            GetFont();
            richTxt.Clear();

            FillNameTypeDescription(profile);
            setSubTitle(ScsStrings.Properties.Localised.Profile_XML);
            FillXml(profile.Xml);
        }

        /// <summary>
        /// Recursive writer for one XML node at a given depth, three spaces per level. A node with
        /// several children, or with one child whose InnerXml is non-empty, prints its name in
        /// brown and recurses one level deeper. A node with a single child that has a Value prints
        /// name: value; for example, &lt;Port&gt;80&lt;/Port&gt; at depth 1 gives three spaces,
        /// then Port: 80. Anything else, such as an empty element, prints nothing.
        /// </summary>
        private static void FillXML(System.Xml.XmlNode xmlNode, int padding)
        {
            // FirstChild is read only after HasChildNodes is true, so it is never null here.
            if (xmlNode.HasChildNodes && (xmlNode.ChildNodes.Count > 1 || !String.IsNullOrEmpty(xmlNode.FirstChild.InnerXml)))
            {
                for (int i = 0; i < padding; i++)
                {
                    richTxt.AppendText("   ");
                }
                richTxt.SelectionColor = System.Drawing.Color.Brown;
                richTxt.AppendText(xmlNode.Name + "\n");

                foreach (System.Xml.XmlNode node in xmlNode.ChildNodes)
                {
                    FillXML(node, padding + 1);
                }

            }
            else if (xmlNode.HasChildNodes && xmlNode.ChildNodes.Count == 1 && xmlNode.FirstChild.Value != null)
            {
                for (int i = 0; i < padding; i++)
                {
                    richTxt.AppendText("   ");
                }
                richTxt.SelectionColor = System.Drawing.Color.Brown;
                richTxt.AppendText(xmlNode.Name + ": ");

                // The value switches to black after the brown name.
                richTxt.SelectionColor = System.Drawing.Color.Black;
                richTxt.AppendText(xmlNode.FirstChild.Value + "\n");
            }
        }


        /// <summary>
        /// Parses the XML string, writes the root element's name, then writes each child at depth
        /// 1; LoadXml throws on malformed XML, and nothing here catches it.
        /// </summary>
        private static void FillXml(string xml)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities that the document
            // references.
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            System.Xml.XmlElement root = doc.DocumentElement;

            richTxt.AppendText("\n");
            richTxt.AppendText(root.Name);
            foreach (System.Xml.XmlNode node in root.ChildNodes)
            {
                FillXML(node, 1);
            }
        }

        /// <summary>
        /// Creates new Font objects on each call; both fill methods call this before writing
        /// anything.
        /// </summary>
        private static void GetFont()
        {
            title = new Font("Tahoma", 8.5f, FontStyle.Bold);
            regular = new Font("Tahoma", 8.5f, FontStyle.Regular);
            largeTitle = new Font("Tahoma", 12.0f, FontStyle.Bold);
        }

        /// <summary>
        /// Writes str on a new indented line only when b is true; false writes nothing.
        /// </summary>
        private static void WriteBasedOnPredicate(bool b, string str)
        {
            if (b)
            {
                richTxt.SelectedText = SPACES + str;
            }
        }

        /// <summary>
        /// Uses a fixed 8.25 pt bold font rather than title, then restores regular so the next text
        /// is plain.
        /// </summary>
        private static void WriteBoldText(string str)
        {
            richTxt.SelectionFont = new Font("Tahoma", 8.25f, FontStyle.Bold);
            richTxt.SelectedText = str;
            richTxt.SelectionFont = regular;
        }

        /// <summary>
        /// Writes one 802.1x profile: name, protocol, optional root CA, client certificate details,
        /// roaming identity and RADIUS verification, each on its own indented line.
        /// </summary>
        private static void Fill802ProfileText(Ieee8021xProfile wp8p)
        {
            richTxt.SelectedText = SPACES + ScsStrings.Properties.Localised._802_1x_setup__ + wp8p.Name;
            richTxt.SelectedText = SPACES + "     " + ScsStrings.Properties.Localised.Protocol_ + " " + new Ieee8021xProfile.ProtocolDesc(wp8p.Protocol).Name;


            if (wp8p.TrustedRootCert != null)
            {
                richTxt.SelectedText = SPACES + "     " + ScsStrings.Properties.Localised.Root_Certificate_Authority__ + wp8p.TrustedRootCert.DisplayName;
            }
            // Client certificate details are omitted for EAP_GTC and when no certificate
            // properties are set.
            if (wp8p.ClientCertGenProps != null && wp8p.Protocol != Ieee8021xProfile.ProtocolType.EAP_GTC)
            {
                FillCertGenText(wp8p.ClientCertGenProps);
            }

            richTxt.SelectedText = wp8p.RoamingId ? SPACES + "     " + ScsStrings.Properties.Localised.Allow_roaming_identity : SPACES + ScsStrings.Properties.Localised._____Do_not_allow_roaming_identity;

            // NONE writes the no-verification line; FQDN and every other value print
            // RadiusServerVerificationString, labeled as an FQDN or a domain suffix respectively.
            if (wp8p.Verification == Ieee8021xProfile.RADIUSVerification.NONE)
            {
                richTxt.SelectedText = SPACES + "     " + ScsStrings.Properties.Localised.Do_not_verify_RADIUS_server_certificate_subject_name;
            }
            else if (wp8p.Verification == Ieee8021xProfile.RADIUSVerification.FQDN)
            {
                richTxt.SelectedText = SPACES + "     " + ScsStrings.Properties.Localised.Verify_RADIUS_server_s_FQDN__ + wp8p.RadiusServerVerificationString;
            }
            else
            {
                richTxt.SelectedText = SPACES + "     " + ScsStrings.Properties.Localised.Verify_RADIUS_server_s_domain_suffix__ + wp8p.RadiusServerVerificationString;
            }
        }

        /// <summary>
        /// Writes certificate-generation details by CertGenType. CA-generated shows the CA and CN
        /// fields, plus the template for enterprise CAs. Mediation shows whichever of path,
        /// certificate info and CN fields are present. File-based shows the certificate and
        /// private-key paths. Other types write nothing.
        /// </summary>
        private static void FillCertGenText(CertificateGenProps cert)
        {

            if (cert.CertGenType.Type == CertificateGenProps.CertGenDesc.CertGenType.CA_GENERATED)
            {
                // A CA type other than Enterprise or Standalone writes nothing.
                if (cert.CA.Ca_type == CertificateAuthority.CAType.Enterprise)
                {
                    richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_TLS, cert.CA.NameForDB, cert.Template, CertificateGenProps.ConvertArrayToString(cert.CNFields));
                }
                else if (cert.CA.Ca_type == CertificateAuthority.CAType.Standalone)
                {
                    richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_TLS1, cert.CA.NameForDB, CertificateGenProps.ConvertArrayToString(cert.CNFields));
                }
            }
            else if (cert.CertGenType.Type == CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA)
            {
                if (!String.IsNullOrEmpty(cert.CertPath))
                {
                    richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_MEDIATION_LOCATION, cert.CertPath);
                }
                if (!String.IsNullOrEmpty(cert.CertificateInfo))
                {
                    richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_MEDIATION_CERT_INFO, cert.CertificateInfo);
                }
                // CNFields must be non-null here; an empty array skips the line.
                if (cert.CNFields.Length > 0)
                {
                    richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_MEDIATION_CNS, CertificateGenProps.ConvertArrayToString(cert.CNFields));
                }
            }
            else if (cert.CertGenType.Type == CertificateGenProps.CertGenDesc.CertGenType.FILE_BASED)
            {
                richTxt.SelectedText = string.Format(ScsStrings.Properties.Localised.PROFILE_VIEW_TLS2, cert.CertPath, cert.PrivateKeyPath);
            }
        }
        /// <summary>
        /// Writes a large blue title. When delta is true, it pads with spaces up to 46 characters
        /// and adds the delta label in the title font; a 20-character title gets 26 spaces, and a
        /// title of 46 or more characters gets none because the loop never runs. It ends with a
        /// break and restores the regular font and ControlText color.
        /// </summary>
        private static void setHeader(string titleText, bool delta)
        {
            richTxt.SelectedText = "\n";
            richTxt.SelectionFont = largeTitle;
            richTxt.SelectionColor = System.Drawing.Color.FromArgb(31, 112, 176);
            richTxt.SelectedText = titleText;

            int padding = 46 - titleText.Length;

            if (delta)
            {
                for (int i = 0; i < padding; i++)
                {
                    richTxt.SelectedText = " ";
                }
                richTxt.SelectionFont = title;
                richTxt.SelectedText = ScsStrings.Properties.Localised.Delta_Configuration_Profile;
            }
            richTxt.SelectedText = "\n";
            richTxt.SelectionFont = regular;
            richTxt.SelectionColor = System.Drawing.SystemColors.ControlText;

        }
        /// <summary>
        /// Default subtitle form, with the line break before the title.
        /// </summary>
        private static void setSubTitle(string titleText)
        {
            setSubTitle(titleText, false);
        }
        /// <summary>
        /// Writes a bold blue title with the break before it, or after it when
        /// reverseNewlinePadding is true; the regular font and ControlText color are restored
        /// either way so the text that follows is plain.
        /// </summary>
        private static void setSubTitle(string titleText, bool reverseNewlinePadding)
        {
            if (!reverseNewlinePadding)
            {
                richTxt.SelectedText = "\n";
            }
            richTxt.SelectionFont = title;
            richTxt.SelectionColor = System.Drawing.Color.FromArgb(31, 112, 176);
            richTxt.SelectedText = titleText;
            richTxt.SelectionFont = regular;
            richTxt.SelectionColor = System.Drawing.SystemColors.ControlText;
            if (reverseNewlinePadding)
            {
                richTxt.SelectedText = "\n";
            }
        }
    }
}
