/*
 * Edits a certificate-generation profile: the user picks a method (CA-generated, file-based,
 * mediation CA or none) and fills in only the fields that method shows. Init stores the profile
 * and SetData copies it into the controls, filling the CA list from Database.Me and the template
 * list from the selected CA. SetPageFieldsEnabling rebuilds the method list for local or RCS use,
 * and the CertGenProps getter writes the fields back into that same profile object. Nearly every
 * edit handler calls ValidateData, which raises OnValidityChanged only when validity flips, and
 * which reports valid without checking anything while initializing is true, so the host must clear
 * that flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SylaVex.DatabaseObjects;
using System.IO;
using Gui.Forms;
using ScsStrings.Properties;
using Gui;
using SylaVex;
using AMT_SW_GUI;
using RalleNix.Utils;
namespace Gui.Utils
{
    public partial class CertGenPropsControl : UserControl
    {
        /// <summary>
        /// Signature for OnValidityChanged; it carries no arguments, so listeners read Valid to get
        /// the new state.
        /// </summary>
        public delegate void ValidityChanged();

        /// <summary>
        /// Raised by ValidateData only when the result differs from the previous result, never on
        /// every call.
        /// </summary>
        public event ValidityChanged OnValidityChanged;

        /// <summary>
        /// The profile being edited. SetData loads from it, and the CertGenProps getter writes back
        /// into this same instance.
        /// </summary>
        CertificateGenProps cgp;
        /// <summary>
        /// RCS mode as last passed to SetPageFieldsEnabling. It widens which CA fields
        /// SetCertVisibility shows and restricts the Enabled setter.
        /// </summary>
        bool rcs = false;
        /// <summary>
        /// Read once from Database.Me in the constructor. It makes the workgroup defaults pick the
        /// second method and allows the no-CA warning.
        /// </summary>
        bool workgroup = false;
        /// <summary>
        /// Starts true in the constructor and is never cleared here. While it is true, ValidateData
        /// skips every check and returns true.
        /// </summary>
        public bool initializing { get; set; }
        /// <summary>
        /// Result of the last ValidateData run, used to detect transitions for OnValidityChanged.
        /// </summary>
        bool valid = true;
        /// <summary>
        /// Shared by both warning paths so the workgroup warning appears at most once per control
        /// instance.
        /// </summary>
        bool showedWarning = false;
        /// <summary>
        /// Set by Init. It controls whether standalone CAs are listed and whether the
        /// enterprise/standalone choice can be shown.
        /// </summary>
        bool allowStandAlone = false;
        bool allowNoCert = false;
        /// <summary>
        /// The logical enabled state, kept apart from Control.Enabled by the new Enabled property
        /// below.
        /// </summary>
        bool enabled = false;
        /// <summary>
        /// Validation is off until the host clears initializing. Label colouring stays off until
        /// liveValidation is set.
        /// </summary>
        public CertGenPropsControl()
            : base()
        {
            InitializeComponent();
            this.enabled = true;
            workgroup = Database.Me.Workgroup;
            initializing = true;
            liveValidation = false;
            showedWarning = false;
        }
        /// <summary>
        /// Call after SetPageFieldsEnabling has filled the method list, because SetData selects the
        /// profile's method from the items already present.
        /// </summary>
        public void Init(CertificateGenProps cg, bool allowStandAloneCA)
        {
            cgp = cg;
            // Hides the enterprise/standalone radio panel when standalone CAs are not allowed.
            allowStandAlone = panel2.Visible = allowStandAloneCA;
            SetData(cgp);//calls ValidateData();
        }
        /// <summary>
        /// Re-runs the full validation on every read, so reading it may recolour labels and raise
        /// OnValidityChanged.
        /// </summary>
        public bool Valid
        {
            get
            {
                ValidateData();
                return valid;
            }
        }

		/// <summary>
		/// When false, failed checks leave label colours unchanged. When true, failing fields turn
		/// their labels red.
		/// </summary>
		public bool liveValidation { get; set; }

        /// <summary>
        /// Rebuilds the method list. CA_GENERATED is always item 0, which is why several checks
        /// elsewhere treat index 0 as the CA case. The second entry is FILE_BASED locally, or
        /// MEDIATION_CA in RCS mode when the service enables CA mediation. NONE comes last when
        /// allowed.
        /// </summary>
        public void SetPageFieldsEnabling(bool IsEnable, bool RCS)
        {
            // Clearing the items drops the selection, so SetCertType below must pick one again.
            this.cmbxCertType.Items.Clear();
            this.cmbxCertType.Items.Add(new CertificateGenProps.CertGenDesc(CertificateGenProps.CertGenDesc.CertGenType.CA_GENERATED));
            if (!RCS)
            {
                this.cmbxCertType.Items.Add(new CertificateGenProps.CertGenDesc(CertificateGenProps.CertGenDesc.CertGenType.FILE_BASED));
            }
            else if (Database.Me.serviceSettings.CAMediation)
            {
                this.cmbxCertType.Items.Add(new CertificateGenProps.CertGenDesc(CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA));
            }
            if (allowNoCert)
            {
                this.cmbxCertType.Items.Add(new CertificateGenProps.CertGenDesc(CertificateGenProps.CertGenDesc.CertGenType.NONE));
            }
            SetCertType(this.cgp);
            if (RCS)
            {
                // In RCS mode with only the CA option left, there is nothing to choose, so the
                // selector is disabled.
                if(this.cmbxCertType.Items.Count <= 1)
                {
                    this.lblSelectMethod.Enabled = this.cmbxCertType.Enabled = false;
                }
                // A disabled label shows the missing-mediation hint on the selector, and an
                // enabled one clears it.
                if (!this.lblSelectMethod.Enabled && RCS)
                {
                    this.infoProvider.SetError(this.cmbxCertType, ScsStrings.Properties.Localised.MEDIATION_CA_MISSING_INFO);
                }
                else
                {
                    this.infoProvider.SetError(this.cmbxCertType, string.Empty);
                }
            }
            // rcs is stored only after SetCertType has selected an item. The visibility pass below
            // therefore runs again with the new mode.
            this.rcs = RCS;
            this.CAsList.Enabled = IsEnable;
            this.rbtnClassicCN.Enabled = this.rbtnDefinedCN.Enabled = IsEnable;
            // Syncs the CN edit button with the radio state without a real event.
            rbtnClassicCN_CheckedChanged(null, null);
            this.SetCertVisibility();
            // In designer mode the key browse button is hidden and both path boxes take the CA
            // combo's width.
            if (Program.WizardFlow.Mode == WizardState.WizardMode.DESIGNER)
            {
                this.btnBrowseKey.Visible = false;
                this.txbPrivatePath.Size = this.txbPath.Size = this.CAsList.Size;
            }
        }
        public bool cmbxCAsEnabled
        {
            get { return CAsList.Enabled; }
            set { CAsList.Enabled = value; }
        }
        public bool cmbxTemplatesEnabled
        {
            get { return CertTmpltList.Enabled; }
            set { CertTmpltList.Enabled = value; }
        }
        public bool serverUsage { get; set; }
        public bool clientUsage { get; set; }
        /// <summary>
        /// NONE is appended as the last item when enabled. Disabling removes the last item, the
        /// position where NONE is appended, and then repairs the selection.
        /// </summary>
        public bool AllowNoCert
        {
            get { return allowNoCert; }
            set
            {
                allowNoCert = value;
                if (value && !ContainsCertType(CertificateGenProps.CertGenDesc.CertGenType.NONE))
                {
                    cmbxCertType.Items.Add(new CertificateGenProps.CertGenDesc(CertificateGenProps.CertGenDesc.CertGenType.NONE));
                }
                else if (!value && ContainsCertType(CertificateGenProps.CertGenDesc.CertGenType.NONE))
                {
                    cmbxCertType.Items.RemoveAt(cmbxCertType.Items.Count - 1);
                    // Re-enables the field group according to the logical enabled flag, since NONE
                    // may have disabled it.
                    scS_GroupBox1.Enabled = enabled;
                    if (cmbxCertType.SelectedIndex >= cmbxCertType.Items.Count)
                    {
                        cmbxCertType.SelectedIndex = 0;
                    }
                    // A removed selection leaves index -1. Outside a workgroup this falls back to
                    // item 0. In a workgroup it prefers item 1 when one exists, matching
                    // SetCertType.
                    if (cmbxCertType.SelectedIndex < 0)
                    {
                        if (!workgroup)
                        {
                            cmbxCertType.SelectedIndex = 0;
                        }
                        else
                        {
                            cmbxCertType.SelectedIndex = cmbxCertType.Items.Count > 1 ? 1 : 0;
                        }
                    }
                }
            }
        }
        public string lblServerCertificateTemplate
        {
            get { return lblServerCertTemplet.Text; }
            set { lblServerCertTemplet.Text = value; }
        }
        /// <summary>
        /// True when either AD integration flag is set on the profile currently being built by the
        /// wizard. Passed to the CN editor.
        /// </summary>
        bool ADIntegrationEnabled()
        {
            bool ret = Program.WizardFlow.WIPProfile.ADIntegrationEnabled || Program.WizardFlow.WIPProfile.ADIntegration3rdParty;
            return ret;
        }
        #region Form events
        /// <summary>
        /// Opens the CN editor on the current CN fields. Only OK replaces them, and the form is
        /// disposed either way.
        /// </summary>
        void btnEditCN_Click(object sender, EventArgs e)
        {
            using (CNEditorForm CNForm = new CNEditorForm(cgp.CNFields, ADIntegrationEnabled()))
            {
                if (CNForm.ShowDialog() == DialogResult.OK)
                {
                    cgp.CNFields = CNForm.GetCNs();
                    ValidateData();
                }
            }
        }
        /// <summary>
        /// A CA found in Database.Me.CertificateAuthorities supplies its own type and templates.
        /// The type radios are then locked and the template list becomes pick-only. Any other entry
        /// is treated as typed text: the radios unlock, the name-format hint appears and the
        /// templates are cleared.
        /// </summary>
        void CAsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast yields null when nothing is selected, so ss is false in that case as well.
            bool ss = Database.Me.CertificateAuthorities != null && Database.Me.CertificateAuthorities.Contains((CertificateAuthority)CAsList.SelectedItem);
            rbtnStandAlone.Enabled = rbtnEnterprise.Enabled = !ss;
            if (CAsList.SelectedItem != null)
            {
                // The standalone radio follows the CA's stored type, and enterprise is set to its
                // opposite below.
                rbtnStandAlone.Checked = ((CertificateAuthority)CAsList.SelectedItem).Ca_type == CertificateAuthority.CAType.Standalone;
            }
            if (ss)
            {
                CertTmpltList.DropDownStyle = ComboBoxStyle.DropDownList;
                infoProvider.SetError(CAsList, string.Empty);
            }
            else
            {
                CertTmpltList.DropDownStyle = ComboBoxStyle.DropDown;
                infoProvider.SetError(CAsList, Localised.CA_FORMAT);
                resetTemplates();
            }
            rbtnEnterprise.Checked = !rbtnStandAlone.Checked;
            // Repopulates templates from the newly selected CA, keeping the profile's template
            // when that CA lists it.
            FillTemplateList(cgp);
            ValidateData();
        }
        /// <summary>
        /// Any typed change to the CA name is treated as a custom CA, with the same effects as the
        /// unknown-CA branch above.
        /// </summary>
        private void CAsList_TextChanged(object sender, EventArgs e)
        {
            CertTmpltList.DropDownStyle = ComboBoxStyle.DropDown;
            infoProvider.SetError(CAsList, Localised.CA_FORMAT);
            rbtnStandAlone.Enabled = rbtnEnterprise.Enabled = true;
            resetTemplates();
            ValidateData();
        }
        /// <summary>
        /// Template picks are validated here only for a listed CA object. Typed CAs are covered by
        /// CertTmpltList_TextChanged.
        /// </summary>
        void CertTmpltList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CAsList.SelectedItem != null && CAsList.SelectedItem is CertificateAuthority)
            {
                ValidateData();
            }
        }
        void CertTmpltList_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        void txbJuri_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        void txbSecInfo_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// Does nothing unless Database.Me.TLSUpdated is set. When the last CA query took over 10
        /// seconds, it asks for confirmation before refreshing the CA list.
        /// </summary>
        void llblRefreshCAs_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!SylaVex.DatabaseObjects.Database.Me.TLSUpdated)
            {
                return;
            }
            else if (SylaVex.DatabaseObjects.Database.Me.CATime.TotalSeconds > 10)
            {
                // Rounds the last duration up to the next multiple of ten: 23 s gives 23 + 10 - 3
                // = 30. An exact multiple still adds ten, so 30 s gives 40.
                int esttime = (int)SylaVex.DatabaseObjects.Database.Me.CATime.TotalSeconds + 10 - (int)SylaVex.DatabaseObjects.Database.Me.CATime.TotalSeconds % 10;
                string message = string.Format(Localised.WRN_LONG_OPERATION, esttime);
                if (MessageManager.ShowQuestionMessage(message, Localised.CONFIRMATION_REQUIRED) == DialogResult.No)
                {
                    return;
                }
            }
            AccessorUtils.UpdateCAs();
            // Reloads the combo. Reselecting the profile's CA there raises SelectedIndexChanged,
            // which refills the templates.
            FillCAlist(cgp);
        }

        /// <summary>
        /// Also fires when the defined-CN radio is checked, because both share panel1. The edit
        /// button is usable only for user-defined CNs.
        /// </summary>
        private void rbtnClassicCN_CheckedChanged(object sender, EventArgs e)
        {
            btnEditCN.Enabled = rbtnDefinedCN.Checked;
        }
        #endregion
        #region Validation

        /// <summary>
        /// Checks only the fields of the selected method and colours their labels. It returns the
        /// result and raises OnValidityChanged on a change.
        /// </summary>
        public bool ValidateData()
        {
            bool prevValidity = valid;
            valid = true;
            // This early exit sets valid to true without raising the event, even if the previous
            // result was false.
            if (initializing || this.cmbxCertType.SelectedItem == null)
                return true;
            CertificateGenProps.CertGenDesc.CertGenType certGenType = ((CertificateGenProps.CertGenDesc)this.cmbxCertType.SelectedItem).Type;
            // With no certificate or a logically disabled control, nothing is required, so all
            // labels are reset and the result stays true.
            if (certGenType == CertificateGenProps.CertGenDesc.CertGenType.NONE || !enabled)
            {
                Color resetColor =
                    this.lblServerCertTemplet.ForeColor =
                    this.label8.ForeColor =
                    lblCertAuthority.ForeColor =
                    lblPathToKey.ForeColor =
                    lblPathToCert.ForeColor =
                    SystemColors.ControlText;
                if (prevValidity != valid && OnValidityChanged != null)
                {
                    OnValidityChanged();
                }
                return valid;
            }
            // File-based needs both the certificate path and the key path to name existing files.
            // An empty box fails just like a missing file.
            if (certGenType == CertificateGenProps.CertGenDesc.CertGenType.FILE_BASED)//ca path certificate authority
            {
                if (string.IsNullOrEmpty(txbPath.Text) || !File.Exists(txbPath.Text))
                {
                    valid = false;
                    lblPathToCert.ForeColor = (liveValidation) ? Color.Red : lblPathToCert.ForeColor;
                }
                else
                {
                    lblPathToCert.ForeColor = SystemColors.ControlText;
                }
                if (string.IsNullOrEmpty(txbPrivatePath.Text) || !File.Exists(txbPrivatePath.Text))
                {
                    valid = false;
                    lblPathToKey.ForeColor = (liveValidation) ? Color.Red : lblPathToKey.ForeColor;
                }
                else
                {
                    lblPathToKey.ForeColor = SystemColors.ControlText;
                }
            }
            else if (certGenType == CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA)
            {
                if (256 < txbPath.Text.Length && txbPath.Enabled)
                {

                    valid = false;
                    lblPathToCert.ForeColor = (liveValidation) ? Color.Red : lblPathToCert.ForeColor;
                }
                else
                {
                    lblPathToCert.ForeColor = SystemColors.ControlText;
                }
                if (8192 < txbSecInfo.Text.Length && txbSecInfo.Enabled)
                {

                    valid = false;
                    lblServerCertTemplet.ForeColor = (liveValidation) ? Color.Red : lblServerCertTemplet.ForeColor;
                }
                else
                {
                    lblServerCertTemplet.ForeColor = SystemColors.ControlText;
                }
                if (2048 < txbJuri.Text.Length && txbJuri.Enabled)
                {

                    valid = false;
                    lblPathToKey.ForeColor = (liveValidation) ? Color.Red : lblPathToKey.ForeColor;
                }
                else
                {
                    lblPathToKey.ForeColor = SystemColors.ControlText;
                }
            }
            else//ca microsoft
            {
                // The CA name needs a backslash after at least four characters and before the last
                // one. For example, "host\CA" has the backslash at 4 of 7 characters and passes.
                // "ca\x" (position 2) and "host\" (last character) fail, as does any name over 256
                // characters.
                int pos = CAsList.Text.IndexOf("\\");
                bool correctFormat = pos > 3 && pos < (CAsList.Text.Length - 1);
                if (string.IsNullOrEmpty(CAsList.Text) || !correctFormat || 256 < CAsList.Text.Length)//check for correct format
                {
                    valid = false;
                    lblCertAuthority.ForeColor = (liveValidation) ? Color.Red : lblCertAuthority.ForeColor;
                }
                else
                {
                    lblCertAuthority.ForeColor = SystemColors.ControlText;
                }
                // A template is required only while the template list is enabled. resetTemplates
                // disables it for standalone CAs.
                if (string.IsNullOrEmpty(CertTmpltList.Text) && CertTmpltList.Enabled)
                {
                    valid = false;
                    lblServerCertTemplet.ForeColor = (liveValidation) ? Color.Red : lblServerCertTemplet.ForeColor;
                }
                else
                {
                    lblServerCertTemplet.ForeColor = SystemColors.ControlText;
                }
                // The defined-CN option requires CN fields to have been set through the editor.
                if (this.cgp.CNFields == null && this.rbtnDefinedCN.Checked)
                {
                    valid = false;
                    label8.ForeColor = (liveValidation) ? Color.Red : lblServerCertTemplet.ForeColor;
                }
                else
                {
                    label8.ForeColor = SystemColors.ControlText;
                }
            }
            if (prevValidity != valid && OnValidityChanged != null)
            {
                OnValidityChanged();
            }
            return valid;
        }
        #endregion Validation
        #region GUI tools

        /// <summary>
        /// Writes the controls back into cgp, creating it if needed, and returns that same
        /// instance. For NONE only the type is updated, and the other stored values are left
        /// untouched.
        /// </summary>
        public CertificateGenProps CertGenProps
        {
            get
            {
                if (this.cgp == null)
                {
                    this.cgp = new CertificateGenProps();
                }
                this.cgp.CertGenType.Type = ((CertificateGenProps.CertGenDesc)cmbxCertType.SelectedItem).Type;
                if (this.cgp.CertGenType.Type != CertificateGenProps.CertGenDesc.CertGenType.NONE)
                {
                    this.cgp.CertPath = this.txbPath.Text != null ? this.txbPath.Text : string.Empty;
                    this.cgp.PrivateKeyPath = this.txbPrivatePath.Text != null ? this.txbPrivatePath.Text : string.Empty;
                    if (this.cgp.CertGenType.Type == CertificateGenProps.CertGenDesc.CertGenType.CA_GENERATED || this.cgp.CertGenType.Type == CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA)
                    {
                        // Classic CN is saved as the default CN array, replacing any edited
                        // fields.
                        if (rbtnClassicCN.Checked)
                        {
                            cgp.CNFields = CertificateGenProps.ConvertDefaultCNToArray();
                        }
                        if (this.cgp.CertGenType.Type != CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA)
                        {
                            // A typed CA name or a typed template builds or updates a CA object
                            // from the combo text. The type comes from the radio and the template
                            // from the text.
                            if ((this.CAsList.SelectedItem == null && !string.IsNullOrEmpty(this.CAsList.Text)) || this.CertTmpltList.SelectedItem == null)
                            {
                                if (this.cgp.CA == null)
                                {
                                    this.cgp.CA = new CertificateAuthority();
                                }
                                this.cgp.CA.NameForDB = this.CAsList.Text;
                                this.cgp.CA.Ca_type = this.rbtnEnterprise.Checked ? CertificateAuthority.CAType.Enterprise : CertificateAuthority.CAType.Standalone;//we don't really have a place where to ask it
                                this.cgp.Template = this.CertTmpltList.Text;
                            }
                            else
                            {
                                // The selected item is the very object held in the combo, so the
                                // Ca_type written below changes that object itself.
                                this.cgp.CA = this.CAsList.SelectedItem is CertificateAuthority ? (CertificateAuthority)this.CAsList.SelectedItem : null;
                                this.cgp.Template = this.CertTmpltList.SelectedItem.ToString();
                                this.cgp.CA.Ca_type = this.rbtnEnterprise.Checked ? CertificateAuthority.CAType.Enterprise : CertificateAuthority.CAType.Standalone;
                            }
                        }
                        else
                        {
                            // Mediation keeps the authority, info and secure info from the text
                            // boxes. The secure info passes through SetCertificateSecureInfo
                            // rather than being assigned directly.
                            if (this.cgp.CA == null)
                            {
                                this.cgp.CA = new CertificateAuthority();
                            }
                            this.cgp.CertPath = this.txbPath.Text;
                            this.cgp.CertificateInfo = this.txbJuri.Text;
                            this.cgp.SetCertificateSecureInfo(this.txbSecInfo.Text);
                        }
                    }
                }
                return this.cgp;
            }
        }
        /// <summary>
        /// Copies the profile into the controls. It expects a non-null CA on the profile, because
        /// CA.FullLocation is read without a check.
        /// </summary>
        private void SetData(CertificateGenProps CertGenProps)
        {
            CAsList.DisplayMember = "FullName";
            this.cmbxCertType.DisplayMember = "Name";
            this.txbPath.Text = CertGenProps.CertPath;
            this.txbPrivatePath.Text = CertGenProps.PrivateKeyPath;
            // The method is selected before the lists are filled so the CA and template logic sees
            // the right type.
            SetCertType(CertGenProps);

            if (Database.Me.CertificateAuthorities != null)
            {
                foreach (CertificateAuthority item in Database.Me.CertificateAuthorities)
                {
                    // Swaps the profile's CA for the database instance with the same name
                    // (case-insensitive). FillCAlist can then select the listed item instead of
                    // adding a duplicate.
                    if (string.Compare(item.NameForDB, CertGenProps.CA.FullLocation, true) == 0)
                    {
                        CertGenProps.CA = item;
                        break;
                    }
                }
            }
            cgp.CertGenType = CertGenProps.CertGenType;
            FillCAlist(cgp);
            FillTemplateList(cgp);

            // Missing or empty CN fields mean classic CN. Otherwise IsDefaultCN decides which
            // radio is checked.
            if (CertGenProps.CNFields == null || CertGenProps.CNFields.Length == 0)
            {
                rbtnClassicCN.Checked = true;
                rbtnDefinedCN.Checked = false;
            }
            else
            {
                rbtnClassicCN.Checked = CertificateGenProps.IsDefaultCN(CertGenProps.CNFields);
                rbtnDefinedCN.Checked = !CertificateGenProps.IsDefaultCN(CertGenProps.CNFields);
            }
            if (CertGenProps.CertGenType.Type == CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA)
            {
                txbJuri.Text = CertGenProps.CertificateInfo;
                // The stored secure info is converted back to plain text only when it is
                // non-empty. Otherwise the box is cleared.
                txbSecInfo.Text = (CertGenProps.CertificateSecureInfo != null && 0 < CertGenProps.CertificateSecureInfo.Length) ? SecureStringUtilities.ConvertToUnsecureString(CertGenProps.CertificateSecureInfo) : string.Empty;
            }

        }

        /// <summary>
        /// Selects the item whose type matches the profile, and the last match wins if types
        /// repeat. A mediation type missing from the list is appended so a saved mediation profile
        /// still shows. Otherwise the default is item 0, or item 1 in a workgroup.
        /// </summary>
        void SetCertType(CertificateGenProps CertGenProps)
        {
            bool serachedAndFound = false;
            foreach (object item in this.cmbxCertType.Items)
            {
                if (((CertificateGenProps.CertGenDesc)item).Type == CertGenProps.CertGenType.Type)
                {
                    this.cmbxCertType.SelectedItem = item;
                    serachedAndFound = true;
                }
            }
            if (!serachedAndFound && (CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA == CertGenProps.CertGenType.Type))
            {
                cmbxCertType.Items.Add(new CertificateGenProps.CertGenDesc(CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA));
                cmbxCertType.SelectedIndex = cmbxCertType.Items.Count - 1;
            }
            else if (!serachedAndFound && cmbxCertType.Items.Count > 0)
            {
                if (!workgroup)
                {
                    cmbxCertType.SelectedIndex = 0;
                }
                else
                {
                    cmbxCertType.SelectedIndex = cmbxCertType.Items.Count > 1 ? 1 : 0;
                }
            }

        } // eo SetCertType

        /// <summary>
        /// Linear scan of the method combo by type.
        /// </summary>
        bool ContainsCertType(CertificateGenProps.CertGenDesc.CertGenType type)
        {
            foreach (object item in this.cmbxCertType.Items)
            {
                if (((CertificateGenProps.CertGenDesc)item).Type == type)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Lists enterprise CAs always and standalone CAs only when allowed, and selects the one
        /// whose name matches the profile's CA.
        /// </summary>
        private void FillCAlist(CertificateGenProps CertGenProps)
        {
            this.CAsList.Items.Clear();
            if (Database.Me.CertificateAuthorities != null)
            {
                foreach (object item in Database.Me.CertificateAuthorities)
                {
                    if (
                            (allowStandAlone && ((CertificateAuthority)item).Ca_type == CertificateAuthority.CAType.Standalone)
                            ||
                            ((CertificateAuthority)item).Ca_type == CertificateAuthority.CAType.Enterprise
                    )
                    {
                        this.CAsList.Items.Add(item);
                        if (CertGenProps.CA != null && CertificateAuthority.NamesEqual((CertificateAuthority)item, CertGenProps.CA))
                        {
                            this.CAsList.SelectedItem = item;
                        }
                    }
                }
            }
            // A named profile CA not found in the list is added as an extra entry and selected, so
            // a saved custom CA still appears. Mediation profiles skip this.
            if (this.CAsList.SelectedItem == null
                    && CertGenProps.CA != null
                    && CertGenProps.CA.NameForDB != null
                    && CertGenProps.CertGenType.Type != CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA)
            {
                this.CAsList.Items.Add(CertGenProps.CA);
                this.CAsList.SelectedItem = CertGenProps.CA;
            }
            // NameForDB is the final display member, overriding the FullName set in SetData.
            this.CAsList.DisplayMember = "NameForDB";
        }

        /// <summary>
        /// Lists the templates of the chosen CA and selects the profile's template, or shows it as
        /// typed text when the CA doesn't list it.
        /// </summary>
        private void FillTemplateList(CertificateGenProps CertGenProps)
        {
            // A typed CA (not a CertificateAuthority object) leaves the list empty. Template names
            // are matched with case-sensitive equality.
            CertTmpltList.Items.Clear();
            CertificateAuthority ca = CAsList.SelectedItem as CertificateAuthority;
            if (ca != null)
            {
                foreach (CertificateAuthority.Template template in ca.Templates)
                {
                    CertTmpltList.Items.Add(template);
                    if (template.name == CertGenProps.Template)
                        CertTmpltList.SelectedItem = template;
                }
            }
            if (CertTmpltList.SelectedItem == null && !string.IsNullOrEmpty(CertGenProps.Template))
                CertTmpltList.Text = CertGenProps.Template;
        }

        /// <summary>
        /// Clears the template text and items. The template list is enabled only when the
        /// enterprise option is checked, then validation runs again.
        /// </summary>
        private void resetTemplates()
        {
            CertTmpltList.Text = "";
            CertTmpltList.Items.Clear();
            CertTmpltList.Enabled = !rbtnStandAlone.Checked;
            ValidateData();
        }
        /// <summary>
        /// Hides Control.Enabled: the base control is forced on and the flag is applied to the
        /// children instead. The field group is enabled only when the method is not NONE, and in
        /// RCS mode the method selector also needs at least two choices.
        /// </summary>
        public new bool Enabled
        {
            get { return enabled; }
            set
            {
                base.Enabled = true;
                enabled = value;
                this.TabStop = value;
                scS_GroupBox1.Enabled = value && ((CertificateGenProps.CertGenDesc)cmbxCertType.SelectedItem == null || ((CertificateGenProps.CertGenDesc)cmbxCertType.SelectedItem).Type != CertificateGenProps.CertGenDesc.CertGenType.NONE);
                if (!rcs)
                {
                    this.lblSelectMethod.Enabled = this.cmbxCertType.Enabled = value;
                }
                else
                {
                    this.lblSelectMethod.Enabled = this.cmbxCertType.Enabled = cmbxCertType.Items.Count >= 2 && value;
                }
            }
        }

        /// <summary>
        /// Index 0 is the CA-generated method. In a workgroup, the warning that no CAs were
        /// detected is shown once, and only while the control is visible.
        /// </summary>
        private void cmbxCertType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCertVisibility();
            if (cmbxCertType.SelectedIndex == 0 && workgroup && !showedWarning && this.Visible)
            {
                MessageManager.ShowWarningMessage(ScsStrings.Properties.Localised.working_within_workgroup_and_no_CAs_were_detected
                    + string.Format(Localised.Configuration_will_only_succeed_if_the_CA_is_a_Stand_Alone_CA_reachable_by_the_0__or_if_the_0_is_within_the_domain_, rcs ? Localised.RCS_Server : Localised.local_configuration), Localised.No_available_CAs,
                    MessageBoxButtons.OK);
                showedWarning = true;
            }
        }
        /// <summary>
        /// Shows the fields for the selected method. It casts SelectedItem directly, so a method
        /// must already be selected.
        /// </summary>
        private void SetCertVisibility()
        {
            this.scS_GroupBox1.Enabled = ((CertificateGenProps.CertGenDesc)cmbxCertType.SelectedItem).Type != CertificateGenProps.CertGenDesc.CertGenType.NONE && enabled;
            // The CA, template and CN fields show for the CA method or in any RCS mode. The
            // mediation branch below hides the CA parts again.
            this.lblServerCertTemplet.Visible =
                this.label8.Visible =
                CertTmpltList.Visible =
                CAsList.Visible =
                btnEditCN.Visible =
                rbtnClassicCN.Visible =
                rbtnDefinedCN.Visible = llblRefreshCAs.Visible = lblCertAuthority.Visible =
                cmbxCertType.SelectedIndex == 0 || rcs;
            panel2.Visible = ((cmbxCertType.SelectedIndex == 0 || rcs) && allowStandAlone);

            // Path boxes and their labels show only for the file-based method, each with a hint
            // that the path must be reachable.
            txbPath.Visible =
                this.lblPathToCert.Visible =
                this.txbPrivatePath.Visible =
                this.lblPathToKey.Visible = (((CertificateGenProps.CertGenDesc)cmbxCertType.SelectedItem).Type == CertificateGenProps.CertGenDesc.CertGenType.FILE_BASED);
            if (lblPathToCert.Visible)
            {
                infoProvider.SetError(lblPathToCert, ScsStrings.Properties.Localised.the_path_must_be_reachable_by_the_AMT_configuration_utility);
                infoProvider.SetError(lblPathToKey, ScsStrings.Properties.Localised.the_path_must_be_reachable_by_the_AMT_configuration_utility);
            }
            else
            {
                infoProvider.SetError(lblPathToCert, "");
                infoProvider.SetError(lblPathToKey, "");
            }
            
            // Mediation reuses the path and key labels for authority and certificate info,
            // repurposes the template label for secure info, and shows a hint on all three boxes.
            if (((CertificateGenProps.CertGenDesc)cmbxCertType.SelectedItem).Type == CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA)
            {
                this.lblPathToCert.Text = Localised.Certificate_Authority_;
                this.lblPathToKey.Text = Localised.Certificate_Info_;
                this.lblServerCertTemplet.Text = Localised.Certificate_Secure_Info_;
                this.btnBrowseCert.Visible =
                    this.btnBrowseKey.Visible =
                    CertTmpltList.Visible =
                    CAsList.Visible =
                    lblCertAuthority.Visible =
                    panel2.Visible = this.llblRefreshCAs.Visible = false;
                this.lblPathToCert.Visible =
                    this.lblPathToKey.Visible =
                    txbPath.Visible =
                    txbJuri.Visible =
                    txbSecInfo.Visible =
                    lblServerCertTemplet.Visible = true;
                infoProvider.SetError(txbJuri, Localised.MEDIATION_CA_MISSING_EMPTY_MESSAGE);
                infoProvider.SetError(txbPath, Localised.MEDIATION_CA_MISSING_EMPTY_MESSAGE);
                infoProvider.SetError(txbSecInfo, Localised.MEDIATION_CA_MISSING_EMPTY_MESSAGE);
            }
            else
            {
                // Other methods restore the template label text, hide the two mediation boxes and
                // clear their hints.
                this.lblServerCertTemplet.Text = Localised.Server_Certificate_Template_;
                txbJuri.Visible = false;
                txbSecInfo.Visible = false;
                infoProvider.SetError(txbJuri, string.Empty);
                infoProvider.SetError(txbPath, string.Empty);
                infoProvider.SetError(txbSecInfo, string.Empty);
            }
            // The browse buttons show only for the file-based method outside designer mode. This
            // final assignment decides them for every method.
            this.btnBrowseCert.Visible =
                this.btnBrowseKey.Visible = (((CertificateGenProps.CertGenDesc)cmbxCertType.SelectedItem).Type == CertificateGenProps.CertGenDesc.CertGenType.FILE_BASED && (Program.WizardFlow.Mode != WizardState.WizardMode.DESIGNER));
        }

        /// <summary>
        /// Also wired to txbJuri's TextChanged, so both boxes revalidate through here.
        /// </summary>
        private void txbPath_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }
        /// <summary>
        /// Either radio changing clears the template list, because the pair shares panel2.
        /// </summary>
        private void rbtnEnterprise_CheckedChanged(object sender, EventArgs e)
        {
            resetTemplates();
        }
        private void txbPrivatePath_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// Browses for the private key file. Setting the path fires TextChanged, which revalidates.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.RestoreDirectory = true;
                ofd.DefaultExt = "*.cer";
                ofd.Filter = Localised.Certificate_Files + ScsStrings.Properties.NonLocalised.___CER___DER___PEM____CER___DER___PEM + "|" + Localised.All_files + ScsStrings.Properties.NonLocalised.__________all_files;

                if (ofd.ShowDialog() == DialogResult.OK && ofd.FileName.Length > 0)
                {
                    txbPrivatePath.Text = ofd.FileName;
                }
            }
        }

        /// <summary>
        /// Browses for the certificate file with the same filter. Setting txbPath fires
        /// TextChanged, which revalidates.
        /// </summary>
        private void amT_InnerButton1_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.RestoreDirectory = true;
                ofd.DefaultExt = "*.cer";
                ofd.Filter = Localised.Certificate_Files + ScsStrings.Properties.NonLocalised.___CER___DER___PEM____CER___DER___PEM + "|" + Localised.All_files + ScsStrings.Properties.NonLocalised.__________all_files;
                if (ofd.ShowDialog() == DialogResult.OK && ofd.FileName.Length > 0)
                {
                    txbPath.Text = ofd.FileName;
                }
            }
        }
        /// <summary>
        /// Same one-time workgroup warning as the method handler, but it also requires the CA list
        /// to be enabled. The shared flag stops a second display.
        /// </summary>
        private void CertGenPropsControl_VisibleChanged(object sender, EventArgs e)
        {
            if (cmbxCertType.SelectedIndex == 0 && workgroup && CAsList.Enabled && !showedWarning && this.Visible)
            {
                MessageManager.ShowWarningMessage(ScsStrings.Properties.Localised.working_within_workgroup_and_no_CAs_were_detected 
                    + string.Format(Localised.Configuration_will_only_succeed_if_the_CA_is_a_Stand_Alone_CA_reachable_by_the_0__or_if_the_0_is_within_the_domain_, rcs ? Localised.RCS_Server : Localised.local_configuration), Localised.No_available_CAs,
                    MessageBoxButtons.OK);
                showedWarning = true;
            }
        }
        #endregion
    }
}
