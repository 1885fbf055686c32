/*
 * Wizard page where a profile's MPS entries and remote access policies are edited, kept as a
 * single lazily built instance. Every add, edit or delete writes straight into
 * Program.WizardFlow.WIPProfile and then rebuilds the matching list box from it. Rebuilding the
 * policy list also refreshes button states and reruns ValidateData. Validation reads the list
 * boxes rather than the profile, so a list must be refilled before validating. Red error colouring
 * and a disabled Next button only appear once liveValidation is on, which AttemptToLeave sets, or
 * SetPageFieldsEnabling when the profile is invalid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SylaVex.DatabaseObjects;
using SylaVex;
using AMT_SW_GUI;
using Gui.Forms;
using ScsStrings;

namespace Gui.ProfileWizard
{
    public partial class ProfileRA_page : UserControl, IProfilePage
    {
        /// <summary>
        /// When false, failed checks still mark the page invalid but leave colours unchanged and
        /// keep Next enabled.
        /// </summary>
        private bool liveValidation;
        /// <summary>
        /// Result of the last ValidateData run; it is compared with the new result to decide
        /// whether the wizard's last valid page must be recomputed.
        /// </summary>
        private bool valid = true;

        #region Singletone Impementation
        private static readonly object instanceLock = new object();
        static ProfileRA_page instance;

        /// <summary>
        /// SetData validates while Parent is still null, so the wizard form is not touched during
        /// construction.
        /// </summary>
        protected ProfileRA_page()
        {
            InitializeComponent();
            liveValidation = false;
            SetData();
        }

        /// <summary>
        /// Creates the page on first call; the lock keeps concurrent callers from building two
        /// instances.
        /// </summary>
        public static ProfileRA_page Me()
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new ProfileRA_page();
                }
                return instance;
            }
        }

        /// <summary>
        /// Dispose below also clears the cached instance, so the next Me() call builds a fresh
        /// page.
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
        #endregion

        public string GetPageTitle()
        {
            return ScsStrings.Properties.Localised.PROFILE_CIRA_TITLE;
        }

        /// <summary>
        /// Both lists are usable only when remote access is on and not handled by a third party.
        /// New policy also needs at least one MPS and hasAllTriggers unset. Add stays enabled with
        /// three MPS entries and is disabled at four. An already invalid profile turns live
        /// validation on at once.
        /// </summary>
        public void SetPageFieldsEnabling()
        {
            bool enabled = Program.WizardFlow.WIPProfile.RAEnabled && !Program.WizardFlow.WIPProfile.RA3rdParty;
            lbxRAPolicies.Enabled = lbxMPSs.Enabled = enabled;
            NewRemoteAccessPolicy.Enabled = enabled && lbxMPSs.Items.Count > 0 &&
                        !Program.WizardFlow.WIPProfile.hasAllTriggers;
            DeleteRemoteAccessPolicy.Enabled = enabled && lbxRAPolicies.SelectedIndex >= 0;
            EditRemoteAccessPolicy.Enabled = enabled && lbxRAPolicies.SelectedIndex >= 0;
            btnAddMPS.Enabled = enabled && lbxMPSs.Items.Count < 4;
            btnRemoveMPS.Enabled = enabled && lbxMPSs.SelectedIndex >= 0;
            btnEditMPS.Enabled = enabled && lbxMPSs.SelectedIndex >= 0;
            liveValidation = !Program.WizardFlow.WIPProfile.Valid;
        }

        public IProfilePage GetNextPage(bool isNew)
        {
            return ProfileTlsPage.Me();
        }

        public IProfilePage GetPreviousPage(bool isNew)
        {
            return ProfileDomainsPage.Me();
        }

        public bool IsEnabled()
        {
            return Program.WizardFlow.WIPProfile.RAEnabled && !Program.WizardFlow.WIPProfile.RA3rdParty;
        }

        /// <summary>
        /// The page sits inside a container whose parent is the ProfileWizardForm; before the page
        /// is placed, null is returned.
        /// </summary>
        public AMT_BlueLinkLable GetConnectedLinkLabel()
        {
            if (Parent != null)
            {
                return ((ProfileWizardForm)Parent.Parent).GetRemoteAccessLink;
            }
            else
            {
                return null;
            }
        }

        public void SetData()
        {
            fillMPSList();
            FillRemoteAccessPoliciesListBox();
        }

        /// <summary>
        /// Rebuilds the list from the profile and then refreshes the MPS buttons, since clearing
        /// the items drops the selection.
        /// </summary>
        private void fillMPSList()
        {
            lbxMPSs.Items.Clear();
            foreach (MPS mps in Program.WizardFlow.WIPProfile.MPSs)
            {
                lbxMPSs.Items.Add(mps);
            }
            lbxMPSs.DisplayMember = ScsStrings.Properties.Localised.NAME;
            SetMPSListBoxButtonsStatus();
        }
        /// <summary>
        /// Unlike fillMPSList, this also reruns ValidateData, so every policy change updates
        /// validity and the Next button.
        /// </summary>
        private void FillRemoteAccessPoliciesListBox()
        {
            lbxRAPolicies.Items.Clear();
            foreach (RemoteAccessPolicy rc in Program.WizardFlow.WIPProfile.RAPolicies)
            {
                lbxRAPolicies.Items.Add(rc);
            }
            RemoteAccessPolicies_SelectedIndexChanged();
        }
	
        /// <summary>
        /// The new policy joins the profile only when the dialog returns OK; on cancel it is
        /// dropped.
        /// </summary>
        private void NewRemoteAccessPolicy_Click(object sender, EventArgs e)
        {
            RemoteAccessPolicy newPolicy = new RemoteAccessPolicy();
            using (RemoteAccessPolicyForm form = new RemoteAccessPolicyForm(newPolicy, true))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    Program.WizardFlow.WIPProfile.RAPolicies.Add(newPolicy);
                    FillRemoteAccessPoliciesListBox();
                }
            }
        }

        /// <summary>
        /// Nothing is copied back here, since each edit on this page is written to the profile when
        /// it is made.
        /// </summary>
        public bool GetData()
        {
            return true;
        }

        /// <summary>
        /// Turns on live validation so the next ValidateData colours errors red and can disable
        /// Next.
        /// </summary>
        public void AttemptToLeave() { liveValidation = true; }
		
		/// <summary>
		/// Starts from valid and lets each check clear it: an empty policy list, a failing or
		/// unused MPS, or a repeated trigger.
		/// </summary>
		public bool ValidateData()
        {
			bool oldValidity = valid;
			valid = true;
			

            if (lbxRAPolicies.Items.Count == 0)
            {
                label48.ForeColor = liveValidation ? Color.Red : label48.ForeColor;
                valid = false;
            }
			
            ValidateMPSs();
            ValidateTriggers();
			
			// Next stays enabled while live validation is off: valid false with liveValidation
			// false gives true, but with liveValidation true Next is disabled. The wizard form is
			// only updated while the page is shown.
			if (Parent != null && Visible)
			{
				((ProfileWizardForm)Parent.Parent).WizardNextEnabled = valid || !liveValidation;
				
				// Only a change in validity makes the wizard recompute its last valid page.
				if (valid != oldValidity)
				{
					((ProfileWizardForm)Parent.Parent).SetLastValidPage();
				}
			}
			
            return valid;
        }

        /// <summary>
        /// Each trigger kind may be used by at most one policy: two policies that both have
        /// TriggerAlert give alertCount 2 and fail the page.
        /// </summary>
        private void ValidateTriggers()
        {
            int userInitiatedCount = 0;
            int alertCount = 0;
            int periodicallyCount = 0;

            foreach (RemoteAccessPolicy policy in lbxRAPolicies.Items)
            {
                if (policy.TriggerAlert)
                {
                    alertCount++;
                }
                if (policy.TriggerPeriodically)
                {
                    periodicallyCount++;
                }
                if (policy.TriggerUserInitiated)
                {
                    userInitiatedCount++;
                }
            }
            if (alertCount > 1 || periodicallyCount > 1 || userInitiatedCount > 1)
            {
                label48.ForeColor = liveValidation ? Color.Red : label48.ForeColor;
                valid = false;
            }
			// valid also reflects earlier checks, so label48 keeps its error colour when the
			// policy list is empty.
			if (valid)
			{
                label48.ForeColor = SystemColors.ControlText;
			}
        }

        /// <summary>
        /// Runs two checks and, when live validation is on, colours the MPS list red at the first
        /// failure of either.
        /// </summary>
        private void ValidateMPSs()
        {
            bool allValid = true;

            // A throwaway MPSForm per entry reuses that form's input rules; the loop stops at the
            // first entry that fails.
            foreach (MPS mps in lbxMPSs.Items)
            {
                using (MPSForm form = new MPSForm(mps, false))
                {
                    if (!form.ValidateInput())
                    {
                        lbxMPSs.ForeColor = liveValidation ? Color.Red : lbxMPSs.ForeColor;
                        allValid = valid = false;
                        break;
                    }
                }
            }

            bool foundUnusedMPS = false;

            // Every MPS must be referenced by some policy, but only the first two entries of each
            // policy's MpsList are compared.
            foreach (MPS mps in lbxMPSs.Items)
            {
                bool mpsUsed = false;
                foreach (RemoteAccessPolicy raPolicy in lbxRAPolicies.Items)
                {
                    if (raPolicy.MpsList.Count > 0 && raPolicy.MpsList[0].Equals(mps))
                    {
                        mpsUsed = true;
                        break;
                    }
                    if (raPolicy.MpsList.Count > 1 && raPolicy.MpsList[1].Equals(mps))
                    {
                        mpsUsed = true;
                        break;
                    }
                }
                if (!mpsUsed)
                {
                    foundUnusedMPS = true;
                    valid = false;
                    lbxMPSs.ForeColor = liveValidation ? Color.Red : lbxMPSs.ForeColor;
                    break;
                }
            }

            // The normal colour is restored only when both checks passed.
            if (allValid && !foundUnusedMPS)
            {
                lbxMPSs.ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// New policy needs at least one MPS and a profile without hasAllTriggers set.
        /// </summary>
        private void SetRAListBoxButtonsStatus()
        {
            NewRemoteAccessPolicy.Enabled = (lbxMPSs.Items.Count > 0 && !Program.WizardFlow.WIPProfile.hasAllTriggers);
            DeleteRemoteAccessPolicy.Enabled = (lbxRAPolicies.SelectedIndex >= 0);
            EditRemoteAccessPolicy.Enabled = (lbxRAPolicies.SelectedIndex >= 0);
        }

        /// <summary>
        /// Count &lt; 4 caps the list at four MPS entries.
        /// </summary>
        private void SetMPSListBoxButtonsStatus()
        {
            btnAddMPS.Enabled = (lbxMPSs.Items.Count < 4);
            btnRemoveMPS.Enabled = (lbxMPSs.SelectedIndex >= 0);
            btnEditMPS.Enabled = (lbxMPSs.SelectedIndex >= 0);
        }

        /// <summary>
        /// Unlike lbxRAPolicies_SelectedIndexChanged, this also revalidates; it runs after each
        /// rebuild of the policy list.
        /// </summary>
        private void RemoteAccessPolicies_SelectedIndexChanged() 
        {
            SetRAListBoxButtonsStatus();
            ValidateData(); 
        }

        /// <summary>
        /// The selected policy is passed to the form; on OK the list is rebuilt from the profile so
        /// the changes show. The button is enabled only while a policy is selected.
        /// </summary>
        private void EditRemoteAccessPolicy_Click(object sender, EventArgs e)
        {
            using (RemoteAccessPolicyForm form = new RemoteAccessPolicyForm(
                (RemoteAccessPolicy)lbxRAPolicies.SelectedItem, false))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    FillRemoteAccessPoliciesListBox();
                }
            }
        }

        /// <summary>
        /// After confirmation the policy is removed from the profile and the list is rebuilt, which
        /// also revalidates.
        /// </summary>
        private void DeleteRemoteAccessPolicy_Click(object sender, EventArgs e)
        {
            if (lbxRAPolicies.SelectedIndex == -1 )
            {
                return;
            }
            if (DialogResult.OK != MessageManager.ShowWarningMessage(ScsStrings.Properties.Localised.DELETE_POLICY_APPROVE,
                    ScsStrings.Properties.Localised.DELETE_CONFIRMATION, MessageBoxButtons.OKCancel))
            {
                return;
            }
            Program.WizardFlow.WIPProfile.RAPolicies.Remove((RemoteAccessPolicy)lbxRAPolicies.SelectedItem);
            FillRemoteAccessPoliciesListBox();
        }

        /// <summary>
        /// Adding an MPS needs the CA list. If it is not loaded, a progress window waits on
        /// Database.WaitForCAs, and the add is abandoned if the list is still missing afterwards.
        /// </summary>
        private void btnAddMPS_Click(object sender, EventArgs e)
        {
            MPS mps;
            if (!Database.Me.TLSUpdated)
            {
                using (ProgressWindow waitWindow = new ProgressWindow(new ProfileWizardForm.ProgressFunc(Database.WaitForCAs), null,
                    ScsStrings.Properties.Localised.LOADING_CA_LIST, "", true, false))
                {
                    waitWindow.ShowDialog();
                }
                if (!Database.Me.TLSUpdated)
                {
                    return;
                }
            }
            mps = new MPS();
            using (MPSForm form = new MPSForm(mps, true))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The form's MPS is stored, which need not be the local instance passed in.
                    Program.WizardFlow.WIPProfile.MPSs.Add(form.MPS);
                    fillMPSList();
                    // A first MPS can enable the New policy button.
                    SetRAListBoxButtonsStatus();
                }
            }
        }

        private void btnEditMPS_Click(object sender, EventArgs e)
        {
            using (MPSForm form = new MPSForm((MPS)lbxMPSs.SelectedItem, false))
            {
                if (!Database.Me.TLSUpdated)
                {
                    using (ProgressWindow waitWindow = new ProgressWindow(new ProfileWizardForm.ProgressFunc(Database.WaitForCAs), null,
                        ScsStrings.Properties.Localised.LOADING_CA_LIST, "", true, false))
                    {
                        waitWindow.ShowDialog();
                    }
                    if (!Database.Me.TLSUpdated)
                    {
                        return;
                    }
                }
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The edited MPS is inserted at the selected index, pushing the old one down a
                    // slot. The list box still holds the old entry, so SelectedItem keeps pointing
                    // at it while policy references are swapped, and then it is removed. With MPSs
                    // [A, B] and B selected at index 1, Insert gives [A, B', B], policies pointing
                    // at B now point at B', and Remove leaves [A, B'].
                    Program.WizardFlow.WIPProfile.MPSs.Insert(lbxMPSs.SelectedIndex, form.MPS);
                    foreach (RemoteAccessPolicy ra in Program.WizardFlow.WIPProfile.RAPolicies)
                    {
                        // Only a policy's first two MPS slots are updated.
                        if (ra.MpsList.Count >= 1)
                        {
                            if (ra.MpsList[0] == (MPS)lbxMPSs.SelectedItem)
                            {
                                ra.MpsList[0] = form.MPS;
                            }
                            else if (ra.MpsList.Count > 1 && ra.MpsList[1] == (MPS)lbxMPSs.SelectedItem)
                            {
                                ra.MpsList[1] = form.MPS;
                            }
                        }
                    }
                    Program.WizardFlow.WIPProfile.MPSs.Remove((MPS)lbxMPSs.SelectedItem);
                    fillMPSList();
                    ValidateData();
                }
            }
        }

        /// <summary>
        /// Unlike ValidateMPSs, this searches a policy's whole MpsList. RAName is the first
        /// matching policy's name, or empty when none matches.
        /// </summary>
        private bool isMPSUsed(MPS mps, out string RAName)
        {
            RAName = "";
            foreach (RemoteAccessPolicy ra in lbxRAPolicies.Items)
            {
                if (ra.MpsList.Contains(mps))
                {
                    RAName = ra.PolicyName;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An MPS still referenced by a policy cannot be removed; the error names that policy.
        /// </summary>
        private void btnRemoveMPS_Click(object sender, EventArgs e)
        {
            if (lbxMPSs.SelectedIndex == -1)
            {
                return;
            }
            string RAName;
            if (isMPSUsed((MPS)lbxMPSs.SelectedItem, out RAName))
            {
                MessageManager.ShowErrorMessage(ScsStrings.Properties.Localised.Cannot_remove_the_selected_Management_Presence_Server_It_is_used_by_policy_ + RAName, "");
                return;
            }
            if (DialogResult.OK != MessageManager.ShowWarningMessage(ScsStrings.Properties.Localised.DELETE_POLICY_APPROVE,
                    ScsStrings.Properties.Localised.DELETE_CONFIRMATION, MessageBoxButtons.OKCancel))
            {
                return;
            }
            Program.WizardFlow.WIPProfile.MPSs.Remove((MPS)lbxMPSs.SelectedItem);
            fillMPSList();
            ValidateData();
            // Removing the last MPS disables New policy.
            SetRAListBoxButtonsStatus();
        }

        private void lbxMPSs_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetMPSListBoxButtonsStatus();
        }

        /// <summary>
        /// Only refreshes the buttons; a plain selection change does not revalidate.
        /// </summary>
        private void lbxRAPolicies_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetRAListBoxButtonsStatus();
        }

		public string HelpID
		{
			get { return "5060"; }
		}
		/// <summary>
		/// Clears the cached instance after disposing, so whichever path disposed the page, Me()
		/// builds a new one next time.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
			instance = null;
		}
	}
}
