/*
 * Shows and edits the TLS settings of the profile being built in the wizard, held in
 * Program.WizardFlow.WIPProfile. One page object is shared through Me(), which creates it lazily
 * under a lock; the designer's Dispose clears that shared reference again. The constructor copies
 * profile data into the certificate-generation control, the trusted-root list and the mutual-TLS
 * checkbox, and GetData copies the certificate properties and TLS type back. ValidateData requires
 * both that the child control is valid and that mutual TLS has at least one trusted root, and it
 * drives the wizard's Next button. When the page loads or becomes visible before the CA list is
 * ready, a progress window waits for the CAs and the certificate control is then initialised
 * again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using ScsStrings;
using SylaVex.DatabaseObjects;

namespace Gui.ProfileWizard
{
    public partial class ProfileTlsPage : UserControl, IProfilePage
    {
        /// <summary>
        /// Profile whose trusted roots are listed and edited here; it is set from WIPProfile in
        /// SetData and again after the advanced dialog returns OK.
        /// </summary>
        private Profile advanceProfile;
        /// <summary>
        /// Starts true so the first ValidateData can detect a change and report it to the wizard.
        /// </summary>
        private bool valid = true;
        /// <summary>
        /// While false, an error does not turn the label red and does not disable Next.
        /// </summary>
        private bool liveValidation;
        private static readonly object instanceLock = new object();
        private static ProfileTlsPage instance;

        /// <summary>
        /// Protected, so callers go through Me() and the page stays shared.
        /// </summary>
        protected ProfileTlsPage()
        {
            InitializeComponent();
            liveValidation = false;
            SetData();

            // The handler is attached after SetData, so validity events raised while the child
            // control is first initialised do not reach ValidateData.
            certGenPropsControl1.OnValidityChanged += certGenPropsControl1_OnValidityChanged;
        }

        void certGenPropsControl1_OnValidityChanged()
        {
            ValidateData();
        }

        public static ProfileTlsPage Me()
        {
            lock (instanceLock)
            {
                return instance ?? (instance = new ProfileTlsPage());
            }
        }

        /// <summary>
        /// Does not clear the field itself; the Dispose override sets instance to null.
        /// </summary>
        public static void DisposeMe()
        {
            lock (instanceLock)
            {
                if (instance != null)
                    instance.Dispose();
            }
        }

        public void KillPage()
        {
            lock (instanceLock)
            {
                if (instance != null)
                    instance.Dispose();
                // Cleared explicitly as well, so the next Me() call builds a new page.
                instance = null;
            }
        }

        public string GetPageTitle()
        {
            return string.Format(ScsStrings.Properties.Localised.PROFILE_OPTIONAL_TITLE_HEADER, ScsStrings.Properties.Localised.PROFILE_TLS_TITLE);
        }

        public void SetPageFieldsEnabling()
        {
            // Fields are editable only when TLS is on and not handled by a third party.
            var enable = Program.WizardFlow.WIPProfile.TlsEnabled && !Program.WizardFlow.WIPProfile.TLS3rdParty;
            FillClientCertsListBox(advanceProfile);
            certGenPropsControl1.Init(Program.WizardFlow.WIPProfile.TLSData.CertGenProps, true);
            // The handler is called directly to re-sync the enabled state of the trusted-root
            // controls and to re-validate after the refill.
            chbxTLSMutualRemote_CheckedChanged(null, null);
            certGenPropsControl1.initializing = false;
            var RCSProfile = false;
            // The page is hosted two levels below the wizard form; while it is unparented, the
            // profile is treated as not an RCS profile.
            if (Parent != null)
                RCSProfile = ((ProfileWizardForm)Parent.Parent).RCSProfile;

            certGenPropsControl1.SetPageFieldsEnabling(enable, RCSProfile);

            // A profile that is already invalid shows its errors immediately, without waiting for
            // AttemptToLeave.
            liveValidation = !Program.WizardFlow.WIPProfile.Valid;
        }

        public IProfilePage GetNextPage(bool isNew)
        {
            return ProfileNetworkPage.Me();
        }

        public IProfilePage GetPreviousPage(bool isNew)
        {
            return ProfileRA_page.Me();
        }

        public bool IsEnabled()
        {
            return Program.WizardFlow.WIPProfile.TlsEnabled && !Program.WizardFlow.WIPProfile.TLS3rdParty;
        }

        public AMT_BlueLinkLable GetConnectedLinkLabel()
        {
            return Parent != null ? ((ProfileWizardForm)Parent.Parent).GetTLSLink : null;
        }

        public void SetData()
        {
            certGenPropsControl1.Init(Program.WizardFlow.WIPProfile.TLSData.CertGenProps, true);
            FillClientCertsListBox(Program.WizardFlow.WIPProfile);
            lbxTrustRoots.DisplayMember = "FileLocation";
            // Setting Checked raises CheckedChanged, which validates; Parent is still null during
            // construction, so the wizard form is not touched.
            chbxTLSMutualRemote.Checked = Program.WizardFlow.WIPProfile.TLSData.Type == TLS.TLS_TYPE.MUTUAL;
            advanceProfile = Program.WizardFlow.WIPProfile;
        }

        private void FillClientCertsListBox(Profile profile)
        {
            lbxTrustRoots.Items.Clear();
            foreach (DisplayCertificate trustedRoot in profile.TrustedRootCertificates)
                lbxTrustRoots.Items.Add(trustedRoot);
        }

        /// <summary>
        /// Always returns true. When TLS is disabled, TLSData is left as it is; otherwise a missing
        /// TLS object is created before it is filled.
        /// </summary>
        public bool GetData()
        {
            if (!Program.WizardFlow.WIPProfile.TlsEnabled)
                return true;

            if (Program.WizardFlow.WIPProfile.TLSData == null)
                Program.WizardFlow.WIPProfile.TLSData = new TLS();

            Program.WizardFlow.WIPProfile.TLSData.CertGenProps = certGenPropsControl1.CertGenProps;

            Program.WizardFlow.WIPProfile.TLSData.Type = chbxTLSMutualRemote.Checked ? TLS.TLS_TYPE.MUTUAL : TLS.TLS_TYPE.SERVER;

            return true;
        }

        public void AttemptToLeave()
        {
            // Turns on error display for this page and for the child control once the user tries
            // to move on.
            liveValidation = true;
            certGenPropsControl1.liveValidation = true;
        }

        public bool ValidateData()
        {
            var oldValid = valid;
            // The child control's validity is the starting point; the trusted-root rule can only
            // lower it.
            valid = certGenPropsControl1.Valid;

            if (chbxTLSMutualRemote.Checked && lbxTrustRoots.Items.Count == 0)
            {
                valid = false;
                // Without live validation, the label keeps its current colour and is not reset.
                label4.ForeColor = liveValidation ? Color.Red : label4.ForeColor;
            }
            else
            {
                label4.ForeColor = SystemColors.ControlText;
            }

            if (Parent != null && Visible)
            {
                ((ProfileWizardForm)Parent.Parent).WizardNextEnabled = valid || !liveValidation;
                // The wizard's last valid page is recomputed only when validity actually flips.
                if (valid != oldValid)
                {
                    ((ProfileWizardForm)Parent.Parent).SetLastValidPage();
                }
            }
            
            return valid;
        }

        private void ProfileTlsPage_Load(object sender, EventArgs e)
        {
            if (!Program.WizardFlow.WIPProfile.TlsEnabled || Program.WizardFlow.WIPProfile.TLS3rdParty)
                return;

            // Nothing to wait for when the CA list is already up to date.
            if (Database.Me.TLSUpdated)
                return;

            using (
                var frm = new ProgressWindow(new ProfileWizardForm.ProgressFunc(Database.WaitForCAs), null,
                                             ScsStrings.Properties.Localised.LOADING_CA_LIST, "", true, false))
            {
                frm.ShowDialog();
            }

            // If waiting did not finish the update, the control keeps its earlier initialisation.
            if (!Database.Me.TLSUpdated)
                return;

            certGenPropsControl1.Init(Program.WizardFlow.WIPProfile.TLSData.CertGenProps, true);
        }

        private void btnEditTRList_Click(object sender, EventArgs e)
        {
            // The editor works on advanceProfile's own collection; on OK the list is refilled and
            // re-checked against the mutual-TLS rule.
            using (var frm = new Forms.TrustedRootsEditorForm(advanceProfile.TrustedRootCertificates))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    FillClientCertsListBox(advanceProfile);
                    ValidateData();
                }
            }
        }


        private void TLS_AdvancedButton_Click(object sender, EventArgs e)
        {
            using (var frm = new Forms.TLS_AdvanceForm())
            {
                if (DialogResult.OK == frm.ShowDialog())
                {
                    advanceProfile = Program.WizardFlow.WIPProfile;
                }
            }
        }

        private void chbxTLSMutualRemote_CheckedChanged(object sender, EventArgs e)
        {
            // The trusted-root controls and the advanced button are enabled only when mutual TLS
            // is checked and the checkbox itself is enabled.
            btnEditTRList.Enabled = lbxTrustRoots.Enabled = label4.Enabled =
            TLS_AdvancedButton.Enabled = chbxTLSMutualRemote.Checked && chbxTLSMutualRemote.Enabled;
            ValidateData();
        }

        private void lbxTrustRoots_MouseMove(object sender, MouseEventArgs e)
        {
            var p = new Point(e.X, e.Y);
            // IndexFromPoint returns -1 when the pointer is over no item, so the range check skips
            // that case.
            var i = lbxTrustRoots.IndexFromPoint(p);
            if (i < lbxTrustRoots.Items.Count && i >= 0)
            {
                if (lbxTrustRoots.Items[i] is FileBasedTrustedRoot)
                {
                    // The tooltip is changed only when its text differs, so moving the mouse
                    // within the same item does not set it again.
                    if (
                        toolTip1.GetToolTip(lbxTrustRoots) !=
                        ((FileBasedTrustedRoot)lbxTrustRoots.Items[i]).FileLocation)
                    {
                        toolTip1.SetToolTip(lbxTrustRoots,
                                            ((FileBasedTrustedRoot)lbxTrustRoots.Items[i]).FileLocation);
                    }
                }
                else if (lbxTrustRoots.Items[i] is DisplayCertificate)
                {
                    if (
                        toolTip1.GetToolTip(lbxTrustRoots) !=
                        ((DisplayCertificate)lbxTrustRoots.Items[i]).DisplayName)
                    {
                        toolTip1.SetToolTip(lbxTrustRoots,
                                            ((DisplayCertificate)lbxTrustRoots.Items[i]).DisplayName);
                    }
                }
                else
                    toolTip1.SetToolTip(lbxTrustRoots, "");
            }
        }

        /// <summary>
        /// Repeats the CA wait from Load each time the page is shown for an editable TLS profile
        /// whose CA list is still not updated.
        /// </summary>
        private void ProfileTlsPage_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible && Program.WizardFlow.WIPProfile.TlsEnabled && !Program.WizardFlow.WIPProfile.TLS3rdParty)
            {
                if (!Database.Me.TLSUpdated)
                {
                    using (
                        var frm = new ProgressWindow(new ProfileWizardForm.ProgressFunc(Database.WaitForCAs), null,
                                                     ScsStrings.Properties.Localised.LOADING_CA_LIST, "", true, false))
                    {
                        frm.ShowDialog();
                    }

                    if (!Database.Me.TLSUpdated)
                        return;

                    certGenPropsControl1.Init(Program.WizardFlow.WIPProfile.TLSData.CertGenProps, true);
                }
            }
        }
        public string HelpID
        {
            // Fixed help topic identifier for this page.
            get { return "5080"; }
        }

    }
}
