/*
 * Hosts a wizard page of check boxes, one per profile area, that decides whether each area is set
 * by this profile or left to a third party. Each box is the inverse of a matching `...3rdParty`
 * flag on `Program.WizardFlow.WIPProfile`, so a checked box stores false. `SetData` copies the
 * flags into the boxes, `GetData` copies them back, and every `CheckedChanged` handler also writes
 * its flag at once. When the page is hosted, the network-related handlers turn links on the
 * enclosing `ProfileWizardForm` (reached as `Parent.Parent`) on or off from the flags. The `init`
 * field stops those handlers from resetting the wizard's last valid page during bulk updates. One
 * shared instance is created through `Me()` and dropped through `KillPage` or `Dispose`.
 */
using AMT_SW_GUI;
using Gui.Utils;
using ScsStrings.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Gui.ProfileWizard
{
    public class Profile3rdPartyPage : UserControl, IProfilePage
    {
        /// <summary>
        /// While true, the change handlers still update flags and links but skip
        /// `SetLastValidPage`, so loading or replaying the boxes does not cut off pages the user
        /// already reached.
        /// </summary>
        private bool init;
        /// <summary>
        /// Guards creation, disposal and clearing of the shared instance in `Me`, `DisposeMe` and
        /// `KillPage`.
        /// </summary>
        private static readonly object instanceLock = new object();
        /// <summary>
        /// The one page shared through `Me()`; `Dispose` sets it back to null so the next `Me()`
        /// call builds a fresh page.
        /// </summary>
        private static Profile3rdPartyPage instance = null;
        private IContainer components = null;
        private AMT_CheckBox RemoteAccessCheckBox;
        private AMT_CheckBox DomainsCheckBox;
        private AMT_CheckBox TlsCheckBox;
        private AMT_CheckBox AclCheckBox;
        private AMT_Lable scS_Lable1;
        private AMT_Lable scS_Lable2;
        private AMT_Lable scS_Lable3;
        private SCS_ErrorProvider infoProvider;
        private Panel ACLPanel;
        private Panel panel1;
        private Panel DomainsPanel;
        private Panel RAPanel;
        private Panel TLSPanel;
        private Panel EACPanel;
        private AMT_CheckBox EacCheckBox;
        private Panel _802Panel;
        private AMT_CheckBox _8021xCheckBox;
        private Panel wifiPanel;
        private AMT_CheckBox WifiCheckBox;
        private Panel SystemSettingsPanel;
        private AMT_Lable scS_Lable4;
        private Label label1;
        private AMT_Lable label12;
        private Label label2;
        private AMT_CheckBox PowerCheckBox;
        private AMT_CheckBox KVMCheckBox;
        private AMT_CheckBox InterfacesCheckBox;
        private Panel ADPanel;
        private AMT_CheckBox chbxADIntegration;
        private AMT_CheckBox AdminCheckbox;
        private AMT_InnerButton amT_InnerButton1;
        private AMT_InnerButton btnNetworkSettings;
        /// <summary>
        /// Protected so callers go through `Me()`. Setting `Checked` in `SetData` fires the
        /// handlers, but `Parent` is still null here, so they only write back the flag value they
        /// were just given.
        /// </summary>
        protected Profile3rdPartyPage()
        {
            InitializeComponent();
            init = true;
            SetData();
            init = false;
        }

        /// <summary>
        /// Creates the page on first use under the lock and returns the same object on later calls
        /// until it is disposed.
        /// </summary>
        public static Profile3rdPartyPage Me()
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new Profile3rdPartyPage();
                }
                return instance;
            }
        }

        /// <summary>
        /// Disposes the shared page without clearing the field here; the `Dispose` override then
        /// sets `instance` to null.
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

        /// <summary>
        /// Like `DisposeMe`, but also clears the field explicitly inside the lock.
        /// </summary>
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
            return Localised.Profile_Scope;
        }

        public void SetPageFieldsEnabling()
        {
        }

        public IProfilePage GetNextPage(bool isNew)
        {
            return ProfileSubProfilesPage.Me(isNew);
        }

        public IProfilePage GetPreviousPage(bool isNew)
        {
            return ProfileWelcomePage.Me(isNew, true);
        }

        /// <summary>
        /// Never blocks the wizard: it always returns true, and while the page is hosted and
        /// visible it turns the form's Next button on.
        /// </summary>
        public bool ValidateData()
        {
            if (Parent != null && Visible)
                (Parent.Parent as ProfileWizardForm).WizardNextEnabled = true;
            return true;
        }

        /// <summary>
        /// Returns false only when the page is hosted and the form's third-party link is disabled;
        /// an unhosted page counts as enabled.
        /// </summary>
        public bool IsEnabled()
        {
            if (Parent != null && !((Parent.Parent as ProfileWizardForm).Get3rdPartyLink.Enabled))
                return false;
            return true;
        }

        public AMT_BlueLinkLable GetConnectedLinkLabel()
        {
            if (Parent != null)
                return (Parent.Parent as ProfileWizardForm).Get3rdPartyLink;
            else
                return null;
        }

        /// <summary>
        /// Runs `cmbx3rdParty_SelectedIndexChanged` first so every box is enabled and shown, then
        /// sets each box to the inverse of its profile flag. For example, if `TLS3rdParty` is true,
        /// `TlsCheckBox` ends up unchecked.
        /// </summary>
        public void SetData()
        {
            cmbx3rdParty_SelectedIndexChanged();
            KVMCheckBox.Checked = !Program.WizardFlow.WIPProfile.KVM3rdParty;
            AdminCheckbox.Checked = !Program.WizardFlow.WIPProfile.Admin3rdParty;
            PowerCheckBox.Checked = !Program.WizardFlow.WIPProfile.Power3rdParty;
            InterfacesCheckBox.Checked = !Program.WizardFlow.WIPProfile.Interfaces3rdParty;
            RemoteAccessCheckBox.Checked = !Program.WizardFlow.WIPProfile.RA3rdParty;
            DomainsCheckBox.Checked = !Program.WizardFlow.WIPProfile.Domain3rdParty;
            _8021xCheckBox.Checked = !Program.WizardFlow.WIPProfile._8021x3rdParty;
            WifiCheckBox.Checked = !Program.WizardFlow.WIPProfile.WiFi3rdParty;
            TlsCheckBox.Checked = !Program.WizardFlow.WIPProfile.TLS3rdParty;
            EacCheckBox.Checked = !Program.WizardFlow.WIPProfile.Eac3rdParty;
            AclCheckBox.Checked = !Program.WizardFlow.WIPProfile.ACL3rdParty;
            chbxADIntegration.Checked = !Program.WizardFlow.WIPProfile.ADIntegration3rdParty;
        }

        /// <summary>
        /// Replays the eight handlers that drive wizard links, with `init` set, so the form's links
        /// match the current boxes without moving the last valid page. The KVM, interfaces, admin
        /// and power handlers are not replayed because they only write a flag.
        /// </summary>
        public void InitCheckBoxes()
        {
            init = true;
            DomainsCheckBox_CheckedChanged(null, null);
            chbxADIntegration_CheckedChanged(null, null);
            AclCheckBox_CheckedChanged(null, null);
            TlsCheckBox_CheckedChanged(null, null);
            _8021xCheckBox_CheckedChanged(null, null);
            WifiCheckBox_CheckedChanged(null, null);
            RemoteAccessCheckBox_CheckedChanged(null, null);
            EacCheckBox_CheckedChanged(null, null);
            init = false;
        }

        /// <summary>
        /// Writes every flag from its box. When hosted, it marks the form's third-party state as
        /// changed even if no box was toggled. It always returns true.
        /// </summary>
        public bool GetData()
        {
            Program.WizardFlow.WIPProfile.ADIntegration3rdParty = !chbxADIntegration.Checked;
            Program.WizardFlow.WIPProfile.ACL3rdParty = !AclCheckBox.Checked;
            Program.WizardFlow.WIPProfile.RA3rdParty = !RemoteAccessCheckBox.Checked;
            Program.WizardFlow.WIPProfile.Domain3rdParty = !DomainsCheckBox.Checked;
            Program.WizardFlow.WIPProfile._8021x3rdParty = !_8021xCheckBox.Checked;
            Program.WizardFlow.WIPProfile.WiFi3rdParty = !WifiCheckBox.Checked;
            Program.WizardFlow.WIPProfile.Eac3rdParty = !EacCheckBox.Checked;
            Program.WizardFlow.WIPProfile.TLS3rdParty = !TlsCheckBox.Checked;
            Program.WizardFlow.WIPProfile.KVM3rdParty = !KVMCheckBox.Checked;
            Program.WizardFlow.WIPProfile.Admin3rdParty = !AdminCheckbox.Checked;
            Program.WizardFlow.WIPProfile.Interfaces3rdParty = !InterfacesCheckBox.Checked;
            Program.WizardFlow.WIPProfile.Power3rdParty = !PowerCheckBox.Checked;
            if (Parent != null)
                (Parent.Parent as ProfileWizardForm).has3rdPartBeenChanged = true;
            return true;
        }

        public void AttemptToLeave()
        {
        }

        /// <summary>
        /// The Domains link is on only if the box is checked and either domains or remote access is
        /// enabled in the profile. A checked box with remote access enabled also forces
        /// `DomainEnabled` to true.
        /// </summary>
        private void DomainsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.Domain3rdParty = !DomainsCheckBox.Checked;
            if (Parent != null)
            {
                (Parent.Parent as ProfileWizardForm).EnableDomainsLink(DomainsCheckBox.Checked && (Program.WizardFlow.WIPProfile.DomainEnabled || Program.WizardFlow.WIPProfile.RAEnabled));
                if (DomainsCheckBox.Checked && Program.WizardFlow.WIPProfile.RAEnabled)
                    Program.WizardFlow.WIPProfile.DomainEnabled = true;
                if (!init) (Parent.Parent as ProfileWizardForm).SetLastValidPage(); //Can't go to a page beyond one that you haven't made all the appropriate changes on
                SomeCheckChanged();
            }
            // Outside InitCheckBoxes the last valid page is reset once more, after the links above
            // changed.
            if (Parent != null && !init)
            {
                (Parent.Parent as ProfileWizardForm).SetLastValidPage(); //Can't go to a page beyond one that you haven't made all the appropriate changes on
            }
        }

        /// <summary>
        /// Turns the ACL link on only when the box is checked and the profile has ACL enabled.
        /// </summary>
        private void AclCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.ACL3rdParty = !AclCheckBox.Checked;
            if (Parent != null)
            {
                (Parent.Parent as ProfileWizardForm).EnableACLLink(AclCheckBox.Checked && Program.WizardFlow.WIPProfile.ACLEnabled);
                if (!init) (Parent.Parent as ProfileWizardForm).SetLastValidPage(); //Can't go to a page beyond one that you haven't made all the appropriate changes on
                SomeCheckChanged();
            }
        }

        /// <summary>
        /// Turns the TLS link on only when the box is checked and the profile has TLS enabled.
        /// </summary>
        private void TlsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.TLS3rdParty = !TlsCheckBox.Checked;
            if (Parent != null)
            {
                (Parent.Parent as ProfileWizardForm).EnableTLSLink(TlsCheckBox.Checked && Program.WizardFlow.WIPProfile.TlsEnabled);
                if (!init) (Parent.Parent as ProfileWizardForm).SetLastValidPage(); //Can't go to a page beyond one that you haven't made all the appropriate changes on
                SomeCheckChanged();
            }
        }

        /// <summary>
        /// 802.1x shares the network configuration link with Wi-Fi and EAC, so the link is rebuilt
        /// from all three flags through `updateNetworkLink`.
        /// </summary>
        private void _8021xCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile._8021x3rdParty = !_8021xCheckBox.Checked;
            ValidateData();
            if (Parent != null)
            {
                updateNetworkLink();
                if (!init) (Parent.Parent as ProfileWizardForm).SetLastValidPage(); //Can't go to a page beyond one that you haven't made all the appropriate changes on
                SomeCheckChanged();
            }
        }

        /// <summary>
        /// Only the eight network-related boxes count here; KVM, interfaces, admin and power never
        /// enable the optional-settings link.
        /// </summary>
        private void SomeCheckChanged()
        {
            if (Parent != null)
            {
                bool enabled = isAnyOptionalSettingChecked();
                (Parent.Parent as ProfileWizardForm).EnableOptionalSettingsLink(enabled);
            }
        }

        private void WifiCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.WiFi3rdParty = !WifiCheckBox.Checked;
            ValidateData();
            if (Parent != null)
            {
                updateNetworkLink();
                if (!init) (Parent.Parent as ProfileWizardForm).SetLastValidPage(); //Can't go to a page beyond one that you haven't made all the appropriate changes on
                SomeCheckChanged();
            }
        }

        /// <summary>
        /// Turns the network configuration link on if any one area is enabled in the profile and
        /// not left to a third party. 802.1x counts only when AD integration is also not third
        /// party. For example, `_8021xEnabled` true and `_8021x3rdParty` false still give false if
        /// `ADIntegration3rdParty` is true, unless Wi-Fi or EAC qualifies on its own. This method
        /// is called only after a `Parent` check, because it dereferences `Parent.Parent` directly.
        /// </summary>
        private void updateNetworkLink()
        {
            bool enable = false;
            if (Program.WizardFlow.WIPProfile.WiFiEnabled && !Program.WizardFlow.WIPProfile.WiFi3rdParty)
                enable = true;
            if (Program.WizardFlow.WIPProfile._8021xEnabled && !Program.WizardFlow.WIPProfile._8021x3rdParty && !Program.WizardFlow.WIPProfile.ADIntegration3rdParty)
                enable = true;
            if (Program.WizardFlow.WIPProfile.EacEnabled && !Program.WizardFlow.WIPProfile.Eac3rdParty)
                enable = true;


            bool b = enable;
            (Parent.Parent as ProfileWizardForm).EnableNetworkConfigLink(b);
        }

        /// <summary>
        /// Turns the remote access link on only when the box is checked and remote access is
        /// enabled in the profile.
        /// </summary>
        private void RemoteAccessCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.RA3rdParty = !RemoteAccessCheckBox.Checked;
            if (Parent != null)
            {
                (Parent.Parent as ProfileWizardForm).EnableRALink(RemoteAccessCheckBox.Checked && Program.WizardFlow.WIPProfile.RAEnabled);
                if (!init) (Parent.Parent as ProfileWizardForm).SetLastValidPage(); //Can't go to a page beyond one that you haven't made all the appropriate changes on
                SomeCheckChanged();
            }
        }

        private void EacCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.Eac3rdParty = !EacCheckBox.Checked;
            ValidateData();
            if (Parent != null)
            {
                updateNetworkLink();
                if (!init) (Parent.Parent as ProfileWizardForm).SetLastValidPage(); //Can't go to a page beyond one that you haven't made all the appropriate changes on
                SomeCheckChanged();
            }
        }

        /// <summary>
        /// The system-settings handlers in this group write their flag only; they update no links
        /// and leave the last valid page alone.
        /// </summary>
        private void InterfacesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.Interfaces3rdParty = !InterfacesCheckBox.Checked;
        }

        private void KVMCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.KVM3rdParty = !KVMCheckBox.Checked;
        }

        private void AdminCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.Admin3rdParty = !AdminCheckbox.Checked;
        }

        private void PowerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.Power3rdParty = !PowerCheckBox.Checked;
        }

        /// <summary>
        /// Enables and shows every box and label. The admin box then stays visible only in
        /// `DESIGNER` mode, and `markAll` checks that visibility before touching the admin box.
        /// </summary>
        private void cmbx3rdParty_SelectedIndexChanged()
        {
            KVMCheckBox.Enabled = InterfacesCheckBox.Enabled = PowerCheckBox.Enabled = AdminCheckbox.Enabled =
            RemoteAccessCheckBox.Enabled = DomainsCheckBox.Enabled = _8021xCheckBox.Enabled = WifiCheckBox.Enabled =
            TlsCheckBox.Enabled = EacCheckBox.Enabled = AclCheckBox.Enabled = chbxADIntegration.Enabled = true;
            label1.Visible = label2.Visible = label12.Visible = scS_Lable4.Visible = KVMCheckBox.Visible =
            InterfacesCheckBox.Visible = PowerCheckBox.Visible = AdminCheckbox.Visible = RemoteAccessCheckBox.Visible =
            DomainsCheckBox.Visible = _8021xCheckBox.Visible = WifiCheckBox.Visible = TlsCheckBox.Visible = EacCheckBox.Visible =
            AclCheckBox.Visible = chbxADIntegration.Visible = true;
            AdminCheckbox.Visible &= (Program.WizardFlow.Mode == WizardState.WizardMode.DESIGNER);
        }

        /// <summary>
        /// Works out the network link the same way as `updateNetworkLink`. The 802.1x term is added
        /// only while this box is checked, which matches the `!ADIntegration3rdParty` condition
        /// there because the flag was set just above.
        /// </summary>
        private void chbxADIntegration_CheckedChanged(object sender, EventArgs e)
        {
            Program.WizardFlow.WIPProfile.ADIntegration3rdParty = !chbxADIntegration.Checked;
            if (Parent != null)
            {
                (Parent.Parent as ProfileWizardForm).EnableADLink(chbxADIntegration.Checked && Program.WizardFlow.WIPProfile.ADIntegrationEnabled);
                bool enable = (Program.WizardFlow.WIPProfile.WiFiEnabled && !Program.WizardFlow.WIPProfile.WiFi3rdParty) ||
                    (Program.WizardFlow.WIPProfile.EacEnabled && !Program.WizardFlow.WIPProfile.Eac3rdParty);
                if (chbxADIntegration.Checked)
                    enable = enable || (Program.WizardFlow.WIPProfile._8021xEnabled && !Program.WizardFlow.WIPProfile._8021x3rdParty);
                (Parent.Parent as ProfileWizardForm).EnableNetworkConfigLink(enable);
                if (!init) (Parent.Parent as ProfileWizardForm).SetLastValidPage(); //Can't go to a page beyond one that you haven't made all the appropriate changes on
                SomeCheckChanged();
            }
        }

        /// <summary>
        /// Checks every box at once; each change fires its handler, so flags and links follow.
        /// </summary>
        private void btnNetworkSettings_Click(object sender, EventArgs e)
        {
            markAll(true);
        }

        /// <summary>
        /// Clears every box at once; each change fires its handler, so flags and links follow.
        /// </summary>
        private void amT_InnerButton1_Click(object sender, EventArgs e)
        {
            markAll(false);
        }

        /// <summary>
        /// Returns true if any of the eight network-related boxes is checked, for example only
        /// `TlsCheckBox`; the four system-settings boxes are ignored.
        /// </summary>
        public bool isAnyOptionalSettingChecked()
        {
            return (RemoteAccessCheckBox.Checked || DomainsCheckBox.Checked || _8021xCheckBox.Checked || WifiCheckBox.Checked || TlsCheckBox.Checked || EacCheckBox.Checked || AclCheckBox.Checked || chbxADIntegration.Checked);
        }

        /// <summary>
        /// Sets the boxes one at a time, so each box whose value actually changes runs its handler
        /// with `init` false and resets the last valid page. A hidden admin box, shown only in
        /// `DESIGNER` mode, keeps its value.
        /// </summary>
        private void markAll(bool check)
        {
            KVMCheckBox.Checked = InterfacesCheckBox.Checked = PowerCheckBox.Checked = RemoteAccessCheckBox.Checked =
            DomainsCheckBox.Checked = _8021xCheckBox.Checked = WifiCheckBox.Checked =
            TlsCheckBox.Checked = EacCheckBox.Checked = AclCheckBox.Checked = chbxADIntegration.Checked = check;

            if (AdminCheckbox.Visible)
                AdminCheckbox.Checked = check;
        }

        public string HelpID { get { return "5015"; } }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer-owned `components` container is disposed here; base disposal
            // handles the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // Runs on every disposal path, including `DisposeMe`, so a later `Me()` call never
            // returns a disposed page.
            instance = null;
        }

        /// <summary>
        /// Builds the panels, boxes and buttons, gives each box its info text and icon alignment
        /// from resources, and wires the handlers. The admin, KVM and interfaces boxes get an icon
        /// alignment but no info text.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Profile3rdPartyPage));
            ACLPanel = new Panel();
            AclCheckBox = new AMT_CheckBox(components);
            panel1 = new Panel();
            scS_Lable1 = new AMT_Lable(components);
            DomainsPanel = new Panel();
            DomainsCheckBox = new AMT_CheckBox(components);
            RAPanel = new Panel();
            RemoteAccessCheckBox = new AMT_CheckBox(components);
            TLSPanel = new Panel();
            TlsCheckBox = new AMT_CheckBox(components);
            EACPanel = new Panel();
            EacCheckBox = new AMT_CheckBox(components);
            _802Panel = new Panel();
            _8021xCheckBox = new AMT_CheckBox(components);
            wifiPanel = new Panel();
            WifiCheckBox = new AMT_CheckBox(components);
            SystemSettingsPanel = new Panel();
            AdminCheckbox = new AMT_CheckBox(components);
            PowerCheckBox = new AMT_CheckBox(components);
            KVMCheckBox = new AMT_CheckBox(components);
            InterfacesCheckBox = new AMT_CheckBox(components);
            scS_Lable4 = new AMT_Lable(components);
            label1 = new Label();
            label12 = new AMT_Lable(components);
            label2 = new Label();
            ADPanel = new Panel();
            chbxADIntegration = new AMT_CheckBox(components);
            scS_Lable3 = new AMT_Lable(components);
            scS_Lable2 = new AMT_Lable(components);
            btnNetworkSettings = new AMT_InnerButton(components);
            amT_InnerButton1 = new AMT_InnerButton(components);
            infoProvider = new SCS_ErrorProvider(components);
            this.ACLPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.DomainsPanel.SuspendLayout();
            this.RAPanel.SuspendLayout();
            this.TLSPanel.SuspendLayout();
            this.EACPanel.SuspendLayout();
            this._802Panel.SuspendLayout();
            this.wifiPanel.SuspendLayout();
            this.SystemSettingsPanel.SuspendLayout();
            this.ADPanel.SuspendLayout();
            ((ISupportInitialize)(this.infoProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // ACLPanel
            // 
            this.ACLPanel.BackColor = Color.FromArgb(250, 249, 249);
            this.ACLPanel.Controls.Add(this.AclCheckBox);
            resources.ApplyResources(this.ACLPanel, "ACLPanel");
            this.ACLPanel.Name = "ACLPanel";
            // 
            // AclCheckBox
            // 
            resources.ApplyResources(this.AclCheckBox, "AclCheckBox");
            this.AclCheckBox.BackColor = Color.White;
            infoProvider.SetError(AclCheckBox, resources.GetString("AclCheckBox.Error"));
            infoProvider.SetIconAlignment(AclCheckBox, ((ErrorIconAlignment)(resources.GetObject("AclCheckBox.IconAlignment"))));
            this.AclCheckBox.Name = "AclCheckBox";
            this.AclCheckBox.UseVisualStyleBackColor = true;
            this.AclCheckBox.CheckedChanged += new EventHandler(this.AclCheckBox_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(250, 249, 249);
            this.panel1.Controls.Add(this.scS_Lable1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = Color.FromArgb(250, 249, 249);
            this.scS_Lable1.MaximumSize = new Size(480, 0);
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // DomainsPanel
            // 
            this.DomainsPanel.BackColor = Color.FromArgb(250, 249, 249);
            this.DomainsPanel.Controls.Add(this.DomainsCheckBox);
            resources.ApplyResources(this.DomainsPanel, "DomainsPanel");
            this.DomainsPanel.Name = "DomainsPanel";
            // 
            // DomainsCheckBox
            // 
            resources.ApplyResources(this.DomainsCheckBox, "DomainsCheckBox");
            this.DomainsCheckBox.BackColor = Color.White;
            infoProvider.SetError(DomainsCheckBox, resources.GetString("DomainsCheckBox.Error"));
            infoProvider.SetIconAlignment(DomainsCheckBox, ((ErrorIconAlignment)(resources.GetObject("DomainsCheckBox.IconAlignment"))));
            this.DomainsCheckBox.Name = "DomainsCheckBox";
            this.DomainsCheckBox.UseVisualStyleBackColor = true;
            this.DomainsCheckBox.CheckedChanged += new EventHandler(this.DomainsCheckBox_CheckedChanged);
            // 
            // RAPanel
            // 
            resources.ApplyResources(this.RAPanel, "RAPanel");
            this.RAPanel.BackColor = Color.FromArgb(250, 249, 249);
            this.RAPanel.Controls.Add(this.RemoteAccessCheckBox);
            this.RAPanel.Name = "RAPanel";
            // 
            // RemoteAccessCheckBox
            // 
            resources.ApplyResources(this.RemoteAccessCheckBox, "RemoteAccessCheckBox");
            this.RemoteAccessCheckBox.BackColor = Color.White;
            infoProvider.SetError(RemoteAccessCheckBox, resources.GetString("RemoteAccessCheckBox.Error"));
            infoProvider.SetIconAlignment(RemoteAccessCheckBox, ((ErrorIconAlignment)(resources.GetObject("RemoteAccessCheckBox.IconAlignment"))));
            this.RemoteAccessCheckBox.Name = "RemoteAccessCheckBox";
            this.RemoteAccessCheckBox.UseVisualStyleBackColor = true;
            this.RemoteAccessCheckBox.CheckedChanged += new EventHandler(this.RemoteAccessCheckBox_CheckedChanged);
            // 
            // TLSPanel
            // 
            this.TLSPanel.BackColor = Color.FromArgb(250, 249, 249);
            this.TLSPanel.Controls.Add(this.TlsCheckBox);
            resources.ApplyResources(this.TLSPanel, "TLSPanel");
            this.TLSPanel.Name = "TLSPanel";
            // 
            // TlsCheckBox
            // 
            resources.ApplyResources(this.TlsCheckBox, "TlsCheckBox");
            this.TlsCheckBox.BackColor = Color.White;
            infoProvider.SetError(TlsCheckBox, resources.GetString("TlsCheckBox.Error"));
            infoProvider.SetIconAlignment(TlsCheckBox, ((ErrorIconAlignment)(resources.GetObject("TlsCheckBox.IconAlignment"))));
            this.TlsCheckBox.Name = "TlsCheckBox";
            this.TlsCheckBox.UseVisualStyleBackColor = true;
            this.TlsCheckBox.CheckedChanged += new EventHandler(this.TlsCheckBox_CheckedChanged);
            // 
            // EACPanel
            // 
            this.EACPanel.BackColor = Color.FromArgb(250, 249, 249);
            this.EACPanel.Controls.Add(this.EacCheckBox);
            resources.ApplyResources(this.EACPanel, "EACPanel");
            this.EACPanel.Name = "EACPanel";
            // 
            // EacCheckBox
            // 
            resources.ApplyResources(this.EacCheckBox, "EacCheckBox");
            this.EacCheckBox.BackColor = Color.White;
            infoProvider.SetError(EacCheckBox, resources.GetString("EacCheckBox.Error"));
            infoProvider.SetIconAlignment(EacCheckBox, ((ErrorIconAlignment)(resources.GetObject("EacCheckBox.IconAlignment"))));
            this.EacCheckBox.Name = "EacCheckBox";
            this.EacCheckBox.UseVisualStyleBackColor = true;
            this.EacCheckBox.CheckedChanged += new EventHandler(this.EacCheckBox_CheckedChanged);
            // 
            // _802Panel
            // 
            resources.ApplyResources(this._802Panel, "_802Panel");
            this._802Panel.BackColor = Color.FromArgb(250, 249, 249);
            this._802Panel.Controls.Add(this._8021xCheckBox);
            this._802Panel.Name = "_802Panel";
            // 
            // _8021xCheckBox
            // 
            resources.ApplyResources(this._8021xCheckBox, "_8021xCheckBox");
            this._8021xCheckBox.BackColor = Color.White;
            infoProvider.SetError(_8021xCheckBox, resources.GetString("_8021xCheckBox.Error"));
            infoProvider.SetIconAlignment(_8021xCheckBox, ((ErrorIconAlignment)(resources.GetObject("_8021xCheckBox.IconAlignment"))));
            this._8021xCheckBox.Name = "_8021xCheckBox";
            this._8021xCheckBox.UseVisualStyleBackColor = true;
            this._8021xCheckBox.CheckedChanged += new EventHandler(this._8021xCheckBox_CheckedChanged);
            // 
            // wifiPanel
            // 
            this.wifiPanel.BackColor = Color.FromArgb(250, 249, 249);
            this.wifiPanel.Controls.Add(this.WifiCheckBox);
            resources.ApplyResources(this.wifiPanel, "wifiPanel");
            this.wifiPanel.Name = "wifiPanel";
            // 
            // WifiCheckBox
            // 
            resources.ApplyResources(this.WifiCheckBox, "WifiCheckBox");
            this.WifiCheckBox.BackColor = Color.White;
            infoProvider.SetError(WifiCheckBox, resources.GetString("WifiCheckBox.Error"));
            infoProvider.SetIconAlignment(WifiCheckBox, ((ErrorIconAlignment)(resources.GetObject("WifiCheckBox.IconAlignment"))));
            this.WifiCheckBox.Name = "WifiCheckBox";
            this.WifiCheckBox.UseVisualStyleBackColor = true;
            this.WifiCheckBox.CheckedChanged += new EventHandler(this.WifiCheckBox_CheckedChanged);
            // 
            // SystemSettingsPanel
            // 
            this.SystemSettingsPanel.BackColor = Color.FromArgb(250, 249, 249);
            this.SystemSettingsPanel.Controls.Add(this.AdminCheckbox);
            this.SystemSettingsPanel.Controls.Add(this.PowerCheckBox);
            this.SystemSettingsPanel.Controls.Add(this.KVMCheckBox);
            this.SystemSettingsPanel.Controls.Add(this.InterfacesCheckBox);
            this.SystemSettingsPanel.Controls.Add(this.scS_Lable4);
            this.SystemSettingsPanel.Controls.Add(this.label1);
            this.SystemSettingsPanel.Controls.Add(this.label12);
            this.SystemSettingsPanel.Controls.Add(this.label2);
            resources.ApplyResources(this.SystemSettingsPanel, "SystemSettingsPanel");
            this.SystemSettingsPanel.Name = "SystemSettingsPanel";
            // 
            // AdminCheckbox
            // 
            resources.ApplyResources(this.AdminCheckbox, "AdminCheckbox");
            this.AdminCheckbox.BackColor = Color.White;
            infoProvider.SetIconAlignment(AdminCheckbox, ((ErrorIconAlignment)(resources.GetObject("AdminCheckbox.IconAlignment"))));
            this.AdminCheckbox.Name = "AdminCheckbox";
            this.AdminCheckbox.UseVisualStyleBackColor = true;
            this.AdminCheckbox.CheckedChanged += new EventHandler(this.AdminCheckbox_CheckedChanged);
            // 
            // PowerCheckBox
            // 
            resources.ApplyResources(this.PowerCheckBox, "PowerCheckBox");
            this.PowerCheckBox.BackColor = Color.White;
            infoProvider.SetError(PowerCheckBox, resources.GetString("PowerCheckBox.Error"));
            infoProvider.SetIconAlignment(PowerCheckBox, ((ErrorIconAlignment)(resources.GetObject("PowerCheckBox.IconAlignment"))));
            this.PowerCheckBox.Name = "PowerCheckBox";
            this.PowerCheckBox.UseVisualStyleBackColor = true;
            this.PowerCheckBox.CheckedChanged += new EventHandler(this.PowerCheckBox_CheckedChanged);
            // 
            // KVMCheckBox
            // 
            resources.ApplyResources(this.KVMCheckBox, "KVMCheckBox");
            this.KVMCheckBox.BackColor = Color.White;
            infoProvider.SetIconAlignment(KVMCheckBox, ((ErrorIconAlignment)(resources.GetObject("KVMCheckBox.IconAlignment"))));
            this.KVMCheckBox.Name = "KVMCheckBox";
            this.KVMCheckBox.UseVisualStyleBackColor = true;
            this.KVMCheckBox.CheckedChanged += new EventHandler(this.KVMCheckBox_CheckedChanged);
            // 
            // InterfacesCheckBox
            // 
            resources.ApplyResources(this.InterfacesCheckBox, "InterfacesCheckBox");
            this.InterfacesCheckBox.BackColor = Color.White;
            infoProvider.SetIconAlignment(InterfacesCheckBox, ((ErrorIconAlignment)(resources.GetObject("InterfacesCheckBox.IconAlignment"))));
            this.InterfacesCheckBox.Name = "InterfacesCheckBox";
            this.InterfacesCheckBox.UseVisualStyleBackColor = true;
            this.InterfacesCheckBox.CheckedChanged += new EventHandler(this.InterfacesCheckBox_CheckedChanged);
            // 
            // scS_Lable4
            // 
            resources.ApplyResources(this.scS_Lable4, "scS_Lable4");
            this.scS_Lable4.BackColor = Color.White;
            this.scS_Lable4.ForeColor = Color.FromArgb(31, 112, 176);
            this.scS_Lable4.Name = "scS_Lable4";
            // 
            // label1
            // 
            this.label1.BackColor = Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.BackColor = Color.White;
            this.label12.ForeColor = Color.FromArgb(31, 112, 176);
            this.label12.Name = "label12";
            // 
            // label2
            // 
            this.label2.BackColor = Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ADPanel
            // 
            this.ADPanel.BackColor = Color.FromArgb(250, 249, 249);
            this.ADPanel.Controls.Add(this.chbxADIntegration);
            resources.ApplyResources(this.ADPanel, "ADPanel");
            this.ADPanel.Name = "ADPanel";
            // 
            // chbxADIntegration
            // 
            resources.ApplyResources(this.chbxADIntegration, "chbxADIntegration");
            this.chbxADIntegration.BackColor = Color.White;
            infoProvider.SetError(chbxADIntegration, resources.GetString("chbxADIntegration.Error"));
            infoProvider.SetIconAlignment(chbxADIntegration, ((ErrorIconAlignment)(resources.GetObject("chbxADIntegration.IconAlignment"))));
            this.chbxADIntegration.Name = "chbxADIntegration";
            this.chbxADIntegration.UseVisualStyleBackColor = true;
            this.chbxADIntegration.CheckedChanged += new EventHandler(this.chbxADIntegration_CheckedChanged);
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = Color.FromArgb(250, 249, 249);
            this.scS_Lable3.ForeColor = SystemColors.ControlText;
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = Color.FromArgb(250, 249, 249);
            this.scS_Lable2.ForeColor = SystemColors.ControlText;
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // btnNetworkSettings
            // 
            this.btnNetworkSettings.BackColor = Color.White;
            resources.ApplyResources(this.btnNetworkSettings, "btnNetworkSettings");
            this.btnNetworkSettings.CanBeWide = false;
            this.btnNetworkSettings.FlatAppearance.BorderSize = 0;
            this.btnNetworkSettings.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnNetworkSettings.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnNetworkSettings.ForeColor = Color.FromArgb(0, 59, 108);
            this.btnNetworkSettings.Name = "btnNetworkSettings";
            this.btnNetworkSettings.UseVisualStyleBackColor = true;
            this.btnNetworkSettings.Click += new EventHandler(this.btnNetworkSettings_Click);
            // 
            // amT_InnerButton1
            // 
            this.amT_InnerButton1.BackColor = Color.White;
            resources.ApplyResources(this.amT_InnerButton1, "amT_InnerButton1");
            this.amT_InnerButton1.CanBeWide = false;
            this.amT_InnerButton1.FlatAppearance.BorderSize = 0;
            this.amT_InnerButton1.FlatAppearance.MouseDownBackColor = Color.White;
            this.amT_InnerButton1.FlatAppearance.MouseOverBackColor = Color.White;
            this.amT_InnerButton1.ForeColor = Color.FromArgb(0, 59, 108);
            this.amT_InnerButton1.Name = "amT_InnerButton1";
            this.amT_InnerButton1.UseVisualStyleBackColor = true;
            this.amT_InnerButton1.Click += new EventHandler(this.amT_InnerButton1_Click);
            // 
            // infoProvider
            // 
            infoProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            infoProvider.ContainerControl = this;
            resources.ApplyResources(infoProvider, "infoProvider");
            // 
            // Profile3rdPartyPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BackgroundImage = global::Gui.Properties.Resources.inner_pane_center;
            this.Controls.Add(this.amT_InnerButton1);
            this.Controls.Add(this.btnNetworkSettings);
            this.Controls.Add(this.EACPanel);
            this.Controls.Add(this._802Panel);
            this.Controls.Add(this.wifiPanel);
            this.Controls.Add(this.TLSPanel);
            this.Controls.Add(this.RAPanel);
            this.Controls.Add(this.DomainsPanel);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.ACLPanel);
            this.Controls.Add(this.ADPanel);
            this.Controls.Add(this.SystemSettingsPanel);
            this.Controls.Add(this.panel1);
            this.Name = "Profile3rdPartyPage";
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
            this.EACPanel.ResumeLayout(false);
            this.EACPanel.PerformLayout();
            this._802Panel.ResumeLayout(false);
            this._802Panel.PerformLayout();
            this.wifiPanel.ResumeLayout(false);
            this.wifiPanel.PerformLayout();
            this.SystemSettingsPanel.ResumeLayout(false);
            this.SystemSettingsPanel.PerformLayout();
            this.ADPanel.ResumeLayout(false);
            this.ADPanel.PerformLayout();
            ((ISupportInitialize)(this.infoProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

//********************************** End Of File **********************************
