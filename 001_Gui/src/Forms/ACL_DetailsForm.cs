/*
 * Edits one ACL entry in a modal dialog: either a Digest user with a name and password, or a
 * directory user or group chosen by SID, along with its access type and the realms it grants. The
 * constructor picks the entry to work on, and AclToView fills the controls from it. ViewToAcl
 * copies the controls back into the entry and then calls AclToView, so the realm list is rebuilt
 * for the chosen access type. Text and radio handlers keep three validity flags current. Apply
 * checks those flags, clears the fields that belong to the other mode, and on Add appends a clone
 * to the profile's ACL list. Red labels and the SID duplicate check only start once OK has been
 * pressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using ScsStrings.Properties;

namespace Gui.Forms
{
    /// <summary>
    /// On Add, cancelling leaves the profile's ACL list unchanged, because the entry is only cloned
    /// into it inside Apply.
    /// </summary>
    public class ACL_DetailsForm : BaseForm
    {
        /// <summary>
        /// Add or Modify; decides whether Apply appends a clone and whether the constructor reads
        /// the incoming name and SID.
        /// </summary>
        private readonly SylaVex.Utils.Utils.OperationType m_OperationType;
        /// <summary>
        /// Apply accepts the entry only when this flag and the next two are all true; the
        /// TextChanged, radio and realm handlers set them.
        /// </summary>
        private bool legalPassword; 
        private bool legalName; 
        private bool legalRealms;
        private bool adintegration;
        /// <summary>
        /// Stays false until the first OK click; until then labels stay in their normal colour and
        /// the SID duplicate check is skipped.
        /// </summary>
        private bool okpressed; 
        /// <summary>
        /// The SID and name the entry had on opening; Apply compares them with the current values
        /// to decide whether to re-run name validation.
        /// </summary>
        private byte[] incomingSid;
        private string incomingName;
        /// <summary>
        /// The SID currently chosen in the directory picker; ViewToAcl copies it and its SDDL into
        /// the entry.
        /// </summary>
        private byte[] Sid;
        /// <summary>
        /// Position in the profile's ACL list that both duplicate checks skip, so an entry being
        /// modified does not clash with itself.
        /// </summary>
        private readonly int currIndex;
        /// <summary>
        /// True while the realm whose text is "Access Monitor" is checked; the warning question is
        /// asked only when this is false.
        /// </summary>
        private bool auditorselected;
        public AclEntry AclEntry { get; set; }

        private IContainer components = null;
        private AMT_OuterButton CancelAcl;
        private AMT_OuterButton ApplyAcl;
        private ComboBox ACL_AccessTypeComboBox;
        private AMT_Lable label39;
        private AMT_Lable label9;
        private AMT_Lable label14;
        private CheckedListBox RealmsListBox;
        private AMT_Lable PassLabel;
        private AMT_Lable UserGroupLabel;
        private TextBox DigestPasswordTextBox;
        private AMT_RadioButton KrbRadio;
        private AMT_RadioButton DigestRadio;
        private TextBox UserNameTextBox;
        private ScsControls.InnerPane innerPane1;
        private TextBox KrbNameTextBox;
        private AMT_CheckBox cbxMask;
        /// <summary>
        /// Shows informational icons, such as the password hint; errorProvider1 carries the
        /// duplicate-SID error.
        /// </summary>
        private Gui.Utils.SCS_ErrorProvider infoProvider;
        private AMT_Lable UserLabel;
        private AMT_InnerButton btnKrbSelect;
        private ErrorProvider errorProvider1;
        private Gui.Controls.HelpBtnUC helpBtnUC1;

        public ACL_DetailsForm(AclEntry currentAclEntry, SylaVex.Utils.Utils.OperationType OperationType, int AclEntryIndex)
        {
            InitializeComponent();


            HelpID = "5045"; //HELP ID
            helpBtnUC1.HelpPath = HelpID;

            // Sets the password hint icon again after InitializeComponent has applied the resource
            // text.
            infoProvider.SetError(DigestPasswordTextBox, Localised.PASSWORD_INFO);

            // For Modify, an entry that already holds the security-audit realm starts with the
            // flag set, so reopening it does not bring up the warning again.
            auditorselected = OperationType != SylaVex.Utils.Utils.OperationType.Add && currentAclEntry.Realms.Contains(new RealmDesc(RealmType.REALM_SECURITY_AUDIT_LOG));

            // Directory users can only be picked when the machine is not in a workgroup and the
            // profile enables AD integration of either kind.
            adintegration = !Database.Me.Workgroup && (Gui.Program.WizardFlow.WIPProfile.ADIntegrationEnabled || Gui.Program.WizardFlow.WIPProfile.ADIntegration3rdParty);

            // Modify works on the caller's own object rather than a copy, so every ViewToAcl call
            // writes straight into it. The entry is already valid, so all three flags start true.
            if (currentAclEntry != null && OperationType == SylaVex.Utils.Utils.OperationType.Modify)
            {
                AclEntry = currentAclEntry;
                legalName = legalPassword = legalRealms = true;
            }
            else
            {
                AclEntry = new AclEntry();
                legalName = legalPassword = legalRealms = false;
            }
            
            currIndex = AclEntryIndex;
            m_OperationType = OperationType;
            // Add starts with an empty name and a null SID, so Apply always re-runs validation for
            // new entries.
            if (m_OperationType == SylaVex.Utils.Utils.OperationType.Add)
            {
                incomingName = "";
                incomingSid = null;
            }
            else
            {
                if (currentAclEntry != null)
                {
                    incomingName = currentAclEntry.UserName;
                    Sid = incomingSid = currentAclEntry.Sid;
                }

            }
            // Must run last, after AclEntry, the flags and the incoming values are set, because
            // setting the radio buttons here fires their handlers.
            AclToView();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            okpressed = true;
            Apply();
        }

        /// <summary>
        /// Validates and commits the dialog. The controls are copied into the entry first, and the
        /// flags are checked afterwards. If any flag is false, an error message is shown and the
        /// dialog stays open.
        /// </summary>
        private void Apply()
        {
            // Reads as (Digest and name changed) or (not Digest and SID changed) or Add. The SID
            // arrays are compared by reference, so any new array from the picker counts as a
            // change.
            if ((DigestRadio.Checked && incomingName != UserNameTextBox.Text) ||
                (!DigestRadio.Checked && incomingSid != Sid || m_OperationType == SylaVex.Utils.Utils.OperationType.Add))
            {
                if (KrbRadio.Checked)
                {
                    // The entry's SID is set before the check, because KrbNameTextBox_TextChanged
                    // compares AclEntry.Sid with the list, not the Sid field.
                    AclEntry.Sid = Sid;
                    AclEntry.UserName = KrbNameTextBox.Text;
                    KrbNameTextBox_TextChanged(null, null);
                }
                if (DigestRadio.Checked)
                {
                    UserNameTextBox_TextChanged(null, null);
                }
            }
            ViewToAcl();
            if (AclEntry.Digest)
                PassLabel.ForeColor = SylaVex.Utils.Utils.IsStrongPassword(AclEntry.Password, 32, true) ? SystemColors.ControlText : Color.Red;

            label14.ForeColor = RealmsListBox.CheckedItems.Count != 0
                                    ? SystemColors.ControlText
                                    : Color.Red;

            if (legalName && legalPassword && legalRealms)
            {
                // Only the active mode's data is kept: Digest entries lose their SID and SDDL, and
                // directory entries lose their password.
                if (AclEntry.Digest)
                {
                    AclEntry.Sid = null;
                    AclEntry.SDDL = null;
                        
                }
                else
                {
                    AclEntry.Password.Clear();
                    
                }
                // The realms are rebuilt from the checked items only. Realms the current access
                // type doesn't allow are not in the list box, so they are dropped here.
                AclEntry.Realms.Clear();
                foreach (RealmDesc v in RealmsListBox.CheckedItems)
                {
                    AclEntry.Realms.Add(v);
                }

                if (m_OperationType == SylaVex.Utils.Utils.OperationType.Add)
                {
                    // The list gets a clone, so later edits to this form's AclEntry do not change
                    // the stored entry.
                    var regClone = new AclEntry();
                    regClone.Clone(AclEntry);
                    Gui.Program.WizardFlow.WIPProfile.AclList.Add(regClone);
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageManager.ShowErrorMessage(Localised.INCOMPLETE, Localised.INCOMPLETE_TITLE, this);
                return;
            }
        }

        private void cbxMask_CheckedChanged(object sender, EventArgs e)
        {
            // When checked, the password shows as plain text; when unchecked, each character is
            // masked.
            DigestPasswordTextBox.PasswordChar = cbxMask.Checked ? (char)0 : (char)9679;
        }

        /// <summary>
        /// Fills the controls from AclEntry. utype is true for Digest entries or whenever directory
        /// integration is unavailable. For example, a non-Digest entry with integration on gives
        /// utype false, so the Kerberos controls are shown and KrbRadio is checked.
        /// </summary>
        private void AclToView()
        {
            bool utype = AclEntry.Digest || !adintegration;
            SuspendLayout();
            UserNameTextBox.Enabled = utype;
            UserGroupLabel.Visible = KrbNameTextBox.Visible = KrbRadio.Checked = btnKrbSelect.Visible = !utype;
            UserLabel.Visible = utype;
            btnKrbSelect.Enabled = KrbRadio.Enabled = adintegration;
            if (!adintegration && !Database.Me.Workgroup)
                infoProvider.SetError(KrbRadio, Localised.NO_AD_USER);
            else if (Database.Me.Workgroup)
                infoProvider.SetError(KrbRadio, Localised.Application_not_running_within_a_domain__cannot_locate_Active_Directory_);

            // Without integration, Digest is forced on even for a non-Digest entry, because the
            // directory option is disabled.
            UserNameTextBox.Visible = DigestRadio.Checked = utype || !adintegration;
            DigestPasswordTextBox.Enabled = utype;

            if (utype)
            {
                UserNameTextBox.Text = AclEntry.UserName;
            }
            else
            {
                KrbNameTextBox.Text = AclEntry.UserName;
            }
            if (utype)
                DigestPasswordTextBox.Text = SecureStringUtil.SecureStr2String(AclEntry.Password);
            else
                DigestPasswordTextBox.Text = "";

            // If the access value matches none of the three cases, the combo is set to an empty
            // string.
            string s = "";
            switch (AclEntry.Access)
            {
                case AccessType.ACCESS_REMOTE:
                    s = Localised.REMOTE;
                    break;
                case AccessType.ACCESS_LOCAL:
                    s = Localised.LOCAL;
                    break;
                case AccessType.ACCESS_BOTH:
                    s = Localised.BOTH;
                    break;
            }
            ACL_AccessTypeComboBox.SelectedItem = s;
            RealmsListBox.SuspendLayout();
            RealmsListBox.Items.Clear();
            // Only realms whose HasAccess allows the current access type are listed, so changing
            // the access type can hide realms.
            foreach (RealmDesc v in RealmDesc.AllRealms)
                if (v.HasAccess[AclEntry.Access])
                    RealmsListBox.Items.Add(v);

            for (int k = 0; k < RealmsListBox.Items.Count; k++)
            {
                RealmsListBox.SetItemChecked(k, AclEntry.Realms.Contains((RealmDesc)RealmsListBox.Items[k]));
            }

            RealmsListBox.ResumeLayout();
            ResumeLayout();
        }

        /// <summary>
        /// legalName has to be set after UserNameTextBox_TextChanged, which overwrites it using
        /// Digest rules; the last assignment wins.
        /// </summary>
        private void KrbRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (KrbRadio.Checked)
            {
                AclEntry.Digest = false;
                btnKrbSelect.Visible = btnKrbSelect.Enabled = true;
                PassLabel.Visible = DigestPasswordTextBox.Visible = false;
                UserNameTextBox.Enabled = UserNameTextBox.Visible = false;
                cbxMask.Visible = false;
                UserGroupLabel.Visible = KrbNameTextBox.Visible = true;
                // Directory entries need no password, so that flag is always satisfied in this
                // mode.
                legalPassword = true;
                UserNameTextBox_TextChanged(null, null);
                legalName = !string.IsNullOrEmpty(KrbNameTextBox.Text);
                               
            }
        }

        private void DigestRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (DigestRadio.Checked)
            {
                AclEntry.Digest = true;
                btnKrbSelect.Visible = btnKrbSelect.Enabled = false;
                PassLabel.Visible = DigestPasswordTextBox.Visible = true;
                UserLabel.Visible = UserNameTextBox.Visible = true;
                cbxMask.Visible = true;
                UserGroupLabel.Visible = KrbNameTextBox.Visible = false;
                DigestPasswordTextBox.Enabled = UserNameTextBox.Enabled = true;
                // Re-runs both Digest validators, because the flags may still hold values from
                // directory mode.
                UserNameTextBox_TextChanged(null, null);
                DigestPasswordTextBox_TextChanged(null, null);

            }
        }

        /// <summary>
        /// Copies every control into AclEntry, then refreshes the view from it. It is public, and
        /// also runs each time the access type combo is clicked or changes.
        /// </summary>
        public void ViewToAcl()
        {
            AclEntry.Password = SecureStringUtil.String2SecureStr(DigestPasswordTextBox.Text);
            AclEntry.Digest = DigestRadio.Checked;
            AclEntry.Sid = Sid;
            AclEntry.SDDL = ActiveDirectoryManager.convertSidToSDDL(Sid);
            AclEntry.UserName = AclEntry.Digest ? UserNameTextBox.Text : KrbNameTextBox.Text;

            // Brings the entry's realms in line with the visible list: checked items are added if
            // missing, unchecked ones are removed. Realms that are not listed are left alone.
            for (int i = 0; i < RealmsListBox.Items.Count; i++)
            {
                if (RealmsListBox.CheckedItems.Contains(((RealmDesc)RealmsListBox.Items[i])) && !AclEntry.Realms.Contains(((RealmDesc)RealmsListBox.Items[i])))
                {
                    AclEntry.Realms.Add(((RealmDesc)RealmsListBox.Items[i]));
                }

                if (!RealmsListBox.CheckedItems.Contains(((RealmDesc)RealmsListBox.Items[i])) && AclEntry.Realms.Contains(((RealmDesc)RealmsListBox.Items[i])))
                {
                    AclEntry.Realms.Remove(((RealmDesc)RealmsListBox.Items[i]));
                }
            }
            // The selected text is matched against the Localised strings. The combo items come
            // from the form resources, so they must be identical, otherwise the access type falls
            // back to remote.
            var at = AccessType.ACCESS_REMOTE;
            if (ACL_AccessTypeComboBox.SelectedItem.Equals(Localised.REMOTE))
                at = AccessType.ACCESS_REMOTE;
            if (ACL_AccessTypeComboBox.SelectedItem.Equals(Localised.LOCAL))
                at = AccessType.ACCESS_LOCAL;
            if (ACL_AccessTypeComboBox.SelectedItem.Equals(Localised.BOTH))
                at = AccessType.ACCESS_BOTH;
            AclEntry.Access = at;
            AclToView();
        }

        /// <summary>
        /// On success the new name fires KrbNameTextBox_TextChanged. The chosen SID stays in the
        /// Sid field until ViewToAcl or Apply copies it into the entry.
        /// </summary>
        private void KrbButton_Click_1(object sender, EventArgs e)
        {
            string name;
            bool cancelled;
            byte[] prevSid = Sid;
            Sid = ActiveDirectoryManager.SelectSidAndUser(Handle, out name, out cancelled);
            // With no SID and cancelled false, an error is shown and the previous directory user is
            // restored. With cancelled set, the name field and the SID are left as they were.
            if (Sid == null && !cancelled)
            {
                MessageManager.ShowErrorMessage(Localised.ERROR_NO_AD_FOR_USER, Localised.ERROR_NO_AD_FOR_USER_CAP, this);
                if (AclEntry.Sid != null)
                {
                    Sid = AclEntry.Sid;
                    KrbNameTextBox.Text = AclEntry.UserName;
                }
                return;
            }
            if (cancelled)
            {
                Sid = prevSid;
                return;
            }
            KrbNameTextBox.Text = name;
        }

        private void ACL_AccessTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewToAcl();
        }

        /// <summary>
        /// Both mouse and key releases route here, so realm validity is rechecked after
        /// CheckOnClick has toggled an item.
        /// </summary>
        private void RealmsListBox_MouseUp(object sender, MouseEventArgs e)
        {
            RealmsListBox_SelectedIndexChanged(sender, e);
        }

        private void RealmsListBox_KeyUp(object sender, KeyEventArgs e)
        {
            RealmsListBox_SelectedIndexChanged(sender, e);
        }

        private void RealmsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            legalRealms = true;
            var lb = sender as CheckedListBox;
            if (lb.SelectedItem != null && lb.SelectedItem.ToString().Equals("Access Monitor") )
            {
                // The warning appears only when the item is newly checked. Any answer other than
                // Yes unchecks it again.
                if (lb.CheckedItems.Contains((RealmDesc)lb.SelectedItem) && !auditorselected)
                {
                    if (DialogResult.Yes !=
                        MessageManager.ShowQuestionMessage(Localised.WRN_ACL_SEC_AUDIT_LOG,
                                                           Localised.WRN_ACL_SEC_AUDIT_LOG_CAP, this))
                    {
                        lb.SetItemChecked(lb.SelectedIndex, false);
                    }
                }
                auditorselected = lb.GetItemChecked(lb.SelectedIndex);    

            }
            // At least one realm must be checked. The label turns red only after OK has been
            // pressed.
            legalRealms = RealmsListBox.CheckedItems.Count != 0;
            label14.ForeColor = legalRealms || !okpressed
                                    ? SystemColors.ControlText
                                    : Color.Red;
        }

        /// <summary>
        /// A directory name is valid when it is non-empty. After OK, it is also invalid if any
        /// other list position holds an equal SID. For example, when editing index 2, a matching
        /// SID at index 2 is ignored, but a match at index 0 marks the name as a duplicate.
        /// </summary>
        private void KrbNameTextBox_TextChanged(object sender, EventArgs e)
        {
            legalName = !string.IsNullOrEmpty(KrbNameTextBox.Text);
            bool foundDup = false;
            if (okpressed && legalName)
            {
                int iz = 0;
                foreach (AclEntry entry in Gui.Program.WizardFlow.WIPProfile.AclList)
                {
                    if (SylaVex.Utils.Utils.FlatArrayCompare(AclEntry.Sid, entry.Sid) && currIndex != iz)
                    {
                        foundDup = true;
                        errorProvider1.SetError(KrbNameTextBox, Localised.ERROR_DUP_ACL_NAME);
                        legalName = false;
                    }
                    iz++;
                }
            }
            if (!foundDup)
            {
                errorProvider1.SetError(KrbNameTextBox, "");
            }
            UserLabel.ForeColor = UserGroupLabel.ForeColor = legalName || !okpressed ? SystemColors.ControlText : Color.Red;
        }

        /// <summary>
        /// A Digest name must pass ValidateUserName and must not be admin or administrator in any
        /// letter case. It also must not match, ignoring case, the name of any other list entry,
        /// including directory entries.
        /// </summary>
        private void UserNameTextBox_TextChanged(object sender, EventArgs e)
        {
            int iDelta = 0;
            legalName = SylaVex.Utils.Utils.ValidateUserName(UserNameTextBox.Text) && UserNameTextBox.Text.ToLower() != "admin" && UserNameTextBox.Text.ToLower() != "administrator";
            if (legalName) {                   
                foreach (AclEntry aclEntry in Gui.Program.WizardFlow.WIPProfile.AclList)
                {
                    if ( UserNameTextBox.Text.ToLower() == aclEntry.UserName.ToLower() &&
                        AclEntry.Digest && currIndex != iDelta)
                    {
                        legalName = false;
                    }
                    iDelta++;
                }
            }
            UserLabel.ForeColor = UserGroupLabel.ForeColor = legalName || !okpressed ? SystemColors.ControlText : Color.Red;
        }

        private void DigestPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            // Reads as (strong password and Digest) or Kerberos, so directory mode always passes,
            // whatever is in the text box.
            legalPassword = SylaVex.Utils.Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(DigestPasswordTextBox.Text), 32, true) && DigestRadio.Checked ||
                            KrbRadio.Checked;
            PassLabel.ForeColor = legalPassword || !okpressed ? SystemColors.ControlText : Color.Red;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. DigestRadio.Checked is set before its handler is attached, so no
        /// handler runs here while AclEntry is still null. The access combo's Click and
        /// SelectedIndexChanged events both go to ViewToAcl.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ACL_DetailsForm));
            ApplyAcl = new AMT_OuterButton(components);
            CancelAcl = new AMT_OuterButton(components);
            helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            cbxMask = new AMT_CheckBox(components);
            KrbNameTextBox = new TextBox();
            ACL_AccessTypeComboBox = new ComboBox();
            label39 = new AMT_Lable(components);
            DigestRadio = new AMT_RadioButton(components);
            KrbRadio = new AMT_RadioButton(components);
            label9 = new AMT_Lable(components);
            btnKrbSelect = new AMT_InnerButton(components);
            label14 = new AMT_Lable(components);
            RealmsListBox = new CheckedListBox();
            PassLabel = new AMT_Lable(components);
            UserGroupLabel = new AMT_Lable(components);
            DigestPasswordTextBox = new TextBox();
            UserNameTextBox = new TextBox();
            UserLabel = new AMT_Lable(components);
            innerPane1 = new ScsControls.InnerPane();
            infoProvider = new Gui.Utils.SCS_ErrorProvider(components);
            errorProvider1 = new ErrorProvider(components);
            ((ISupportInitialize)infoProvider).BeginInit();
            ((ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // 
            // ApplyAcl
            // 
            ApplyAcl.BackColor = Color.Transparent;
            resources.ApplyResources(ApplyAcl, "ApplyAcl");
            ApplyAcl.FlatAppearance.BorderSize = 0;
            ApplyAcl.FlatAppearance.MouseDownBackColor = Color.Transparent;
            ApplyAcl.FlatAppearance.MouseOverBackColor = Color.Transparent;
            ApplyAcl.ForeColor = Color.FromArgb(0, 59, 108);
            ApplyAcl.Name = "ApplyAcl";
            ApplyAcl.UseVisualStyleBackColor = true;
            ApplyAcl.Click += OKButton_Click;
            // 
            // CancelAcl
            // 
            CancelAcl.BackColor = Color.Transparent;
            resources.ApplyResources(CancelAcl, "CancelAcl");
            CancelAcl.DialogResult = DialogResult.Cancel;
            CancelAcl.FlatAppearance.BorderSize = 0;
            CancelAcl.FlatAppearance.MouseDownBackColor = Color.Transparent;
            CancelAcl.FlatAppearance.MouseOverBackColor = Color.Transparent;
            CancelAcl.ForeColor = Color.FromArgb(0, 59, 108);
            CancelAcl.Name = "CancelAcl";
            CancelAcl.UseVisualStyleBackColor = true;
            CancelAcl.Click += CancelBtn_Click;
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(helpBtnUC1, "helpBtnUC1");
            helpBtnUC1.BackColor = Color.Transparent;
            helpBtnUC1.HelpPath = null;
            helpBtnUC1.Name = "helpBtnUC1";
            // 
            // cbxMask
            // 
            resources.ApplyResources(cbxMask, "cbxMask");
            cbxMask.BackColor = Color.White;
            cbxMask.Name = "cbxMask";
            cbxMask.UseVisualStyleBackColor = true;
            cbxMask.CheckedChanged += cbxMask_CheckedChanged;
            // 
            // KrbNameTextBox
            // 
            resources.ApplyResources(KrbNameTextBox, "KrbNameTextBox");
            infoProvider.SetError(KrbNameTextBox, resources.GetString("KrbNameTextBox.Error"));
            infoProvider.SetIconAlignment(KrbNameTextBox, (ErrorIconAlignment)resources.GetObject("KrbNameTextBox.IconAlignment"));
            KrbNameTextBox.Name = "KrbNameTextBox";
            KrbNameTextBox.TextChanged += KrbNameTextBox_TextChanged;
            // 
            // ACL_AccessTypeComboBox
            // 
            ACL_AccessTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ACL_AccessTypeComboBox.FormattingEnabled = true;
            ACL_AccessTypeComboBox.Items.AddRange(new object[]
            {
                resources.GetString("ACL_AccessTypeComboBox.Items"),
                resources.GetString("ACL_AccessTypeComboBox.Items1"),
                resources.GetString("ACL_AccessTypeComboBox.Items2")
            });
            resources.ApplyResources(ACL_AccessTypeComboBox, "ACL_AccessTypeComboBox");
            ACL_AccessTypeComboBox.Name = "ACL_AccessTypeComboBox";
            ACL_AccessTypeComboBox.SelectedIndexChanged += ACL_AccessTypeComboBox_SelectedIndexChanged;
            ACL_AccessTypeComboBox.Click += ACL_AccessTypeComboBox_SelectedIndexChanged;
            // 
            // label39
            // 
            resources.ApplyResources(label39, "label39");
            label39.BackColor = Color.White;
            label39.Name = "label39";
            // 
            // DigestRadio
            // 
            resources.ApplyResources(DigestRadio, "DigestRadio");
            DigestRadio.BackColor = Color.White;
            DigestRadio.Checked = true;
            DigestRadio.Name = "DigestRadio";
            DigestRadio.TabStop = true;
            DigestRadio.UseVisualStyleBackColor = true;
            DigestRadio.CheckedChanged += DigestRadio_CheckedChanged;
            // 
            // KrbRadio
            // 
            resources.ApplyResources(KrbRadio, "KrbRadio");
            KrbRadio.BackColor = Color.White;
            KrbRadio.Name = "KrbRadio";
            KrbRadio.UseVisualStyleBackColor = true;
            KrbRadio.CheckedChanged += KrbRadio_CheckedChanged;
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.BackColor = Color.White;
            label9.Name = "label9";
            // 
            // btnKrbSelect
            // 
            btnKrbSelect.BackColor = Color.White;
            resources.ApplyResources(btnKrbSelect, "btnKrbSelect");
            btnKrbSelect.CanBeWide = false;
            btnKrbSelect.FlatAppearance.BorderSize = 0;
            btnKrbSelect.FlatAppearance.MouseDownBackColor = Color.White;
            btnKrbSelect.FlatAppearance.MouseOverBackColor = Color.White;
            btnKrbSelect.ForeColor = Color.FromArgb(0, 59, 108);
            btnKrbSelect.Name = "btnKrbSelect";
            btnKrbSelect.UseVisualStyleBackColor = true;
            btnKrbSelect.Click += KrbButton_Click_1;
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.BackColor = Color.White;
            label14.Name = "label14";
            // 
            // RealmsListBox
            // 
            RealmsListBox.CheckOnClick = true;
            infoProvider.SetError(RealmsListBox, resources.GetString("RealmsListBox.Error"));
            infoProvider.SetIconAlignment(RealmsListBox, (ErrorIconAlignment)resources.GetObject("RealmsListBox.IconAlignment"));
            resources.ApplyResources(RealmsListBox, "RealmsListBox");
            RealmsListBox.Name = "RealmsListBox";
            RealmsListBox.SelectedIndexChanged += RealmsListBox_SelectedIndexChanged;
            RealmsListBox.KeyUp += RealmsListBox_KeyUp;
            RealmsListBox.MouseUp += RealmsListBox_MouseUp;
            // 
            // PassLabel
            // 
            resources.ApplyResources(PassLabel, "PassLabel");
            PassLabel.BackColor = Color.White;
            PassLabel.Name = "PassLabel";
            // 
            // UserGroupLabel
            // 
            resources.ApplyResources(UserGroupLabel, "UserGroupLabel");
            UserGroupLabel.BackColor = Color.White;
            UserGroupLabel.Name = "UserGroupLabel";
            // 
            // DigestPasswordTextBox
            // 
            infoProvider.SetError(DigestPasswordTextBox, resources.GetString("DigestPasswordTextBox.Error"));
            infoProvider.SetIconAlignment(DigestPasswordTextBox, (ErrorIconAlignment)resources.GetObject("DigestPasswordTextBox.IconAlignment"));
            resources.ApplyResources(DigestPasswordTextBox, "DigestPasswordTextBox");
            DigestPasswordTextBox.Name = "DigestPasswordTextBox";
            DigestPasswordTextBox.TextChanged += DigestPasswordTextBox_TextChanged;
            // 
            // UserNameTextBox
            // 
            infoProvider.SetError(UserNameTextBox, resources.GetString("UserNameTextBox.Error"));
            infoProvider.SetIconAlignment(UserNameTextBox, (ErrorIconAlignment)resources.GetObject("UserNameTextBox.IconAlignment"));
            resources.ApplyResources(UserNameTextBox, "UserNameTextBox");
            UserNameTextBox.Name = "UserNameTextBox";
            UserNameTextBox.TextChanged += UserNameTextBox_TextChanged;
            // 
            // UserLabel
            // 
            resources.ApplyResources(UserLabel, "UserLabel");
            UserLabel.BackColor = Color.White;
            UserLabel.Name = "UserLabel";
            // 
            // innerPane1
            // 
            innerPane1.BackColor = Color.Transparent;
            innerPane1.BorderColor = Color.FromArgb(164, 192, 223);
            innerPane1.FillColor = Color.FromArgb(250, 249, 249);
            resources.ApplyResources(innerPane1, "innerPane1");
            innerPane1.Name = "innerPane1";
            innerPane1.RoundCorners = 5;
            // 
            // infoProvider
            // 
            infoProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            infoProvider.ContainerControl = this;
            resources.ApplyResources(infoProvider, "infoProvider");
            // 
            // errorProvider1
            // 
            errorProvider1.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProvider1.ContainerControl = this;
            // 
            // ACL_DetailsForm
            // 
            AcceptButton = ApplyAcl;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Gui.Properties.Resources.background;
            CancelButton = CancelAcl;
            Controls.Add(helpBtnUC1);
            Controls.Add(cbxMask);
            Controls.Add(KrbNameTextBox);
            Controls.Add(ACL_AccessTypeComboBox);
            Controls.Add(label39);
            Controls.Add(DigestRadio);
            Controls.Add(KrbRadio);
            Controls.Add(label9);
            Controls.Add(btnKrbSelect);
            Controls.Add(label14);
            Controls.Add(RealmsListBox);
            Controls.Add(PassLabel);
            Controls.Add(UserGroupLabel);
            Controls.Add(DigestPasswordTextBox);
            Controls.Add(UserNameTextBox);
            Controls.Add(UserLabel);
            Controls.Add(innerPane1);
            Controls.Add(CancelAcl);
            Controls.Add(ApplyAcl);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "ACL_DetailsForm";
            ((ISupportInitialize)infoProvider).EndInit();
            ((ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
