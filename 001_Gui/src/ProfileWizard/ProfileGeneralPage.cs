/*
 * Loads a work-in-progress profile's admin and MEBx passwords, KVM, redirection interfaces, power,
 * ping, CILA and time-sync settings into controls, and writes them back. One shared instance is
 * handed out by Me, which builds it under a lock. The constructor fills the power list, calls
 * SetData, then runs the password handlers so the legality flags match the loaded text. Each
 * password handler sets a flag and calls ValidateData, which combines the flags, colours labels
 * and drives the wizard's Next button. SetPageFieldsEnabling shows or locks controls from
 * third-party flags, and GetData saves control values plus cached KVM opt-in and CILA flags.
 */
using Gui.Utils;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using WexForms = Gui.Forms;

namespace Gui.ProfileWizard
{
    [Guid( "72BB6EE5-C52D-4065-AB40-D65677F0D95B" )]
    public partial class ProfileGeneralPage : UserControl, IProfilePage
    {
        /// <summary>
        /// Guards creation and disposal of the shared instance so Me, DisposeMe and KillPage never
        /// race on it.
        /// </summary>
        private static readonly object instanceLock = new object();
        /// <summary>
        /// Set once in the constructor; SetData uses it to ignore stored KVM and interface values
        /// and apply defaults for a new profile.
        /// </summary>
        private bool isNew;
        /// <summary>
        /// While false, ValidateData neither paints labels red nor disables Next, so a fresh page
        /// is not shown as wrong before the user acts; AttemptToLeave and SetPageFieldsEnabling
        /// turn it on.
        /// </summary>
        private bool liveValidation;
        /// <summary>
        /// Legality of the KVM password; an empty box counts as legal.
        /// </summary>
        private bool passLegal;
        /// <summary>
        /// Result of the previous ValidateData run, kept so the wizard is told only when validity
        /// flips.
        /// </summary>
        private bool valid = true;
        /// <summary>
        /// Cleared by KillPage and by Dispose in the designer part, so the next Me call builds a
        /// fresh page.
        /// </summary>
        private static ProfileGeneralPage instance;

        // for checking legality of inserted passwords
        private bool mebxLegal;

        /// <summary>
        /// Legality of the admin password; it stays true whenever the random or master source is
        /// chosen.
        /// </summary>
        private bool adminLegal;
        /// <summary>
        /// True only during construction; it keeps rbtnRandom_CheckedChanged from showing its
        /// warning while SetData loads values.
        /// </summary>
        private bool init;

        // KVM
        private bool randomizeKvmPass;

        /// <summary>
        /// KVM opt-in state, edited only through the KVM advanced dialog and saved by GetData.
        /// </summary>
        private bool optin;
        /// <summary>
        /// Opt-in timeout passed to and from the KVM advanced dialog; new profiles and profiles
        /// with KVM off start at 300.
        /// </summary>
        private uint optinTimeout;

        // ra
        private bool cilabios;

        /// <summary>
        /// Cached CILA OS and BIOS flags; GetData writes them only while chbxCILA is checked and
        /// writes false otherwise.
        /// </summary>
        private bool cilaos;

        /// <summary>
        /// Protected so that callers go through Me and share one page.
        /// </summary>
        protected ProfileGeneralPage( bool isNewProfile )
        {
            InitializeComponent();

            // These SetError calls replace the info texts loaded from resources with localised
            // password rules.
            infoProvider.SetError( txbPassword, ScsStrings.Properties.Localised.PASSWORD_INFO );
            infoProvider.SetError( DigestPasswordTextBox, ScsStrings.Properties.Localised.PASSWORD_INFO );
            infoProvider.SetError( this.RFBPasswordTextBox, ScsStrings.Properties.Localised.Password_must_be_exactly_8_characters_long__must_have_at_least_1_digit__at_least_1_non_alphanumeric );
            init = true;
            liveValidation = false;
            // Both flags start legal when the admin password is third-party managed; the handler
            // calls below recompute them from the loaded text.
            mebxLegal = adminLegal = Program.WizardFlow.WIPProfile.Admin3rdParty;
            isNew = isNewProfile;
            passLegal = true;
            // Must run before SetData, which sets and casts PowerPolicyList.SelectedItem.
            InitPowerPolicyList();
            SetData();
            // Runs after SetData so the legality flags reflect the loaded passwords rather than
            // the empty boxes.
            DigestPasswordTextBox_TextChanged( null, null );
            txbPassword_TextChanged( null, null );
            init = false;
        }

        public string HelpID
        {
            get
            {
                const string id = "5120";
                return id;
            }
        }

        /// <summary>
        /// isNew is honoured only when the instance is created; later calls return the existing
        /// page whatever they pass.
        /// </summary>
        public static ProfileGeneralPage Me( bool isNew )
        {
            lock(instanceLock)
            {
                if (instance == null)
                {
                    instance = new ProfileGeneralPage(isNew);
                }

                return instance;
            }           
        }

        /// <summary>
        /// Unlike KillPage, this does not clear instance itself, which relies on Dispose in the
        /// designer part to do so.
        /// </summary>
        public static void DisposeMe()
        {
            lock (instanceLock)
            {
                if (instance != null)
                {
                    instance.Dispose();
                }
            }            
        }

        public void KillPage()
        {
            lock (instanceLock)
            {
                if (instance != null)
                {
                    instance.Dispose();
                }
                instance = null;
            }           
        }

        public string GetPageTitle()
        {
            return ScsStrings.Properties.Localised.PROFILE_GS_TITLE;
        }

        /// <summary>
        /// Called by the wizard to refresh visibility and enablement from the current profile. It
        /// also reloads the CILA flags, so dialog edits not yet saved through GetData are replaced
        /// by the profile's values.
        /// </summary>
        public void SetPageFieldsEnabling()
        {
            // Remote-access controls hide when remote access is third-party managed.
            this.btnFCFH.Visible = this.chbxCILA.Visible = !Program.WizardFlow.WIPProfile.RA3rdParty;
            liveValidation = !Program.WizardFlow.WIPProfile.Valid;
            // The interfaces panel stays visible if either the interface settings or KVM are still
            // owned by this profile.
            panelInterfaces.Visible = !Program.WizardFlow.WIPProfile.Interfaces3rdParty ||
                !Program.WizardFlow.WIPProfile.KVM3rdParty;
            this.EnablePingCheckbox.Visible = this.interfacesPanel.Visible =
                                             !Program.WizardFlow.WIPProfile.Interfaces3rdParty;
            this.kvmCheckboxPanel.Visible = KVMPanel.Visible = !Program.WizardFlow.WIPProfile.KVM3rdParty;
            this.btnKVMAdvanced.Visible =
                Program.WizardFlow.WIPProfile.GetType() == typeof(WMIProfile);
            this.rbtnMaster.Visible = Database.Me.serviceSettings != null && Database.Me.serviceSettings.MasterPasswordEnabled && Program.WizardFlow.WIPProfile.GetType() == typeof(WMIProfile);
            // Admin password choices appear only in designer mode and only when the admin password
            // is not third-party managed.
            passwordPanel.Visible = !Program.WizardFlow.WIPProfile.Admin3rdParty && Program.WizardFlow.Mode == WizardState.WizardMode.DESIGNER;
            mebxPanel.Visible = (Program.WizardFlow.WIPProfile.GetType() == typeof(WMIProfile) && !Program.WizardFlow.WIPProfile.hasAny3rdParty);
            btnNetworkSettings.Visible = scS_Lable7.Visible = Program.WizardFlow.Mode == WizardState.WizardMode.DESIGNER;
            networkSettingsPanel.Visible = (Program.WizardFlow.Mode == WizardState.WizardMode.DESIGNER) || !Program.WizardFlow.WIPProfile.RA3rdParty || !Program.WizardFlow.WIPProfile.Interfaces3rdParty;
            // Re-checks the admin password, since the controls above can change which checks
            // apply.
            DigestPasswordTextBox_TextChanged(null, null);
            powerPanel.Visible = !Program.WizardFlow.WIPProfile.Power3rdParty;
            cilabios = Program.WizardFlow.WIPProfile.EnableCILABIOS;
            cilaos = Program.WizardFlow.WIPProfile.EnableCILAOS;
            // A profile with FCFH forces CILA on and locks the box, with the reason shown in its
            // error icon.
            if(Program.WizardFlow.WIPProfile.HasFCFH)
            {
                chbxCILA.Checked = true;
                chbxCILA.Enabled = false;
                infoProvider.SetError(chbxCILA, ScsStrings.Properties.Localised.ERROR_CILA_VS_CIRA);
            }
            else
            {
                chbxCILA.Enabled = true;
                infoProvider.SetError(chbxCILA, "");
            }
            // Random admin passwords are blocked when neither ACL nor third-party ACL is on and
            // the service does not store AMT data. Unchecking here can leave no radio button
            // checked, which GetData saves as MASTER.
            if (!Program.WizardFlow.WIPProfile.ACLEnabled && !Program.WizardFlow.WIPProfile.ACL3rdParty &&
                (Database.Me.serviceSettings == null || !Database.Me.serviceSettings.storesAMT))
            {
                this.rbtnRandom.Enabled = false;
                this.rbtnRandom.Checked = false;
                infoProvider.SetError(this.rbtnRandom, ScsStrings.Properties.Localised.RandomPassDisableNoUser);
            }
            else
            {
                this.rbtnRandom.Enabled = true;
                infoProvider.SetError(this.rbtnRandom, "");
            }
            // With Wi-Fi owned by this profile and enabled in Sx, the selected item's policy field
            // is overwritten in place with ALWAYS_ON rather than a different item being selected,
            // and the list is locked.
            if(Program.WizardFlow.WIPProfile.WiFiEnabled && !Program.WizardFlow.WIPProfile.WiFi3rdParty && Program.WizardFlow.WIPProfile.WiFiEnabledInSx 
                && PowerPolicyList != null)
            {
                ((PowerPolicyType)PowerPolicyList.SelectedItem).policy = PlatformPowerState.ALWAYS_ON;
                PowerPolicyList.Enabled = false;
                infoProvider.SetError(PowerPolicyList, ScsStrings.Properties.Localised.ProfileGeneralPage_WiFi_in_Sx);
            }
            else if(PowerPolicyList != null)
            {
                // Otherwise the stored policy is reselected, with ALWAYS_ON as the default when
                // none is stored.
                if(Program.WizardFlow.WIPProfile.PowerPolicy != null)
                {
                    PowerPolicyList.SelectedItem = Program.WizardFlow.WIPProfile.PowerPolicy;
                }
                else
                {
                    PowerPolicyList.SelectedItem = new PowerPolicyType(PlatformPowerState.ALWAYS_ON);
                }

                PowerPolicyList.Enabled = true;
                infoProvider.SetError(PowerPolicyList, "");
            }
        }

        public IProfilePage GetNextPage(bool isNewProfile)
        {
            return ProfileFinishPage.Me(isNewProfile);
        }

        public IProfilePage GetPreviousPage(bool isNewProfile)
        {
            return ProfileNetworkPage.Me();
        }

        /// <summary>
        /// The page takes part in the wizard in designer mode, or when at least one of KVM, admin,
        /// interfaces, power or remote access is not third-party managed.
        /// </summary>
        public bool IsEnabled()
        {
            return Program.WizardFlow.Mode==WizardState.WizardMode.DESIGNER || (!Program.WizardFlow.WIPProfile.KVM3rdParty || !Program.WizardFlow.WIPProfile.Admin3rdParty || !Program.WizardFlow.WIPProfile.Interfaces3rdParty || !Program.WizardFlow.WIPProfile.Power3rdParty
                || !Program.WizardFlow.WIPProfile.RA3rdParty);
        }

        /// <summary>
        /// The page is hosted two levels below the ProfileWizardForm, hence Parent.Parent.
        /// </summary>
        public AMT_SW_GUI.AMT_BlueLinkLable GetConnectedLinkLabel()
        {
            if (Parent != null)
            {
                if (((ProfileWizardForm) Parent.Parent).GetGeneralLink != null)
                {
                    return ((ProfileWizardForm) Parent.Parent).GetGeneralLink;
                }
            }
            return null;
        }

        public void InitPowerPolicyList()
        {
            foreach(PowerPolicyType policy in PowerPolicyType.AllPowerPolicies)
            {
                PowerPolicyList.Items.Add(policy);
            }
        }

        public void SetData()
        {
            // An empty stored MEBx password leaves the box as it is instead of clearing it.
            if(!string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(Program.WizardFlow.WIPProfile.RCSData.MEBXPassword)))
            {
                txbPassword.Text = SecureStringUtil.SecureStr2String(Program.WizardFlow.WIPProfile.RCSData.MEBXPassword);
            }
            DigestPasswordTextBox.Text = SecureStringUtil.SecureStr2String(Program.WizardFlow.WIPProfile.AdminPassword);
            // set fixed password
            this.rbtnRandom.Checked = Program.WizardFlow.WIPProfile.SourceForAdminPassword == Profile.AdminPasswordSource.RANDOM;
            this.rbtnMaster.Checked = Program.WizardFlow.WIPProfile.SourceForAdminPassword == Profile.AdminPasswordSource.MASTER;
            this.rbtnFixed.Checked = Program.WizardFlow.WIPProfile.SourceForAdminPassword == Profile.AdminPasswordSource.FIXED;
            this.rbtnRandom.Visible = true;
            // The admin password box and its unmask option work only for the fixed source.
            cbxMaskAdmin.Enabled = DigestPasswordTextBox.Enabled = this.rbtnFixed.Checked;

            this.btnKVMAdvanced.Visible =
                Program.WizardFlow.WIPProfile.GetType() == typeof(WMIProfile);

            RFBPasswordTextBox.Text = isNew ? "" :
                   SecureStringUtil.SecureStr2String(Program.WizardFlow.WIPProfile.KVMSettings.RFBPassword);
            // New profiles default to a randomised KVM password and opt-in on; existing ones use
            // their stored KVM settings.
            randomizeKvmPass = isNew || Program.WizardFlow.WIPProfile.KVMSettings.RandomizeRFB;
            optin = isNew || Program.WizardFlow.WIPProfile.KVMSettings.optin;
            optinTimeout = isNew || !Program.WizardFlow.WIPProfile.EnableKVM ? 300 : Program.WizardFlow.WIPProfile.KVMSettings.optinTimeout;

            // A new profile starts with every interface checked, whatever its stored flags say.
            EnableWebUI.Checked = isNew || Program.WizardFlow.WIPProfile.EnableWebui;
            EnableSol.Checked = isNew || Program.WizardFlow.WIPProfile.EnableSol;
            EnableIder.Checked = isNew || Program.WizardFlow.WIPProfile.EnableIder;
            EnableKVM.Checked = isNew || Program.WizardFlow.WIPProfile.EnableKVM;

            if(Program.WizardFlow.WIPProfile.PowerPolicy != null)
            {
                PowerPolicyList.SelectedItem = Program.WizardFlow.WIPProfile.PowerPolicy;
            }
            else
            {
                PowerPolicyList.SelectedItem = new PowerPolicyType(PlatformPowerState.ALWAYS_ON);
            }

            // A positive stored timeout means wake-on-LAN is on; for example 10 checks the box and
            // shows 10 below, while 0 leaves it unchecked and the spinner at its default of 3.
            chbxWOL.Checked = Program.WizardFlow.WIPProfile.IdleTimeout > 0;

            if(Program.WizardFlow.WIPProfile.WiFiEnabled && !Program.WizardFlow.WIPProfile.WiFi3rdParty &&
                Program.WizardFlow.WIPProfile.WiFiEnabledInSx)
            {
                ((PowerPolicyType)PowerPolicyList.SelectedItem).policy = PlatformPowerState.ALWAYS_ON;
                PowerPolicyList.Enabled = false;
                infoProvider.SetError(PowerPolicyList, ScsStrings.Properties.Localised.ProfileGeneralPage_WiFi_in_Sx);
            }
            else
            {
                PowerPolicyList.Enabled = true;
                infoProvider.SetError(PowerPolicyList, "");
            }

            // The spinner accepts 1 to 65535, so it is loaded only for a positive stored value.
            if(chbxWOL.Checked)
            {
                IdleTimeout.Value = Program.WizardFlow.WIPProfile.IdleTimeout;
            }

            EnablePingCheckbox.Checked = Program.WizardFlow.WIPProfile.EnablePing;

            // New profiles and profiles with FCFH start with CILA checked; others check it if
            // either the OS or BIOS flag is set.
            if(Program.WizardFlow.WIPProfile.HasFCFH || isNew)
            {
                chbxCILA.Checked = true;
            }
            else
            {
                chbxCILA.Checked = Program.WizardFlow.WIPProfile.EnableCILAOS || Program.WizardFlow.WIPProfile.EnableCILABIOS;
            }
            cilabios = Program.WizardFlow.WIPProfile.EnableCILABIOS;
            cilaos = Program.WizardFlow.WIPProfile.EnableCILAOS;
            chbxLocalTimeSync.Checked = Program.WizardFlow.WIPProfile.EnableLocalTimeSync;
        }

        /// <summary>
        /// Copies every control into the profile and always returns true; legality is handled by
        /// ValidateData.
        /// </summary>
        public bool GetData()
        {
            Program.WizardFlow.WIPProfile.AdminPassword = SecureStringUtil.String2SecureStr( DigestPasswordTextBox.Text );
            // Checked in the order fixed, random, master; with no radio checked the source falls
            // back to MASTER.
            if (this.rbtnFixed.Checked)
            {
                Program.WizardFlow.WIPProfile.SourceForAdminPassword = Profile.AdminPasswordSource.FIXED;
            }
            else if (this.rbtnRandom.Checked)
            {
                Program.WizardFlow.WIPProfile.SourceForAdminPassword = Profile.AdminPasswordSource.RANDOM;
            }
            else
            {
                Program.WizardFlow.WIPProfile.SourceForAdminPassword = Profile.AdminPasswordSource.MASTER;
            }
            Program.WizardFlow.WIPProfile.RCSData.MEBXPassword = SecureStringUtil.String2SecureStr( txbPassword.Text );

            Program.WizardFlow.WIPProfile.EnableWebui = EnableWebUI.Checked;
            Program.WizardFlow.WIPProfile.EnableSol = EnableSol.Checked;
            Program.WizardFlow.WIPProfile.EnableIder = EnableIder.Checked;
            Program.WizardFlow.WIPProfile.EnableKVM = EnableKVM.Checked;
            // A struct local whose four fields are all assigned here, which C# requires before it
            // can be stored without new.
            Profile.ProfileKVMSettings KVMSettings;
            KVMSettings.RFBPassword = SecureStringUtil.String2SecureStr( this.RFBPasswordTextBox.Text );
            KVMSettings.RandomizeRFB = randomizeKvmPass;
            KVMSettings.optin = optin;
            KVMSettings.optinTimeout = optinTimeout;
            Program.WizardFlow.WIPProfile.KVMSettings = KVMSettings;

            Program.WizardFlow.WIPProfile.PowerPolicy = (PowerPolicyType)PowerPolicyList.SelectedItem;
            // An unchecked wake-on-LAN box saves a timeout of 0, which SetData reads back as off.
            Program.WizardFlow.WIPProfile.IdleTimeout = chbxWOL.Checked ? (int)IdleTimeout.Value : 0;

            Program.WizardFlow.WIPProfile.EnablePing = EnablePingCheckbox.Checked;

            Program.WizardFlow.WIPProfile.EnableCILABIOS = chbxCILA.Checked? cilabios: false;
            Program.WizardFlow.WIPProfile.EnableCILAOS = chbxCILA.Checked? cilaos: false;

            Program.WizardFlow.WIPProfile.EnableLocalTimeSync = chbxLocalTimeSync.Checked;

            return true;
        }

        public void AttemptToLeave()
        {
            liveValidation = true;
        }

        /// <summary>
        /// Combines the three legality flags, colours the matching labels and updates the wizard's
        /// Next button. Each check is skipped when its setting does not apply: KVM when it is
        /// third-party managed or unchecked, admin outside designer mode, and MEBx when its box is
        /// hidden.
        /// </summary>
        public bool ValidateData()
        {
            bool lastValid = valid;
            valid = true;
            if(!Program.WizardFlow.WIPProfile.KVM3rdParty)
            {
                if(!passLegal && EnableKVM.Checked)
                {
                    valid = false;
                    // Before live validation, an invalid field keeps its current colour instead of
                    // turning red.
                    kvmPassLabel.ForeColor = liveValidation ? Color.Red : kvmPassLabel.ForeColor;
                }
                else
                {
                    kvmPassLabel.ForeColor = SystemColors.ControlText;
                }
            }
            if(!adminLegal && Program.WizardFlow.Mode == WizardState.WizardMode.DESIGNER)
            {
                valid = false;
                rbtnFixed.ForeColor = liveValidation ? Color.Red : scS_Lable1.ForeColor;
            }
            else
            {
                rbtnFixed.ForeColor = SystemColors.ControlText;
            }
            // Visible is false when mebxPanel or any ancestor is hidden, so a hidden MEBx field
            // never blocks the page.
            if(!mebxLegal && txbPassword.Visible)
            {
                valid = false;
                lblMEBxpass.ForeColor = liveValidation ? Color.Red : lblMEBxpass.ForeColor;
            }
            else
            {
                lblMEBxpass.ForeColor = SystemColors.ControlText;
            }
            if(Parent != null && Visible)
            {
                ((ProfileWizardForm) Parent.Parent).WizardNextEnabled = valid || !liveValidation;
                // The wizard is told only when validity flips, not on every keystroke.
                if(valid != lastValid)
                {
                    ((ProfileWizardForm) Parent.Parent).SetLastValidPage();
                }
            }
            return valid;
        }

        private void cbxMask_CheckedChanged(object sender, EventArgs e)
        {
            // A checked box shows the text; an unchecked box masks it with a bullet.
            txbPassword.PasswordChar = !cbxMask.Checked ? '●' : '\0';
        }

        private void cbxMaskAdmin_CheckedChanged(object sender, EventArgs e)
        {
            DigestPasswordTextBox.PasswordChar = !cbxMaskAdmin.Checked ? '●' : '\0';
        }

        private void txbPassword_TextChanged(object sender, EventArgs e)
        {
            // Besides the strength check, any underscore makes the MEBx password illegal.
            if(!SylaVex.Utils.Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(txbPassword.Text), 32, true) ||
                txbPassword.Text.Contains("_"))
            {
                mebxLegal = false;
            }
            else
            {
                mebxLegal = true;
            }
            ValidateData();
        }

        private void DigestPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            // Weak text is illegal only for a fixed admin password that this profile owns; the
            // random and master sources always pass.
            if(!SylaVex.Utils.Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(DigestPasswordTextBox.Text), 48, true) &&
                this.rbtnFixed.Checked && !Program.WizardFlow.WIPProfile.Admin3rdParty)
            {
                adminLegal = false;
            }
            else
            {
                adminLegal = true;
            }
            ValidateData();
        }

        private void EnableKVM_CheckedChanged( object sender, System.EventArgs e )
        {
            // The KVM password controls and advanced button follow the KVM checkbox, and
            // revalidation is needed because the KVM password check applies only while it is
            // checked.
            btnKVMAdvanced.Enabled = kvmPassLabel.Enabled = this.RFBPasswordTextBox.Enabled = this.chbxShowRFB.Enabled = EnableKVM.Checked;
            ValidateData();
        }

        private void PowerPolicyList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Matching is by the item's display text against the localised host-in-S0 string; that
            // state disables wake-on-LAN and the timeout.
            if(PowerPolicyList.SelectedItem != null && PowerPolicyList.SelectedItem.ToString() == ScsStrings.Properties.Localised.HOST_IN_S0)
            {
                chbxWOL.Enabled = IdleTimeout.Enabled = false;
            }
            else
            {
                chbxWOL.Enabled = true;
                // For other policies the timeout follows the wake-on-LAN box.
                IdleTimeout.Enabled = chbxWOL.Checked;
            }
        }

        private void chbxWOL_CheckedChanged(object sender, EventArgs e)
        {
            IdleTimeout.Enabled = chbxWOL.Checked;
        }

        private void RFBPasswordTextBox_TextChanged( object sender, EventArgs e )
        {
            // An empty KVM password is accepted; otherwise it must pass the strength check.
            if( string.IsNullOrEmpty( RFBPasswordTextBox.Text ) )
            {
                passLegal = true;
            }
            else if( !SylaVex.Utils.Utils.IsStrongPassword( SecureStringUtil.String2SecureStr( RFBPasswordTextBox.Text ), 8, true ) )
            {
                passLegal = false;
            }
            else
            {
                passLegal = true;
            }
            ValidateData();
        }

        private void scS_CheckBox1_CheckedChanged( object sender, EventArgs e )
        {
            RFBPasswordTextBox.PasswordChar = !chbxShowRFB.Checked ? '●' : '\0';
        }

        private void btnNetworkSettings_Click( object sender, EventArgs e )
        {
            // On OK, four network fields are copied into the profile straight away rather than
            // through GetData.
            using (WexForms.NetworkSettingsForm frm = new WexForms.NetworkSettingsForm(Program.WizardFlow.WIPProfile.Network))
            {
                if(DialogResult.OK == frm.ShowDialog())
                {
                    Program.WizardFlow.WIPProfile.Network.FQDNSource = frm.FQDNSource;
                    Program.WizardFlow.WIPProfile.Network.IPSource = frm.IPSource;
                    Program.WizardFlow.WIPProfile.Network.DDNS = frm.DDNS;
                    Program.WizardFlow.WIPProfile.Network.SharedFQDN = frm.SharedFQDN;               
                }
            }           
        }

        private void amT_WideInnerButton1_Click( object sender, EventArgs e )
        {
            // Opt-in values are cached on the page and saved to the profile only by GetData.
            using (WexForms.KVMAdvancedSettings frm = new WexForms.KVMAdvancedSettings(optin, optinTimeout))
            {
                if(frm.ShowDialog() == DialogResult.OK)
                {
                    this.optin = frm.optin;
                    this.optinTimeout = frm.optinTimeout;
                    ValidateData();
                }
            }           
        }

        private void rbtnFixed_CheckedChanged( object sender, EventArgs e )
        {
            // Switching radio buttons raises this handler and rbtnRandom_CheckedChanged, and both
            // re-check the admin password.
            this.cbxMaskAdmin.Enabled = this.DigestPasswordTextBox.Enabled = this.rbtnFixed.Checked;
            DigestPasswordTextBox_TextChanged(sender, e);
        }

        private void rbtnRandom_CheckedChanged( object sender, EventArgs e )
        {
            this.cbxMaskAdmin.Enabled = this.DigestPasswordTextBox.Enabled = this.rbtnFixed.Checked;
            if (this.rbtnRandom.Checked)
            {
                // Choosing random masks the admin box again.
                this.cbxMaskAdmin.Checked = false;
            }
            DigestPasswordTextBox_TextChanged(sender, e);

            // The wizard's ACL checkbox stays enabled unless random is chosen without a service
            // that stores AMT data.
            if (Parent != null)
            {
                ((ProfileWizardForm)Parent.Parent).SetACLCheckBoxEnabled(!this.rbtnRandom.Checked || (this.rbtnRandom.Checked && Database.Me.serviceSettings != null && Database.Me.serviceSettings.storesAMT));
            }

            // The warning appears only after construction, for a random password with no AD user
            // holding PT admin rights and no service storing AMT data.
            if (this.rbtnRandom.Checked && !Profile.IsADUserPTAdminExist(Program.WizardFlow.WIPProfile)  && !init)
            {
                if (Database.Me.serviceSettings == null || !Database.Me.serviceSettings.storesAMT)
                {
                    AMT_SW_GUI.MessageManager.ShowWarningMessage(ScsStrings.Properties.Localised.RandomPassWarnNoAdmin, ScsStrings.Properties.Localised.Random_password, MessageBoxButtons.OK);
                }
            }
        }

        private void chbxCILA_CheckedChanged( object sender, EventArgs e )
        {
            // Also wired to EnabledChanged, so the FCFH button follows both the checked and
            // enabled state of chbxCILA.
            this.btnFCFH.Enabled = chbxCILA.Checked && this.chbxCILA.Enabled;
            // Checking CILA while both flags are false turns both on, so a fresh check never saves
            // CILA with neither interface.
            if (chbxCILA.Checked && !cilabios && !cilaos)
            {
                cilaos = cilabios = true;
            }
        }

        private void btnFCFH_Click( object sender, EventArgs e )
        {
            // The dialog edits only the cached flags; GetData writes them to the profile.
            using( WexForms.FCFHInterfacesForm frm = new WexForms.FCFHInterfacesForm(cilaos, cilabios) )
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    cilabios = frm.BIOS;
                    cilaos = frm.OS;
                }
            }
        }

        private void powerPanel_Paint( object sender, PaintEventArgs e )
        {

        }

        private void label44_Click(object sender, EventArgs e)
        {

        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        private void label29_Click(object sender, EventArgs e)
        {

        }

        private void scS_Lable5_Click(object sender, EventArgs e)
        {

        }

        private void IdleTimeout_ValueChanged( object sender, EventArgs e )
        {

        }

        private void label31_Click(object sender, EventArgs e)
        {

        }
    }
}
