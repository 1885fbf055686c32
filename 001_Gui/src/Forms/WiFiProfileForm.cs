using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SylaVex.DatabaseObjects;
using ScsStrings.Properties;
using SylaVex;
using SylaVex.Utils;
using Gui.Controls;
using Gui.ProfileWizard;
using AMT_SW_GUI;

namespace Gui.Forms
{
    /// <summary>
    /// WiFi profile form.
    /// Authenticates the WiFi profile either with a passphrase or with one of the existing 802.1x profiles.
    /// </summary>
    public partial class WiFiProfileForm : BaseForm
    {
        private WiFiProfile oldProfile;
        private bool okPressedOnce;
        private bool namebad, passphrasebad, adIntegration;
        private ProfileNetworkPage._802UpdaterFunc OtherWifiUpdatefunc;
        List<string> _wifiProfileNames;

        public WiFiProfile WiFiProfile { get { return oldProfile; }}

        private bool ADIntegrationEnabled()
        {
            // 802.1x is allowed only when AD integration is enabled and is not third-party.
            bool AdIntegrationWithoutThirdParty = Program.WizardFlow.WIPProfile.ADIntegrationEnabled && !Program.WizardFlow.WIPProfile.ADIntegration3rdParty;
            return AdIntegrationWithoutThirdParty;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="profile">Profile to edit - Copy, or Profile to new WifiProfile, in case user will click Cancel - old profile is used</param>
        /// <param name="isNew">isNew flag, if true - profile form will not notify on name conflict, but will ask to change the name in OK click event</param>
        public WiFiProfileForm(WiFiProfile profile, bool isNew, ProfileNetworkPage._802UpdaterFunc func, bool showME9Warning = false, List<string> wifiProfileNames = null)
        {
            InitializeComponent();

            HelpID = "5095";
            helpBtnUC1.HelpPath = HelpID;

            passphrasebad = namebad = false;
            // A new profile shows validation colours only after the first OK. An edited profile
            // shows them at once.
            okPressedOnce = !isNew;
            adIntegration = true;
            OtherWifiUpdatefunc = func;
            lblPassphrase.Visible = false;
            _wifiProfileNames = wifiProfileNames;

            if (ADIntegrationEnabled() == false)
            {
                // Without AD integration, every 802.1x control is disabled and passphrase
                // authentication is forced.
                _8021xProtocolRadio.Enabled = btnAdd802.Enabled = btnEdit802.Enabled = _8021xProfilelList.Enabled = false;
                infoProvider1.SetError(this._8021xProtocolRadio, Localised.ERROR_NO_AD_NO_802);
                PassphraseRadio.Checked = true;
            }
            else
            {
                infoProvider1.SetError(this._8021xProtocolRadio, Localised.WRN_NO_GTC_ALLOWED);
            }
            
            InitUI(profile,isNew);
            // These handlers are called with null arguments to paint the initial validation state.
            // They colour nothing unless okPressedOnce is set.
            NameChanged(null, null);
            Passphrase_TextChanged(null, null);
            SSID_Changed(null, null);
            IsApplyEnabled();
            // Edit needs both 802.1x authentication and a selected profile.
            if (_8021xProtocolRadio.Checked && _8021xProfilelList.SelectedIndex != -1)
            {
                btnEdit802.Enabled = true;
            }
            else
            {
                btnEdit802.Enabled = false;
            }
            TooManyWifiProfilesNotification.Visible = showME9Warning;
        }

        /// <summary>
        /// Fills the fields of UI-form elements with given profile settings
        /// </summary>
        /// <param name="profile"></param>
        private void InitUI(WiFiProfile profile,bool isNewProfile)
        {
            this.oldProfile = profile;

            ProfileName.Text = profile.Name;
            SSID.Text = profile.SSID;

            //fill combobox for Keying protocol and select type onm profile
            KeyingProtocolList.DisplayMember = "Name";
            KeyingProtocolList.ValueMember = "";
            KeyingProtocolList.DataSource = WiFiProfile.ProtocolDesc.AllProtocols;
            // Keying protocol enum values are used directly as positions in AllProtocols, so the
            // list order must match the enum order.
            KeyingProtocolList.SelectedIndex = (int)profile.Protocol;

            //fill combobox for Encryption Algorithm and select type used in profile
            EncryptionAlgorithmList.DisplayMember = "Name";
            EncryptionAlgorithmList.ValueMember = "";
            EncryptionAlgorithmList.DataSource = WiFiProfile.EncryptionAlgoDesc.AllAlgorithms;
            // The encryption list starts at enum value 3, so the index is the value minus 3: value
            // 3 selects index 0 and value 5 selects index 2. Apply adds the 3 back, so both
            // offsets must change together.
            EncryptionAlgorithmList.SelectedIndex = (int)profile.Encryption - 3;

            if (adIntegration)
                Fill8021xProfilesCombo();
            //passphrase authentication
            if (profile.UsePassphrase || adIntegration == false || this._8021xProtocolRadio.Enabled == false)
            {
                // This runs after Fill8021xProfilesCombo, whose selection can check the 802.1x
                // radio through the list's SelectedIndexChanged handler. Checking the passphrase
                // radio here undoes that when passphrase is in use or 802.1x is disabled.
                PassphraseRadio.Checked = true;
                txtPassphrase.Text = SecureStringUtil.SecureStr2String(profile.PassPhrase);
                txbConfirmPass.Text = SecureStringUtil.SecureStr2String(profile.PassPhrase);
                this.txtPassphrase.Enabled = true;
                this.txbConfirmPass.Enabled = true;
                btnEdit802.Enabled = btnAdd802.Enabled = _8021xProfilelList.Enabled = false;
            }
            else //802.1x authentication
            {
                txtPassphrase.Enabled = false;
                txbConfirmPass.Enabled = false;
                _8021xProtocolRadio.Checked = true;
                btnEdit802.Enabled = btnAdd802.Enabled = _8021xProfilelList.Enabled = true;
            }
        }

        /// <summary>
        /// Fills the 802.1x profiles combo box and selects the 802.1x profile linked to the edited profile
        /// </summary>
        private void Fill8021xProfilesCombo()
        {
            // This clears any previous error on the list before it is refilled.
            this.infoProvider1.SetError(this._8021xProfilelList, "");
            _8021xProfilelList.Items.Clear();
            foreach (Ieee8021xProfile p in Program.WizardFlow.WIPProfile._802Profiles)
            {
                _8021xProfilelList.Items.Add(p);
                // Matching is by name, not by reference, so a replacement profile with the same
                // name is still selected.
                if (oldProfile.WiFi8021xProfile != null && p.Name == oldProfile.WiFi8021xProfile.Name)
                {
                    _8021xProfilelList.SelectedItem = p;
                }
            }
            _8021xProfilelList.DisplayMember = "Name";
            if (oldProfile.UsePassphrase == false && _8021xProtocolRadio.Visible == true && _8021xProtocolRadio.Enabled == true)
            {
                txtPassphrase.Enabled = false;
                txbConfirmPass.Enabled = false;
                _8021xProtocolRadio.Checked = true;
                btnAdd802.Enabled = _8021xProfilelList.Enabled = true;
            }
        }


        /// <summary>
        /// Event function that handles 802.1x profile list slection - it sets 802.1x protocol as Authentication mechanism, if not done so
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void _8021xProtocolList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing an 802.1x profile switches authentication to 802.1x.
            _8021xProtocolRadio.Checked = true;
            IsApplyEnabled();
            if (_8021xProtocolRadio.Checked && _8021xProfilelList.SelectedIndex != -1)
            {
                btnEdit802.Enabled = true;
            }
            else
            {
                btnEdit802.Enabled = false;
            }
        }

        /// <summary>
        /// Event function that closes the profile form
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Validates the Name and saves the new Profile settings in Profile
        /// </summary>
        private bool Apply()
        {
            WiFiProfile newProfile = new WiFiProfile();

            newProfile.Name = ProfileName.Text;
            newProfile.SSID = SSID.Text;

            newProfile.Protocol = (SylaVex.DatabaseObjects.WiFiProfile.ProtocolType)KeyingProtocolList.SelectedIndex;
            newProfile.Encryption = (SylaVex.DatabaseObjects.WiFiProfile.EncryptionAlgo)(EncryptionAlgorithmList.SelectedIndex + 3);

            newProfile.UsePassphrase = PassphraseRadio.Checked;
            if (_8021xProfilelList.SelectedItem == null)
            {
                newProfile.WiFi8021xProfile = null;
            }
            else
            {
                // Only an item of exactly type Ieee8021xProfile is linked. Any other item links
                // nothing.
                newProfile.WiFi8021xProfile = _8021xProfilelList.SelectedItem.GetType() == typeof(Ieee8021xProfile) ? (Ieee8021xProfile)_8021xProfilelList.SelectedItem : null;
            }
            // The passphrase is stored even when 802.1x is chosen.
            newProfile.PassPhrase = SecureStringUtil.String2SecureStr(txtPassphrase.Text);

            // The WiFiProfile property returns this new object. On Cancel it still returns the
            // profile passed in.
            oldProfile = newProfile;

            IsApplyEnabled();
            return true;
        }

        /// <summary>
        /// Event function activated during OK button's OnClick - applies changes to profile, closes the form.
        /// If Form apply is not legal - it will mark the wrong fields as red.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void OkBtn_Click(object sender, EventArgs e)
        {
            // This is set before validation so that the checks below and the handlers mark bad
            // fields in red.
            okPressedOnce = true;
            if (!IsApplyEnabled())
            {
                // Re-run the field handlers so that the red marks appear now that okPressedOnce is
                // set.
                NameChanged(null, null);
                Passphrase_TextChanged(null, null);
                SSID_Changed(null, null);
                MessageManager.ShowMessage(Localised.INCOMPLETE, Localised.INCOMPLETE_TITLE, this);
                return;
            }
            
            this.Apply();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Checks legality of corresponding passphrase field
        /// </summary>
        /// <returns>false, if passphrase is shorter than 8 characters OR longer than 63 (The actual limit for pasphrase) and passphrase radio is checked</returns>
        private bool IsLegalPassphrase()
        {
            // The passphrase length must be 8 to 63 characters inclusive. It is checked only while
            // passphrase authentication is selected.
            if ((PassphraseRadio.Checked == true)
                &&
                ((txtPassphrase.Text.Length < 8) || (txtPassphrase.Text.Length > 63)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Function that determines, if the profile form' legal content. Is used both during Okbuttonclick event and while changing comboboxes/checkboxes
        /// </summary>
        /// <returns>true, if form content is correct - need to apply to allow OKButton click event, false otherwise</returns>
        private bool IsApplyEnabled()
        {
            //Cornercase - confirm and passphrase are not equal
            if (txbConfirmPass.Text != txtPassphrase.Text && PassphraseRadio.Checked)
                return false;
            //Cornercase - if the name already exists
            IEnumerable<string> names = _wifiProfileNames == null ? Program.WizardFlow.WIPProfile.GetWiFiNames() : _wifiProfileNames;
            foreach (string name in names)
            {
                // A name in the list counts as a duplicate only when it differs from the profile's
                // own name, so keeping the current name is never a conflict. The comparison is
                // exact and untrimmed.
                if (ProfileName.Text == name && oldProfile.Name != ProfileName.Text)
                {
                    return false;
                }
            }

            //Special cornercase - 802.1x authentication is checked, but list of Profiles is Empty or 8021x profile is empty or profile has GTC protocol selected in list (but unchecked)
            if ((this._8021xProtocolRadio.Checked == true && this._8021xProfilelList.SelectedItem == null) || (this._8021xProfilelList.SelectedItem != null &&
                (((Ieee8021xProfile)this._8021xProfilelList.SelectedItem).Protocol == Ieee8021xProfile.ProtocolType.EAP_GTC ||
                !((Ieee8021xProfile)this._8021xProfilelList.SelectedItem).Valid)))
            {
                // An invalid 802.1x choice turns red only after OK has been pressed once. Before
                // that, the current colour is kept.
                _8021xProtocolRadio.ForeColor = okPressedOnce ? Color.Red : _8021xProtocolRadio.ForeColor;
                return false;
            }
            _8021xProtocolRadio.ForeColor = SystemColors.ControlText;

            // The name length and the name validity are checked on trimmed text, while the
            // duplicate check above uses untrimmed text.
            if (!IsLegalSSID() ||
                !IsLegalPassphrase() ||
                !SylaVex.Utils.Utils.IsLegalSetupLength(ProfileName.Text.Trim()) ||
                !SylaVex.Utils.Utils.IsLegalSetupName(ProfileName.Text.Trim()))
                return false;

            return true;
        }

        /// <summary>
        /// Event function that reacts to Authentication radio buttons cehcked status
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void CheckAuthRadioChanged(object sender, EventArgs e)
        {
            if (PassphraseRadio.Checked)
            {
                txtPassphrase.Enabled = true;
                txbConfirmPass.Enabled = true;
                btnAdd802.Enabled = _8021xProfilelList.Enabled = false;
                Passphrase_TextChanged(sender, e);
            }
            else
            {
                // A mismatch error is meaningless under 802.1x, so it is cleared.
                this.errorProvider1.SetError(txbConfirmPass, "");
                txtPassphrase.Enabled = false;
                txbConfirmPass.Enabled = false;
                btnAdd802.Enabled = this._8021xProfilelList.Enabled = true;
                IsApplyEnabled();
            }
            // Edit is enabled only when an item is selected and the 802.1x controls are active.
            btnEdit802.Enabled = _8021xProfilelList.SelectedIndex != -1 && btnAdd802.Enabled;
        }

        /// <summary>
        /// Checks legality of corresponding SSID field
        /// </summary>
        /// <returns>false, if SSID is longer than 32 characters</returns>
        private bool IsLegalSSID()
        {
            // The trimmed SSID must be at most 32 characters. An empty SSID passes this check.
            if (SSID.Text.Trim().Length > 32)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Event function that notifies when SSID textbox content is changed
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void SSID_Changed(object sender, EventArgs e)
        {
            if (okPressedOnce)
            {
                // The SSID label turns red only when the text has changed or is empty, and is also
                // too long.
                if ((oldProfile.SSID != SSID.Text || String.IsNullOrEmpty(SSID.Text)) && !IsLegalSSID())
                {
                    label2.ForeColor = Color.Red;
                }
                else if (label2.ForeColor.ToArgb() != SystemColors.ControlText.ToArgb())
                {
                    label2.ForeColor = SystemColors.ControlText;
                }
            }
        }

        /// <summary>
        /// Event function that notifies when Profile name textbox content is changed
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void NameChanged(object sender, EventArgs e)
        {
            if (okPressedOnce)
            {
                bool tmp = !SylaVex.Utils.Utils.IsLegalSetupLength(ProfileName.Text.Trim()) || !SylaVex.Utils.Utils.IsLegalSetupName(ProfileName.Text.Trim());

                IEnumerable<string> names = _wifiProfileNames == null ? Program.WizardFlow.WIPProfile.GetWiFiNames() : _wifiProfileNames;
                foreach (string name in names)
                {
                    if (ProfileName.Text == name && oldProfile.Name != ProfileName.Text)
                    {
                        errorProvider1.SetError(ProfileName, Localised.PROFILE_NAME_IN_USE);
                        tmp = true;
                        break;
                    }
                }

                // namebad holds the previous result, so the label colour changes only when the
                // state flips.
                if (namebad && !tmp)
                {
                    label1.ForeColor = SystemColors.ControlText;
                }
                else if (!namebad & tmp)
                {
                    label1.ForeColor = Color.Red;
                }
                namebad = tmp;
            }
            // This clears a leftover "name in use" error once the name is acceptable, including
            // before OK has been pressed.
            if (!string.IsNullOrEmpty(errorProvider1.GetError(ProfileName)) && !namebad)
                errorProvider1.SetError(ProfileName, string.Empty);

        }

        /// <summary>
        /// Event function that notifies when Passphrase textbox content is changed
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void Passphrase_TextChanged(object sender, EventArgs e)
        {
            if (okPressedOnce)
            {
                bool tmp = !IsLegalPassphrase();
                // passphrasebad holds the previous result, so the colours change only when the
                // state flips.
                if (passphrasebad && !tmp)
                {
                    lblPassphrase.ForeColor = PassphraseRadio.ForeColor = SystemColors.ControlText;
                }
                else if (!passphrasebad & tmp)
                {
                    lblPassphrase.ForeColor = PassphraseRadio.ForeColor = Color.Red;
                }
                passphrasebad = tmp;
            }
            // A confirmation mismatch is reported only while the passphrase length is legal.
            if (!passphrasebad)
                ConfirmPassword_Test(sender, e);
        }

        /// <summary>
        /// Event function that notifies when Confirm passphrase textbox content is changed
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void ConfirmPassword_Test(object sender, EventArgs e)
        {
            if (okPressedOnce)
            {
                if (txbConfirmPass.Text != txtPassphrase.Text)
                {
                    errorProvider1.SetError(txbConfirmPass, Localised.PASSWORD_MISMATCH);
                }
                else
                    errorProvider1.SetError(txbConfirmPass, "");
            }
        }

        /// <summary>
        /// Event function that checks bussiness logic conditions during Keying protocol change
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void KeyingProtocolList_SelectedIndexChanged(object sender, EventArgs e)
        {
            IsApplyEnabled();
        }

        /// <summary>
        /// Event function that checks bussiness logic conditions during Encryption algorithm change
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void EncryptionAlgorithmList_SelectedIndexChanged(object sender, EventArgs e)
        {
            IsApplyEnabled();
        }

        /// <summary>
        /// Event function - invokes 802.1x profile form for creation of new 802.1x profile
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void btnAdd802_Click(object sender, EventArgs e)
        {
            // The CA list must be loaded before an 802.1x profile can be shown. If it is still not
            // loaded after waiting, nothing opens.
            if (!Database.Me.TLSUpdated)
            {
                using (ProgressWindow pw = new ProgressWindow(new ProfileWizardForm.ProgressFunc(Database.WaitForCAs), null, Localised.LOADING_CA_LIST, "", true, false))
                {
                    pw.ShowDialog();
                }
                if (!Database.Me.TLSUpdated)
                    return;
            }
            using (_8021xProfileForm profileForm = new _8021xProfileForm(new Ieee8021xProfile(), true, true))
            {
                if (profileForm.ShowDialog() == DialogResult.OK)
                {
                    Program.WizardFlow.WIPProfile._802Profiles.Add(profileForm.Profile);
                    Fill8021xProfilesCombo();
                    // Fill8021xProfilesCombo adds the shared list in order, so the newly added
                    // profile is always the last item.
                    _8021xProfilelList.SelectedIndex = _8021xProfilelList.Items.Count - 1;
                }
            }
        }

        /// <summary>
        /// Event function - invokes 802.1x profile form for editing of the 802.1x profile selected in the 802.1x profile list
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void btnEdit802_Click(object sender, EventArgs e)
        {
            if (!Database.Me.TLSUpdated)
            {
                using (ProgressWindow pw = new ProgressWindow(new ProfileWizardForm.ProgressFunc(Database.WaitForCAs), null, Localised.LOADING_CA_LIST, "", true, false))
                {
                    pw.ShowDialog();
                }
                if (!Database.Me.TLSUpdated)
                    return;
            }
            // Capture the position, the list index and the old name before the dialog opens,
            // because the dialog may rename the profile.
            int index = _8021xProfilelList.SelectedIndex;
            int index_in_list = Program.WizardFlow.WIPProfile._802Profiles.IndexOf((Ieee8021xProfile)_8021xProfilelList.SelectedItem);
            string name = ((Ieee8021xProfile)_8021xProfilelList.SelectedItem).Name;

            using (_8021xProfileForm profileForm = new _8021xProfileForm((Ieee8021xProfile)_8021xProfilelList.SelectedItem, false, true))
            {
                if (profileForm.ShowDialog() == DialogResult.OK)
                {
                    // Replace the edited entry at the same position in both the combo and the
                    // shared 802.1x list, so the two keep the same order.
                    _8021xProfilelList.Items.RemoveAt(index);
                    _8021xProfilelList.Items.Insert(index, profileForm.Profile);
                    Program.WizardFlow.WIPProfile._802Profiles.RemoveAt(index_in_list);
                    Program.WizardFlow.WIPProfile._802Profiles.Insert(index_in_list, profileForm.Profile);

                    // Other WiFi profiles that link to the old name are given the edited profile.
                    OtherWifiUpdatefunc(name, profileForm.Profile);
                    // Refilling matches the selection by the linked profile's name, which may now
                    // be stale, so the selection is restored by position instead.
                    Fill8021xProfilesCombo();
                    _8021xProfilelList.SelectedIndex = index;
                }
            }
        }
    }
}
