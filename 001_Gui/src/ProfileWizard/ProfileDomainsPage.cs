/*
 * Edits the list of enterprise domain suffixes for the profile being built in
 * Program.WizardFlow.WIPProfile, as one page of the profile wizard. Me() hands out a single shared
 * page, and Dispose clears it so the next Me() builds a fresh one. SetData copies the profile's
 * domains into the list box as domainEntry items, and GetData writes the list back. The Add and
 * Change dialogs keep names unique regardless of case and hold the list under five entries.
 * ValidateData requires at least one domain and enables the wizard's Next button, but marks an
 * error only once liveValidation is on.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Forms;
using Gui.Properties;
using Gui.Utils;
using ScsStrings.Properties;

#endregion

namespace Gui.ProfileWizard
{
    /// <summary>
    /// List box item wrapping one domain name; equality compares DomainName with ordinal string
    /// comparison, and null or DBNull compare unequal.
    /// </summary>
    public struct domainEntry
    {
        public string DomainName { get; set; }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj != DBNull.Value && obj != null && ((domainEntry)obj).DomainName == DomainName;
        }
    }

    public class ProfileDomainsPage : UserControl, IProfilePage
    {
        private static readonly Object instanceLock = new Object();
        /// <summary>
        /// While false, an invalid list neither turns the label red nor disables Next;
        /// AttemptToLeave and an already invalid profile switch it on.
        /// </summary>
        private bool liveValidation;
        /// <summary>
        /// Shared page returned by Me(); null until first use and reset to null by Dispose.
        /// </summary>
        private static ProfileDomainsPage instance;
        /// <summary>
        /// Result of the previous ValidateData call, starting true, so only a change in validity
        /// triggers SetLastValidPage.
        /// </summary>
        private bool valid = true;

        /// <summary>
        /// Protected so pages come from Me(); the handler call with nulls disables Change and
        /// Remove because nothing is selected yet.
        /// </summary>
        protected ProfileDomainsPage()
        {
            InitializeComponent();
            liveValidation = false;
            SetData();
            listBoxDomain_SelectedValueChanged(null, null);
        }

        public static ProfileDomainsPage Me()
        {
            lock (instanceLock)
            {
                return instance ?? (instance = new ProfileDomainsPage());
            }
        }

        public static void DisposeMe()
        {
            lock (instanceLock)
            {
                if (instance != null)
                    instance.Dispose();
            }
        }

        /// <summary>
        /// Unlike DisposeMe, also clears the field under the lock before the next Me() call.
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

        public String GetPageTitle()
        {
            return String.Format(Localised.PROFILE_OPTIONAL_TITLE_HEADER, Localised.PROFILE_DOMAINS_TITLE);
        }


        /// <summary>
        /// Controls are usable only when the domain feature is on and not handled by a third party;
        /// the host VPN box needs at least one domain, and New needs fewer than five.
        /// </summary>
        public void SetPageFieldsEnabling()
        {
            bool isEnabled = Program.WizardFlow.WIPProfile.DomainEnabled && !Program.WizardFlow.WIPProfile.Domain3rdParty;

            listBoxDomain.Enabled = isEnabled;
            EnableHostVpnCheckbox.Enabled = (listBoxDomain.Items.Count > 0) & isEnabled;
            DomainChangeButton.Enabled = isEnabled;
            pictureBox1.Visible = lblEDwarning.Enabled = isEnabled;
            DomainNewButton.Enabled = (listBoxDomain.Items.Count < 5) & isEnabled;
            DomainRemoveButton.Enabled = isEnabled;

            // Change and Remove were just enabled for every case, so the selection handler narrows
            // them back to having a selected item.
            if (isEnabled)
                listBoxDomain_SelectedValueChanged(null, null);

            // A profile already marked invalid shows its errors at once instead of waiting for
            // AttemptToLeave.
            liveValidation = !Program.WizardFlow.WIPProfile.Valid;
        }

        public IProfilePage GetNextPage(bool isNew)
        {
            return ProfileRA_page.Me();
        }

        public IProfilePage GetPreviousPage(bool isNew)
        {
            return ProfileAclPage.Me();
        }

        public bool IsEnabled()
        {
            return Program.WizardFlow.WIPProfile.DomainEnabled && !Program.WizardFlow.WIPProfile.Domain3rdParty;
        }

        /// <summary>
        /// The page sits two levels below the wizard form; without a parent there is no link to
        /// return.
        /// </summary>
        public AMT_BlueLinkLable GetConnectedLinkLabel()
        {
            return Parent != null ? ((ProfileWizardForm)Parent.Parent).GetDomainsLink : null;
        }


        /// <summary>
        /// When the profile has no domains, the host VPN box ends unchecked and disabled, whatever
        /// the profile's EnableHostVpn value was.
        /// </summary>
        public void SetData()
        {
            EnableHostVpnCheckbox.Checked = Program.WizardFlow.WIPProfile.EnableHostVpn;

            if (listBoxDomain.Items != null)
            {
                listBoxDomain.Items.Clear();
            }

            if (Program.WizardFlow.WIPProfile.EnterpriseDomains != null)
            {
                foreach (String dom in Program.WizardFlow.WIPProfile.EnterpriseDomains)
                {
                    domainEntry newDomain = new domainEntry();
                    newDomain.DomainName = dom;
                    listBoxDomain.Items.Add(newDomain);
                }
            }
            listBoxDomain.DisplayMember = "domainName";

            if (listBoxDomain.Items.Count < 1)
            {
                EnableHostVpnCheckbox.Checked = EnableHostVpnCheckbox.Enabled = false;
            }
        }

        /// <summary>
        /// With the domain feature off the profile is left untouched; otherwise EnterpriseDomains
        /// is replaced in list order. It returns true in every case.
        /// </summary>
        public bool GetData()
        {

            if (!Program.WizardFlow.WIPProfile.DomainEnabled)
            {
                return true;
            }

            Program.WizardFlow.WIPProfile.EnableHostVpn = EnableHostVpnCheckbox.Checked;

            Program.WizardFlow.WIPProfile.EnterpriseDomains.Clear();
            foreach (domainEntry dom in listBoxDomain.Items)
            {
                Program.WizardFlow.WIPProfile.EnterpriseDomains.Add(dom.DomainName);
            }

            return true;
        }

        public bool HasEnterpriseDomain()
        {
            return listBoxDomain.Items.Cast<domainEntry>().Any();
        }

        public void AttemptToLeave()
        {
            liveValidation = true;
        }

        /// <summary>
        /// Without a parent the result stays true. With one, both the RA/WiFi branch and the check
        /// below require a non-empty list, so zero domains gives false and one or more gives true.
        /// </summary>
        public bool ValidateData()
        {
            bool tempValid = valid;
            valid = true;
            if (Parent != null)
            {
                if ((Program.WizardFlow.WIPProfile.RAEnabled && !Program.WizardFlow.WIPProfile.RA3rdParty) || (Program.WizardFlow.WIPProfile.WiFiEnabled && !Program.WizardFlow.WIPProfile.WiFi3rdParty && Program.WizardFlow.WIPProfile.WiFiConnectionless))
                {
                    bool validEntries = false;
                    foreach (domainEntry dom in listBoxDomain.Items)
                    {
                        validEntries = true;
                        break;
                    }
                    valid = validEntries;
                }
                valid = valid && listBoxDomain.Items.Count > 0;
            }

            // The label turns red only when invalid and live validation is on.
            domainLable.ForeColor = !valid && liveValidation ? Color.Red : SystemColors.ControlText;

            // Next stays enabled while not live-validating. Example: removing the last domain with
            // liveValidation on sets valid from true to false, disables Next and calls
            // SetLastValidPage once.
            if (Parent != null && Visible)
            {
                ((ProfileWizardForm)Parent.Parent).WizardNextEnabled = valid || !liveValidation;
                if (valid != tempValid)
                    ((ProfileWizardForm)Parent.Parent).SetLastValidPage();
            }
            return valid;
        }

        /// <summary>
        /// The dialog gets a snapshot of the current names; a name matching one of them regardless
        /// of case is dropped silently, though the VPN box is still enabled.
        /// </summary>
        private void DomainNewButton_Click(object sender, EventArgs e)
        {
            List<String> enterpriseDomains = listBoxDomain.Items.Cast<domainEntry>().Select(row => { domainEntry currRow = row; return currRow.DomainName; }).ToList();

            using (var newFqdnSuffix = new AddFQDNSuffix(enterpriseDomains, ""))
            {
                if (newFqdnSuffix.ShowDialog() == DialogResult.OK)
                {
                    domainEntry newDomain = new domainEntry();
                    newDomain.DomainName = newFqdnSuffix.NewFqdnSuffix;

                    // only add if unique to list
                    if (!enterpriseDomains.Exists(domain1 => domain1.ToUpper() == newDomain.DomainName.ToUpper()))
                        listBoxDomain.Items.Add(newDomain);

                    EnableHostVpnCheckbox.Enabled = true;
                    ValidateData();
                    DomainNewButton.Enabled = listBoxDomain.Items.Count < 5;
                }
            }
        }


        /// <summary>
        /// Removing the last domain also unchecks and disables host VPN, matching SetData's
        /// empty-list rule.
        /// </summary>
        private void DomainRemoveButton_Click(object sender, EventArgs e)
        {
            if (listBoxDomain.SelectedIndex == -1)
            {
                return;
            }

            listBoxDomain.Items.RemoveAt(listBoxDomain.SelectedIndex);
            ValidateData();
            DomainNewButton.Enabled = listBoxDomain.Items.Count < 5;

            if (listBoxDomain.Items.Count < 1)
            {
                EnableHostVpnCheckbox.Enabled = false;
                EnableHostVpnCheckbox.Checked = false;
            }
        }

        /// <summary>
        /// The edited entry is removed and appended at the end, so a changed domain moves to the
        /// bottom of the list.
        /// </summary>
        private void DomainChangeButton_Click(object sender, EventArgs e)
        {
            if (listBoxDomain.SelectedIndex == -1)
            {
                return;
            }

            var selectedItem = (domainEntry)listBoxDomain.Items[listBoxDomain.SelectedIndex];

            List<String> enterpriseDomains = listBoxDomain.Items.Cast<domainEntry>().Select(row => { domainEntry currRow = row; return currRow.DomainName; }).ToList();

            using (var changeFqdnSuffix = new AddFQDNSuffix(enterpriseDomains, selectedItem.DomainName))
            {
                if (changeFqdnSuffix.ShowDialog() == DialogResult.OK)
                {
                    listBoxDomain.Items.RemoveAt(listBoxDomain.SelectedIndex);
                    // selectedItem is a struct copy, so renaming it leaves list items alone; the
                    // copy is what gets re-added.
                    selectedItem.DomainName = changeFqdnSuffix.NewFqdnSuffix;

                    // only add if unique to list
                    if (!enterpriseDomains.Exists(domain1 => domain1.ToUpper() == selectedItem.DomainName.ToUpper()))
                        listBoxDomain.Items.Add(selectedItem);
                }
            }
            // Runs whether or not the dialog was accepted, so Next and the New limit always
            // reflect the current count.
            ValidateData();
            DomainNewButton.Enabled = listBoxDomain.Items.Count < 5;
        }

        private void listBoxDomain_SelectedValueChanged(object sender, EventArgs e)
        {
            if (listBoxDomain.SelectedIndex == -1)
            {
                DomainChangeButton.Enabled = false;
                DomainRemoveButton.Enabled = false;
                return;
            }
            DomainChangeButton.Enabled = true;
            DomainRemoveButton.Enabled = true;
        }

        public string HelpID
        {
            get { return "5055"; }
        }

        /// <summary>
        /// Clearing the static field here means any disposal path, not only KillPage, makes Me()
        /// build a new page.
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
        /// Designer layout: sizes and texts come from the resource file, and the three buttons and
        /// the list's selection change are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileDomainsPage));
            this.listBoxDomain = new System.Windows.Forms.ListBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblEDwarning = new AMT_SW_GUI.AMT_Lable(this.components);
            this.EnableHostVpnCheckbox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.DomainNewButton = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.DomainRemoveButton = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.DomainChangeButton = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.domainLable = new AMT_SW_GUI.AMT_Lable(this.components);
            this.infoProvider = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxDomain
            // 
            this.listBoxDomain.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxDomain, "listBoxDomain");
            this.listBoxDomain.Name = "listBoxDomain";
            this.listBoxDomain.SelectedValueChanged += new System.EventHandler(this.listBoxDomain_SelectedValueChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblEDwarning
            // 
            resources.ApplyResources(this.lblEDwarning, "lblEDwarning");
            this.lblEDwarning.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblEDwarning.MaximumSize = new System.Drawing.Size(420, 0);
            this.lblEDwarning.Name = "lblEDwarning";
            // 
            // EnableHostVpnCheckbox
            // 
            resources.ApplyResources(this.EnableHostVpnCheckbox, "EnableHostVpnCheckbox");
            this.EnableHostVpnCheckbox.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetError(this.EnableHostVpnCheckbox, resources.GetString("EnableHostVpnCheckbox.Error"));
            this.EnableHostVpnCheckbox.Name = "EnableHostVpnCheckbox";
            this.EnableHostVpnCheckbox.UseVisualStyleBackColor = true;
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable1.MaximumSize = new System.Drawing.Size(480, 0);
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // DomainNewButton
            // 
            this.DomainNewButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.DomainNewButton, "DomainNewButton");
            this.DomainNewButton.CanBeWide = false;
            this.DomainNewButton.FlatAppearance.BorderSize = 0;
            this.DomainNewButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.DomainNewButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.DomainNewButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.DomainNewButton.Name = "DomainNewButton";
            this.DomainNewButton.UseVisualStyleBackColor = true;
            this.DomainNewButton.Click += new System.EventHandler(this.DomainNewButton_Click);
            // 
            // DomainRemoveButton
            // 
            this.DomainRemoveButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.DomainRemoveButton, "DomainRemoveButton");
            this.DomainRemoveButton.CanBeWide = false;
            this.DomainRemoveButton.FlatAppearance.BorderSize = 0;
            this.DomainRemoveButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.DomainRemoveButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.DomainRemoveButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.DomainRemoveButton.Name = "DomainRemoveButton";
            this.DomainRemoveButton.UseVisualStyleBackColor = true;
            this.DomainRemoveButton.Click += new System.EventHandler(this.DomainRemoveButton_Click);
            // 
            // DomainChangeButton
            // 
            this.DomainChangeButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.DomainChangeButton, "DomainChangeButton");
            this.DomainChangeButton.CanBeWide = false;
            this.DomainChangeButton.FlatAppearance.BorderSize = 0;
            this.DomainChangeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.DomainChangeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.DomainChangeButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.DomainChangeButton.Name = "DomainChangeButton";
            this.DomainChangeButton.UseVisualStyleBackColor = true;
            this.DomainChangeButton.Click += new System.EventHandler(this.DomainChangeButton_Click);
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // domainLable
            // 
            resources.ApplyResources(this.domainLable, "domainLable");
            this.domainLable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.domainLable.MaximumSize = new System.Drawing.Size(480, 0);
            this.domainLable.Name = "domainLable";
            // 
            // infoProvider
            // 
            this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            resources.ApplyResources(this.infoProvider, "infoProvider");
            // 
            // amT_Lable1
            // 
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable1.MaximumSize = new System.Drawing.Size(480, 0);
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // ProfileDomainsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Gui.Properties.Resources.inner_pane_center;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblEDwarning);
            this.Controls.Add(this.EnableHostVpnCheckbox);
            this.Controls.Add(this.amT_Lable1);
            this.Controls.Add(this.domainLable);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.DomainNewButton);
            this.Controls.Add(this.DomainRemoveButton);
            this.Controls.Add(this.DomainChangeButton);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.listBoxDomain);
            this.Controls.Add(this.label2);
            this.Name = "ProfileDomainsPage";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Owns the custom labels, buttons, checkbox and infoProvider, and is disposed with the
        /// page.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private ListBox listBoxDomain;
        private AMT_Lable scS_Lable2;
        private AMT_InnerButton DomainNewButton;
        private AMT_InnerButton DomainRemoveButton;
        private AMT_InnerButton DomainChangeButton;
        private AMT_Lable scS_Lable1;
        private AMT_CheckBox EnableHostVpnCheckbox;
        /// <summary>
        /// Carries the checkbox's resource-defined message and never blinks.
        /// </summary>
        private SCS_ErrorProvider infoProvider;
        private AMT_Lable lblEDwarning;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Label label2;
        private AMT_Lable domainLable;
        private AMT_Lable amT_Lable1;
    }
}
