/*
 * A WinForms wizard page lets the user switch optional parts of the profile in progress on or off:
 * ACL, AD integration, domains, remote access, TLS, and network configuration with Wi-Fi, 802.1x
 * and EAC under it. One shared instance is handed out through Me, and its constructor loads the
 * checkbox states from Program.WizardFlow.WIPProfile. Each CheckedChanged handler writes its box
 * straight back into that profile and registers the related page with the hosting
 * ProfileWizardForm, which it reaches as Parent.Parent. The handlers then rerun dependency methods
 * that enable, disable, uncheck or flag other boxes through infoProvider. While init is set, the
 * handlers skip SetLastValidPage, and liveValidation decides whether ValidateData paints errors
 * red and blocks Next.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using ScsStrings.Properties;
using SylaVex;
using SylaVex.DatabaseObjects;
using Gui.Utils;

namespace Gui.ProfileWizard
{
    public class ProfileSubProfilesPage : UserControl, IProfilePage
    {
        /// <summary>
        /// Guards creation and disposal of the shared instance in Me, DisposeMe and KillPage.
        /// </summary>
        private static readonly Object instanceLock = new Object();
        /// <summary>
        /// liveValidation turns on once the user tries to leave or the profile is already invalid,
        /// and only then do validation failures show. init is true while states are loaded in code,
        /// so the handlers skip SetLastValidPage.
        /// </summary>
        private bool liveValidation, init;
        /// <summary>
        /// Single shared page, cleared by KillPage and by the Dispose override, so the next Me call
        /// builds a fresh page.
        /// </summary>
        private static ProfileSubProfilesPage instance = null;
        #region Singleton Methods
        /// <summary>
        /// Result of the last ValidateData run, compared against the new result so that
        /// SetLastValidPage is called only when validity flips.
        /// </summary>
        bool valid = true;
        /// <summary>
        /// Parent is still null here, so SetOptionalLocations shows every panel and the handlers
        /// raised by SetData make no wizard-form calls. InitializeComponent must run first because
        /// it wires the handlers that SetData triggers.
        /// </summary>
        protected ProfileSubProfilesPage()
        {
            InitializeComponent();
            init = true;
            liveValidation = false;
            SetData();
            SetOptionalLocations();
            init = false;
        }
        /// <summary>
        /// Builds the page on the first call while holding the lock, then returns that same
        /// instance on every later call.
        /// </summary>
        public static ProfileSubProfilesPage Me(bool isNew)
        {
            lock (instanceLock)
            {
                if (instance == null)
                    instance = new ProfileSubProfilesPage();
                return instance;
            }
        }

        /// <summary>
        /// Dispose clears instance through the override below, so a later Me call creates a new
        /// page.
        /// </summary>
        public static void DisposeMe()
        {
            lock (instanceLock)
            {
                if (instance != null)
                    instance.Dispose();
            }
        }

        public void KillPage() 
        {
            lock (instanceLock) 
            {
                if (instance != null) {
                    instance.Dispose();
                }
                instance = null;
                
            }
        }
        #endregion

        #region IProfilePage Members

        public string GetPageTitle()
        {
            return Localised.PROFILE_OPTIONAL_TITLE;
        }

        public string HelpID
        {
            get
            {
                return "5020";
            }
        }

        /// <summary>
        /// Rebuilds panel visibility, the AD, 802.1x and EAC enablement, and the error markers from
        /// the current profile.
        /// </summary>
        public void SetPageFieldsEnabling()
        {
            // When the profile is already invalid, errors show at once instead of waiting for
            // AttemptToLeave.
            liveValidation = (!Program.WizardFlow.WIPProfile.Valid);
            SetOptionalLocations();
            ADEnablement();
            ADACL802EACWiFiDependencies();
            SetADDependency();
            SetCILAWiFiRemoteAccessDomainsDependency();

            // Checked only when at least one of Wi-Fi, 802.1x or EAC is enabled and not
            // third-party. For example, Wi-Fi enabled but third-party, with the other two off,
            // gives false. If the value changes, its handler runs, and an uncheck also clears the
            // three child boxes.
            NetConfixChbx.Checked = ((Program.WizardFlow.WIPProfile.WiFiEnabled & !Program.WizardFlow.WIPProfile.WiFi3rdParty)
                                    || (Program.WizardFlow.WIPProfile._8021xEnabled & !Program.WizardFlow.WIPProfile._8021x3rdParty)
                                    || (Program.WizardFlow.WIPProfile.EacEnabled & !Program.WizardFlow.WIPProfile.Eac3rdParty));
        }

        public IProfilePage GetNextPage(bool isNewProfile)
        {
            return ProfileADPage.Me();
        }

        public IProfilePage GetPreviousPage(bool isNewProfile)
        {
            return Profile3rdPartyPage.Me();
        }

        /// <summary>
        /// The page is disabled only when all eight third-party flags are true. If any single flag
        /// is false, for example TLS3rdParty, the AND is false and the page is enabled.
        /// </summary>
        public bool IsEnabled()
        {
            return (Program.WizardFlow.WIPProfile.ACL3rdParty & Program.WizardFlow.WIPProfile.ADIntegration3rdParty &
                    Program.WizardFlow.WIPProfile.RA3rdParty & Program.WizardFlow.WIPProfile.TLS3rdParty &
                    Program.WizardFlow.WIPProfile.WiFi3rdParty & Program.WizardFlow.WIPProfile.Eac3rdParty &
                    Program.WizardFlow.WIPProfile._8021x3rdParty & Program.WizardFlow.WIPProfile.Domain3rdParty) == false;
        }

        /// <summary>
        /// Returns null when the page is not hosted; otherwise it casts the grandparent to
        /// ProfileWizardForm.
        /// </summary>
        public AMT_BlueLinkLable GetConnectedLinkLabel()
        {
            return Parent != null ? ((ProfileWizardForm)(Parent.Parent)).GetSubProfilesLink : null;
        }
        #endregion

        /// <summary>
        /// Hides each section whose area is marked third-party, but only once the page has a
        /// Parent. Without one, every panel stays visible.
        /// </summary>
        private void SetOptionalLocations()
        {
            if (Parent != null && Program.WizardFlow.WIPProfile.ADIntegration3rdParty)
                ADPanel.Visible = false;
            else
                ADPanel.Visible = true;

            if (Parent != null && Program.WizardFlow.WIPProfile.ACL3rdParty)
                ACLPanel.Visible = false;
            else
                ACLPanel.Visible = true;

            if (Parent != null && Program.WizardFlow.WIPProfile.Domain3rdParty)
                DomainsPanel.Visible = false;
            else
                DomainsPanel.Visible = true;

            if (Parent != null && Program.WizardFlow.WIPProfile.RA3rdParty)
                RAPanel.Visible = false;
            else
                RAPanel.Visible = true;

            if (Parent != null && Program.WizardFlow.WIPProfile.TLS3rdParty)
                TLSPanel.Visible = false;
            else
                TLSPanel.Visible = true;

            bool visibleWIFI = true ;
            if (Parent != null && Program.WizardFlow.WIPProfile.WiFi3rdParty)
                visibleWIFI = false;
            bool visible802 = true ;
            if (Parent != null && Program.WizardFlow.WIPProfile._8021x3rdParty)
                visible802 = false;
            bool visibleEAC = true;
            if (Parent != null && Program.WizardFlow.WIPProfile.Eac3rdParty)
                visibleEAC = false;

            // The network group stays visible while any of its three sub-panels is visible, and
            // hides only when all three areas are third-party.
            NetworkPanel.Visible = visibleEAC || visibleWIFI || visible802;
            wifiPanel.Visible = visibleWIFI;
            _802Panel.Visible = visible802;
            EACPanel.Visible = visibleEAC;
        }

        /// <summary>
        /// Whenever the page becomes visible, recomputes NetworkPanel from the visibility of its
        /// three sub-panels.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
                NetworkPanel.Visible = wifiPanel.Visible || EACPanel.Visible || _802Panel.Visible;
        }

        /// <summary>
        /// Each assignment that changes a box raises its handler, which writes the value back into
        /// the profile and may adjust dependent boxes.
        /// </summary>
        public void SetData()
        {
            RemoteAccessCheckBox.Checked = Program.WizardFlow.WIPProfile.RAEnabled; 
            DomainsCheckBox.Checked = Program.WizardFlow.WIPProfile.DomainEnabled; 
            NetConfixChbx.Checked = (Program.WizardFlow.WIPProfile._8021xEnabled || 
                                    Program.WizardFlow.WIPProfile.WiFiEnabled || 
                                    Program.WizardFlow.WIPProfile.EacEnabled);
            _8021xCheckBox.Checked = Program.WizardFlow.WIPProfile._8021xEnabled;
            WifiCheckBox.Checked = Program.WizardFlow.WIPProfile.WiFiEnabled;
            TlsCheckBox.Checked = Program.WizardFlow.WIPProfile.TlsEnabled; 
            EacCheckBox.Checked = Program.WizardFlow.WIPProfile.EacEnabled; 
            ADCheckbox.Checked = Program.WizardFlow.WIPProfile.ADIntegrationEnabled; 
            AclCheckBox.Checked = Program.WizardFlow.WIPProfile.ACLEnabled;

            // A null serviceSettings counts as not storing AMT passwords.
            var isRANDomPassword = Program.WizardFlow.WIPProfile.SourceForAdminPassword == Profile.AdminPasswordSource.RANDOM;
            var isStoringAmtPassword = Database.Me.serviceSettings != null && Database.Me.serviceSettings.storesAMT;
            // The ACL box is disabled only when the password source is RANDOM, AMT passwords are
            // not stored and ACL is already enabled. For example, RANDOM with storesAMT false and
            // ACLEnabled true gives false, and the ACL box shows its warning.
            var shouldEnableACLCheckBox = (!isRANDomPassword || (isRANDomPassword && isStoringAmtPassword) || !Program.WizardFlow.WIPProfile.ACLEnabled);

            SetACLCheckBoxEnabled(shouldEnableACLCheckBox);
        }

        /// <summary>
        /// Runs every handler once with null arguments so that all dependencies match the current
        /// states. init stays true so the handlers themselves skip SetLastValidPage.
        /// </summary>
        public void InitCheckBoxes()
        {
            init = true;
            DomainsCheckBox_CheckedChanged(null, null);
            AclCheckBox_CheckedChanged(null, null);
            TlsCheckBox_CheckedChanged(null, null);
            _8021xCheckBox_CheckedChanged(null, null);
            WifiCheckBox_CheckedChanged(null, null);
            RemoteAccessCheckBox_CheckedChanged(null, null);
            NetConfixChbx_CheckedChanged(null, null);
            EacCheckBox_CheckedChanged(null, null);
            init = false;
        }
        /// <summary>
        /// Copies checkbox states into the profile and always returns true.
        /// </summary>
        public bool GetData()
        {
            Program.WizardFlow.WIPProfile.ACLEnabled = AclCheckBox.Checked;
            Program.WizardFlow.WIPProfile.RAEnabled = RemoteAccessCheckBox.Checked;
            Program.WizardFlow.WIPProfile.DomainEnabled = DomainsCheckBox.Checked;
            Program.WizardFlow.WIPProfile._8021xEnabled = _8021xCheckBox.Checked;
            Program.WizardFlow.WIPProfile.WiFiEnabled = WifiCheckBox.Checked;
            Program.WizardFlow.WIPProfile.EacEnabled = EacCheckBox.Checked;
            // A checked TLS box keeps any existing non-NONE type and defaults to SERVER only from
            // NONE. An unchecked box forces NONE.
            if (TlsCheckBox.Checked)
            {
                if (Program.WizardFlow.WIPProfile.TLSData.Type == TLS.TLS_TYPE.NONE)
                    Program.WizardFlow.WIPProfile.TLSData.Type = TLS.TLS_TYPE.SERVER;
            }
            else
                Program.WizardFlow.WIPProfile.TLSData.Type = TLS.TLS_TYPE.NONE;
            return true;
        }

        /// <summary>
        /// From now on, a failing ValidateData paints the label red and disables Next.
        /// </summary>
        public void AttemptToLeave()
        {
            liveValidation = true;
        }

        /// <summary>
        /// Fails only when NetConfixChbx is checked, at least one network area is not third-party,
        /// and no box is checked for a non-third-party area. For example, Wi-Fi checked but
        /// third-party, with 802.1x and EAC unchecked and 802.1x not third-party, is invalid.
        /// </summary>
        public bool ValidateData()
        {
            bool oldValid = valid;
            valid = true;
            bool hasNon3rdPartySettings = (!Program.WizardFlow.WIPProfile._8021x3rdParty || !Program.WizardFlow.WIPProfile.WiFi3rdParty || !Program.WizardFlow.WIPProfile.Eac3rdParty);

            if (!((_8021xCheckBox.Checked && !Program.WizardFlow.WIPProfile._8021x3rdParty) ||
                (WifiCheckBox.Checked && !Program.WizardFlow.WIPProfile.WiFi3rdParty) ||
                (EacCheckBox.Checked && !Program.WizardFlow.WIPProfile.Eac3rdParty)))
            { // network panel
                if (NetConfixChbx.Checked && hasNon3rdPartySettings)
                {
                    valid = false;
                }
            }
            // A failure stays invisible, and Next stays usable, until liveValidation is on.
            lblNetConfig.ForeColor = (valid || !liveValidation) ? SystemColors.ControlText : Color.Red;

            // The wizard form is touched only when the page is hosted and currently shown.
            if (Parent != null && Visible)
            {
                ((ProfileWizardForm)(Parent.Parent)).WizardNextEnabled = (valid || !liveValidation);
                if (valid != oldValid)
                    ((ProfileWizardForm)(Parent.Parent)).SetLastValidPage();
            }
            return valid;
        }

        /// <summary>
        /// Registers the domains page, toggles its link, then updates the remote-access box, which
        /// depends on domains.
        /// </summary>
        private void DomainsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ProfileDomainsPage page = ProfileDomainsPage.Me();
            if (Parent != null)
            {
                ((ProfileWizardForm)(Parent.Parent)).AddPage(page);
                ((ProfileWizardForm)(Parent.Parent)).EnableDomainsLink(DomainsCheckBox.Checked);
            }

            Program.WizardFlow.WIPProfile.DomainEnabled = DomainsCheckBox.Checked;
            // Remote access can be set only with domains checked here or handled by a third party.
            RemoteAccessCheckBox.Enabled = DomainsCheckBox.Checked || Program.WizardFlow.WIPProfile.Domain3rdParty;
            // Unchecking remote access here raises its handler, which writes RAEnabled and reruns
            // the domains dependency.
            RemoteAccessCheckBox.Checked = (RemoteAccessCheckBox.Enabled && RemoteAccessCheckBox.Checked);
            SetCILAWiFiRemoteAccessDomainsDependency();
            if (Parent != null && !init)
                ((ProfileWizardForm)(Parent.Parent)).SetLastValidPage();
        }

        /// <summary>
        /// Writes ACLEnabled before recomputing AD enablement, because Kerberos ACLs together with
        /// a checked ACL box can lock AD on.
        /// </summary>
        private void AclCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ProfileAclPage page = ProfileAclPage.Me();
            Program.WizardFlow.WIPProfile.ACLEnabled = AclCheckBox.Checked;
            ADEnablement();
            ADACL802EACWiFiDependencies();
            if (Parent != null)
            {
                ((ProfileWizardForm)(Parent.Parent)).AddPage(page);
                ((ProfileWizardForm)(Parent.Parent)).EnableACLLink(AclCheckBox.Checked);
                if (!init)
                    ((ProfileWizardForm)(Parent.Parent)).SetLastValidPage();
            }
        }

        /// <summary>
        /// An unchecked AD box is always enabled because of the trailing OR. A checked one is
        /// disabled when Kerberos ACLs with ACL checked, AD-related CNs, 802.1x profiles in use, or
        /// a workgroup with an RCS profile apply. For example, a checked AD box with
        /// HasADRelatedCNs true ends up disabled, so it stays on.
        /// </summary>
        private void ADEnablement()
        {
            bool rcsProfile = false;
            if (Parent != null)
                rcsProfile = ((ProfileWizardForm)(Parent.Parent)).RCSProfile;
            ADCheckbox.Enabled = ((!((Program.WizardFlow.WIPProfile.HasKrbACLs && AclCheckBox.Checked) ||
                                    Program.WizardFlow.WIPProfile.HasADRelatedCNs) || !ADCheckbox.Checked) &&
                                  !Program.WizardFlow.WIPProfile.Has802sInUse &&
                                  !(Database.Me.Workgroup && rcsProfile)) || !ADCheckbox.Checked;
            // Only sets the workgroup warning; clearing it is left to SetADDependency.
            if (Database.Me.Workgroup && rcsProfile)
            {
                infoProvider.SetError(ADCheckbox, Localised.AD_integration_cannot_be_defined_when_working_within_a_Workgroup);
            }
        }

        /// <summary>
        /// Adds the TLS page only when checked. Unchecking just disables the link and resets the
        /// type to NONE.
        /// </summary>
        private void TlsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (TlsCheckBox.Checked)
            {
                ProfileTlsPage page = ProfileTlsPage.Me();
                if (Parent != null)
                {
                    ((ProfileWizardForm)(Parent.Parent)).AddPage(page);
                    ((ProfileWizardForm)(Parent.Parent)).EnableTLSLink(TlsCheckBox.Checked);
                }
                if (Program.WizardFlow.WIPProfile.TLSData.Type == TLS.TLS_TYPE.NONE)
                    Program.WizardFlow.WIPProfile.TLSData.Type = TLS.TLS_TYPE.SERVER;
            }
            else
            {
                Program.WizardFlow.WIPProfile.TLSData.Type = TLS.TLS_TYPE.NONE;
                if (Parent != null) ((ProfileWizardForm)(Parent.Parent)).EnableTLSLink(TlsCheckBox.Checked);
            }
            if (Parent != null && !init)
                ((ProfileWizardForm)(Parent.Parent)).SetLastValidPage();
        }

        /// <summary>
        /// Updates the 802.1x flag, then AD and EAC enablement, since EAC may depend on 802.1x. It
        /// then reapplies the network-config rule and revalidates.
        /// </summary>
        private void _8021xCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile._8021xEnabled = _8021xCheckBox.Checked;
            ADEnablement();
            ADACL802EACWiFiDependencies();
            ProfileNetworkPage page = ProfileNetworkPage.Me();
            if (Parent != null)
            {
                ((ProfileWizardForm)(Parent.Parent)).AddPage(page);
            }
            // The network-config handler ignores its arguments, so passing these through is
            // harmless.
            NetConfixChbx_CheckedChanged(sender, e);
            ValidateData();
            if (Parent != null && !init)
                ((ProfileWizardForm)(Parent.Parent)).SetLastValidPage();
        }

        /// <summary>
        /// Registers the network page before writing WiFiEnabled. The later dependency calls read
        /// that flag, including the connectionless check for the domains box.
        /// </summary>
        private void WifiCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ProfileNetworkPage page = ProfileNetworkPage.Me();
            if (Parent != null)
            {
                ((ProfileWizardForm)(Parent.Parent)).AddPage(page);
            }
            Program.WizardFlow.WIPProfile.WiFiEnabled = WifiCheckBox.Checked;
            ADEnablement();
            ADACL802EACWiFiDependencies();
            SetCILAWiFiRemoteAccessDomainsDependency();
            NetConfixChbx_CheckedChanged(sender, e);
            ValidateData();
            if (Parent != null && !init)
                ((ProfileWizardForm)(Parent.Parent)).SetLastValidPage();
        }

        /// <summary>
        /// Public so other code can lock or unlock the ACL box. An empty message removes the
        /// warning that the disabled state sets.
        /// </summary>
        public void SetACLCheckBoxEnabled(bool enableCB)
        {
            if (enableCB)
            {
                AclCheckBox.Enabled = true;
                infoProvider.SetError(AclCheckBox, "");
            }
            else
            {
                AclCheckBox.Enabled = false;
                infoProvider.SetError(AclCheckBox, Localised.HAS_RANDOM_DONT_REMOVE_ACL);
            }
        }

        /// <summary>
        /// May first force AD on. It then shows the first matching reason, in the order workgroup,
        /// Kerberos ACLs, CNs, then 802.1x in use, or clears the marker when none applies.
        /// </summary>
        private void SetADDependency()
        {
            bool rcsProfile = false;
            if (Parent != null)
                rcsProfile = ((ProfileWizardForm)(Parent.Parent)).RCSProfile;

            // Setting Checked raises ADCheckbox_CheckedChanged, which sets ADIntegrationEnabled,
            // so the ACL test below then sees AD enabled.
            if (AclCheckBox.Checked && Program.WizardFlow.WIPProfile.HasKrbACLs && !Program.WizardFlow.WIPProfile.ADIntegrationEnabled)
                ADCheckbox.Checked = true;

            if (Database.Me.Workgroup && rcsProfile)
            {
                infoProvider.SetError(ADCheckbox, Localised.AD_integration_cannot_be_defined_when_working_within_a_Workgroup);
                return;
            }
            if (AclCheckBox.Checked && Program.WizardFlow.WIPProfile.HasKrbACLs && Program.WizardFlow.WIPProfile.ADIntegrationEnabled)
            {
                infoProvider.SetError(ADCheckbox, Localised.CANT_DISABLE_AD_DUE_TO_ACL);
                return;
            }
            if (Program.WizardFlow.WIPProfile.HasADRelatedCNs && Program.WizardFlow.WIPProfile.ADIntegrationEnabled)
            {
                infoProvider.SetError(ADCheckbox, Localised.Disabling_Active_Directory_integration_is_not_allowed_if_there_are_CNs_defined_that_use_AD_objects);
                return;
            }
            if (Program.WizardFlow.WIPProfile.Has802sInUse)
            {
                infoProvider.SetError(ADCheckbox, Localised.Disabling_Active_Directory_integration_is_not_allowed_when_802_1x_profiles_are_in_use);
                return;
            }
            infoProvider.SetError(ADCheckbox, "");
        }
        
        /// <summary>
        /// A profile counts as connectionless Wi-Fi only when Wi-Fi is enabled, not third-party and
        /// connectionless. The domains box is locked while remote access is checked, or while such
        /// a Wi-Fi profile already has domains checked.
        /// </summary>
        public void SetCILAWiFiRemoteAccessDomainsDependency(){
            bool isLAProfile = Program.WizardFlow.WIPProfile.WiFiEnabled && (!Program.WizardFlow.WIPProfile.WiFi3rdParty && Program.WizardFlow.WIPProfile.WiFiConnectionless);
            DomainsCheckBox.Enabled = (!isLAProfile || !DomainsCheckBox.Checked) && !RemoteAccessCheckBox.Checked;
            // Checking domains raises its handler, which calls this method again. The second pass
            // finds domains already checked, so no further event fires.
            if (RemoteAccessCheckBox.Checked && !Program.WizardFlow.WIPProfile.Domain3rdParty)
                DomainsCheckBox.Checked = true;

            if (isLAProfile && DomainsCheckBox.Checked)
                infoProvider.SetError(DomainsCheckBox, Localised.WIFI_WO_WIFI_PROFILE_REQUIRES_HOME_DOMAIN);
            else
                if (RemoteAccessCheckBox.Checked)
                    infoProvider.SetError(DomainsCheckBox, Localised.RA_REQUIRES_HOME_DOMAIN);
                else
                    infoProvider.SetError(DomainsCheckBox, String.Empty);

            // Same rule as in the domains handler; it is repeated because this method can run
            // without that handler.
            RemoteAccessCheckBox.Enabled = DomainsCheckBox.Checked || Program.WizardFlow.WIPProfile.Domain3rdParty;
            if (RemoteAccessCheckBox.Checked || DomainsCheckBox.Checked || Program.WizardFlow.WIPProfile.Domain3rdParty)
            {
                infoProvider.SetError(RemoteAccessCheckBox, "");
            }
            else
                infoProvider.SetError(RemoteAccessCheckBox, Localised.RA_REQUIRES_HOME_DOMAIN);
        }

        /// <summary>
        /// Registers the remote-access page and link, stores RAEnabled, then reapplies the domains
        /// dependency, which may force domains on.
        /// </summary>
        private void RemoteAccessCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ProfileRA_page page = ProfileRA_page.Me();
            if (Parent != null)
            {
                ((ProfileWizardForm)(Parent.Parent)).AddPage(page);
                ((ProfileWizardForm)(Parent.Parent)).EnableRALink(RemoteAccessCheckBox.Checked);
            }
            Program.WizardFlow.WIPProfile.RAEnabled = RemoteAccessCheckBox.Checked;
            SetCILAWiFiRemoteAccessDomainsDependency();
            if (Parent != null && !init)
                ((ProfileWizardForm)(Parent.Parent)).SetLastValidPage();
        }

        /// <summary>
        /// EAC has no link of its own; it shares the network page with Wi-Fi and 802.1x.
        /// </summary>
        private void EacCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ProfileNetworkPage page = ProfileNetworkPage.Me();
            if (Parent != null)
            {
                ((ProfileWizardForm)(Parent.Parent)).AddPage(page);
            }
            Program.WizardFlow.WIPProfile.EacEnabled = EacCheckBox.Checked;
            NetConfixChbx_CheckedChanged(sender, e);
            ValidateData();
            if (Parent != null && !init)
                ((ProfileWizardForm)(Parent.Parent)).SetLastValidPage();
        }

        /// <summary>
        /// Unchecking this box clears all three child boxes through the AND assignments, and each
        /// cleared box raises its own handler. Checking it only re-enables the children and does
        /// not check them.
        /// </summary>
        private void NetConfixChbx_CheckedChanged(object sender, EventArgs e)
        {
            WifiCheckBox.Checked &= NetConfixChbx.Checked;
            _8021xCheckBox.Checked &= NetConfixChbx.Checked;
            EacCheckBox.Checked &= NetConfixChbx.Checked;

            WifiCheckBox.Enabled = NetConfixChbx.Checked;
            // Reuses the error text as state: a non-empty 802.1x error, set when AD is not usable,
            // keeps the box disabled.
            _8021xCheckBox.Enabled = NetConfixChbx.Checked && String.IsNullOrEmpty(infoProvider.GetError(_8021xCheckBox));
            EacCheckBox.Enabled = CanEACBeSet() && NetConfixChbx.Checked;

            if (Parent != null)
                ((ProfileWizardForm)(Parent.Parent)).EnableNetworkConfigLink(NetConfixChbx.Checked);
            ValidateData();
        }

        /// <summary>
        /// True when 802.1x is checked and its own, when Wi-Fi and AD are both checked and AD is
        /// not third-party, or when 802.1x or Wi-Fi is third-party. For example, Wi-Fi checked with
        /// AD unchecked, nothing third-party and 802.1x unchecked gives false.
        /// </summary>
        private bool CanEACBeSet()
        {
            return ((_8021xCheckBox.Checked && !Program.WizardFlow.WIPProfile._8021x3rdParty) ||
                    (WifiCheckBox.Checked && ADCheckbox.Checked && !Program.WizardFlow.WIPProfile.ADIntegration3rdParty) ||
                    Program.WizardFlow.WIPProfile._8021x3rdParty || Program.WizardFlow.WIPProfile.WiFi3rdParty );
        }
        /// <summary>
        /// 802.1x requires AD enabled and not third-party, otherwise it is flagged and unchecked.
        /// EAC is evaluated afterwards so that CanEACBeSet sees that uncheck.
        /// </summary>
        private void ADACL802EACWiFiDependencies()
        {
            bool canBeEnabled = Program.WizardFlow.WIPProfile.ADIntegrationEnabled &&
                                !Program.WizardFlow.WIPProfile.ADIntegration3rdParty;
            _8021xCheckBox.Enabled = canBeEnabled && NetConfixChbx.Checked;
            if (canBeEnabled)
            {
                infoProvider.SetError(_8021xCheckBox, "");
            }
            else
            {
                infoProvider.SetError(_8021xCheckBox, Localised.ERROR_NO_AD_NO_802);
                _8021xCheckBox.Checked = false;
            }

            EacCheckBox.Enabled = CanEACBeSet() && NetConfixChbx.Checked;
            if (CanEACBeSet())
            {
                infoProvider.SetError(EacCheckBox, "");
            }
            else
            {
                infoProvider.SetError(EacCheckBox, Localised.ERROR_NO_802_OR_WIFI_NO_EAC);
                EacCheckBox.Checked = false;
            }
            // Also clears EAC when the box is disabled only because network configuration is off.
            EacCheckBox.Checked = EacCheckBox.Checked && EacCheckBox.Enabled;
        }

        /// <summary>
        /// Stores the AD flag first because ADACL802EACWiFiDependencies reads ADIntegrationEnabled
        /// rather than the box.
        /// </summary>
        private void ADCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.ADIntegrationEnabled = ADCheckbox.Checked;
            ADACL802EACWiFiDependencies();
            if (Parent != null)
            {
                ProfileADPage page = ProfileADPage.Me();
                ((ProfileWizardForm)(Parent.Parent)).EnableADLink(ADCheckbox.Checked);
                ((ProfileWizardForm)(Parent.Parent)).AddPage(page);
            }
            if (Parent != null && !init)
                ((ProfileWizardForm)(Parent.Parent)).SetLastValidPage();
        }

        #region Component Designer generated code

        /// <summary>
        /// Owns the components created by the designer and is released in Dispose.
        /// </summary>
        private IContainer components = null;
        private AMT_CheckBox RemoteAccessCheckBox;
        private AMT_CheckBox DomainsCheckBox;
        private AMT_CheckBox TlsCheckBox;
        private AMT_CheckBox AclCheckBox;
        private AMT_Lable scS_Lable1;
        private AMT_Lable scS_Lable2;
        private AMT_Lable scS_Lable3;
        /// <summary>
        /// Shows warning icons next to boxes; the 802.1x entry is also read back by the
        /// network-config handler.
        /// </summary>
        private SCS_ErrorProvider infoProvider;
        private AMT_Lable lblDomains;
        private AMT_Lable lblACL;
        private AMT_Lable lblTLS;
        private AMT_Lable lblRA;
        private Panel ACLPanel;
        private Panel panel1;
        private Panel DomainsPanel;
        private Panel RAPanel;
        private Panel TLSPanel;
        private Panel NetworkPanel;
        private AMT_Lable lblEAC;
        private AMT_Lable lblWifi;
        private AMT_Lable lbl802;
        private AMT_CheckBox EacCheckBox;
        private AMT_CheckBox _8021xCheckBox;
        private AMT_CheckBox WifiCheckBox;
        private AMT_CheckBox NetConfixChbx;
        private AMT_Lable lblNetConfig;
        private Panel ADPanel;
        private AMT_Lable scS_Lable4;
        private AMT_CheckBox ADCheckbox;
        private Panel panel2;
        private Panel _802Panel;
        private Panel wifiPanel;
        private Panel EACPanel;

        /// <summary>
        /// Besides releasing components, drops the static reference so Me cannot return a disposed
        /// page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            instance = null;
        }

        /// <summary>
        /// Designer layout, taken mostly from resources. It wires every CheckedChanged handler, so
        /// they already fire when the constructor calls SetData.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileSubProfilesPage));
            this.ACLPanel = new System.Windows.Forms.Panel();
            this.lblACL = new AMT_SW_GUI.AMT_Lable(this.components);
            this.AclCheckBox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.DomainsPanel = new System.Windows.Forms.Panel();
            this.lblDomains = new AMT_SW_GUI.AMT_Lable(this.components);
            this.DomainsCheckBox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.RAPanel = new System.Windows.Forms.Panel();
            this.lblRA = new AMT_SW_GUI.AMT_Lable(this.components);
            this.RemoteAccessCheckBox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.TLSPanel = new System.Windows.Forms.Panel();
            this.lblTLS = new AMT_SW_GUI.AMT_Lable(this.components);
            this.TlsCheckBox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.NetworkPanel = new System.Windows.Forms.Panel();
            this.EACPanel = new System.Windows.Forms.Panel();
            this.EacCheckBox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.lblEAC = new AMT_SW_GUI.AMT_Lable(this.components);
            this._802Panel = new System.Windows.Forms.Panel();
            this._8021xCheckBox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.lbl802 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.wifiPanel = new System.Windows.Forms.Panel();
            this.WifiCheckBox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.lblWifi = new AMT_SW_GUI.AMT_Lable(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.NetConfixChbx = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.lblNetConfig = new AMT_SW_GUI.AMT_Lable(this.components);
            this.ADPanel = new System.Windows.Forms.Panel();
            this.scS_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.ADCheckbox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.infoProvider = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.ACLPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.DomainsPanel.SuspendLayout();
            this.RAPanel.SuspendLayout();
            this.TLSPanel.SuspendLayout();
            this.NetworkPanel.SuspendLayout();
            this.EACPanel.SuspendLayout();
            this._802Panel.SuspendLayout();
            this.wifiPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.ADPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // ACLPanel
            // 
            this.ACLPanel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.ACLPanel.Controls.Add(this.lblACL);
            this.ACLPanel.Controls.Add(this.AclCheckBox);
            resources.ApplyResources(this.ACLPanel, "ACLPanel");
            this.ACLPanel.Name = "ACLPanel";
            // 
            // lblACL
            // 
            resources.ApplyResources(this.lblACL, "lblACL");
            this.lblACL.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblACL.Name = "lblACL";
            // 
            // AclCheckBox
            // 
            resources.ApplyResources(this.AclCheckBox, "AclCheckBox");
            this.AclCheckBox.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetIconAlignment(this.AclCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("AclCheckBox.IconAlignment"))));
            this.AclCheckBox.Name = "AclCheckBox";
            this.AclCheckBox.UseVisualStyleBackColor = true;
            this.AclCheckBox.CheckedChanged += new System.EventHandler(this.AclCheckBox_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.panel1.Controls.Add(this.scS_Lable1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable1.MaximumSize = new System.Drawing.Size(474, 0);
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // DomainsPanel
            // 
            this.DomainsPanel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.DomainsPanel.Controls.Add(this.lblDomains);
            this.DomainsPanel.Controls.Add(this.DomainsCheckBox);
            resources.ApplyResources(this.DomainsPanel, "DomainsPanel");
            this.DomainsPanel.Name = "DomainsPanel";
            // 
            // lblDomains
            // 
            resources.ApplyResources(this.lblDomains, "lblDomains");
            this.lblDomains.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblDomains.Name = "lblDomains";
            // 
            // DomainsCheckBox
            // 
            resources.ApplyResources(this.DomainsCheckBox, "DomainsCheckBox");
            this.DomainsCheckBox.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetIconAlignment(this.DomainsCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("DomainsCheckBox.IconAlignment"))));
            this.DomainsCheckBox.Name = "DomainsCheckBox";
            this.DomainsCheckBox.UseVisualStyleBackColor = true;
            this.DomainsCheckBox.CheckedChanged += new System.EventHandler(this.DomainsCheckBox_CheckedChanged);
            // 
            // RAPanel
            // 
            this.RAPanel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.RAPanel.Controls.Add(this.lblRA);
            this.RAPanel.Controls.Add(this.RemoteAccessCheckBox);
            resources.ApplyResources(this.RAPanel, "RAPanel");
            this.RAPanel.Name = "RAPanel";
            // 
            // lblRA
            // 
            resources.ApplyResources(this.lblRA, "lblRA");
            this.lblRA.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblRA.MaximumSize = new System.Drawing.Size(446, 0);
            this.lblRA.Name = "lblRA";
            // 
            // RemoteAccessCheckBox
            // 
            resources.ApplyResources(this.RemoteAccessCheckBox, "RemoteAccessCheckBox");
            this.RemoteAccessCheckBox.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetIconAlignment(this.RemoteAccessCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RemoteAccessCheckBox.IconAlignment"))));
            this.RemoteAccessCheckBox.Name = "RemoteAccessCheckBox";
            this.RemoteAccessCheckBox.UseVisualStyleBackColor = true;
            this.RemoteAccessCheckBox.CheckedChanged += new System.EventHandler(this.RemoteAccessCheckBox_CheckedChanged);
            // 
            // TLSPanel
            // 
            this.TLSPanel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.TLSPanel.Controls.Add(this.lblTLS);
            this.TLSPanel.Controls.Add(this.TlsCheckBox);
            resources.ApplyResources(this.TLSPanel, "TLSPanel");
            this.TLSPanel.Name = "TLSPanel";
            // 
            // lblTLS
            // 
            resources.ApplyResources(this.lblTLS, "lblTLS");
            this.lblTLS.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblTLS.Name = "lblTLS";
            // 
            // TlsCheckBox
            // 
            resources.ApplyResources(this.TlsCheckBox, "TlsCheckBox");
            this.TlsCheckBox.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetIconAlignment(this.TlsCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("TlsCheckBox.IconAlignment"))));
            this.TlsCheckBox.Name = "TlsCheckBox";
            this.TlsCheckBox.UseVisualStyleBackColor = true;
            this.TlsCheckBox.CheckedChanged += new System.EventHandler(this.TlsCheckBox_CheckedChanged);
            // 
            // NetworkPanel
            // 
            this.NetworkPanel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.NetworkPanel.Controls.Add(this.EACPanel);
            this.NetworkPanel.Controls.Add(this._802Panel);
            this.NetworkPanel.Controls.Add(this.wifiPanel);
            this.NetworkPanel.Controls.Add(this.panel2);
            resources.ApplyResources(this.NetworkPanel, "NetworkPanel");
            this.NetworkPanel.Name = "NetworkPanel";
            // 
            // EACPanel
            // 
            this.EACPanel.Controls.Add(this.EacCheckBox);
            this.EACPanel.Controls.Add(this.lblEAC);
            resources.ApplyResources(this.EACPanel, "EACPanel");
            this.EACPanel.Name = "EACPanel";
            // 
            // EacCheckBox
            // 
            resources.ApplyResources(this.EacCheckBox, "EacCheckBox");
            this.EacCheckBox.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetIconAlignment(this.EacCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("EacCheckBox.IconAlignment"))));
            this.EacCheckBox.Name = "EacCheckBox";
            this.EacCheckBox.UseVisualStyleBackColor = true;
            this.EacCheckBox.CheckedChanged += new System.EventHandler(this.EacCheckBox_CheckedChanged);
            // 
            // lblEAC
            // 
            resources.ApplyResources(this.lblEAC, "lblEAC");
            this.lblEAC.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblEAC.Name = "lblEAC";
            // 
            // _802Panel
            // 
            this._802Panel.Controls.Add(this._8021xCheckBox);
            this._802Panel.Controls.Add(this.lbl802);
            resources.ApplyResources(this._802Panel, "_802Panel");
            this._802Panel.Name = "_802Panel";
            // 
            // _8021xCheckBox
            // 
            resources.ApplyResources(this._8021xCheckBox, "_8021xCheckBox");
            this._8021xCheckBox.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetIconAlignment(this._8021xCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_8021xCheckBox.IconAlignment"))));
            this._8021xCheckBox.Name = "_8021xCheckBox";
            this._8021xCheckBox.UseVisualStyleBackColor = true;
            this._8021xCheckBox.CheckedChanged += new System.EventHandler(this._8021xCheckBox_CheckedChanged);
            // 
            // lbl802
            // 
            resources.ApplyResources(this.lbl802, "lbl802");
            this.lbl802.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lbl802.Name = "lbl802";
            // 
            // wifiPanel
            // 
            this.wifiPanel.Controls.Add(this.WifiCheckBox);
            this.wifiPanel.Controls.Add(this.lblWifi);
            resources.ApplyResources(this.wifiPanel, "wifiPanel");
            this.wifiPanel.Name = "wifiPanel";
            // 
            // WifiCheckBox
            // 
            resources.ApplyResources(this.WifiCheckBox, "WifiCheckBox");
            this.WifiCheckBox.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetIconAlignment(this.WifiCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("WifiCheckBox.IconAlignment"))));
            this.WifiCheckBox.Name = "WifiCheckBox";
            this.WifiCheckBox.UseVisualStyleBackColor = true;
            this.WifiCheckBox.CheckedChanged += new System.EventHandler(this.WifiCheckBox_CheckedChanged);
            // 
            // lblWifi
            // 
            resources.ApplyResources(this.lblWifi, "lblWifi");
            this.lblWifi.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblWifi.Name = "lblWifi";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.NetConfixChbx);
            this.panel2.Controls.Add(this.lblNetConfig);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // NetConfixChbx
            // 
            resources.ApplyResources(this.NetConfixChbx, "NetConfixChbx");
            this.NetConfixChbx.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetIconAlignment(this.NetConfixChbx, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("NetConfixChbx.IconAlignment"))));
            this.NetConfixChbx.Name = "NetConfixChbx";
            this.NetConfixChbx.UseVisualStyleBackColor = true;
            this.NetConfixChbx.CheckedChanged += new System.EventHandler(this.NetConfixChbx_CheckedChanged);
            // 
            // lblNetConfig
            // 
            resources.ApplyResources(this.lblNetConfig, "lblNetConfig");
            this.lblNetConfig.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblNetConfig.Name = "lblNetConfig";
            // 
            // ADPanel
            // 
            this.ADPanel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.ADPanel.Controls.Add(this.scS_Lable4);
            this.ADPanel.Controls.Add(this.ADCheckbox);
            resources.ApplyResources(this.ADPanel, "ADPanel");
            this.ADPanel.Name = "ADPanel";
            // 
            // scS_Lable4
            // 
            resources.ApplyResources(this.scS_Lable4, "scS_Lable4");
            this.scS_Lable4.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable4.Name = "scS_Lable4";
            // 
            // ADCheckbox
            // 
            resources.ApplyResources(this.ADCheckbox, "ADCheckbox");
            this.ADCheckbox.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetIconAlignment(this.ADCheckbox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ADCheckbox.IconAlignment"))));
            this.ADCheckbox.Name = "ADCheckbox";
            this.ADCheckbox.UseVisualStyleBackColor = true;
            this.ADCheckbox.CheckedChanged += new System.EventHandler(this.ADCheckbox_CheckedChanged);
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // infoProvider
            // 
            this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            resources.ApplyResources(this.infoProvider, "infoProvider");
            // 
            // ProfileSubProfilesPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = Gui.Properties.Resources.inner_pane_center;
            this.Controls.Add(this.NetworkPanel);
            this.Controls.Add(this.TLSPanel);
            this.Controls.Add(this.RAPanel);
            this.Controls.Add(this.DomainsPanel);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.ACLPanel);
            this.Controls.Add(this.ADPanel);
            this.Controls.Add(this.panel1);
            this.Name = "ProfileSubProfilesPage";
            this.ACLPanel.ResumeLayout(false);
            this.ACLPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.DomainsPanel.ResumeLayout(false);
            this.DomainsPanel.PerformLayout();
            this.RAPanel.ResumeLayout(false);
            this.RAPanel.PerformLayout();
            this.TLSPanel.ResumeLayout(false);
            this.TLSPanel.PerformLayout();
            this.NetworkPanel.ResumeLayout(false);
            this.EACPanel.ResumeLayout(false);
            this.EACPanel.PerformLayout();
            this._802Panel.ResumeLayout(false);
            this._802Panel.PerformLayout();
            this.wifiPanel.ResumeLayout(false);
            this.wifiPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ADPanel.ResumeLayout(false);
            this.ADPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
