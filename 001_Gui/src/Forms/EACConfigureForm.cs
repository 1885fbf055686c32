/*
 * Edits the work-in-progress profile's EAC settings: the protocol choice (NAC, NAP or both), the
 * SHA choice and the certificate properties. The constructor loads these from
 * Program.WizardFlow.WIPProfile into the controls. Every radio, combo or certificate change
 * re-runs ValidateData. Apply copies the choices back to the profile only when OK is pressed and
 * the data validates. The okPressedOnce flag decides whether validation failures are shown in red
 * and disable OK, or stay hidden.
 */
using System.Windows.Forms;
using SylaVex.DatabaseObjects;

namespace Gui.Forms
{
	public partial class EACConfigureForm : BaseForm
	{
		/// <summary>
		/// While false, ValidateData hides failures by keeping label colors normal and OK enabled.
		/// </summary>
		private bool okPressedOnce = false;
		public EACConfigureForm(bool nacEnabled, bool napEnabled)
		{
			InitializeComponent();
			HelpID = "5105";
            helpBtnUC1.HelpPath = HelpID;
			// The certificate control is filled with initializing still true, and the flag is
			// cleared only after Init.
			this.certGenPropsControl1.Init(Program.WizardFlow.WIPProfile.EacCert, false);
			this.certGenPropsControl1.initializing = false;
			this.certGenPropsControl1.SetPageFieldsEnabling(true, (Program.WizardFlow.WIPProfile as XMLFileProfile) == null);
			// A profile that is already invalid shows its errors at once instead of waiting for
			// the first OK.
			okPressedOnce = !Program.WizardFlow.WIPProfile.Valid;
			InitUI(nacEnabled, napEnabled);
			// The handler is attached after InitUI, so the setup itself does not raise certificate
			// validity callbacks.
			this.certGenPropsControl1.OnValidityChanged += new Gui.Utils.CertGenPropsControl.ValidityChanged(certGenPropsControl1_OnValidityChanged);
		}

		void certGenPropsControl1_OnValidityChanged()
		{
			ValidateData();
		}


		private void InitUI(bool nacEnabled, bool napEnabled)
		{
			// Zero is the starting value for the nacEnabled-only and neither cases. Only the
			// both-flags case yields ALL.
			Ieee8021xProfile.ProtocolDesc.EACType protocol = 0;
			if (nacEnabled && napEnabled)
				protocol = Ieee8021xProfile.ProtocolDesc.EACType.ALL;
			else if (napEnabled)
				protocol = Ieee8021xProfile.ProtocolDesc.EACType.NAP;

			// Unless both flags are set, the NAC and both-vendors choices are locked and NAP is
			// forced.
			if (protocol != Ieee8021xProfile.ProtocolDesc.EACType.ALL)
			{
				this.rbNAC.Enabled = this.rbBothVendors.Enabled = false;
				this.rbNAP.Checked = true;
            }
            else
            {
                // Mirrors the profile's flags. For example, NAP=true and NAC=true checks only
                // rbBothVendors.
                this.rbNAC.Checked = Program.WizardFlow.WIPProfile.NAC && !Program.WizardFlow.WIPProfile.NAP;
                this.rbNAP.Checked = Program.WizardFlow.WIPProfile.NAP && !Program.WizardFlow.WIPProfile.NAC;
                this.rbBothVendors.Checked = Program.WizardFlow.WIPProfile.NAP && Program.WizardFlow.WIPProfile.NAC;
            }
            // The enum is stored one above the combo index, so value 1 selects item 0. A value of
            // 0 gives -1, which is no selection and fails validation.
            cmbxSHA.SelectedIndex = (int)Program.WizardFlow.WIPProfile.EAC_SHA - 1;
            //if no protocol is marked - choose NAC
            if (!this.rbNAC.Checked && !this.rbNAP.Checked && !this.rbBothVendors.Checked)
                this.rbNAC.Checked = true;
        }

        private void OkBtn_Click(object sender, System.EventArgs e)
        {
            // From now on, failures turn labels red and disable OK.
            okPressedOnce = true;
            this.certGenPropsControl1.liveValidation = true;//start live validation on OK
            if (Apply())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private bool Apply()
        {
            if (!ValidateData())
            {
                AMT_SW_GUI.MessageManager.ShowMessage(ScsStrings.Properties.Localised.INCOMPLETE, ScsStrings.Properties.Localised.INCOMPLETE_TITLE, this);
                return false;
            }
            
            // These writes run only after validation passes, so a failed OK leaves the profile
            // untouched.
            Program.WizardFlow.WIPProfile.EacCert = certGenPropsControl1.CertGenProps;
            Program.WizardFlow.WIPProfile.EAC_SHA = (Profile.EACSha)(this.cmbxSHA.SelectedIndex + 1);

            // Choosing both vendors sets NAP and NAC to true together.
            Program.WizardFlow.WIPProfile.NAP = this.rbNAP.Checked || rbBothVendors.Checked;
            Program.WizardFlow.WIPProfile.NAC = this.rbNAC.Checked || rbBothVendors.Checked;
            return true;
        }

        private void CancelBtn_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        public bool ValidateData()
        {
            // The data is invalid when no protocol is checked, no SHA is selected, or the
            // certificate control reports invalid.
            bool invalidData = !this.rbNAC.Checked && !this.rbNAP.Checked && !this.rbBothVendors.Checked || cmbxSHA.SelectedIndex < 0
                || !certGenPropsControl1.Valid;

            scS_Lable2.ForeColor = cmbxSHA.SelectedIndex >= 0 || !okPressedOnce ? System.Drawing.SystemColors.ControlText : System.Drawing.Color.Red;
            label42.ForeColor = rbNAC.Checked || rbNAP.Checked || rbBothVendors.Checked || !okPressedOnce ? System.Drawing.SystemColors.ControlText : System.Drawing.Color.Red;

            // OK is disabled only when the data is invalid and OK has been pressed before.
            OkBtn.Enabled = !invalidData || !okPressedOnce;

            return !invalidData;
        }

        private void rbNAC_CheckedChanged(object sender, System.EventArgs e)
        {
            ValidateData();
        }

        private void rbNAP_CheckedChanged(object sender, System.EventArgs e)
        {
            ValidateData();
        }

        private void cmbxSHA_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ValidateData();
        }
    }
}
