/*
 * Edits one 802.1x profile in a modal dialog. The constructor copies an existing Ieee8021xProfile
 * into the controls. Change handlers then recolour labels and update shared flags (valid, namebad,
 * ValidFQDN, ValidDomainSuffix), and several handlers call one another directly with null
 * arguments. OK sets okPressedOnce, runs ValidateInput and then Apply, which builds a new profile
 * that callers read through Profile. ValidateInput resets valid to true, and each later check can
 * only AND it down to false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;

using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using ScsStrings.Properties;
using Gui.Utils;
using System.Security.Cryptography.X509Certificates;

namespace Gui.Forms
{
    public partial class _8021xProfileForm : BaseForm
    {
        /// <summary>
        /// Profile passed to the constructor. It supplies the trusted root to preselect and the
        /// name that is excused from the duplicate-name check. It is never modified.
        /// </summary>
        Ieee8021xProfile oldProfile;

        /// <summary>
        /// Accumulated validity flag. Only ValidateInput sets it to true; the protocol, root, name
        /// and certificate checks can only clear it.
        /// </summary>
        bool valid;
        /// <summary>
        /// Result of the previous name check, kept so label1 is recoloured only when the result
        /// flips.
        /// </summary>
        bool namebad;
        /// <summary>
        /// When set, EAP-FAST protocols make the form invalid, and label2 carries a warning.
        /// </summary>
        Boolean wifiused;
        /// <summary>
        /// Set by the text-changed handlers and cleared by RadioCheckChange whenever the
        /// verification mode changes.
        /// </summary>
        private bool ValidDomainSuffix;
        private bool ValidFQDN;
        /// <summary>
        /// Names already used by other 802.1x profiles in the work-in-progress profile, checked for
        /// duplicates.
        /// </summary>
        List<string> usedNames;

        /// <summary>
        /// Stays null until Apply runs, so callers should read Profile only after an OK result.
        /// </summary>
        private Ieee8021xProfile m_profile;
        //Flag to notify us if the user EVER made the attempt to save.
        private bool okPressedOnce;

        public Ieee8021xProfile Profile
        {
            get { return m_profile; }
            set
            {
                m_profile = value;
            }
        }

        /// <summary>
        /// isNew false (editing) sets okPressedOnce at once, so error highlighting is live from the
        /// start instead of after the first OK.
        /// </summary>
        public _8021xProfileForm(Ieee8021xProfile profile, bool isNew, bool usedByWifi)
        {
            InitializeComponent();
            HelpID = "5100";
            helpBtnUC1.HelpPath = HelpID;
            SuspendLayout();

            okPressedOnce = !isNew;

            // Loads the client certificate generation settings before anything can trigger
            // validation that reads certGenPropsControl1.
            certGenPropsControl1.Init(profile.ClientCertGenProps, false);
            usedNames = Program.WizardFlow.WIPProfile.Get802Names();
            namebad = valid = false;
            oldProfile = profile;
            wifiused = usedByWifi;

            ProtocolsList.DisplayMember = "Name";
            ProtocolsList.ValueMember = "";
            // Apply casts SelectedIndex straight to ProtocolType, so AllProtocols must be in enum
            // order: index 2 maps to (ProtocolType)2.
            ProtocolsList.DataSource = Ieee8021xProfile.ProtocolDesc.AllProtocols;

            // Changing the selection raises ProtocolsList_SelectedIndexChanged, which enables or
            // disables the certificate, radius and roaming controls for that protocol.
            if (profile.protocolValid)
                ProtocolsList.SelectedIndex = (int)profile.Protocol;
            else
                ProtocolsList.SelectedIndex = -1;

            FillRootCertsCombo();
            ProfileName.Text = profile.Name;

            RoamingCheckbox.Checked = profile.RoamingId;

            // With no valid stored verification, all three radios are cleared so the user must
            // pick one; ValidateInput rejects the form until they do.
            if (!profile.verificationValid)
                RadiusNoVerRadio.Checked = RadiusFqdnRadio.Checked = RadiusSuffixRadio.Checked = false;
            else if (profile.Verification == Ieee8021xProfile.RADIUSVerification.NONE)
                RadiusNoVerRadio.Checked = true;
            else if (profile.Verification == Ieee8021xProfile.RADIUSVerification.FQDN)
            {
                // Checking the radio raises RadioCheckChange, which empties both text boxes, so
                // the stored string must be assigned after this line or it would be wiped.
                RadiusFqdnRadio.Checked = true;
                RadiusServerName.Text = profile.RadiusServerVerificationString;
            }
            else
            {
                RadiusSuffixRadio.Checked = true;
                RadiusServerSuffix.Text = profile.RadiusServerVerificationString;
            }
            RadiusServerName.Enabled = RadiusFqdnRadio.Checked;
            RadiusServerSuffix.Enabled = RadiusSuffixRadio.Checked;

            if (wifiused)
                infoProvider1.SetError(label2, Localised.WRN_NO_GTC_ALLOWED);

            // Only the side effect matters here: for certificate-based protocols with no root
            // selected, it clears valid.
            bool rootMatch;
            CertsProtocolMatch(out rootMatch);

            // Setup is finished here, so the certificate control no longer treats changes as part
            // of initialisation.
            certGenPropsControl1.initializing = false;
            XMLFileProfile temp = Program.WizardFlow.WIPProfile as XMLFileProfile;
            // The second argument is true only when the work-in-progress profile is not an
            // XMLFileProfile.
            certGenPropsControl1.SetPageFieldsEnabling(true, temp == null);
            ResumeLayout();

            // Subscribed last, so validity changes raised while the form is being filled do not
            // run ValidateInput.
            certGenPropsControl1.OnValidityChanged += new CertGenPropsControl.ValidityChanged(certGenPropsControl1_OnValidityChanged);
        }

        /// <summary>
        /// Any validity change in the certificate control re-runs the whole form validation.
        /// </summary>
        void certGenPropsControl1_OnValidityChanged()
        {
            ValidateInput();
        }

        #region Eventhandlers
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Shows the platform certificate dialog for the selected root, with a wait cursor while it
        /// opens.
        /// </summary>
        private void ViewCertBtn_Click(object sender, EventArgs e)
        {
            if (cmbxTrustedRoots.SelectedIndex != -1)
            {
                DisplayCertificate temp = (DisplayCertificate)cmbxTrustedRoots.SelectedItem;
                Cursor.Current = Cursors.WaitCursor;
                X509Certificate2UI.DisplayCertificate(temp, this.Handle);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the list from the work-in-progress profile and preselects the entry equal to
        /// oldProfile's root. If several entries are equal, the last one stays selected.
        /// </summary>
        private void FillRootCertsCombo()
        {
            cmbxTrustedRoots.Items.Clear();
            foreach (object cert in Program.WizardFlow.WIPProfile.TrustedRootCertificates)
            {
                cmbxTrustedRoots.Items.Add(cert);
                if (oldProfile != null && oldProfile.TrustedRootCert != null && cert.Equals(oldProfile.TrustedRootCert))
                    cmbxTrustedRoots.SelectedItem = cert;
            }
            cmbxTrustedRoots.DisplayMember = "FileLocation";
        }

        /// <summary>
        /// label4 turns red only when the root requirement fails after OK has been pressed at least
        /// once.
        /// </summary>
        private void RootCertList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewCertBtn.Enabled = ((cmbxTrustedRoots.SelectedItem != null) && (cmbxTrustedRoots.SelectedItem).GetType() == typeof(DisplayCertificate));
            bool rootMatch;
            CertsProtocolMatch(out rootMatch);
            label4.ForeColor = (rootMatch || (!okPressedOnce)) ? SystemColors.ControlText : Color.Red;
        }

        /// <summary>
        /// Builds a new profile from the controls instead of changing oldProfile. It always returns
        /// true, and all checking happens beforehand in ValidateInput.
        /// </summary>
        bool Apply()
        {
            var profile = new Ieee8021xProfile();

            profile.Name = ProfileName.Text;
            profile.Protocol = (Ieee8021xProfile.ProtocolType)ProtocolsList.SelectedIndex;

            profile.ClientCertGenProps = certGenPropsControl1.CertGenProps;

            profile.RoamingId = RoamingCheckbox.Checked;

            // If the combo is disabled or empty, the root is null. If it has items but none is
            // selected, TrustedRootCert keeps the new profile's default. A selected item that is
            // not a DisplayCertificate also gives null.
            if (cmbxTrustedRoots.SelectedItem == null || !cmbxTrustedRoots.Enabled)
            {
                if (cmbxTrustedRoots.Items.Count < 1 || !cmbxTrustedRoots.Enabled)
                    profile.TrustedRootCert = null;
            }
            else
                profile.TrustedRootCert = ((cmbxTrustedRoots.SelectedItem).GetType() == typeof(DisplayCertificate)) ? (DisplayCertificate)cmbxTrustedRoots.SelectedItem : null;

            // The verification string is taken from the text box matching the checked radio; with
            // no verification it is stored as an empty string.
            if (RadiusFqdnRadio.Checked)
            {
                profile.Verification = Ieee8021xProfile.RADIUSVerification.FQDN;
                profile.RadiusServerVerificationString = RadiusServerName.Text;
            }
            else if (RadiusSuffixRadio.Checked)
            {
                profile.Verification = Ieee8021xProfile.RADIUSVerification.SUFFIX;
                profile.RadiusServerVerificationString = RadiusServerSuffix.Text;
            }
            else
            {
                profile.Verification = Ieee8021xProfile.RADIUSVerification.NONE;
                profile.RadiusServerVerificationString = "";
            }

            Profile = profile;
            return true;
        }

        /// <summary>
        /// From here on, errors are painted red and the certificate control validates as the user
        /// types.
        /// </summary>
        private void OkBtn_Click(object sender, EventArgs e)
        {
            okPressedOnce = true;
            certGenPropsControl1.liveValidation = true;
            if (!ValidateInput())//false means wrong input
            {
                MessageManager.ShowMessage(Localised.INCOMPLETE, Localised.INCOMPLETE_TITLE, this);
                return;
            }

            if (Apply())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Also called directly from ValidateInput with null arguments to re-apply the protocol
        /// rules.
        /// </summary>
        private void ProtocolsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Ieee8021xProfile.ProtocolDesc desc = (Ieee8021xProfile.ProtocolDesc)ProtocolsList.SelectedValue;
            // With no protocol chosen the fields stay as they are, and OK is refused.
            if (desc == null)
            {
                valid = false;
                return;
            }

            // Non-certificate protocols disable the certificate, FQDN/suffix and trusted-root
            // controls and force "no verification".
            certGenPropsControl1.AllowNoCert = !desc.RequireClientCert;
            certGenPropsControl1.Enabled = RadiusFqdnRadio.Enabled = RadiusSuffixRadio.Enabled = desc.CertificateBased;
            btnEditTRList.Enabled = cmbxTrustedRoots.Enabled = desc.CertificateBased;
            if (desc.CertificateBased && cmbxTrustedRoots.SelectedItem != null)
                ViewCertBtn.Enabled = ((cmbxTrustedRoots.SelectedItem).GetType() == typeof(DisplayCertificate));
            else
                ViewCertBtn.Enabled = false;

            if (!desc.CertificateBased)
                RadiusNoVerRadio.Checked = true;

            RoamingCheckbox.Enabled = desc.AllowRoamingIdentity;

            // The three EAP-FAST variants count as fast. Example: wifiused true and EAP_FAST_TLS
            // chosen makes valid false, and label2 turns red once OK has been pressed.
            bool fast = desc.Type == Ieee8021xProfile.ProtocolType.EAP_FAST_MSCHAP || desc.Type == Ieee8021xProfile.ProtocolType.EAP_FAST_GTC || desc.Type == Ieee8021xProfile.ProtocolType.EAP_FAST_TLS;
            label2.ForeColor = (wifiused && fast && okPressedOnce) ? Color.Red : SystemColors.ControlText;
            valid = (valid && !(wifiused && fast));

            bool rootMatch;
            CertsProtocolMatch(out rootMatch);

            validateFields();
        }

        /// <summary>
        /// Raised for both the radio being unchecked and the one being checked. Each time it
        /// empties both server text boxes and clears both validity flags, so switching modes
        /// discards typed names. label5 turns red only when no radio is checked.
        /// </summary>
        private void RadioCheckChange(object sender, EventArgs e)
        {
            if (!RadiusNoVerRadio.Checked && !RadiusFqdnRadio.Checked && !RadiusSuffixRadio.Checked)
                label5.ForeColor = Color.Red;
            else
                label5.ForeColor = Color.FromArgb(0x1F, 0x70, 0xB0);

            RadiusServerName.Enabled = RadiusFqdnRadio.Checked;
            RadiusFqdnRadio.ForeColor = SystemColors.ControlText;
            RadiusServerName.Text = "";
            errorProviderFQDN.SetError(RadiusServerName, "");
            ValidFQDN = false;

            RadiusServerSuffix.Enabled = RadiusSuffixRadio.Checked;
            RadiusSuffixRadio.ForeColor = SystemColors.ControlText;
            RadiusServerSuffix.Text = "";
            errorProviderDomain.SetError(RadiusServerSuffix, "");
            ValidDomainSuffix = false;
        }
        #endregion

        #region Validating
        /// <summary>
        /// Returns false at once if no verification radio is checked. If the chosen FQDN or suffix
        /// is invalid, or the name is empty, it still runs the protocol and field checks so every
        /// error gets painted, then returns false. Otherwise it returns whatever valid holds after
        /// those checks.
        /// </summary>
        bool ValidateInput()
        {
            valid = true;
            if(!RadiusNoVerRadio.Checked && !RadiusFqdnRadio.Checked && !RadiusSuffixRadio.Checked)
            {
                RadioCheckChange(null, null);
                return false;
            }
            if ((RadiusFqdnRadio.Checked && !ValidFQDN)
                || (RadiusSuffixRadio.Checked && !ValidDomainSuffix)
                || string.IsNullOrEmpty(ProfileName.Text))
            {
                ProtocolsList_SelectedIndexChanged(null, null);
                validateFields();
                return false;
            }
            ProtocolsList_SelectedIndexChanged(null, null);
            validateFields();
            return valid;
        }
        /// <summary>
        /// ANDs the certificate control's Valid into valid, then re-runs the root, name and
        /// radio-colour checks so their highlights and flags are current.
        /// </summary>
        void validateFields()
        {
            valid = valid && certGenPropsControl1.Valid;

            RootCertList_SelectedIndexChanged(null, null);// call before CertsMatch
            ProfileName_TextChanged(null, null);
            Radioes_CheckedChanged(null, null);
        }

        /// <summary>
        /// With no protocol chosen, it returns true and leaves root true. Otherwise the certificate
        /// control is validated, and certificate-based protocols also need a root selected in a
        /// non-empty combo.
        /// </summary>
        bool CertsProtocolMatch(out bool root)
        {
            root = true;

            Ieee8021xProfile.ProtocolDesc desc = (Ieee8021xProfile.ProtocolDesc)ProtocolsList.SelectedValue;
            if (desc == null)
                return true;

            bool matched = certGenPropsControl1.ValidateData();

            if (desc.CertificateBased)
            {
                if (cmbxTrustedRoots.Items.Count == 0 || cmbxTrustedRoots.SelectedIndex < 0)
                {
                    root = false;
                    valid = false;
                    matched = false;
                }
            }

            return matched;
        }

        /// <summary>
        /// Checks the name only after OK has been pressed once. Legality is tested on trimmed text,
        /// but duplicates are compared untrimmed. Example: usedNames holds "Corp"; editing a
        /// profile already named "Corp" passes, while a new profile named "Corp" gets
        /// PROFILE_NAME_IN_USE. An illegal but unique name turns label1 red without an error
        /// message, and the error icon is cleared whenever namebad is false.
        /// </summary>
        private void ProfileName_TextChanged(object sender, EventArgs e)
        {
            if (okPressedOnce)
            {
                //if legal name return else return user can't choose
                bool bad = !(SylaVex.Utils.Utils.IsLegalSetupLength(ProfileName.Text.Trim()) && SylaVex.Utils.Utils.IsLegalSetupName(ProfileName.Text.Trim()));

                //Check duplication in all profiles
                foreach (string name in usedNames)
                {
                    //set as highlight color only if you're not editing a profile since this is the search condition.
                    if ((ProfileName.Text == name) && (oldProfile.Name != ProfileName.Text))
                    {
                        errorProvider1.SetError(ProfileName, Localised.PROFILE_NAME_IN_USE);
                        bad = true;
                        break;
                    }
                }
                if (namebad && !bad)
                    label1.ForeColor = SystemColors.ControlText;
                else if (!namebad & bad)
                    label1.ForeColor = Color.Red;
                
                namebad = bad;
                valid = valid && !namebad;
            }
            
            //Set name wrong only if user attempted to save
            //else, means user is removing misleading wrong name color, so set it back to base
            if (!string.IsNullOrEmpty(errorProvider1.GetError(ProfileName)) && !namebad)
                errorProvider1.SetError(ProfileName, "");
        }

        // Clear the color in case there was a mistake before since it can change if another radio is chosen
        private void Radioes_CheckedChanged(object sender, EventArgs e)
        {
            // A checked radio is red only while its own text is invalid; the unchecked radio is
            // always reset to the normal colour.
            RadiusSuffixRadio.ForeColor = RadiusSuffixRadio.Checked && !ValidDomainSuffix ? Color.Red : SystemColors.ControlText;
            RadiusFqdnRadio.ForeColor = RadiusFqdnRadio.Checked && !ValidFQDN ? Color.Red : SystemColors.ControlText;
        }

        /// <summary>
        /// Accepts text that passes either the hostname or the FQDN check. Text that fails while
        /// empty still clears ValidFQDN but shows no error icon.
        /// </summary>
        private void RadiusServerName_TextChanged(object sender, EventArgs e)
        {
            ValidFQDN = true;
            if (!SylaVex.Utils.Utils.ValidateHostname(RadiusServerName.Text) && !SylaVex.Utils.Utils.ValidateFQDN(RadiusServerName.Text, true))
            {
                if (!string.IsNullOrEmpty(RadiusServerName.Text))
                    errorProviderFQDN.SetError(RadiusServerName, Localised.ILLEGAL_FQDN);
                ValidFQDN = false;
            }
            if (ValidFQDN)
            {
                errorProviderFQDN.SetError(RadiusServerName, "");
                ValidFQDN = true;
            }
            RadiusFqdnRadio.ForeColor = ValidFQDN ? SystemColors.ControlText : Color.Red;
        }

        /// <summary>
        /// Same pattern for the suffix, using the domain-name check. Failing empty text clears
        /// ValidDomainSuffix with no icon.
        /// </summary>
        private void RadiusServerSuffix_TextChanged(object sender, EventArgs e)
        {
            ValidDomainSuffix = true;
            if (!SylaVex.Utils.Utils.ValidateDomainName(RadiusServerSuffix.Text, false))
            {
                if (!string.IsNullOrEmpty(RadiusServerSuffix.Text))
                    errorProviderDomain.SetError(RadiusServerSuffix, Localised.ILLEGAL_DOMAIN);
                ValidDomainSuffix = false;
            }
            if (ValidDomainSuffix)
            {
                errorProviderDomain.SetError(RadiusServerSuffix, "");
                ValidDomainSuffix = true;
            }
            RadiusSuffixRadio.ForeColor = ValidDomainSuffix ? SystemColors.ControlText : Color.Red;
        }
        #endregion

        #region Trusted Roots Editor
        /// <summary>
        /// The editor works on the work-in-progress root list. On OK the combo is refilled and the
        /// selection is set to the editor's choice, or else back to the previous item. On cancel
        /// nothing changes.
        /// </summary>
        private void btnEditTRList_Click(object sender, EventArgs e)
        {
            var tmp = cmbxTrustedRoots.SelectedItem;
            using (var editor = new TrustedRootsEditorForm(Program.WizardFlow.WIPProfile.TrustedRootCertificates))
            {
                if (editor.ShowDialog() == DialogResult.OK)
                {
                    // Update combo with results from the editor form
                    FillRootCertsCombo();

                    DisplayCertificate dcert = editor.SelectedTR;
                    if (dcert != null)
                        cmbxTrustedRoots.SelectedItem = editor.SelectedTR;
                    else
                        cmbxTrustedRoots.SelectedItem = tmp;
                }
            }
        }
        #endregion
    }
}
