/*
 * Edits the Active Directory settings of the profile being built in the wizard: either an OU
 * distinguished name or a file path, plus security groups and free-form advanced LDIF attributes.
 * SetData copies the profile into the controls and splits trailing memberof entries out of the
 * stored attributes into the groups box. GetData writes everything back and rebuilds those
 * memberof lines. ValidateData runs from the OU, path and radio change handlers, colours bad input
 * red only once liveValidation is on, and drives the wizard's Next button. A single shared page is
 * created lazily by Me and cleared again by Dispose or KillPage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using AMT_SW_GUI;

using Gui.Forms;
using Gui.Properties;
using Gui.Utils;
using Gui.Utils.errors;

using ScsStrings.Properties;

using SylaVex;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;

using Localised = ScsStrings.Properties.Localised;
using NonLocalised = ScsStrings.Properties.NonLocalised;

namespace Gui.ProfileWizard {
    public class ProfileADPage : UserControl, IProfilePage {
        /// <summary>
        /// Guards creation and disposal of the shared instance.
        /// </summary>
        private static readonly object instanceLock = new object();
        private static ProfileADPage instance;

        /// <summary>
        /// Signature of the work passed to ProgressWindow; Database.WaitForDomains is passed as one
        /// directly.
        /// </summary>
        public delegate void ProgressFunc(BackgroundWorker worker, DoWorkEventArgs e, object[] obj);

        /// <summary>
        /// Result of the last ValidateData run; comparing it with the previous value lets
        /// SetLastValidPage be called only when validity flips.
        /// </summary>
        private bool valid = true;
        /// <summary>
        /// While false, invalid input is not coloured red and Next stays enabled; AttemptToLeave
        /// and SetPageFieldsEnabling turn it on.
        /// </summary>
        private bool liveValidation;
        /// <summary>
        /// Together with hasWarningBeenShown, keeps the override warning from appearing again for
        /// unchanged advanced attribute text.
        /// </summary>
        private string lastADCustomAttrib = "";
        private bool hasWarningBeenShown;

        private IContainer components;
        private AMT_Lable label11;
        private Label label2;
        private ErrorProvider infoprovider;
        private TextBox txbPath;
        private AMT_RadioButton rbtnADOUFilePath;
        private AMT_RadioButton rbtnADOU;
        private AMT_small_Button SelectAdou;
        private TextBox Adou;
        private AMT_InnerButton btnBrowse;
        private Label lblADOU;
        private TextBox txtSecurityGroups;
        private Label label1;
        private AMT_InnerButton btnAdvancedSecGroups;
        private AMT_small_Button btnBrowseSecGroups;
        private Panel pnlSecGroupAdv;
        private Label label5;
        private TextBox txtADCustomAttributes;
        private Label label4;
        private AMT_Lable amT_Lable1;
        private Label label3;
        private Panel panel1;
        private Label lblAdvGroupError;
        private AMT_CheckBox chkUseAMTHostName;

        /// <summary>
        /// InitializeComponent must run first so the controls exist and their handlers are wired;
        /// the radio Checked changes made by SetData then run validation through those handlers.
        /// </summary>
        protected ProfileADPage() {
            InitializeComponent();
            SetData();
            liveValidation = false;

            // In a workgroup, a WMI-only profile gets the OU option disabled with an error icon;
            // any other profile gets the normally read-only OU box made editable so an OU can be
            // typed.
            if (Database.Me.Workgroup) {
                // if the profile is WMI only you need AD integration
                if (Program.WizardFlow.WIPProfile.GetType() == typeof(WMIProfile)) {
                    rbtnADOU.Enabled = false;
                    infoprovider.SetError(rbtnADOU, Localised.You_are_currently_working_within_a_workgroup__no_AD_can_be_reached);
                }
                else {
                    Adou.ReadOnly = false;
                }
            }

            // The file browse button is shown only in LOCAL wizard mode.
            btnBrowse.Visible = (Program.WizardFlow.Mode == WizardState.WizardMode.LOCAL);
            ValidateData();
        }

        public string HelpID {
            get { return "5025"; }
        }

        /// <summary>
        /// Returns the shared page, building it on first use.
        /// </summary>
        public static ProfileADPage Me() {
            lock (instanceLock) {
                return instance ?? (instance = new ProfileADPage());
            }
        }

        /// <summary>
        /// Relies on the Dispose override to null the instance; KillPage also nulls it explicitly.
        /// </summary>
        public static void DisposeMe() {
            lock (instanceLock) {
                if (instance != null) {
                    instance.Dispose();
                }
            }
        }

        public void KillPage() {
            lock (instanceLock) {
                if (instance != null) {
                    instance.Dispose();
                }
                instance = null;
            }
        }

        public string GetPageTitle() {
            return String.Format(Localised.PROFILE_OPTIONAL_TITLE_HEADER, Localised.Active_Directory_Integration);
        }

        /// <summary>
        /// The page sits in a container whose parent is the ProfileWizardForm, so Parent.Parent is
        /// cast to it. RCS profiles hide both radio buttons and the path box and show the host-name
        /// checkbox; lblADOU then takes the OU radio's text and image so the OU row keeps its
        /// caption.
        /// </summary>
        public void SetPageFieldsEnabling() {
            liveValidation = !Program.WizardFlow.WIPProfile.Valid;
            
            if (Parent != null) {
                rbtnADOUFilePath.Visible = txbPath.Visible = rbtnADOU.Visible = !((ProfileWizardForm)Parent.Parent).RCSProfile;
                chkUseAMTHostName.Visible = ((ProfileWizardForm)Parent.Parent).RCSProfile;
                if(!rbtnADOUFilePath.Visible) {
                    lblADOU.Text = rbtnADOU.Text;
                    lblADOU.BackgroundImage = rbtnADOU.BackgroundImage;
                }
            }
            
            // Reruns the radio handler so control enabling and validation match the current state.
            rbtnADOU_CheckedChanged(null, null);
        }
        
        public IProfilePage GetNextPage(bool isNew) {
            return ProfileAclPage.Me();
        }

        public IProfilePage GetPreviousPage(bool isNew) {
            return ProfileSubProfilesPage.Me(isNew);
        }

        /// <summary>
        /// The page takes part in the wizard only when AD integration is on and is not handled by a
        /// third party.
        /// </summary>
        public bool IsEnabled() {
            return Program.WizardFlow.WIPProfile.ADIntegrationEnabled && !Program.WizardFlow.WIPProfile.ADIntegration3rdParty;
        }

        public AMT_BlueLinkLable GetConnectedLinkLabel() {
            return Parent != null ? ((ProfileWizardForm)Parent.Parent).GetADLink : null;
        }

        public void SetData() {
            Adou.Text = Program.WizardFlow.WIPProfile.ADOU;
            txbPath.Text = Program.WizardFlow.WIPProfile.ADPath;
            txtSecurityGroups.Text = Program.WizardFlow.WIPProfile.ADCustomAttributes;
            
            // File path mode is chosen when the profile says so, or in a workgroup when no OU is
            // stored; for example, a new profile in a workgroup with an empty ADOU starts in file
            // path mode.
            rbtnADOUFilePath.Checked = Program.WizardFlow.WIPProfile.ADPathBased || (Database.Me.Workgroup && string.IsNullOrEmpty(Program.WizardFlow.WIPProfile.ADOU));
            rbtnADOU.Checked = !rbtnADOUFilePath.Checked;
            chkUseAMTHostName.Checked = Program.WizardFlow.WIPProfile.ADIsADobjectNameOSHostName;
            string attribs = Program.WizardFlow.WIPProfile.ADCustomAttributes;
            var ldif = new LDIFParser(new AMTADAttributes());

            if(!string.IsNullOrEmpty(Adou.Text)) {
                EnableSecurityGroupButtons(true);
            }
            // Collects memberof entries, matched case-insensitively, from the start of attS after
            // the Reverse call and stops at the first other key. Each collected entry is removed
            // from the parser, so ldif.ToString() renders only the remaining attributes. The group
            // values are joined with ';' for the groups box.
            try {
                ldif.Parse(attribs);
                var attS = ldif.Attributes;
                attS.Reverse();
                var secGroups = new List<string>();
                foreach(var a in attS) {
                    if(a.Key.ToLower().Equals("memberof")) {
                        secGroups.Add(a.Value.TextValue);
                        ldif.Remove(a);
                    }
                    else {
                        break;
                    }
                }
                this.txtADCustomAttributes.Text = ldif.ToString();
                this.txtSecurityGroups.Text = string.Join(";", secGroups.ToArray());
            }
            catch(TextParsingException) {
                // Unparsed text is kept as advanced attributes, not as groups.
                this.txtADCustomAttributes.Text = (attribs ?? "").TrimEnd('\n');
                this.txtSecurityGroups.Text = "";
            }
            // Stored advanced attributes open the advanced panel straight away, and the button
            // that would open it is disabled.
            if(this.txtADCustomAttributes.Text.Length > 0) {
                pnlSecGroupAdv.Visible = true;
                btnAdvancedSecGroups.Enabled = false;
            }
        }

        /// <summary>
        /// Only the selected source is stored; the other is saved as "". The custom attributes
        /// become the advanced text plus a newline, then one "memberof:" line per ';'-separated
        /// group, with no trimming. For example, advanced "a:1" and groups "G1;G2" give
        /// "a:1\nmemberof:G1\nmemberof:G2\n". Always returns true.
        /// </summary>
        public bool GetData() {
            // Store values here.
            Program.WizardFlow.WIPProfile.ADOU = rbtnADOU.Checked ? Adou.Text : "";
            Program.WizardFlow.WIPProfile.ADPath = rbtnADOUFilePath.Checked ? txbPath.Text : "";
            Program.WizardFlow.WIPProfile.ADPathBased = rbtnADOUFilePath.Checked;
            Program.WizardFlow.WIPProfile.ADIsADobjectNameOSHostName = chkUseAMTHostName.Checked;
            Program.WizardFlow.WIPProfile.ADCustomAttributes = txtADCustomAttributes.Text +
                (txtADCustomAttributes.Text.Length > 0 ? "\n" : "");
            if(txtSecurityGroups.Text.Length > 0) {
                Array.ForEach(txtSecurityGroups.Text.Split(new[] {';'}),
                    x => Program.WizardFlow.WIPProfile.ADCustomAttributes += "memberof:" + x + "\n");
            }

            return true;
        }

        /// <summary>
        /// From now on, validation shows errors and can disable Next.
        /// </summary>
        public void AttemptToLeave() {
            liveValidation = true;
        }

        /// <summary>
        /// Only one radio is checked, so either the OU check or the file check sets valid; a parse
        /// error in the advanced attributes can then set it false. Next is enabled when the input
        /// is valid or live validation is still off.
        /// </summary>
        public bool ValidateData() {
            bool oldValid = valid;
            if (rbtnADOU.Checked) {
                valid = !string.IsNullOrEmpty(Adou.Text);
                if (valid) {
                    valid = ActiveDirectoryManager.ValidateADOUString(Adou.Text);
                }
                lblADOU.ForeColor = rbtnADOU.ForeColor = valid || !liveValidation ? SystemColors.ControlText : Color.Red;
            }
            else {
                lblADOU.ForeColor = rbtnADOU.ForeColor = SystemColors.ControlText;            
            }

            if (rbtnADOUFilePath.Checked) {
                // The file must exist on disk, not just be named.
                valid = !string.IsNullOrEmpty(txbPath.Text) && File.Exists(txbPath.Text);
                rbtnADOUFilePath.ForeColor = valid || !liveValidation ? SystemColors.ControlText : Color.Red;
            }
            else {
                rbtnADOUFilePath.ForeColor = SystemColors.ControlText;
            }

            if (Parent != null && Visible) {
                ((ProfileWizardForm)Parent.Parent).WizardNextEnabled = valid || !liveValidation;
                if(valid != oldValid) { 
                    ((ProfileWizardForm)Parent.Parent).SetLastValidPage();               
                }
            }
            // Advanced attributes are parsed only under live validation; the current groups are
            // passed along, and the returned conflicts list the entries that override defaults.
            var p = new LDIFParser(new AMTADAttributes());
            lblAdvGroupError.Text = string.Empty;
            var woParent = Parent != null ? ((ProfileWizardForm)Parent.Parent) : null;
            if (liveValidation) {
                try {
                    var conflicts = p.Parse(txtADCustomAttributes.Text, GetSecurityGroupsFQDNs());
                    // The flag survives only while the text is unchanged; for example, after a
                    // warning for "x:1", editing it to "x:2" clears the flag so the next conflict
                    // warns again.
                    hasWarningBeenShown = hasWarningBeenShown && lastADCustomAttrib == txtADCustomAttributes.Text;
                    if(conflicts.Count > 0 && !hasWarningBeenShown) {
                        // The dialog appears only while this page is the wizard's current page,
                        // yet lastADCustomAttrib is recorded either way.
                        if(woParent != null && woParent.currentPage == this){
                            MessageManager.ShowWarningMessage(Localised.Warning__The_following_will_override_defaults_ +
                                                           Environment.NewLine +
                                                           string.Join(Environment.NewLine, conflicts.ToArray()),
                                                            Localised.Warnings_Validating_Advanced_Attributes,
                                                            MessageBoxButtons.OK);
                            hasWarningBeenShown = true;
                        }
                        lastADCustomAttrib = txtADCustomAttributes.Text;
                    }
                    else {
                        txtADCustomAttributes.ForeColor = Color.Black;
                    }
                }
                catch (TextParsingException parseError) {
                    // A parse failure shows the parser message, marks the page invalid and turns
                    // the advanced text red.
                    lblAdvGroupError.Text = Localised.ERROR + ": " + parseError.Message;
                    valid = false;
                    txtADCustomAttributes.ForeColor = Color.Red;
                }
            }
            // Keeps the advanced button disabled for as long as the panel is shown.
            if(pnlSecGroupAdv.Visible) {
                btnAdvancedSecGroups.Enabled = false;
            }
            return valid;
        }

        /// <summary>
        /// Enables the OU or path controls according to the checked radio and enables the group
        /// controls only when an OU is set. Setting TabStop on both radios keeps each of them
        /// reachable with Tab.
        /// </summary>
        private void rbtnADOU_CheckedChanged(object sender, EventArgs e) {
            Adou.Enabled = SelectAdou.Enabled = rbtnADOU.Checked;
            btnBrowse.Enabled = txbPath.Enabled = rbtnADOUFilePath.Checked;
            EnableSecurityGroupButtons(!string.IsNullOrEmpty(Adou.Text));
            ValidateData();
            rbtnADOUFilePath.TabStop = true;
            rbtnADOU.TabStop = true;
        }

        /// <summary>
        /// If domain data is not yet loaded, waits for it in a progress dialog and returns when it
        /// is still missing. A chosen OU is accepted only when domain data is not loaded or at
        /// least one domain node exists. Picking a different OU clears the groups.
        /// </summary>
        private void SelectAdou_Click(object sender, EventArgs e) {
            string oldADOU = Adou.Text;
            Cursor.Current = Cursors.WaitCursor;
            if (!Database.Me.DomainsUpdated) {
                using (var loadingdialog = new ProgressWindow(new ProgressFunc(Database.WaitForDomains), null, Localised.LOADING_DOMAINS_DATA, "", true, false)) {
                    loadingdialog.ShowDialog();
                }
                if (!Database.Me.DomainsUpdated) {
                    return;
                }
            }

            using (var selectDialog = new SelectADOU()) {
                if (selectDialog.ShowDialog() == DialogResult.OK) {
                    // Check the AD is still present.
                    if (Database.Me.DomainsUpdated == false || (Database.Me.DomainsNodes != null && Database.Me.DomainsNodes.Count >= 1)) {
                        // Only enable certain bits if a domail is found.

                        Adou.Text = selectDialog.Path;
                        bool isEnabled = !string.IsNullOrEmpty(Adou.Text);
                        EnableSecurityGroupButtons(isEnabled);
                        if(oldADOU != Adou.Text) {
                            // We need to reset the security groups
                            txtSecurityGroups.Text = "";
                        }
                    }
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The advanced button is recomputed whatever toEnable is: enabled only while the panel is
        /// hidden and an OU is set. For example, toEnable true with the panel visible still leaves
        /// it disabled.
        /// </summary>
        private void EnableSecurityGroupButtons(bool toEnable) {
            btnAdvancedSecGroups.Enabled = 
                btnBrowseSecGroups.Enabled = 
                txtSecurityGroups.Enabled = toEnable;
            btnAdvancedSecGroups.Enabled = !pnlSecGroupAdv.Visible && !string.IsNullOrEmpty(Adou.Text);
        }

        /// <summary>
        /// Derives the domain from the OU distinguished name, requests its groups and domains, then
        /// waits for both in one progress dialog. It returns early if the groups did not load.
        /// Current groups found in the loaded set are preselected, and the result is joined with ";
        /// ".
        /// </summary>
        private void btnBrowseSecGroups_Click(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            string domain = ActiveDirectoryManager.GetDomainFromDistinguishedName(Adou.Text);
            
            Database.Me.GetSecurityGroups(domain);
            Database.Me.GetDomains(domain);

            using (var loaddialog =
                new ProgressWindow(new ProgressFunc(delegate(BackgroundWorker worker, DoWorkEventArgs args, object[] items) {
                    Database.WaitForSecurityGroups(worker, args, items);
                    Database.WaitForADDomains(worker, args, items);
                }),null, Localised.LOADING_SECGROUPS_DATA, "", true, false))
            {
                loaddialog.ShowDialog();
            }

            if(!Database.Me.SecGroupsUpdated) {
                return;
            }

            var defaultsgs = GetSecurityGroups();
            using (var dlg = new SelectADSecGroups(new List<string>(defaultsgs))) {
                if (dlg.ShowDialog() == DialogResult.OK) {
                    txtSecurityGroups.Text = string.Join("; ", dlg.SelectedGroups.Values.ToArray());
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Raw split without trimming; empty text yields a list holding one empty string. It is
        /// used as parse context in ValidateData.
        /// </summary>
        private List<string> GetSecurityGroupsFQDNs() {
            return new List<string>(txtSecurityGroups.Text.Split(new[] {';'}));
        }

        /// <summary>
        /// Trims each entry and keeps only groups known to the loaded set, or all entries when no
        /// set is loaded.
        /// </summary>
        private List<string> GetSecurityGroups() {
            var list = new List<string>();
            foreach(var sgfqdn in txtSecurityGroups.Text.Split(new[] {';'})) {
                var sg = sgfqdn.Trim();
                if (Database.Me.SecurityGroups == null || Database.Me.SecurityGroups.ContainsKey(sg)) {
                    list.Add(sgfqdn.Trim());
                }
            }
            return list;
        }

        private void txbPath_TextChanged(object sender, EventArgs e) {
            ValidateData();
        }

        private void Adou_TextChanged(object sender, EventArgs e) {
            ValidateData();
        }

        /// <summary>
        /// Setting txbPath.Text raises its TextChanged handler, which revalidates the page.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e) {
            using (var openFileDialog1 = new OpenFileDialog()) {
                openFileDialog1.RestoreDirectory = true;
                openFileDialog1.DefaultExt = "*.cer";
                openFileDialog1.Filter = Localised.XML_Files + NonLocalised.___xml + "|" + Localised.All_files + NonLocalised.__________all_files;
                if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                    if (openFileDialog1.FileName.Length > 0) {
                      txbPath.Text = openFileDialog1.FileName;
                      EnableSecurityGroupButtons(true);
                    }
                }
            }
        }

        /// <summary>
        /// Once shown, the panel is hidden again only by switching to file path mode.
        /// </summary>
        private void btnAdvancedSecGroups_Click(object sender, EventArgs e) {
            pnlSecGroupAdv.Visible = true;
            btnAdvancedSecGroups.Enabled = false;
        }

        /// <summary>
        /// Clearing the wizard's AcceptButton means pressing Enter on this page clicks no default
        /// button.
        /// </summary>
        private void ProfileADPage_Load(object sender, EventArgs e) {
            if(Parent != null && Parent.Parent != null && Parent.Parent is ProfileWizardForm) {
                ((ProfileWizardForm) Parent.Parent).AcceptButton = null;
            }
        }

        /// <summary>
        /// File path mode disables the group controls and hides the advanced panel; the advanced
        /// text stays in its box and GetData still saves it.
        /// </summary>
        private void rbtnADOUFilePath_CheckedChanged(object sender, EventArgs e) {
            if(rbtnADOUFilePath.Checked) {
                EnableSecurityGroupButtons(false);
                btnAdvancedSecGroups.Enabled = false;
                pnlSecGroupAdv.Visible = false;
            }
        }

        /// <summary>
        /// Nulling the static instance makes the next Me call build a fresh page.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
            instance = null;
        }

        /// <summary>
        /// Designer layout: creates the controls, applies localized resources and wires the change
        /// and click handlers that drive validation and enabling.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileADPage));
            this.label2 = new System.Windows.Forms.Label();
            this.infoprovider = new System.Windows.Forms.ErrorProvider(this.components);
            this.chkUseAMTHostName = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.label11 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.Adou = new System.Windows.Forms.TextBox();
            this.SelectAdou = new AMT_SW_GUI.AMT_small_Button(this.components);
            this.rbtnADOU = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnADOUFilePath = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.txbPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.lblADOU = new System.Windows.Forms.Label();
            this.txtSecurityGroups = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnAdvancedSecGroups = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnBrowseSecGroups = new AMT_SW_GUI.AMT_small_Button(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.txtADCustomAttributes = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlSecGroupAdv = new System.Windows.Forms.Panel();
            this.lblAdvGroupError = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.infoprovider)).BeginInit();
            this.pnlSecGroupAdv.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // infoprovider
            // 
            this.infoprovider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoprovider.ContainerControl = this;
            resources.ApplyResources(this.infoprovider, "infoprovider");
            // 
            // chkUseAMTHostName
            // 
            resources.ApplyResources(this.chkUseAMTHostName, "chkUseAMTHostName");
            this.chkUseAMTHostName.BackColor = System.Drawing.Color.White;
            this.chkUseAMTHostName.Name = "chkUseAMTHostName";
            this.chkUseAMTHostName.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.White;
            this.label11.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label11.Name = "label11";
            // 
            // Adou
            // 
            resources.ApplyResources(this.Adou, "Adou");
            this.Adou.Name = "Adou";
            this.Adou.ReadOnly = true;
            this.Adou.TextChanged += new System.EventHandler(this.Adou_TextChanged);
            // 
            // SelectAdou
            // 
            this.SelectAdou.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.SelectAdou, "SelectAdou");
            this.SelectAdou.FlatAppearance.BorderSize = 0;
            this.SelectAdou.Name = "SelectAdou";
            this.SelectAdou.UseVisualStyleBackColor = true;
            this.SelectAdou.Click += new System.EventHandler(this.SelectAdou_Click);
            // 
            // rbtnADOU
            // 
            resources.ApplyResources(this.rbtnADOU, "rbtnADOU");
            this.rbtnADOU.BackColor = System.Drawing.Color.White;
            this.rbtnADOU.Name = "rbtnADOU";
            this.rbtnADOU.TabStop = true;
            this.rbtnADOU.UseVisualStyleBackColor = true;
            this.rbtnADOU.CheckedChanged += new System.EventHandler(this.rbtnADOU_CheckedChanged);
            // 
            // rbtnADOUFilePath
            // 
            resources.ApplyResources(this.rbtnADOUFilePath, "rbtnADOUFilePath");
            this.rbtnADOUFilePath.BackColor = System.Drawing.Color.White;
            this.rbtnADOUFilePath.Name = "rbtnADOUFilePath";
            this.rbtnADOUFilePath.TabStop = true;
            this.rbtnADOUFilePath.UseVisualStyleBackColor = true;
            this.rbtnADOUFilePath.CheckedChanged += new System.EventHandler(this.rbtnADOUFilePath_CheckedChanged);
            // 
            // txbPath
            // 
            resources.ApplyResources(this.txbPath, "txbPath");
            this.txbPath.Name = "txbPath";
            this.txbPath.TextChanged += new System.EventHandler(this.txbPath_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.CanBeWide = false;
            this.btnBrowse.FlatAppearance.BorderSize = 0;
            this.btnBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnBrowse.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblADOU
            // 
            resources.ApplyResources(this.lblADOU, "lblADOU");
            this.lblADOU.Name = "lblADOU";
            // 
            // txtSecurityGroups
            // 
            this.txtSecurityGroups.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.txtSecurityGroups, "txtSecurityGroups");
            this.txtSecurityGroups.Name = "txtSecurityGroups";
            this.txtSecurityGroups.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // btnAdvancedSecGroups
            // 
            this.btnAdvancedSecGroups.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnAdvancedSecGroups, "btnAdvancedSecGroups");
            this.btnAdvancedSecGroups.CanBeWide = false;
            this.btnAdvancedSecGroups.FlatAppearance.BorderSize = 0;
            this.btnAdvancedSecGroups.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnAdvancedSecGroups.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnAdvancedSecGroups.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnAdvancedSecGroups.Name = "btnAdvancedSecGroups";
            this.btnAdvancedSecGroups.UseVisualStyleBackColor = true;
            this.btnAdvancedSecGroups.Click += new System.EventHandler(this.btnAdvancedSecGroups_Click);
            // 
            // btnBrowseSecGroups
            // 
            this.btnBrowseSecGroups.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnBrowseSecGroups, "btnBrowseSecGroups");
            this.btnBrowseSecGroups.FlatAppearance.BorderSize = 0;
            this.btnBrowseSecGroups.Name = "btnBrowseSecGroups";
            this.btnBrowseSecGroups.UseVisualStyleBackColor = true;
            this.btnBrowseSecGroups.Click += new System.EventHandler(this.btnBrowseSecGroups_Click);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // amT_Lable1
            // 
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.BackColor = System.Drawing.Color.White;
            this.amT_Lable1.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Name = "label4";
            // 
            // txtADCustomAttributes
            // 
            resources.ApplyResources(this.txtADCustomAttributes, "txtADCustomAttributes");
            this.txtADCustomAttributes.Name = "txtADCustomAttributes";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Name = "label5";
            // 
            // pnlSecGroupAdv
            // 
            this.pnlSecGroupAdv.BackgroundImage = Resources.inner_pane_center;
            this.pnlSecGroupAdv.Controls.Add(this.lblAdvGroupError);
            this.pnlSecGroupAdv.Controls.Add(this.label5);
            this.pnlSecGroupAdv.Controls.Add(this.txtADCustomAttributes);
            this.pnlSecGroupAdv.Controls.Add(this.label4);
            this.pnlSecGroupAdv.Controls.Add(this.amT_Lable1);
            this.pnlSecGroupAdv.Controls.Add(this.label3);
            resources.ApplyResources(this.pnlSecGroupAdv, "pnlSecGroupAdv");
            this.pnlSecGroupAdv.Name = "pnlSecGroupAdv";
            // 
            // lblAdvGroupError
            // 
            resources.ApplyResources(this.lblAdvGroupError, "lblAdvGroupError");
            this.lblAdvGroupError.BackColor = System.Drawing.Color.Transparent;
            this.lblAdvGroupError.ForeColor = System.Drawing.Color.Red;
            this.lblAdvGroupError.Name = "lblAdvGroupError";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // ProfileADPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = Resources.inner_pane_center;
            this.Controls.Add(this.chkUseAMTHostName);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnBrowseSecGroups);
            this.Controls.Add(this.pnlSecGroupAdv);
            this.Controls.Add(this.btnAdvancedSecGroups);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSecurityGroups);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txbPath);
            this.Controls.Add(this.rbtnADOUFilePath);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.rbtnADOU);
            this.Controls.Add(this.SelectAdou);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Adou);
            this.Controls.Add(this.lblADOU);
            this.Name = "ProfileADPage";
            this.Load += new System.EventHandler(this.ProfileADPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.infoprovider)).EndInit();
            this.pnlSecGroupAdv.ResumeLayout(false);
            this.pnlSecGroupAdv.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
