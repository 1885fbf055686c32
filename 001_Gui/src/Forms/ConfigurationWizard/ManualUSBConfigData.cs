/*
 * A wizard page that collects the settings written to a USB key: old and new password, DHCP or
 * static addresses, hostname, domain, power policy and KVM and user consent options. Me() hands
 * out one shared instance under instanceLock, and KillPage or DisposeMe drop it so the next Me()
 * builds a fresh page from Database.Me. Text edits, Validated events and the DHCP box all call
 * ValidateData, which colours labels and, once NextButtonWasClicked has been called, shows error
 * icons and ties the wizard's Next button to the result. Action then copies every field into
 * Database.Me.usbData.
 */
using System;
using System.Windows.Forms;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;

namespace Gui.Forms.ConfigurationWizard
{
    public partial class ManualUSBConfigData : UserControl, IWizardPage
    {
        /// <summary>
        /// The shared page returned by Me(); null until the first call and again after KillPage or
        /// DisposeMe.
        /// </summary>
        private static ManualUSBConfigData instance = null;
        private static readonly Object instanceLock = new Object(); // lock for thread safety
        /// <summary>
        /// Static, so it outlives KillPage and is shared by every instance; only
        /// NextButtonWasClicked sets it, and nothing in this class resets it. Until it is true,
        /// failed checks leave labels in ControlText and set no error icons.
        /// </summary>
        private static bool NextButtonClicked = false;

        public ManualUSBConfigData()
        {
            // Must run first, because the next two lines use controls it creates.
            InitializeComponent();
            // The password-rule text goes on scS_ErrorProvider1, which ValidateData never clears,
            // so this hint icon stays while errorProvider1 carries the validation errors.
            scS_ErrorProvider1.SetError(txtPassword, ScsStrings.Properties.Localised.PASSWORD_INFO);
            // Setting texts here fires TextChanged handlers that call ValidateData while Parent is
            // still null, so the wizard button is not touched during construction.
            LoadPageData();
        }

        /// <summary>
        /// validates the page fields and marks the invalid ones
        /// </summary>
        /// <returns></returns>
        public bool ValidateData()
        {
            // Each failed check only sets this to false, so every check still runs and marks its
            // own field after an earlier failure.
            bool IsValid = true;
            // check old password
            if (String.IsNullOrEmpty(txtOldPassword.Text))
            {
                // An empty old password makes the page invalid at once, but the label turns red
                // only after Next was clicked.
                lblOldpassword.ForeColor = NextButtonClicked ? System.Drawing.Color.Red : System.Drawing.SystemColors.ControlText;
                IsValid = false; // this only happens if the password is empty
            }
            else
            {
                lblOldpassword.ForeColor = System.Drawing.SystemColors.ControlText;
            }

            // check the new password
            if (!SylaVex.Utils.Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(txtPassword.Text), 32, false))
            {
                // Before Next is clicked, a weak password gives this label whatever colour
                // lblConfirmNewPass currently has.
                lblNewPassword.ForeColor = NextButtonClicked ? System.Drawing.Color.Red : lblConfirmNewPass.ForeColor;
                IsValid = false;
            }
            else
            {
                lblNewPassword.ForeColor = System.Drawing.SystemColors.ControlText;
                // Confirmation is compared only when the new password passes the strength check;
                // with a weak password the confirm label and icon keep the state the previous call
                // left.
                if (txtConfirmPassword.Text != txtPassword.Text)
                {
                    if (NextButtonClicked)
                    {
                        errorProvider1.SetError(txtConfirmPassword, ScsStrings.Properties.Localised.PASSWORD_MISMATCH);
                    }
                    lblConfirmNewPass.ForeColor = NextButtonClicked ? System.Drawing.Color.Red : lblConfirmNewPass.ForeColor;
                    IsValid = false;
                }
                else
                {
                    errorProvider1.SetError(txtConfirmPassword, string.Empty);
                    lblConfirmNewPass.ForeColor = System.Drawing.SystemColors.ControlText;
                }
            }

            // check IP
            if (!ValidateTextBox(txtIP, lblIp, SylaVex.Utils.Utils.ValidateIP(txtIP.Text), ScsStrings.Properties.Localised.ILLEGAL_IP_FORMAT, false))
            {
                // txtIP goes to the AMT_IPAddress overload with empty values not allowed, so an
                // empty address fails whenever DHCP is unchecked.
                IsValid = false;
            }

            // check subnet
            if (!ValidateTextBox(txtSubnet, lblSubnet, SylaVex.Utils.Utils.validateSubnet(txtSubnet.Text), ScsStrings.Properties.Localised.ILLEGAL_SUBNET_FORMAT, false))
            {
                IsValid = false;
            }

            // check DNS
            if (!ValidateTextBox(txtPDNS, lblPrimaryDNS, !string.IsNullOrEmpty(txtPDNS.Text) || string.IsNullOrEmpty(txt2DNS.Text),
                ScsStrings.Properties.Localised.ILLEGAL_SECONDARY_WITHOUT_PRIMARY_DNS, false))
            {
                // Fails only when the primary DNS is empty and the secondary is not. txtPDNS is
                // checked again below with the same label, so that later call overwrites this
                // one's icon and colour, but this result still counts in IsValid.
                IsValid = false;
            }

            // check Hostname
            if (!ValidateTextBox(txtHostname, lblHostName, SylaVex.Utils.Utils.validateComputerName(txtHostname.Text), ScsStrings.Properties.Localised.ILLEGAL_COMPUTER_NAME, false))
            {
                // Hostname uses the TextBox overload, which ignores the DHCP box, so it is checked
                // in every mode and may not be empty.
                IsValid = false;
            }

            // check Domain name
            if (!ValidateTextBox(txtDomainName, lblDomain, SylaVex.Utils.Utils.ValidateDomainName(txtDomainName.Text, true), ScsStrings.Properties.Localised.ILLEGAL_DOMAIN, true))
            {
                // Empty values are allowed, so an empty domain passes whatever ValidateDomainName
                // returns.
                IsValid = false;
            }

            // check Gateway
            if (!ValidateTextBox(txtGateway, lblGW, SylaVex.Utils.Utils.ValidateIP(txtGateway.Text), ScsStrings.Properties.Localised.ILLEGAL_IP_FORMAT, true))
            {
                // Gateway and both DNS fields may be left empty or as "..." without failing.
                IsValid = false;
            }

            // check Primary DNS
            if (!ValidateTextBox(txtPDNS, lblPrimaryDNS, SylaVex.Utils.Utils.ValidateIP(txtPDNS.Text), ScsStrings.Properties.Localised.ILLEGAL_IP_FORMAT, true))
            {
                IsValid = false;
            }

            // check Secondary DNS
            if (!ValidateTextBox(txt2DNS, lbl2DNS, SylaVex.Utils.Utils.ValidateIP(txt2DNS.Text), ScsStrings.Properties.Localised.ILLEGAL_IP_FORMAT, true))
            {
                IsValid = false;
            }


            // Parent is null while the constructor runs, and a hidden page leaves the wizard's
            // button alone.
            if ((Parent != null) && Visible)
            {
                // The cast needs three parent levels with a WizardForm at the top; any other
                // nesting throws here.
                WizardForm wf = (WizardForm)Parent.Parent.Parent; // page panel -> navigation panel -> page container -> wizard form
                // Before the first Next click the button stays enabled even on invalid data, for
                // example IsValid false with NextButtonClicked false gives true; afterwards it
                // follows IsValid.
                wf.WizardBtnNextEnabled = IsValid || !NextButtonClicked;
            }


            return IsValid;
        }

        private bool ValidateTextBox(TextBox txt, AMT_SW_GUI.AMT_Lable lbl, bool isValid, string errorString,
            bool allowEmptyValues)
        {
            // Disabled boxes, and empty boxes where empty is allowed, pass no matter what isValid
            // says; the caller has already run the validator to build isValid.
            bool skipCheck = !txt.Enabled || (allowEmptyValues && String.IsNullOrEmpty(txt.Text));
            if (!isValid && !skipCheck)
            {
                if (NextButtonClicked)
                {
                    errorProvider1.SetError(txt, errorString);
                }
                lbl.ForeColor = NextButtonClicked ? System.Drawing.Color.Red : System.Drawing.SystemColors.ControlText;
                return false;
            }
            errorProvider1.SetError(txt, string.Empty);
            lbl.ForeColor = System.Drawing.SystemColors.ControlText;
            return true;
        }


        private bool ValidateTextBox(AMT_SW_GUI.AMT_IPAddress txt, AMT_SW_GUI.AMT_Lable lbl, bool isValid, string errorString,
            bool allowEmptyValues)
        {
            // Also treats "..." (the text the control shows when empty, per the note in
            // GetPageData) as empty.
            bool skipCheck = !txt.Enabled || (allowEmptyValues && (string.IsNullOrEmpty(txt.Text) || (string.Compare("...", txt.Text.Trim()) == 0)));
            // Unlike the TextBox overload, this one passes every field whenever DHCP is checked,
            // whether or not the control is enabled.
            if (!isValid && !chbxDHCPEnabled.Checked && !skipCheck)
            {
                if (NextButtonClicked)
                {
                    errorProvider1.SetError(txt, errorString);
                }
                lbl.ForeColor = NextButtonClicked ? System.Drawing.Color.Red : System.Drawing.SystemColors.ControlText;
                return false;
            }
            errorProvider1.SetError(txt, string.Empty);
            lbl.ForeColor = System.Drawing.SystemColors.ControlText;
            return true;
        }

        /// <summary>
        /// return the next page after this page
        /// </summary>
        /// <returns></returns>
        public IWizardPage GetNextPage()
        {
            return ManualUSBDrive.Me();
        }

        /// <summary>
        /// returns the previous page for this page
        /// </summary>
        /// <returns></returns>
        public IWizardPage GetPreviousPage()
        {
            return LocalOptionsPage.Me();
        }

        public bool IsEnabled()
        {
            return true;
        }

        public bool IsActionPage()
        {
            return true;
        }

        /// <summary>
        /// Runs no validation of its own and always reports success with an empty error.
        /// </summary>
        public bool Action(out string error)
        {
            error = "";
            GetPageData();
            return true;
        }

        /// <summary>
        /// gets the page information and saves it to the database
        /// </summary>
        private void GetPageData()
        {
            // localHostIP is assigned again further down with the same value.
            Database.Me.usbData.localHostIP = txtIP.Text;
            // Gateway and both DNS values drop "..." so an empty control is stored as an empty
            // string; IP and subnet are stored as the raw control text.
            Database.Me.usbData.DNSaddrIP = txtPDNS.Text.Replace("...", "");// this is because the control puts ... when it is empty, and i don't want it in the database
            Database.Me.usbData.domainName = txtDomainName.Text;
            // KVM and remote IT consent are stored true only when the hardware reports KVM
            // support, whatever the check boxes show.
            Database.Me.usbData.enableKVM = chbxEnableKVM.Checked && Database.Me.AMTData.isKVMSupported;
            Database.Me.usbData.enableRemoteITConsentKVM = chbxITConsent.Checked && Database.Me.AMTData.isKVMSupported;
            // NONE wins when chosen or when KVM is unsupported; otherwise KVM, then ALL only when
            // is70AndUp. If rbtnAll is checked and is70AndUp is false, enableUserConsent keeps its
            // earlier value.
            if (rbtnNone.Checked || !Database.Me.AMTData.isKVMSupported)
            {
                Database.Me.usbData.enableUserConsent = USBData.UserConsent.NONE;
            }
            else if(rbtnKVM.Checked)
            {
                Database.Me.usbData.enableUserConsent = USBData.UserConsent.KVM;
            }
            else if (Database.Me.AMTData.is70AndUp)
            {
                Database.Me.usbData.enableUserConsent = USBData.UserConsent.ALL;
            }
            Database.Me.usbData.gatewayAddrIP = txtGateway.Text.Replace("...", "");
            Database.Me.usbData.hostName = txtHostname.Text;
            Database.Me.usbData.localHostIP = txtIP.Text;
            // Both passwords are turned into SecureStrings from the plain Text of their boxes.
            Database.Me.usbData.NewPassword = SecureStringUtil.String2SecureStr(txtPassword.Text);
            Database.Me.usbData.OldPassword = SecureStringUtil.String2SecureStr(txtOldPassword.Text);
            // This SelectedText value is overwritten by the cmbxPowerPolicy.Text assignment at the
            // end of the method.
            Database.Me.usbData.powerPackegeStr = cmbxPowerPolicy.SelectedText;
            Database.Me.usbData.secondaryDNSaddrIP = txt2DNS.Text.Replace("...", "");
            Database.Me.usbData.subnetMaskIP = txtSubnet.Text;
            Database.Me.usbData.UseExistingPSK = true;
            Database.Me.usbData.usingDHCP = chbxDHCPEnabled.Checked;
            Database.Me.usbData.powerPackegeStr = cmbxPowerPolicy.Text;

        }

        private void LoadPageData()
        {
            foreach (PowerPolicyType policy in PowerPolicyType.AllPowerPolicies)
            {
                cmbxPowerPolicy.Items.Add(policy);
            }
            // Needs at least two entries in AllPowerPolicies or the setter throws. It fires
            // cmbxPowerPolicy_SelectedIndexChanged_1, which writes this policy's text into usbData
            // straight away.
            cmbxPowerPolicy.SelectedIndex = 1; // set default power policy
            txtDomainName.Text = Database.Me.usbData.domainName;
            // A null stored domain also lands here, since the TextBox turns null into an empty
            // string. Checking the box fires chbxDisplayAdvance_CheckedChanged, which shows the
            // advanced group.
            if(txtDomainName.Text == string.Empty)
            {
                chbxDisplayAdvance.Checked = true;
                lblError.Text = ScsStrings.Properties.Localised.AD_could_not_be_reached;
            }
            txtHostname.Text = Database.Me.usbData.hostName;
            // The chained assignment gives all seven controls the same KVM-support flag.
            label5.Visible = lblUserConsent.Visible = chbxITConsent.Visible
                    = amT_Lable11.Visible = chbxEnableKVM.Visible = rbtnNone.Visible = rbtnKVM.Visible = Database.Me.AMTData.isKVMSupported;

            rbtnAll.Visible = Database.Me.AMTData.is70AndUp;
            // Checking one radio button unchecks the others in pnlAdvanced. Without KVM support
            // rbtnKVM is hidden yet checked, and GetPageData still stores NONE in that case.
            if (rbtnAll.Visible)
            {
                rbtnAll.Checked = true;
            }
            else
            {
                rbtnKVM.Checked = true;
            }

        }
        /// <summary>
        /// gets rid of this page and releases all data in it (that is'nt restored
        /// the next time the page loads
        /// </summary>
        public void KillPage()
        {
            // Disposes the shared instance, which may not be this object; NextButtonClicked is not
            // reset.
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
            return ScsStrings.Properties.Localised.Configure_via_USB_Key;
        }

        /// <summary>
        /// returns true if this page should be the last page in the wizard
        /// </summary>
        /// <returns></returns>
        public bool IsLastPage()
        {
            return false;
        }

        /// <summary>
        /// tells wether or not the "next" button was clicked before. used for displying the validation results
        /// </summary>
        /// <returns></returns>
        public bool NextButtonWasClicked()
        {
            // Returns the old flag and then sets it, so the first call returns false and every
            // later call returns true.
            bool retVal = NextButtonClicked;
            NextButtonClicked = true;
            return retVal;
        }

        /// <summary>
        /// Enables or disables the page fields. this should be called from the WizardForm
        /// when the page is added to the navigationpanel
        /// </summary>
        public void SetPageFieldsEnabling()
        {
            SetPageFieldVisibility();
        }

        private void SetPageFieldVisibility()
        {
            // When the group is shown, the DHCP handler reruns so field enabling and validation
            // match the current DHCP box.
            scS_GroupBox1.Visible = chbxDisplayAdvance.Checked;
            if(scS_GroupBox1.Visible) chbxDHCPEnabled_CheckedChanged(null, null);
        }


        public static ManualUSBConfigData Me()
        {
            // The lock keeps two callers from each building a page; the same instance is returned
            // until KillPage or DisposeMe.
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new ManualUSBConfigData();
                }
                return instance;
            }
        }

        private void chbxDisplayAdvance_CheckedChanged(object sender, EventArgs e)
        {
            SetPageFieldVisibility();
        }

        public static void DisposeMe()
        {
            lock (instanceLock)
            {
                if (instance != null)
                {
                    instance.Dispose();
                    instance = null;
                }
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
        }

        private void lblPowerSettings_Click(object sender, EventArgs e)
        {
        }

        private void cmbxPowerPolicy_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // Writes the text on every selection change, including the default set in
            // LoadPageData, so usbData holds a policy before Action runs.
            Database.Me.usbData.powerPackegeStr = cmbxPowerPolicy.Text;
        }

        private void chbxDHCPEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // With DHCP checked, every static address field and its label is disabled; disabled
            // fields then pass in ValidateTextBox.
            bool useCustomVals = !chbxDHCPEnabled.Checked;
            txtGateway.Enabled = useCustomVals;
            txtIP.Enabled = useCustomVals;
            txtPDNS.Enabled = useCustomVals;
            txtSubnet.Enabled = useCustomVals;
            txt2DNS.Enabled = useCustomVals;
            lblIp.Enabled = useCustomVals;
            lblPrimaryDNS.Enabled = useCustomVals;
            lblGW.Enabled = useCustomVals;
            lblSubnet.Enabled = useCustomVals;
            lbl2DNS.Enabled = useCustomVals;
            // Revalidates because the enabled state just changed which fields are checked.
            ValidateData();
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txtConfirmPassword_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void chbxEnableKVM_CheckedChanged(object sender, EventArgs e)
        {
            bool use = chbxEnableKVM.Checked;
            // IT consent stays usable while rbtnAll is visible even with KVM unchecked.
            chbxITConsent.Enabled = use || rbtnAll.Visible;
            rbtnKVM.Enabled = use;
            // Turning KVM off while KVM consent is selected moves the choice to None, so a
            // disabled button is not left selected.
            if (!use && rbtnKVM.Checked)
            {
                rbtnNone.Checked = true;
            }
        }

        private void txtHostname_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txtDomainName_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txt2DNS_Validated(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txtPDNS_Validated(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txtSubnet_Validated(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txtIP_Validated(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txtGateway_Validated(object sender, EventArgs e)
        {
            ValidateData();
        }

        #region repaint on focus lost

        private void chbxEnableKVM_Enter(object sender, EventArgs e)
        {
            // Forces the group box to repaint when a control inside it gets focus.
            scS_GroupBox1.Invalidate();
        }

        private void chbxUserConsent_Enter(object sender, EventArgs e)
        {
            scS_GroupBox1.Invalidate();
        }

        private void chbxITConsent_Enter(object sender, EventArgs e)
        {
            scS_GroupBox1.Invalidate();
        }

        private void cmbxPowerPolicy_Enter(object sender, EventArgs e)
        {
            scS_GroupBox1.Invalidate();
        }

        private void txtHostname_Enter(object sender, EventArgs e)
        {
            scS_GroupBox1.Invalidate();
        }

        private void txtDomainName_Enter(object sender, EventArgs e)
        {
            scS_GroupBox1.Invalidate();
        }

        #endregion


        #region hjelp stuf

        public string HelpID { get { return "4530"; } }

        #endregion

        private void cbxMask_CheckedChanged(object sender, EventArgs e)
        {
            // Checked shows the old password in clear, since '\0' turns masking off; unchecked
            // masks it with '●'. Only txtOldPassword is affected.
            txtOldPassword.PasswordChar = cbxMask.Checked ? '\0' : '●';
        }

        private void txtOldPassword_TextChanged(object sender, EventArgs e)
        {
            // Revalidates on each keystroke so the old-password label and Next button follow the
            // field.
            ValidateData();
        }
    }
}
