/*
 * Dialog that edits a KVM opt-in flag and an idle timeout. The timeout is held in seconds in
 * optinTimeout and shown in whole minutes in the IdleTimeout spinner. The caller reads optin and
 * optinTimeout after the dialog closes.
 */
using System; 
using System.Windows.Forms;

namespace Gui.Forms
{
	public partial class KVMAdvancedSettings : BaseForm
	{
		public KVMAdvancedSettings(bool opt, uint timeout)
		{
			InitializeComponent();
			HelpID = "5120";
            helpBtnUC1.HelpPath = HelpID;
			chbxOptin.Checked = optin = opt;
			// A timeout is kept only if opt-in is on and it is at least 60 seconds. Otherwise it
			// falls back to 300.
			optinTimeout = chbxOptin.Checked && timeout >= 60 ? timeout : 300;
			// The timeout is converted to whole minutes and capped at the spinner maximum. For
			// example, 150 seconds gives 2. A change in the spinner value fires its ValueChanged
			// handler, which then resets optinTimeout to 120.
			IdleTimeout.Value = chbxOptin.Checked && timeout >= 60 ? Math.Min((decimal)(timeout / 60), IdleTimeout.Maximum) : 5;
			// Called directly so the timeout controls get their enabled state, even when Checked
			// did not change.
			chbxOptin_CheckedChanged(null, null);
		}

		public bool optin { get; private set; }
		public uint optinTimeout { get; private set; }

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void OkBtn_Click(object sender, System.EventArgs e)
		{
			if (!ValidateData())
			{
				AMT_SW_GUI.MessageManager.ShowMessage(ScsStrings.Properties.Localised.INCOMPLETE, ScsStrings.Properties.Localised.INCOMPLETE_TITLE, this);
				return;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private bool ValidateData()
		{
			return true;
		}

		private void IdleTimeout_ValueChanged(object sender, EventArgs e)
		{
			// Converts minutes to seconds. For example, 5 minutes gives 300.
			optinTimeout = (uint)IdleTimeout.Value * 60;
		}

		private void chbxOptin_CheckedChanged(object sender, EventArgs e)
		{
			label30.Enabled = label31.Enabled = IdleTimeout.Enabled = chbxOptin.Checked;
			optin = chbxOptin.Checked;
		}

		public override string ToString()
		{
			return "ProfileGeneralPage";
		}
	}
}
