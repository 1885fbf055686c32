/*
 * A profile wizard page that shows and edits the work-in-progress profile held in
 * Program.WizardFlow.WIPProfile, and is kept as a single shared instance. The constructor loads
 * the name and description, takes a snapshot of the profile's per-area third-party flags, and
 * picks one of two radio buttons. The Configure handler clears every third-party flag, and the
 * Delta handler restores them from the snapshot. ValidateData checks the profile name only when
 * the hosting form is an RCS profile, and it drives the wizard's Next button. Each call that
 * reaches the host casts Parent.Parent to ProfileWizardForm, so the page must sit two container
 * levels below that form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SylaVex.Utils;
using SylaVex.DatabaseObjects;
using Gui.Utils;
using Microsoft.Win32;
using SylaVex.Model;

namespace Gui.ProfileWizard
{
    /// <summary>
    /// Summary description for WelcomePage.
    /// </summary>
    public class ProfileWelcomePage : UserControl, IProfilePage
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private AMT_SW_GUI.AMT_Lable scS_Lable3;
        private AMT_SW_GUI.AMT_Lable scS_Lable2;
        private System.Windows.Forms.TextBox ProfileDescription;
        private AMT_SW_GUI.AMT_Lable label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private Gui.Utils.SCS_ErrorProvider infoprovider;
        private System.Windows.Forms.TextBox ProfileName;
        private AMT_SW_GUI.AMT_Lable label1;

        /// <summary>
        /// Result of the last ValidateData call. It starts true, and ValidateData compares against
        /// it so that SetLastValidPage runs only when validity flips.
        /// </summary>
        private bool valid = true;
        /// <summary>
        /// Id of the profile when its runtime type is exactly WMIProfile; otherwise -1, which the
        /// uint cast wraps to 4294967295. The duplicate-name check uses it to skip the profile's
        /// own entry.
        /// </summary>
        private uint id;
        /// <summary>
        /// While false, an invalid name neither turns the label red nor disables Next.
        /// AttemptToLeave sets it to true, and so does SetPageFieldsEnabling when the profile is
        /// already invalid.
        /// </summary>
        private bool liveValidation;
        private bool wmiProfile;

        #endregion

        /// <summary>
        /// Returns the raw text, which is not trimmed the way GetData trims it.
        /// </summary>
        public string GetProfileName
        {
            get { return this.ProfileName.Text; }
        }

        #region Constructors & Singleton Implementation

        //Singleton Implementation
        protected ProfileWelcomePage(bool IsNew, bool allowDelta)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // SetData sets ProfileName.Text, which raises TextChanged. Because the control has no
            // Parent yet, that ValidateData call only resets valid to true.
            liveValidation = false;
            SetData();
            // With Parent still null, SetPrev always takes the snapshot here, so the Delta handler
            // has values to restore.
            SetPrev();
            if (!allowDelta)
            {
                // Setting Checked to true raises rbtnConfigure_CheckedChanged, which clears every
                // third-party flag on the profile, so a hidden choice still means a full
                // configure.
                this.scS_Lable2.Visible = this.label4.Visible = this.rbtnConfigure.Visible = this.rbtnDelta.Visible = this.amT_Lable1.Visible = this.amT_Lable2.Visible = this.amT_Lable3.Visible = false;
                this.rbtnConfigure.Checked = true;
            }
            else if (IsNew)
            {
                this.rbtnConfigure.Checked = true;
                this.rbtnDelta.Checked = false;
            }
            else
            {
                // An existing profile starts in delta mode when it already has any third-party
                // flag. Checking Delta restores the snapshot that was just taken, so the flags
                // keep their values.
                this.rbtnDelta.Checked = Program.WizardFlow.WIPProfile.hasAny3rdParty;
                this.rbtnConfigure.Checked = !this.rbtnDelta.Checked;
            }

            this.id = (uint)(typeof(WMIProfile) == Program.WizardFlow.WIPProfile.GetType() ? (int)((WMIProfile)Program.WizardFlow.WIPProfile).Id : -1);
            this.wmiProfile = Program.WizardFlow.WIPProfile.GetType() == typeof(WMIProfile);
            if (this.wmiProfile)
            {
                List<WMIProfile> wmiProfileList = new List<WMIProfile>();
                wmiProfileList.Add((WMIProfile)Program.WizardFlow.WIPProfile);

                // The warning icon and text appear only when the service settings store AMT and
                // the jobs table reports this profile as in use.
                if (Database.Me.serviceSettings.storesAMT && JobsTableModel.isProfileInUse(wmiProfileList))
                {
                    this.pictureBox1.Visible = this.lblWarning.Visible = true;
                }
            }
        }

        /// <summary>
        /// Once an instance exists, it is returned as is and the arguments are ignored. IsNew and
        /// allowDelta take effect only after KillPage or Dispose has cleared the instance.
        /// </summary>
        public static ProfileWelcomePage Me(bool IsNew, bool allowDelta)
        {
            lock (instanceLock)
            {
                ProfileWelcomePage wInstance; 
                if (instance == null)
                {
                    wInstance = new ProfileWelcomePage(IsNew, allowDelta);
                    instance = wInstance;
                }
                else
                    wInstance = instance;
                return wInstance;
            }
        }

        /// <summary>
        /// The Dispose override sets instance to null, so the next Me call builds a new page.
        /// </summary>
        public static void DisposeMe()
        {
            lock (instanceLock)
            {
                if (instance != null)
                    instance.Dispose();
            }
        }

        /// <summary>
        /// Unlike DisposeMe, this also clears the field itself, so instance is null even when it
        /// was null before.
        /// </summary>
        public void KillPage()
        {
            lock (instanceLock)
            {
                if (instance != null)
                    instance.Dispose();
                instance = null;
            }
        }

        #endregion

        #region IProfilePage Methods

        public string GetPageTitle()
        {
            return ScsStrings.Properties.Localised.PROFILE_START_TITLE;
        }

        public void SetPageFieldsEnabling()
        {
            // When the profile is already invalid on entry, errors show at once instead of waiting
            // for AttemptToLeave.
            liveValidation = !Program.WizardFlow.WIPProfile.Valid;
            // Name and description stay hidden: the profile details dialog, shown before the
            // wizard, takes them.
            ProfileName.Visible = label1.Visible = false;
            panelProfileDescription.Visible = false;
            changeDelta(rbtnDelta.Checked);
            // SetPrev takes a new snapshot only when the form reports that third-party settings
            // changed elsewhere in the wizard.
            SetPrev();
        }

        /// <summary>
        /// Third-party and domain flags captured from the profile. The Delta handler writes them
        /// back after Configure has cleared them.
        /// </summary>
        private bool prev802, prevACL, prevDomains, prevDomainsEnabled, prevEAC, prevInterfaces, prevpower, prevTLS, prevWiFi, prevRA, prevKVM, prevAD, prevAdmin;
        private void SetPrev()
        {
            // The snapshot is taken when the page is unhosted (during construction) or when the
            // host's has3rdPartBeenChanged flag is set. The flag is then cleared, so later calls
            // keep this snapshot until something sets it again.
            if ((this.Parent != null && ((ProfileWizardForm)this.Parent.Parent).has3rdPartBeenChanged) || this.Parent==null)
            {
                this.prev802 = Program.WizardFlow.WIPProfile._8021x3rdParty;
                this.prevACL = Program.WizardFlow.WIPProfile.ACL3rdParty;
                this.prevDomains = Program.WizardFlow.WIPProfile.Domain3rdParty;
                this.prevDomainsEnabled = Program.WizardFlow.WIPProfile.DomainEnabled;
                this.prevEAC = Program.WizardFlow.WIPProfile.Eac3rdParty;
                this.prevInterfaces = Program.WizardFlow.WIPProfile.Interfaces3rdParty;
                this.prevpower = Program.WizardFlow.WIPProfile.Power3rdParty;
                this.prevTLS = Program.WizardFlow.WIPProfile.TLS3rdParty;
                this.prevWiFi = Program.WizardFlow.WIPProfile.WiFi3rdParty;
                this.prevRA = Program.WizardFlow.WIPProfile.RA3rdParty;
                this.prevKVM = Program.WizardFlow.WIPProfile.KVM3rdParty;
                this.prevAD = Program.WizardFlow.WIPProfile.ADIntegration3rdParty;
                this.prevAdmin = Program.WizardFlow.WIPProfile.Admin3rdParty;
                if (this.Parent != null)
                {
                    ((ProfileWizardForm)this.Parent.Parent).has3rdPartBeenChanged = false;
                }
            }
        }

        /// <summary>
        /// The next page is always the third-party page, whether or not the profile is new.
        /// </summary>
        public IProfilePage GetNextPage(bool isNew)
        {
            return Profile3rdPartyPage.Me();
        }

        public IProfilePage GetPreviousPage(bool isNew)
        {
            return null;
        }

        public bool IsEnabled()
        {
            return true;
        }

        /// <summary>
        /// Returns null while the page is not hosted in a form.
        /// </summary>
        public AMT_SW_GUI.AMT_BlueLinkLable GetConnectedLinkLabel()
        {
            if (this.Parent != null)
            {
                return ((ProfileWizardForm)Parent.Parent).GetBeginLink;
            }
            return null;
        }

		public void SetData()
		{
            this.ProfileName.Text = Program.WizardFlow.WIPProfile.Name;
            this.ProfileDescription.Text = Program.WizardFlow.WIPProfile.Description;

		}

		/// <summary>
		/// Only the name is trimmed; the description is stored as typed. The method never reports
		/// failure.
		/// </summary>
		public bool GetData()
		{
            Program.WizardFlow.WIPProfile.Name = this.ProfileName.Text.Trim();
            Program.WizardFlow.WIPProfile.Description = this.ProfileDescription.Text;
            return true;
		}

        public void AttemptToLeave()
        {
            // From here on, an invalid name marks the label red and disables Next.
            liveValidation = true;
            GetData();
        }

        /// <summary>
        /// valid is reset to true on every call, so for non-RCS forms, and while unhosted, the
        /// result is always true. Examples: "Lab.1" fails on the '.'; "lab" fails when another
        /// WMIProfile with a different Id is named "LAB"; "   " fails as empty after trimming.
        /// </summary>
        public bool ValidateData()
        {
            bool invalidProfileNameCharsError = false;
            bool oldValid = valid;
            valid = true;
            if (this.Parent != null)
            {
                // RCS Profile Name validation
                if (((ProfileWizardForm)this.Parent.Parent).RCSProfile)
                {
                    // Non-printable input fails straight away, and the character and duplicate
                    // checks are skipped.
                    if (!SylaVex.Utils.Utils.IsPrintableAscii(this.ProfileName.Text))
                    {
                        invalidProfileNameCharsError = true;
                    }
                    else
                    {
                        string name = this.ProfileName.Text;

                        foreach (char invalidChar in name)
                        {
                            if (":,<>&\"'\\/*?.|".Contains(invalidChar.ToString()))
                            {
                                invalidProfileNameCharsError = true;
                            }
                        }

                        // The comparison ignores case and counts only entries whose type is
                        // exactly WMIProfile, excluding the entry whose Id equals this page's id.
                        foreach (WMIProfile wIP in Database.Me.WMIProfiles)
                        {
                            if (wIP.Name.ToLower() == this.ProfileName.Text.ToLower() && wIP.GetType() == typeof(WMIProfile) && wIP.Id != this.id)
                                invalidProfileNameCharsError = true;
                        }
                    }

                    if (invalidProfileNameCharsError || String.IsNullOrEmpty(this.ProfileName.Text.Trim()))
                    {
                        valid = false;
                    }
                    // The label turns red only when the name is invalid and live validation is on.
                    label1.ForeColor = (valid || !liveValidation) ? System.Drawing.SystemColors.ControlText : System.Drawing.Color.Red;
                }

                // Next is updated only while the page is visible, and it stays enabled for an
                // invalid name until live validation starts.
                if (this.Visible)
                {
                    ((ProfileWizardForm)Parent.Parent).WizardNextEnabled = (valid || !liveValidation);
                    if (valid != oldValid)
                    {
                        ((ProfileWizardForm)Parent.Parent).SetLastValidPage();
                    }
                }
            }
            return valid;
        }

        // Update the profile name in the wizard title
        private void ProfileName_TextChanged(object sender, System.EventArgs e)
        {
            // The title shows the untrimmed text, and every keystroke then revalidates the name.
            if (this.Parent != null)
            {
                this.Parent.Parent.Text = string.Format(ScsStrings.Properties.Localised.PROFILE_TITLE, this.ProfileName.Text);
            }
            ValidateData();
        }

        #endregion

        public string CurrentProfileName
        {
            get { return ProfileName.Text; }
        }

        /// <summary>
        /// CheckedChanged fires both when the button is checked and when it is unchecked. The scope
        /// link is synced each time, but the flags are cleared only on the check.
        /// </summary>
        private void rbtnConfigure_CheckedChanged(object sender, System.EventArgs e)
        {
            changeDelta(rbtnDelta.Checked);
            if (rbtnConfigure.Checked)
            {
                Program.WizardFlow.WIPProfile._8021x3rdParty = false;
                Program.WizardFlow.WIPProfile.ACL3rdParty = false;
                Program.WizardFlow.WIPProfile.Domain3rdParty = false;
                Program.WizardFlow.WIPProfile.Eac3rdParty = false;
                Program.WizardFlow.WIPProfile.Interfaces3rdParty = false;
                Program.WizardFlow.WIPProfile.Power3rdParty = false;
                Program.WizardFlow.WIPProfile.TLS3rdParty = false;
                Program.WizardFlow.WIPProfile.WiFi3rdParty = false;
                Program.WizardFlow.WIPProfile.RA3rdParty = false;
                Program.WizardFlow.WIPProfile.KVM3rdParty = false;
                Program.WizardFlow.WIPProfile.ADIntegration3rdParty = false;
                Program.WizardFlow.WIPProfile.Admin3rdParty = false;
                // Domain3rdParty was just set to false, so this test reduces to RAEnabled. With RA
                // enabled, the domain setting is forced on and its link enabled.
                if (Program.WizardFlow.WIPProfile.RAEnabled && !Program.WizardFlow.WIPProfile.Domain3rdParty)
                {
                    Program.WizardFlow.WIPProfile.DomainEnabled = true;
                    if (this.Parent != null)
                    {
                        ((ProfileWizardForm)this.Parent.Parent).EnableDomainsLink(true);
                    }
                }
            }
        }

        /// <summary>
        /// Restores the snapshot that SetPrev captured, including DomainEnabled, undoing what the
        /// Configure handler cleared.
        /// </summary>
        private void rbtnDelta_CheckedChanged(object sender, System.EventArgs e)
        {
            changeDelta(rbtnDelta.Checked);
            if (rbtnDelta.Checked)
            {
                Program.WizardFlow.WIPProfile._8021x3rdParty = this.prev802;
                Program.WizardFlow.WIPProfile.ACL3rdParty = this.prevACL;
                Program.WizardFlow.WIPProfile.Domain3rdParty = this.prevDomains;
                Program.WizardFlow.WIPProfile.Eac3rdParty = this.prevEAC;
                Program.WizardFlow.WIPProfile.Interfaces3rdParty = this.prevInterfaces;
                Program.WizardFlow.WIPProfile.Power3rdParty = this.prevpower;
                Program.WizardFlow.WIPProfile.TLS3rdParty = this.prevTLS;
                Program.WizardFlow.WIPProfile.WiFi3rdParty = this.prevWiFi;
                Program.WizardFlow.WIPProfile.RA3rdParty = this.prevRA;
                Program.WizardFlow.WIPProfile.KVM3rdParty = this.prevKVM;
                Program.WizardFlow.WIPProfile.ADIntegration3rdParty = this.prevAD;
                Program.WizardFlow.WIPProfile.Admin3rdParty = this.prevAdmin;
                Program.WizardFlow.WIPProfile.DomainEnabled = this.prevDomainsEnabled;
                // The domains link follows the snapshot only when RA is third-party or disabled;
                // otherwise its current state is left alone.
                if (Program.WizardFlow.WIPProfile.RA3rdParty || !Program.WizardFlow.WIPProfile.RAEnabled)
                {
                    if (this.Parent != null)
                    {
                        ((ProfileWizardForm)this.Parent.Parent).EnableDomainsLink(this.prevDomainsEnabled);
                    }
                }
            }
        }

        private void changeDelta(bool delta)
        {
            // The scope link is enabled only in delta mode.
            if (this.Parent != null)
            {
                ((ProfileWizardForm)this.Parent.Parent).EnableScopeLink(delta);
            }
        }

        #region GetHelp

        public string HelpID
        {
            get { return "5010"; }
        }

        #endregion

        #region Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Each call also clears the shared instance, including disposal driven by the host
            // form, so Me will construct a fresh page.
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
            instance = null;
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileWelcomePage));
            this.ProfileDescription = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ProfileName = new System.Windows.Forms.TextBox();
            this.label2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.rbtnDelta = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnConfigure = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblWarning = new AMT_SW_GUI.AMT_Lable(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panelProfileDescription = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelProfileName = new System.Windows.Forms.Panel();
            this.infoprovider = new Gui.Utils.SCS_ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelProfileDescription.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelProfileName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoprovider)).BeginInit();
            this.SuspendLayout();
            // 
            // ProfileDescription
            // 
            resources.ApplyResources(this.ProfileDescription, "ProfileDescription");
            this.ProfileDescription.Name = "ProfileDescription";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // ProfileName
            // 
            this.infoprovider.SetError(this.ProfileName, resources.GetString("ProfileName.Error"));
            this.infoprovider.SetIconAlignment(this.ProfileName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ProfileName.IconAlignment"))));
            resources.ApplyResources(this.ProfileName, "ProfileName");
            this.ProfileName.Name = "ProfileName";
            this.ProfileName.TextChanged += new System.EventHandler(this.ProfileName_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Name = "label2";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable1.MaximumSize = new System.Drawing.Size(515, 0);
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Name = "label1";
            // 
            // rbtnDelta
            // 
            resources.ApplyResources(this.rbtnDelta, "rbtnDelta");
            this.rbtnDelta.BackColor = System.Drawing.Color.White;
            this.rbtnDelta.Name = "rbtnDelta";
            this.rbtnDelta.TabStop = true;
            this.rbtnDelta.UseVisualStyleBackColor = true;
            this.rbtnDelta.CheckedChanged += new System.EventHandler(this.rbtnDelta_CheckedChanged);
            // 
            // rbtnConfigure
            // 
            resources.ApplyResources(this.rbtnConfigure, "rbtnConfigure");
            this.rbtnConfigure.BackColor = System.Drawing.Color.White;
            this.rbtnConfigure.Name = "rbtnConfigure";
            this.rbtnConfigure.TabStop = true;
            this.rbtnConfigure.UseVisualStyleBackColor = true;
            this.rbtnConfigure.CheckedChanged += new System.EventHandler(this.rbtnConfigure_CheckedChanged);
            // 
            // amT_Lable1
            // 
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable1.MaximumSize = new System.Drawing.Size(450, 0);
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // amT_Lable2
            // 
            resources.ApplyResources(this.amT_Lable2, "amT_Lable2");
            this.amT_Lable2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable2.MaximumSize = new System.Drawing.Size(480, 0);
            this.amT_Lable2.Name = "amT_Lable2";
            // 
            // amT_Lable3
            // 
            resources.ApplyResources(this.amT_Lable3, "amT_Lable3");
            this.amT_Lable3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable3.MaximumSize = new System.Drawing.Size(450, 0);
            this.amT_Lable3.Name = "amT_Lable3";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblWarning
            // 
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblWarning.MaximumSize = new System.Drawing.Size(490, 0);
            this.lblWarning.Name = "lblWarning";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.panelProfileName);
            this.flowLayoutPanel1.Controls.Add(this.panelProfileDescription);
            this.flowLayoutPanel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // panelProfileDescription
            // 
            this.panelProfileDescription.Controls.Add(this.label2);
            this.panelProfileDescription.Controls.Add(this.ProfileDescription);
            resources.ApplyResources(this.panelProfileDescription, "panelProfileDescription");
            this.panelProfileDescription.Name = "panelProfileDescription";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rbtnConfigure);
            this.panel2.Controls.Add(this.rbtnDelta);
            this.panel2.Controls.Add(this.amT_Lable1);
            this.panel2.Controls.Add(this.amT_Lable3);
            this.panel2.Controls.Add(this.amT_Lable2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panelProfileName
            // 
            this.panelProfileName.Controls.Add(this.label1);
            this.panelProfileName.Controls.Add(this.ProfileName);
            resources.ApplyResources(this.panelProfileName, "panelProfileName");
            this.panelProfileName.Name = "panelProfileName";
            // 
            // infoprovider
            // 
            this.infoprovider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoprovider.ContainerControl = this;
            resources.ApplyResources(this.infoprovider, "infoprovider");
            // 
            // ProfileWelcomePage
            // 
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Gui.Properties.Resources.inner_pane_center;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Name = "ProfileWelcomePage";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panelProfileDescription.ResumeLayout(false);
            this.panelProfileDescription.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelProfileName.ResumeLayout(false);
            this.panelProfileName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoprovider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private AMT_SW_GUI.AMT_RadioButton rbtnDelta;
        private AMT_SW_GUI.AMT_RadioButton rbtnConfigure;
        private AMT_SW_GUI.AMT_Lable amT_Lable2;
        private AMT_SW_GUI.AMT_Lable amT_Lable1;
        private AMT_SW_GUI.AMT_Lable amT_Lable3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private AMT_SW_GUI.AMT_Lable lblWarning;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panelProfileName;
        private System.Windows.Forms.Panel panelProfileDescription;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Guards instance across Me, DisposeMe and KillPage, so that only one page is created at a
        /// time.
        /// </summary>
        private static readonly object instanceLock = new object();
        private static ProfileWelcomePage instance;
    }
}
